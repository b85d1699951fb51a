/*
 * Serves a Galvonia device state in which a numeric code is typed on the touch screen and passed
 * on through GalvoniaFilePCOM. When Daten is SHOWBD, CreateMask shows the BDXX list and clears
 * Daten afterwards; otherwise it draws a mask with the name from Daten and a code prompt.
 * TouchButtonPressed collects digit keys in the code field across calls and sends or discards them
 * on the OK, C and Kasse keys. HandleDaten answers a choice made from BdList. Each device access
 * is bracketed by opendevice in oemgrid mode and closedevice in finally.
 */
using System;

namespace KassePelrivexGalvonia
{
    public class clsAnmeldungChef : IGalvoniaState
    {
        private const int SHOW_FULL_LINE = 255;

        private GalvoniaDevice _OD;
        /// <summary>
        /// Holds the digits typed so far. It is kept between TouchButtonPressed calls and reset to
        /// empty after each OK, C or Kasse key.
        /// </summary>
        string code = string.Empty;

        #region IInterfaceGalvonia Members

        public clsAnmeldungChef(GalvoniaDevice OD)
        {
            _OD = OD;
        }

        public void PowerOn(GalvoniaDevice OD)
        {
            clsHelpFunc.InitOM(OD);
        }

        public void CreateMask(GalvoniaDevice OD)
        {

            #region Create Pin Input Mask
            if (OD.OMDaten.Daten == "SHOWBD")
            {
                try
                {
                    OD.FrmOM.axOman.opendevice(OD.Serial, (short)Modus.oemgrid); // Set gemeinsamer Speicher
                    OD.FrmOM.axOman.clrscr(); //Kassenschirm löschen
                    OD.FrmOM.axOman.TouchReset(); // Eingabepuffer löschen
                    OD.FrmOM.axOman.flushkeyboard(); // Tastatur löschen

                    OD.FrmOM.axOman.ListfileShow("BDXX", 1, 0, 0);


                    OD.FrmOM.axOman.getstring(SHOW_FULL_LINE, SHOW_FULL_LINE, 0); //Touch ausblenden

                }
                catch (Exception ex)
                {
                    WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "CreateMask", ex.Message, "clsBDList"));
                }
                finally
                {
                    OD.FrmOM.axOman.closedevice(OD.Serial);
                    // Clearing Daten in finally means the list is shown once. The next CreateMask
                    // call, such as one from NumpadClosed with empty Daten, takes the code-mask
                    // branch below.
                    OD.OMDaten.Daten = string.Empty;
                }
                // Returns so the code mask is not drawn over the list.
                return;
            }
            #endregion
            try
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, (short)Modus.oemgrid); // Set gemeinsamer Speicher
                OD.FrmOM.axOman.runmacro(113);
                OD.FrmOM.axOman.Locate(3, 0);
                // In this branch Daten is printed as the name, so here it holds the name text
                // rather than the SHOWBD command.
                OD.FrmOM.axOman.printoem(@"Name: " + OD.OMDaten.Daten);
                OD.FrmOM.axOman.Locate(3,1);
                OD.FrmOM.axOman.printoem(@"Code: ");
                OD.FrmOM.axOman.TouchEnable();
                
                OD.FrmOM.axOman.editstring(SHOW_FULL_LINE, SHOW_FULL_LINE, 15, string.Empty);
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "CreateMask", ex.Message, "clsAnmeldung"));
            }
            finally
            {
                OD.FrmOM.axOman.closedevice(OD.Serial);
            }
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

        public void GetString(GalvoniaDevice OD)
        {
            try
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, (short)Modus.oemgrid); // Set gemeinsamer Speicher
                OD.FrmOM.axOman.getstring(SHOW_FULL_LINE, SHOW_FULL_LINE, 0);
            }
            catch (Exception ex)
            {
                // Unlike the other methods, errors here go to WriteLogFile with the message text
                // only.
                WriteLog.WriteLogFile("GetString: " + ex.Message);
            }
            finally
            {
                OD.FrmOM.axOman.closedevice(OD.Serial);
            }

        }

        public void TouchButtonPressed(GalvoniaDevice OD)
        {
            char keyCode = System.Convert.ToChar(OD.OMDaten.KeyCode);

            #region key numbers
            // Only the digit codes 48 to 57 are appended as characters.
            if (OD.OMDaten.KeyCode >= (int)TKeyCode.kc0 && OD.OMDaten.KeyCode <= (int)TKeyCode.kc9)
			{
				// Digits are appended in key order; for example, keys 4 then 2 give code "42".
				code += keyCode.ToString();
			}
            #endregion

            #region OK Button
            if (OD.OMDaten.KeyCode == 28)
            {
                int _code = 0;
                // A failed parse, from an empty code or a number too large for int, sends 0, which
                // is written as 0000|.
                if (!int.TryParse(code, out _code)) _code = 0;
				// D4 pads to at least four digits. Code 42 is written with OK as 0042|, while
				// 123456 stays 123456|.
				GalvoniaFilePCOM.WriteGalvoniaFile("OK", string.Format("{0:D4}", _code) + '|', OD.WS);
				code = string.Empty; 
            }
            #endregion
            #region C Button
            // Each control key clears code, so the next entry starts empty even if nothing was
            // sent.
            if (OD.OMDaten.KeyCode == 27)
            {
                GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
                code = string.Empty; 
            }
            #endregion
            #region Kasse Button
            if (OD.OMDaten.KeyCode == 29)
            {
                GalvoniaFilePCOM.WriteGalvoniaFile("K-KEDISP", OD.WS);
                code = string.Empty; 
            }
            #endregion
        }

        public void NumpadClosed(GalvoniaDevice OD)
        {
            if (OD.OMDaten.Daten == string.Empty)
            {
                CreateMask(OD);
            }
            else
            {
                GalvoniaFilePCOM.WriteGalvoniaFile(OD.OMDaten.Daten, OD.WS);
                // Frage Artikelliste ab
                clsVariablen.showTischplan = true;
                if (GalvoniaFilePCOM.ReadGalvoniaArtikelFile(OD.WS))
                {
                    OD.OMDaten.OMList = GalvoniaFilePCOM.List;
                    clsHelpFunc clsHelpFunc = new clsHelpFunc(OD);
                    clsHelpFunc.LadeArtikelToOM();
                }
            }
        }

        public void HandleDaten(GalvoniaDevice OD)
        {
            // A clear key answers C whatever entry is selected.
            if (OD.OMDaten.KeyCode == (int)TKeyCode.kcClear)
            {
                GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
            }
            else
            {
                // With an empty BdList nothing is written.
                if (OD.OMDaten.BdList.Count > 0)
                {
                    // The entry at ListIndex is split on | and only its first field is sent with
                    // OK, trimmed and with | appended. For example, " 12 |Name" sends 12|.
                    string[] _daten = OD.OMDaten.BdList[OD.OMDaten.ListIndex].Split('|');
                    GalvoniaFilePCOM.WriteGalvoniaFile("OK", _daten[0].Trim() + "|", OD.WS);
                }
            }
        }

        public void TouchMenuCard(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("TouchMenuCard:" + OD.WS + " Anmeldung");
            throw new System.Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
