/*
 * Shows a voucher note or a received message on the handheld and sends the waiter's confirmation
 * back as a reply file. CreateMask picks the mode from OMDaten.Daten. "GS" prints the
 * '|'-separated parts of Daten2 under INFO with one OK button; anything else lists OMList under
 * NACHRICHT EMPFANGEN with Cancel and Gelesen buttons. The chosen mode is kept in isGutschein, so
 * TouchButtonPressed, which runs on a later call, knows which buttons were on screen.
 */
using System;
using AxEldaTor;

namespace KassePelrivexGalvonia
{
    public class clsMessageEmpfangen : IGalvoniaState
    {
        GalvoniaDevice _OD;
        /// <summary>
        /// Set by CreateMask to the mode it drew, read by TouchButtonPressed, and cleared once OK
        /// is answered.
        /// </summary>
        bool isGutschein = false;
        public clsMessageEmpfangen(GalvoniaDevice OD)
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
            try
            {
                // Reset first, so a voucher mode left from an earlier mask never applies to a
                // message screen.
                isGutschein = false;
                if (OD.OMDaten.Daten == "GS")
                {

                    isGutschein = true;
                    OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                    OD.FrmOM.axOman.flushkeyboard();
                    OD.FrmOM.axOman.clrscr();
                    OD.FrmOM.axOman.SysMode(4);
                    OD.FrmOM.axOman.DefWindow(2, 0, 0, 160, 160);
                    OD.FrmOM.axOman.Locate(5, 0);
                    OD.FrmOM.axOman.printoem("INFO");

                    // zeile is the second Locate argument and grows by one for each printed line,
                    // starting at 3 while the heading used 0.
                    int zeile = 3;
                    int spalte = 2;

                    OD.FrmOM.axOman.TouchReset();
                    OD.FrmOM.axOman.selectfont(0);

                    // Each part of Daten2 becomes one printed line. An empty Daten2 splits into
                    // one empty part and so prints one blank line.
                    string[] split = OD.OMDaten.Daten2.Split('|');
                    foreach (string elem in split)
                    {
                        OD.FrmOM.axOman.Locate(spalte, zeile);
                        OD.FrmOM.axOman.selectfont(0);
                        OD.FrmOM.axOman.printoem(elem);
                        zeile++;
                    }

                    _OD.FrmOM.axOman.Locate(3, 8);
                    // Button code 23 is the KeyCode that TouchButtonPressed accepts in voucher
                    // mode.
                    _OD.FrmOM.axOman.TouchButton(3, 23, 8, 0, "", "OK");

                    OD.FrmOM.axOman.TouchEnable();
                    OD.FrmOM.axOman.getstring(255, 255, 0);
                    // Daten is cleared only after the voucher mask is fully drawn, so the next
                    // CreateMask shows a message unless "GS" is set again.
                    OD.OMDaten.Daten = String.Empty;
                }                
                else
                {
                    OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                    OD.FrmOM.axOman.flushkeyboard();
                    OD.FrmOM.axOman.clrscr();
                    OD.FrmOM.axOman.SysMode(4);
                    OD.FrmOM.axOman.DefWindow(2, 0, 0, 160, 160);
                    OD.FrmOM.axOman.Locate(5, 0);
                    OD.FrmOM.axOman.printoem("NACHRICHT EMPFANGEN");

                    int zeile = 3;
                    int spalte = 2;

                    OD.FrmOM.axOman.TouchReset();
                    OD.FrmOM.axOman.selectfont(0);

                    // Each OMList entry is printed unchanged on its own line.
                    foreach (string element in OD.OMDaten.OMList)
                    {
                        OD.FrmOM.axOman.Locate(spalte, zeile);
                        OD.FrmOM.axOman.selectfont(0);
                        OD.FrmOM.axOman.printoem(element);
                        zeile++;
                    }

                    _OD.FrmOM.axOman.Locate(3, 8);
                    // Cancel carries 22 and Gelesen 23; TouchButtonPressed turns these into the
                    // replies "C" and "GELESEN".
                    _OD.FrmOM.axOman.TouchButton(3, 22, 8, 0, "", "Cancel");
                    _OD.FrmOM.axOman.TouchButton(3, 23, 8, 0, "", "Gelesen");


                    OD.FrmOM.axOman.TouchEnable();
                    OD.FrmOM.axOman.getstring(255, 255, 0);
                }
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(_OD, new LogFileArgs(ex, "CreateMask", ex.Message, "clsMessageEmpfangen"));
            }
            finally
            {
                // Runs after a logged exception as well, so this method does not leave the device
                // open.
                OD.FrmOM.axOman.closedevice(OD.Serial);
            }
        }

        public void KasseAnforderungMBOX(GalvoniaDevice OD)
        {
            GalvoniaFilePCOM.WriteGalvoniaFile(OD.OMDaten.MSGBoxDaten, OD.WS);
        }

        public void KasseAnforderungDBOX(GalvoniaDevice OD)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void KasseSetMBOX(GalvoniaDevice OD)
        {
            clsHelpFunc.ShowMessageBox(OD);
        }

        public void TouchButtonPressed(GalvoniaDevice OD)
        {
            try
            {

                // In voucher mode only code 23 writes "OK" and leaves voucher mode. Other codes
                // write nothing, and the device is not reopened.
                if (isGutschein)
                {
                    if (OD.OMDaten.KeyCode == 23)
                    {
                        GalvoniaFilePCOM.WriteGalvoniaFile("OK", OD.WS);
                        isGutschein = false;
                    }
                }
                else
                {
                    // In message mode 22 replies "C" and 23 replies "GELESEN". Any other code
                    // writes no reply but still reaches runmacro below.
                    if (OD.OMDaten.KeyCode == 22)
                    {
                        GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
                    }
                    if (OD.OMDaten.KeyCode == 23)
                    {
                        GalvoniaFilePCOM.WriteGalvoniaFile("GELESEN", OD.WS);
                    }

                    // The device is opened here only in message mode, yet the finally block calls
                    // closedevice in both modes.
                    OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                    OD.FrmOM.axOman.runmacro(72);
                }
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(_OD, new LogFileArgs(ex, "TouchButtonPressed", ex.Message, "clsMessageEmpfangen"));
            }
            finally
            {
                OD.FrmOM.axOman.closedevice(OD.Serial);
            }
        }

        public void NumpadClosed(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("NumpadClosed:" + OD.WS + " MessageEmpfangen");
            throw new Exception("The method or operation is not implemented.");
        }

        public void HandleDaten(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("HandleDaten:" + OD.WS + " MessageEmpfangen");
            throw new Exception("The method or operation is not implemented.");
        }

        public IGalvoniaState ReturnState()
        {
            WriteLog.WriteLogFile("ReturnState: MessageEmpfangen");
            throw new Exception("The method or operation is not implemented.");
        }

        public void TouchMenuCard(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("TouchMenuCard:" + OD.WS + " MessageEmpfangen");
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
    }
}
