/*
 * Draws a function menu of touch lines from OMDaten.OMList and sends the till a command for the
 * line the waiter touches. Each entry is "code|label". CreateFunktionenZeilen gives the entry at
 * index k the touch id k + 2, and TouchButtonPressed subtracts 2 from the key code to find the
 * entry again. Choosing ENDE sets bEndPressed so the next CreateMask skips one redraw. The menu
 * card key confirms with "OK".
 */
using System;

namespace KassePelrivexGalvonia
{
    public class clsDboxFunktionen : IGalvoniaState
    {
        private GalvoniaDevice _OD;
        private int sformular = 5;
        private int zeileIndex = -1;
        /// <summary>
        /// Set when ENDE is chosen or through EndPressed. CreateMask consumes it by skipping one
        /// redraw and then clearing it.
        /// </summary>
        private bool bEndPressed = false;

        #region Konstruktoren
        public clsDboxFunktionen(GalvoniaDevice OD)
        {
            _OD = OD;
        }
        #endregion Konstruktoren

        #region Properties
        public bool EndPressed
        {
            set { bEndPressed = value; }
        }
        #endregion

        #region Funktionen

        private void CreateFunktionenZeilen()
        {
            int ys = 0;
            int xs = 5;
            try
            {
                _OD.FrmOM.axOman.opendevice(_OD.Serial, (int)TOpenDevice.otlMessageBox);
                _OD.FrmOM.axOman.CLS();
                _OD.FrmOM.axOman.runmacro((int)TCreatemask.DboxFunktionen);

                // Lines start at column 3, row 3 and move down one row per entry.
                ys = 3;
                xs = 3;

                _OD.FrmOM.axOman.Locate(xs, ys);
                // i starts at 1 and the id is 1 + i, so index 0 gets touch id 2;
                // TouchButtonPressed relies on this offset.
                int i = 1;
                foreach (string bon in _OD.OMDaten.OMList)
                {
                    string[] btn = bon.Split('|');
                    _OD.FrmOM.axOman.Locate(xs, ys);
                    // Only the ENDE line adds touchHighlight to its touch flags. The flags are
                    // summed, so each TTouchEvents value must be a separate bit.
                    if (btn[0].Trim() == "ENDE")
                    {
                        _OD.FrmOM.axOman.TouchStart(1 + i, (int)TTouchEvents.touchCancelOutside + (int)TTouchEvents.touchMouseUp + (int)TTouchEvents.touchHighlight, 0, "");
                    }
                    else
                    {
                        _OD.FrmOM.axOman.TouchStart(1 + i, (int)TTouchEvents.touchCancelOutside + (int)TTouchEvents.touchMouseUp, 0, "");
                    }
                    _OD.FrmOM.axOman.inverson();
                    // The label is the second field, printed inverse. An entry without a pipe
                    // throws IndexOutOfRangeException, which is logged and ends the drawing, with
                    // the device closed in finally.
                    _OD.FrmOM.axOman.printoem(btn[1]);
                    _OD.FrmOM.axOman.inversoff();
                    

                    // checked makes an overflow throw OverflowException instead of wrapping. It is
                    // logged like any other error.
                    ys = checked(ys + 1);
                    i++;
                }
                _OD.FrmOM.axOman.TouchEnable();
                _OD.FrmOM.axOman.getstring(255, 255, (int)TIO.ioUpdate);


            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(),
                    new LogFileArgs(ex, "CreateFunktionenMaske", ex.Message, "clsDBoxFunktionen"));
            }
            finally
            {
                _OD.FrmOM.axOman.closedevice(_OD.Serial);
            }
        }
        #endregion Funktionen
        #region IGalvoniaState Members

        //***************************************************************************************
        //
        //***************************************************************************************
        public void PowerOn(GalvoniaDevice OD)
        {
            clsHelpFunc.InitOM(OD);
        }
        public void PowerOff(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("POWER OFF", OD.GetState());
        }
        //***************************************************************************************
        //
        //***************************************************************************************
        public void CreateMask(GalvoniaDevice OD)
        {
            // CreateFunktionenZeilen draws on _OD, so storing the passed device here makes it draw
            // on the caller's device.
            _OD = OD;
            // After ENDE, the first CreateMask call draws nothing and only resets the flag; the
            // call after that draws again.
            if (!bEndPressed)
            {
                CreateFunktionenZeilen();
                bEndPressed = false;
            }
            else
                bEndPressed = false;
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
            // The menu card key confirms the screen with "OK" without looking at OMList.
            if (OD.OMDaten.KeyCode == (int)TKeyCode.kcMenuCard)
            {
                GalvoniaFilePCOM.WriteGalvoniaFile("OK", OD.WS);
            }
            else
            {
                // Converts the touch id back to a list index, e.g. key code 4 is entry 2. Codes
                // below 2 or past the end of the list throw.
                zeileIndex = OD.OMDaten.KeyCode - 2;
                string[] slOMLArr = OD.OMDaten.OMList[zeileIndex].Split('|');

                // Codes are trimmed and upper-cased before matching. BONST, ZEIT, PDRUCK, AR and
                // BUSBON are sent with a "T-" prefix, ENDE is sent as it is, and unknown codes
                // send nothing.
                switch (slOMLArr[0].Trim().ToUpper())
                {
                    case "BONST":
                        GalvoniaFilePCOM.WriteGalvoniaFile("T-BONST", OD.WS);
                        break;
                    case "ZEIT":
                        GalvoniaFilePCOM.WriteGalvoniaFile("T-ZEIT", OD.WS);
                        break;
                    case "PDRUCK":
                        GalvoniaFilePCOM.WriteGalvoniaFile("T-PDRUCK", OD.WS);
                        break;
                    case "ENDE":
                        GalvoniaFilePCOM.WriteGalvoniaFile("ENDE", OD.WS);
                        // Setting the flag after ENDE makes the next CreateMask skip its redraw.
                        bEndPressed = true;
                        break;
                    case "AR":
                        GalvoniaFilePCOM.WriteGalvoniaFile("T-AR", OD.WS);
                        break;
                    case "BUSBON":
                        GalvoniaFilePCOM.WriteGalvoniaFile("T-BUSBON", OD.WS);
                        break;
                    default:
                        break;
                }
            }
        }
        //***************************************************************************************
        //
        //***************************************************************************************
        public void NumpadClosed(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("NumpadClosed:" + OD.WS + " DboxFunkionen");
            throw new Exception("The method or operation is not implemented.");
        }
        //***************************************************************************************
        //
        //***************************************************************************************
        public void HandleDaten(GalvoniaDevice OD)
        {
            sformular = OD.OMDaten.ListIndex + 1;
        }

        #endregion #region IGalvoniaState Members
        #region IGalvoniaState Members

        public IGalvoniaState ReturnState()
        {
            WriteLog.WriteLogFile("ReturnState: DboxFunktionen");
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
        #region IGalvoniaState Members

        public void TouchMenuCard(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("TouchMenuCard:" + OD.WS + " DboxFunktionen");
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
