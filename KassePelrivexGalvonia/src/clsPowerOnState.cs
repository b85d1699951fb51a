/*
 * Device state for a handheld that has just been switched on. Power-on reinitialises the device
 * through clsHelpFunc.InitOM, and register message-box and confirmation requests are answered at
 * once. ReturnState keeps this object as the current state.
 */
using System;
using AxEldaTor;

namespace KassePelrivexGalvonia
{
    public class clsPowerOnState : IGalvoniaState
    {
        GalvoniaDevice _OD;

        public clsPowerOnState(GalvoniaDevice OD)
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

        public IGalvoniaState ReturnState()
        {
            return this;
        }

        public void KasseAnforderungMBOX(GalvoniaDevice OD)
        {
            // Passes the prepared MSGBoxDaten back unchanged as the reply.
            GalvoniaFilePCOM.WriteGalvoniaFile(OD.OMDaten.MSGBoxDaten, OD.WS);
        }

        public void KasseAnforderungDBOX(GalvoniaDevice OD)
        {
            // Confirms with "OK" without showing anything to the waiter.
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", OD.WS);
        }

        public void KasseSetMBOX(GalvoniaDevice OD)
        {
            clsHelpFunc.ShowMessageBox(OD);
        }

        /// <summary>
        /// Touch buttons are ignored in this state: nothing is logged and no reply file is written.
        /// </summary>
        public void TouchButtonPressed(GalvoniaDevice OD)
        {
        }

        public void NumpadClosed(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("NumpadClosed:" + OD.WS + " PowerOnState");
            throw new Exception("The method or operation is not implemented.");
        }

        public void CreateMask(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("CreateMask:" + OD.WS + " PowerOnState");
            throw new Exception("The method or operation is not implemented.");
        }

        public void HandleDaten(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("HandleDaten:" + OD.WS + " PowerOnState");
            throw new Exception("The method or operation is not implemented.");
        }

        public void TouchMenuCard(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("TouchMenuCard:" + OD.WS + " PowerOnState");
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

    }
}
