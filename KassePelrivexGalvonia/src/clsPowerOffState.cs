/*
 * Device state for a switched-off handheld. A repeated power-off is only logged together with the
 * device's current state. A message box from the register is shown directly through the control,
 * with the text in OMDaten.Daten2 and without writing a reply file.
 */
using System;
using AxEldaTor;

namespace KassePelrivexGalvonia
{
    public class clsPowerOffState : IGalvoniaState
    {
        GalvoniaDevice _OD;

        public clsPowerOffState(GalvoniaDevice OD)
        {
            _OD = OD;
        }

        #region IGalvoniaState Members

        public void PowerOn(GalvoniaDevice OD)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void PowerOff(GalvoniaDevice OD)
        {
            // Logs GetState in the same way the other states do on power-off, so the log records
            // which state was active.
            WriteLog.WriteLogFile("POWER OFF", OD.GetState());
        }

        public IGalvoniaState ReturnState()
        {
            WriteLog.WriteLogFile("ReturnState: PowerOffState");
            throw new Exception("The method or operation is not implemented.");
        }

        public void KasseAnforderungMBOX(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("KasseAnforderungMBox:" + OD.WS + " PowerOffState");
            throw new Exception("The method or operation is not implemented.");
        }

        public void KasseAnforderungDBOX(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("KasseAnforderungDbox:" + OD.WS + " PowerOffState");
            throw new Exception("The method or operation is not implemented.");
        }

        public void KasseSetMBOX(GalvoniaDevice OD)
        {
            // The other states go through clsHelpFunc.ShowMessageBox, but this calls MsgBox on the
            // control directly, with the title Meldung and Daten2 as the text. No
            // opendevice/closedevice pair surrounds the call here.
            OD.FrmOM.axOman.MsgBox(3, "Meldung", OD.OMDaten.Daten2);
        }

        public void TouchButtonPressed(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("TouchButtonPressed:" + OD.WS + " PowerOffState");
            throw new Exception("The method or operation is not implemented.");
        }

        public void NumpadClosed(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("NumpadClosed:" + OD.WS + " PowerOffState");
            throw new Exception("The method or operation is not implemented.");
        }

        public void CreateMask(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("CreateMask:" + OD.WS + " PowerOffState");
            throw new Exception("The method or operation is not implemented.");
        }

        public void HandleDaten(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("HandleDaten:" + OD.WS + " PowerOffState");
            throw new Exception("The method or operation is not implemented.");
        }

        public void TouchMenuCard(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("TouchMenuCard:" + OD.WS + " PowerOffState");
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
    }
}
