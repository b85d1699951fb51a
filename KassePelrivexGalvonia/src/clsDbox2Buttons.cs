/*
 * Drives the handheld while the till asks for a choice between two answers. CreateMask opens the
 * device by its serial, draws two touch areas labelled with the first two entries of OMList,
 * enables touch and closes the device again. TouchButtonPressed later maps the key code of the
 * touched area to BUTTON1 or BUTTON2 and writes it for the device's WS to the Galvonia file.
 * Message box requests are forwarded through the same file, and ReturnState keeps this object as
 * the current state.
 */
using System;

namespace KassePelrivexGalvonia
{
    /// <summary>
    /// Handheld state that shows a dialog with two touch buttons and reports the chosen one to the
    /// till through the Galvonia file.
    /// </summary>
    public class clsDbox2Buttons : IGalvoniaState
    {
        private GalvoniaDevice _OD;

        public clsDbox2Buttons(GalvoniaDevice OD)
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
            WriteLog.WriteLogFile("POWER OFF", OD.GetState());
        }

        public void CreateMask(GalvoniaDevice OD)
        {

            // The finally block closes the device whatever happens, so an exception from any
            // drawing call is logged and the serial device is still released.
            try
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);

                OD.FrmOM.axOman.runmacro(48);
                int posx = 0;
                // The first area starts at column 0, row 5 (1 + 4); the second is placed below it
                // at column 5, row 15 (5 + 6 + 4).
                int posy = 1 + 4;
                OD.FrmOM.axOman.Locate(posx, posy);
                // Touch area 18 reacts on release with highlight, the two flag values added
                // together, and carries OMList[0]; its key code is reported as BUTTON2. OMList
                // needs at least two entries, otherwise the index fails and the error is only
                // logged.
                OD.FrmOM.axOman.TouchStart(18, (int)TTouchEvents.touchMouseUp + (int)TTouchEvents.touchHighlight, 0, "");
                OD.FrmOM.axOman.selectfont(1);
                OD.FrmOM.axOman.printoem(OD.OMDaten.OMList[0]);
                OD.FrmOM.axOman.TouchStop();

                posy = 5 + 6 + 4;
                posx = 5;
                // Touch area 17 shows OMList[1] and is reported as BUTTON1.
                OD.FrmOM.axOman.Locate(posx, posy);
                OD.FrmOM.axOman.TouchStart(17, (int)TTouchEvents.touchMouseUp + (int)TTouchEvents.touchHighlight, 0, "");
                OD.FrmOM.axOman.selectfont(1);
                OD.FrmOM.axOman.printoem(OD.OMDaten.OMList[1]);
                OD.FrmOM.axOman.TouchStop();


                // Touch is enabled only after both areas are defined.
                OD.FrmOM.axOman.TouchEnable();

                OD.FrmOM.axOman.getstring(255, 255, 0);
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "CreateMask", ex.Message, "clsDbox2Buttons"));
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
            // Only codes 17 and 18 produce an answer; any other key code writes nothing to the
            // Galvonia file.
            if (OD.OMDaten.KeyCode == 17)
            {
                GalvoniaFilePCOM.WriteGalvoniaFile("BUTTON1", OD.WS);
            }
            if (OD.OMDaten.KeyCode == 18)
            {
                GalvoniaFilePCOM.WriteGalvoniaFile("BUTTON2", OD.WS);
            }
        }

        public void NumpadClosed(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("NumpadClosed:" + OD.WS + " Dbox2Buttons");
            throw new Exception("The method or operation is not implemented.");
        }

        public void HandleDaten(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("HandleDaten:" + OD.WS + " Dbox2Buttons");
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


        public void TouchMenuCard(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("TouchMenuCard:" + OD.WS + " Dbox2Buttons");
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
