/*
 * Lets the waiter pick a course from OMDaten.DicGaenge and place the item before it (G-VOR) or
 * after it (G-OK) through GalvoniaBonierung.WriteBonierungGang. CreateMask clears the selection
 * and draws up to eight course rows as touch areas with codes 101 and up, plus the buttons C,
 * G-VOR and G-OK. TouchButtonPressed highlights a touched row and remembers its key and row
 * number. The placement buttons act only once a row has been picked; before that they only
 * re-enable input. Both C and a placement clear the Bonierfenster, CreateMaskOK and IsGangEnabled
 * flags.
 */
using System;
using AxEldaTor;

namespace KassePelrivexGalvonia
{
    public class clsGang : IGalvoniaState
    {
        GalvoniaDevice _OD;
        /// <summary>
        /// Row number of the highlighted course, starting at 1. A value of -1 means none, so the
        /// first pick has no earlier row to switch back.
        /// </summary>
        private Int32 _oldIndex = -1;
        /// <summary>
        /// Key of the picked course, formatted as five digits. It stays empty until a row is
        /// touched, and while empty G-VOR and G-OK write nothing.
        /// </summary>
        private String _Artikelnummer = String.Empty;

        public clsGang(GalvoniaDevice OD)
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
            throw new NotImplementedException();
        }

