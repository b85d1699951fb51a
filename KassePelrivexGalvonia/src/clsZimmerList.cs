/*
 * Shows a list of rooms and names on the handheld and returns the picked room to the till.
 * CreateMask reads Daten2 to set isBudisp, which swaps the field order when drawing the ZIMM list
 * file. HandleDaten relies on that flag and on OMDaten.ListIndex pointing into the unchanged
 * OMList to build the reply. Touch presses cancel with "C", and message box requests go through
 * the shared helpers.
 */
using System;
using System.Windows.Forms;
using System.Resources;

namespace KassePelrivexGalvonia
{
    public class clsZimmerList : IGalvoniaState
    {
        private GalvoniaDevice _OD;
        /// <summary>
        /// Set by CreateMask from Daten2 and kept until the next CreateMask, so HandleDaten replies
        /// in the format of the list drawn last.
        /// </summary>
        bool isBudisp = false;

        #region Konstruktoren
        public clsZimmerList(GalvoniaDevice OD)
        {
            _OD = OD;
        }
        #endregion Konstruktoren

        #region IGalvoniaState Members

        public void PowerOn(GalvoniaDevice OD)
        {
            clsHelpFunc.InitOM(OD);
        }
        public void PowerOff(GalvoniaDevice OD)
        {
        }
        //***************************************************************************************
        //
        //***************************************************************************************
        public void CreateMask(GalvoniaDevice OD)
        {
            try
            {
                // Only the exact text "BUDISP" switches the mode. Any other value, including
                // empty, gives the normal layout.
                if (_OD.OMDaten.Daten2 == "BUDISP")
                    isBudisp = true;
                else
                    isBudisp = false;

                OD.FrmOM.axOman.opendevice(OD.Serial, (int)TOpenDevice.otlMessageBox);
                OD.FrmOM.axOman.clrscr();
                OD.FrmOM.axOman.TouchReset();
                OD.FrmOM.axOman.ListfileOpen("ZIMM");
                OD.FrmOM.axOman.SetListType(1, 0, 0, 1);
                OD.FrmOM.axOman.printoem("Zimmer" + Convert.ToChar(13));


                int i = 0;
                foreach (string sl in OD.OMDaten.OMList)
                {
                    string[] slArr = sl.Split('|');
                    string sZimmer;
                    string sVorname;
                    // In BUDISP mode the second field is shown as the room and the first as the
                    // name; otherwise the first two fields are used in order. Every entry needs at
                    // least two fields.
                    if (isBudisp)
                    {
                        sZimmer = slArr[1].Trim();
                        sVorname = slArr[0].Trim();
                        // Only the first entry gets 1 as the last SetEntryType argument; all
                        // others get 0, in both layouts.
                        if (i == 0)
                            OD.FrmOM.axOman.SetEntryType(1, 0, 0, 1);
                        else
                            OD.FrmOM.axOman.SetEntryType(1, 0, 0, 0);
                        // Row text is the room, ListTab(5), the name, and a carriage return that
                        // ends the row.
                        OD.FrmOM.axOman.printoem(
                            sZimmer +
                            clsHelpFunc.ListTab(5) +
                            sVorname +
                            Convert.ToChar(13));
                    }
                    else
                    {


                        sZimmer = slArr[0].Trim();
                        sVorname = slArr[1].Trim();
                        if (i == 0)
                            OD.FrmOM.axOman.SetEntryType(1, 0, 0, 1);
                        else
                            OD.FrmOM.axOman.SetEntryType(1, 0, 0, 0);
                        OD.FrmOM.axOman.printoem(
                            sZimmer +
                            clsHelpFunc.ListTab(5) +
                            sVorname +
                            Convert.ToChar(13));
                    }
                    i++;
                }
                OD.FrmOM.axOman.ListfileClose();
                OD.FrmOM.axOman.ListfileShow("ZIMM", 1, 0, 0);
                OD.FrmOM.axOman.getstring(255, 255, (int)TIO.ioUpdate);
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(),
                    new LogFileArgs(ex, "CreateMask", ex.Message, "clsZimmerList"));
            }
            finally
            {
                // closedevice sits in finally, so the device is closed even when a row fails to
                // parse and the error is logged.
                OD.FrmOM.axOman.closedevice(OD.Serial);
            }
        }
        //***************************************************************************************
        //
        //***************************************************************************************
        public void KasseAnforderungMBOX(GalvoniaDevice OD)
        {
            GalvoniaFilePCOM.WriteGalvoniaFile(OD.OMDaten.MSGBoxDaten, OD.WS);
        }
        //***************************************************************************************
        //
        //***************************************************************************************
        public void KasseAnforderungDBOX(GalvoniaDevice OD)
        {
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", OD.WS);
        }
        //***************************************************************************************
        //
        //***************************************************************************************
        public void KasseSetMBOX(GalvoniaDevice OD)
        {
            clsHelpFunc.ShowMessageBox(OD);
        }

        //***************************************************************************************
        //
        //***************************************************************************************
        public void TouchButtonPressed(GalvoniaDevice OD)
        {
            // Any touch on this screen is logged and answered with "C".
            WriteLog.WriteLogFile("TouchButtonPressed:" + OD.WS + " ZimmerList");
            GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
        }
        //***************************************************************************************
        //
        //***************************************************************************************
        public void NumpadClosed(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("TouchButtonPressed" + OD.WS + " ZimmerList");
            throw new Exception("The method or operation is not implemented.");
        }
        public IGalvoniaState ReturnState()
        {
            return this;
        }
        //***************************************************************************************
        //
        //***************************************************************************************
        public void HandleDaten(GalvoniaDevice OD)
        {
            OD.OMDaten.BonierMenge = string.Empty;
            // The clear key cancels with "C" instead of a selection.
            if (OD.OMDaten.KeyCode == (int)TKeyCode.kcClear)
            {
                GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
            }
            else
            {
                // The BUDISP reply is the room field right-aligned to six characters, a pipe, and
                // the fifth field, e.g. "12" and "A7" give "    12|A7". Entries therefore need
                // five fields in this mode.
                if (isBudisp)
                {
                    string[] slArr = OD.OMDaten.OMList[OD.OMDaten.ListIndex].Split('|');
                    GalvoniaFilePCOM.WriteGalvoniaFile(slArr[1].Trim().PadLeft(6) + "|" + slArr[4].Trim(), OD.WS);
                }
                else
                {
                    string[] slArr = OD.OMDaten.OMList[OD.OMDaten.ListIndex].Split('|');
                    // The normal reply is just the trimmed first field, the value shown in the
                    // first column.
                    GalvoniaFilePCOM.WriteGalvoniaFile(slArr[0].Trim(), OD.WS);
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
