/*
 * Shows a guest list on the handheld and returns the picked entry to the till through the Galvonia
 * file. CreateMask clears the screen, touch areas and keyboard buffer, shows the list file GAXY
 * and closes the device in finally. When the user confirms, HandleDaten answers with CANCELGA for
 * the Clear key or with fields 0 and 2 of the chosen pipe-separated entry. Message box requests
 * are passed on as in the other states.
 */
using System;
using System.Collections.Generic;

namespace KassePelrivexGalvonia
{
    public class clsGaesteListe : IGalvoniaState
    {
        private GalvoniaDevice _OD;

        public clsGaesteListe(GalvoniaDevice OD)
        {
            _OD = OD;
        }
        #region IGalvoniaState Members

        public void PowerOn(GalvoniaDevice OD)
        {
           clsHelpFunc.InitOM(OD);
        }

        public void PowerOff(GalvoniaDevice OD)
        {
           
        }

        public void CreateMask(GalvoniaDevice OD)
        {
            try
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);

                // Clearing the screen, resetting touch areas and flushing the keyboard first keeps
                // areas and key presses of the previous mask from reaching this list.
                OD.FrmOM.axOman.clrscr();
                OD.FrmOM.axOman.TouchReset();
                OD.FrmOM.axOman.flushkeyboard();
                OD.FrmOM.axOman.ListfileShow("GAXY", 1, 0, 0);
                OD.FrmOM.axOman.getstring(255, 255, 0);
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "CreateMask", ex.Message, "clsGaesteListe"));
            }
            finally
            {
                OD.FrmOM.axOman.closedevice(OD.Serial);
            }
        }

        public void KasseAnforderungMBOX(GalvoniaDevice OD)
        {
            GalvoniaFilePCOM.WriteGalvoniaFile(OD.OMDaten.MSGBoxDaten, OD.WS);
        }

        public void KasseAnforderungDBOX(GalvoniaDevice OD)
        {
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", OD.WS);
        }

        public void KasseSetMBOX(GalvoniaDevice OD)
        {
            clsHelpFunc.ShowMessageBox(OD);
        }

        public void TouchButtonPressed(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("TouchButtonPressed:" + OD.WS + " ZimmerList");
            throw new Exception("The method or operation is not implemented.");
        }

        public void NumpadClosed(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("TouchButtonPressed" + OD.WS + " ZimmerList");
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion


        #region IGalvoniaState Members


        public IGalvoniaState ReturnState()
        {
            return this;
        }

        #endregion

        #region IGalvoniaState Members

        public void HandleDaten(GalvoniaDevice OD)
        {
            // The Clear key cancels the selection without reading any list entry.
            if (OD.OMDaten.KeyCode == (int)TKeyCode.kcClear)
            {
                GalvoniaFilePCOM.WriteGalvoniaFile("CANCELGA", OD.WS);
            }
            else
            {
                // With HashGaListen set, Daten2 selects the list; the value must be a List<string>
                // and ListIndex must lie inside it, otherwise the lookup throws and nothing is
                // written.
                if (OD.OMDaten.HashGaListen != null)
                {
                    List<string> lst = OD.OMDaten.HashGaListen[OD.OMDaten.Daten2] as List<string>;

                    string prozess = lst[OD.OMDaten.ListIndex];
                    string[] result = prozess.Split('|');
                    // Entries need at least three pipe-separated fields; for "A|B|C" the till
                    // receives "A|C", field 1 is dropped.
                    GalvoniaFilePCOM.WriteGalvoniaFile(result[0] + "|" + result[2], OD.WS);
                }
                else
                {
                    // Without HashGaListen the flat GaList is indexed directly, with the same
                    // rules for the index and the fields.
                    string prozess = OD.OMDaten.GaList[OD.OMDaten.ListIndex];
                    string[] result = prozess.Split('|');
                    GalvoniaFilePCOM.WriteGalvoniaFile(result[0] + "|" + result[2], OD.WS);
                }
           }
        }

        #endregion

        #region IGalvoniaState Members


        public void TouchMenuCard(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("TouchMenuCard:" + OD.WS + " ZimmerList");
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