        public void CreateMask(GalvoniaDevice OD)
        {
            _oldIndex = -1;
            // Bt is the value passed to each bottom button.
            Int32 Bt = 64;
            _Artikelnummer = String.Empty;

            try
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                OD.FrmOM.axOman.flushkeyboard();
                OD.FrmOM.axOman.clrscr();
                OD.FrmOM.axOman.SysMode(4);
                OD.FrmOM.axOman.DefWindow(2, 0, 0, 160, 160);
                OD.FrmOM.axOman.TouchReset();
                OD.FrmOM.axOman.selectfont(0);

                OD.FrmOM.axOman.Locate(5, 0);
                OD.FrmOM.axOman.runmacro(104);
                OD.FrmOM.axOman.printoem("Gang einfügen");

                Int32 spalte = 0;
                Int32 zeile = 1;

                // Row n gets touch code 100 + n, so the first course is code 101. The touch area
                // covers 80 blanks, and the course name is then printed over them at the start of
                // the row.
                foreach (var element in OD.OMDaten.DicGaenge)
                {
                    OD.FrmOM.axOman.Locate(0, zeile);
                    OD.FrmOM.axOman.TouchStart(100 + zeile, (int)TTouchEvents.touchCancelOutside + (int)TTouchEvents.touchMouseUp, 0, "");
                    OD.FrmOM.axOman.repeatsequence(80, " ");
                    OD.FrmOM.axOman.TouchStop();
                    OD.FrmOM.axOman.Locate(spalte, zeile);
                    OD.FrmOM.axOman.selectfont(0);
                    OD.FrmOM.axOman.printoem(element.Value);
                    zeile++;
                    // Stops after row 8, so only the first eight DicGaenge entries can be picked.
                    // TouchButtonPressed counts rows in the same dictionary order.
                    if (zeile > 8)
                    {
                        break;
                    }
                }

                OD.FrmOM.axOman.Locate(0, 9);
                OD.FrmOM.axOman.TouchButton(3, 23, Bt, 0, "", "C");
                // G-VOR (code 24) is drawn only when IsGangVisible is set. C is 23 and G-OK is 25,
                // the codes TouchButtonPressed checks.
                if(OD.OMDaten.IsGangVisible)
                OD.FrmOM.axOman.TouchButton(3, 24, Bt, 0, "", "G-VOR");
                OD.FrmOM.axOman.Locate(17, 9);
                OD.FrmOM.axOman.TouchButton(3, 25, Bt, 0, "", "G-OK");
                OD.FrmOM.axOman.TouchEnable();
                OD.FrmOM.axOman.getstring(255, 255, 0);
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "CreateMask", ex.Message, "clsGang"));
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
            throw new NotImplementedException();
        }

        public void KasseSetMBOX(GalvoniaDevice OD)
        {
            clsHelpFunc.ShowMessageBox(OD);
        }

        public void TouchButtonPressed(GalvoniaDevice OD)
        {
            // C discards any pick and reinitialises the handheld through InitOM without writing a
            // placement.
            if (OD.OMDaten.KeyCode == 23) //C
            {
                OD.GetBonierfenster.BonierfensterAktiv = false;
                OD.OMDaten.CreateMaskOK = false;
                OD.OMDaten.IsGangEnabled = false;
                clsHelpFunc.InitOM(OD);
            }
            if (OD.OMDaten.KeyCode == 24) // VORHER
            {
                // G-VOR writes the picked course with TiposGang and flag "1". Without a pick
                // nothing is written; the device only re-enables touch and waits again.
                if (!String.IsNullOrEmpty(_Artikelnummer))
                {
                    OD.OMDaten.IsProduktInfo = false;
                    OD.GetBonierfenster.BonierfensterAktiv = false;
                    OD.OMDaten.CreateMaskOK = false;
                    GalvoniaBonierung objOB = new GalvoniaBonierung(1, _Artikelnummer, false, OD.OMDaten.TiposGang, false, String.Empty);
                    objOB.WriteBonierungGang(OD, "1");
                    OD.OMDaten.IsGangEnabled = false;
                }
                else
                {
                    OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                    OD.FrmOM.axOman.TouchEnable();
                    OD.FrmOM.axOman.getstring(255, 255, 0);
                    OD.FrmOM.axOman.closedevice(OD.Serial);
                }
            }
            if (OD.OMDaten.KeyCode == 25) // NACHHER
            {
                if (!String.IsNullOrEmpty(_Artikelnummer))
                {
                    OD.OMDaten.IsProduktInfo = false;
                    OD.GetBonierfenster.BonierfensterAktiv = false;
                    OD.OMDaten.CreateMaskOK = false;
                    OD.OMDaten.IsGangEnabled = false;
                    // G-OK writes with "00000" in place of TiposGang and flag "0". Here
                    // IsGangEnabled is cleared before the write, while G-VOR clears it after.
                    GalvoniaBonierung objOB = new GalvoniaBonierung(1, _Artikelnummer, false, "00000", false, String.Empty);
                    objOB.WriteBonierungGang(OD, "0");

                }
                else
                {
                    OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                    OD.FrmOM.axOman.TouchEnable();
                    OD.FrmOM.axOman.getstring(255, 255, 0);
                    OD.FrmOM.axOman.closedevice(OD.Serial);
                }
            }

            // Codes 101 to 129 map to rows 1 to 29, found by walking DicGaenge in CreateMask's
            // order, so code 103 picks the third entry. A code past the end of the dictionary
            // matches nothing and changes nothing.
            if (OD.OMDaten.KeyCode > 100 && OD.OMDaten.KeyCode < 130)
            {
                Int32 num = OD.OMDaten.KeyCode - 100;
                Int32 i = 1;
                foreach (var element in OD.OMDaten.DicGaenge)
                {
                    if (i == num)
                    {
                        OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                        OD.FrmOM.axOman.toggleline(num);
                        // D5 pads a numeric key to five digits, so key 12 becomes "00012".
                        _Artikelnummer = String.Format("{0:D5}", element.Key);
                        // The new row is toggled first, then the old one. Touching the same row
                        // again toggles it twice, so it stays highlighted.
                        if (_oldIndex > 0)
                            OD.FrmOM.axOman.toggleline(_oldIndex);
                        _oldIndex = num;

                        OD.FrmOM.axOman.getstring(255, 255, 0);                        
                        OD.FrmOM.axOman.closedevice(OD.Serial);
                    }
                    i++;
                }
            }
        }
        
        public void NumpadClosed(GalvoniaDevice OD)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Does nothing: choices in this state arrive only through touch buttons.
        /// </summary>
        public void HandleDaten(GalvoniaDevice OD)
        {
        }

        public void TouchMenuCard(GalvoniaDevice OD)
        {
            throw new NotImplementedException();
        }

        public IGalvoniaState ReturnState()
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
