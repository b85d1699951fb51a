//------------------------------------------------------------------------------
// Written by hand in the form the settings designer generates (there is no Settings.settings).
// Galvonia: file name of the ini in the program folder.
//------------------------------------------------------------------------------

namespace KassePelrivexGalvonia.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("galvonia.ini")]
        public string Galvonia {
            get {
                return ((string)(this["Galvonia"]));
            }
        }
    }
}
