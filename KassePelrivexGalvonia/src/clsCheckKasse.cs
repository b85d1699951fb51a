using System;
using System.Diagnostics;
using System.IO;

namespace KassePelrivexGalvonia
{
    /// <summary>
    /// Starts the till program for one workstation, but only when that workstation's prstart.bew
    /// file can be opened for read and write.
    /// </summary>
    class clsCheckKasse
    {
        /// <summary>
        /// Überprüfung ob Kasse schon gestarted ist.
        /// Diese Methode muss vor jedem Kassenstart aufgerufen werden.
        /// Wenn dei Kasse schon läuft dann wird keine neue Kasse gestartet
        /// </summary>
        /// <param name="ws">Die WS Nummer die beim Starten an die Kasse übergeben wird.</param>
        public static void StartKasseIfNotRunning(string ws)
        {
            
            string prstatuspath = clsVariablen.GetPathOfWS(ws) + "prstart.bew";
            string cmd = clsVariablen.GetPathOfKasse(false) + "kassa.exe";
            try
            {
                //Galvonia File wird zum Testen geöffnet
                //Wenns krachen tut, läuft die Kasse
                FileStream fs = File.Open(prstatuspath, FileMode.Open, FileAccess.ReadWrite);
                fs.Close();
                //Test ob das Programmverzeichnis der Kasse verschoben wurde
                if (System.IO.Directory.Exists(@"c:\wkckasse"))
                {
                    // The working directory is switched to the till folder only for the duration
                    // of Process.Start and is then set back to clsVariablen.Path, also when the
                    // start fails.
                    System.Environment.CurrentDirectory = clsVariablen.GetPathOfKasse(true);
                    // When c:\wkckasse exists, the till is started from there and that folder is
                    // passed as a second argument after the WS number.
                    cmd = @"c:\wkckasse\kassa.exe";
                    try
                    {
                        Process.Start(cmd, ws + " c:\\wkckasse");
                    }
                    finally
                    {
                        System.Environment.CurrentDirectory = clsVariablen.Path;
                    }
                }
                else
                {
                    System.Environment.CurrentDirectory = clsVariablen.GetPathOfKasse(true);
                    try
                    {
                        Process.Start(cmd, ws);
                    }
                    finally
                    {
                        System.Environment.CurrentDirectory = clsVariablen.Path;
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (Exception ex)
            {
                // Every error other than an IOException is logged and then swallowed, so the
                // caller never learns whether the start happened.
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "StartKasseIfNotRunning", ex.Message, "clsCheckKasse"));
            }
        }
    }
}
