using System;
using System.Windows.Forms;
using KassePelrivexGalvonia.Properties;

namespace KassePelrivexGalvonia
{
    static class Program
    {
        /// <summary>
        /// Reads com port and baud rate from the ini in the program folder and opens the main
        /// window. Without arguments the ini is the one named in the settings (galvonia.ini); an
        /// argument n picks galvonia&lt;n&gt;.ini. A missing or non-numeric value gives 0, which
        /// the driver refuses and frmOM logs.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string iniName;
            if (args.Length > 0)
                iniName = Application.StartupPath + "\\galvonia" + args[0] + ".ini";
            else
                iniName = Application.StartupPath + "\\" + Settings.Default.Galvonia;

            clsReadIni readini = new clsReadIni(iniName);
            int com;
            int baud;
            int.TryParse(readini.ComPort, out com);
            int.TryParse(readini.Baud, out baud);

            if (args.Length > 0)
                Application.Run(new frmOM(com, baud, args[0]));
            else
                Application.Run(new frmOM(com, baud));
        }
    }
}
