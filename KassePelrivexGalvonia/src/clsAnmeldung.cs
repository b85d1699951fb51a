/*
 * Serves one state of a Galvonia device, and each method acts on the device it is given: its
 * OMDaten, its serial and its WS value. CreateMask opens the device in oemgrid mode, runs macro 54
 * and closes the device again. NumpadClosed either redraws that mask or forwards the entered data
 * through GalvoniaFilePCOM. After a successful article-file read, it then loads the returned list
 * onto the device. Message-box requests are answered through the same file writer.
 */
using System;

namespace KassePelrivexGalvonia
{
    public class clsAnmeldung : IGalvoniaState
    {
        private GalvoniaDevice _OD;

        #region IInterfaceGalvonia Members

        public clsAnmeldung(GalvoniaDevice OD)
        {
            _OD = OD;
        }

        public void PowerOn(GalvoniaDevice OD)
        {
            clsHelpFunc.InitOM(OD);
        }

        public void CreateMask(GalvoniaDevice OD)
        {

            #region Maske für Artikelliste (Debug)
            // closedevice runs in finally, so it is called even when opendevice or runmacro
            // throws.
            try
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, (short)Modus.oemgrid); // Set gemeinsamer Speicher
                OD.FrmOM.axOman.runmacro(54);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller sees no exception.
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "CreateMask", ex.Message, "clsAnmeldung"));
            }
            finally
            {
                OD.FrmOM.axOman.closedevice(OD.Serial);
            }
            #endregion
        }

        public void PowerOff(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("POWER OFF", OD.GetState());
        }

        public IGalvoniaState ReturnState()
        {
            return this;
        }

        public void KasseAnforderungMBOX(GalvoniaDevice OD)
        {
            GalvoniaFilePCOM.WriteGalvoniaFile(OD.OMDaten.MSGBoxDaten, OD.WS);
        }

        public void KasseAnforderungDBOX(GalvoniaDevice OD)
        {
            // A DBOX request is always answered with the fixed text OK, whatever the device data
            // holds.
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", OD.WS);
        }

        public void KasseSetMBOX(GalvoniaDevice OD)
        {
            try
            {
                clsHelpFunc.ShowMessageBox(OD);
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "KasseSetMBOX", ex.Message, "frmOM"));
            }
        }

        public void TouchButtonPressed(GalvoniaDevice OD)
        {
        }

        public void NumpadClosed(GalvoniaDevice OD)
        {
            // With empty Daten nothing is written to the file; the mask is only redrawn.
            if (OD.OMDaten.Daten == string.Empty)
            {
                CreateMask(OD);
            }
            else
            {
                // Übergebe Server und Pin an Pelrivex Kasse
                GalvoniaFilePCOM.WriteGalvoniaFile(OD.OMDaten.Daten, OD.WS);

                // Frage Artikelliste ab
                clsVariablen.showTischplan = true;
                // Only a successful read replaces OMList; on false the previous list stays in
                // place.
                if (GalvoniaFilePCOM.ReadGalvoniaArtikelFile(OD.WS))
                {
                    OD.OMDaten.OMList = GalvoniaFilePCOM.List;
                    // This local is named like the class, so from here on clsHelpFunc means the
                    // instance. Its LadeArtikelToOM works on the list just stored in OD.
                    clsHelpFunc clsHelpFunc = new clsHelpFunc(OD);
                    clsHelpFunc.LadeArtikelToOM();
                }
            }
        }

        public void HandleDaten(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("HandleDaten:" + OD.WS + " Anmeldung");
            throw new System.Exception("The method or operation is not implemented.");
        }

        public void TouchMenuCard(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("TouchMenuCard:" + OD.WS + " Anmeldung");
            throw new System.Exception("The method or operation is not implemented.");
        }
        #endregion
    }
}
