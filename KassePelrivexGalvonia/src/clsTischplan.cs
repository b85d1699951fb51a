using System;

namespace KassePelrivexGalvonia
{
    /// <summary>
    /// Table plan state (SHOW-DBOXTISCHPLAN): a numpad asks for the table number, which the till
    /// gets as table × 100 in 16 digits; an empty numpad sends "T-KE", an order card "T-OC".
    /// </summary>
    public class clsTischplan : IGalvoniaState
    {
        private GalvoniaDevice _OD;

        public clsTischplan(GalvoniaDevice OD)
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

        /// <summary>
        /// Shows the table-number numpad; the answer comes with NumpadClosed. No reply here.
        /// </summary>
        public void CreateMask(GalvoniaDevice OD)
        {
            // The login's request for the table plan is used up once the plan is shown.
            clsVariablen.showTischplan = false;
            OD.GetBonierfenster.BonierfensterAktiv = false;
            try
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                OD.FrmOM.axOman.flushkeyboard();
                OD.FrmOM.axOman.TouchReset();
                OD.FrmOM.axOman.TouchEnable();
                OD.FrmOM.axOman.SysMode(4); //Tastaturckschaltung inaktiv
                OD.FrmOM.axOman.DefWindow(2, 0, 0, 160, 160);
                OD.FrmOM.axOman.clrscr();
                OD.FrmOM.axOman.GetNumber(16, "Tischnummer eingeben");
                OD.FrmOM.axOman.getstring(255, 255, 0);
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "CreateMask", ex.Message, "clsTischplan"));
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
            WriteLog.WriteLogFile("TouchButtonPressed:" + OD.WS + " Tischplan");
        }

        /// <summary>
        /// An empty numpad sends "T-KE". A table number is sent times 100 in 16 digits: 12 becomes
        /// 0000000000001200. A number that does not parse shows the numpad again without a reply.
        /// </summary>
        public void NumpadClosed(GalvoniaDevice OD)
        {
            try
            {
                if (OD.OMDaten.Daten == string.Empty)
                {
                    GalvoniaFilePCOM.WriteGalvoniaFile("T-KE", OD.WS);
                    return;
                }

                // For the Swiss setting, commas become dots before parsing.
                string eingabe = OD.OMDaten.Daten;
                if (clsVariablen.schweiz)
                    eingabe = eingabe.Replace(',', '.');

                double tisch;
                if (!double.TryParse(eingabe, out tisch))
                {
                    CreateMask(OD);
                    return;
                }

                long tischnummer = (long)Math.Round(Math.Round(tisch, 2) * 100);
                OD.OMDaten.Tischnummer = tischnummer;
                GalvoniaFilePCOM.WriteGalvoniaFile(string.Format("{0:D16}", tischnummer), OD.WS);
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "NumpadClosed", ex.Message, "clsTischplan"));
            }
        }

        /// <summary>
        /// "OC" is order card data: key code 1 sends the card number as "T-OC", any other key code
        /// "C". Anything else (scan codes 71/73/74) only shows the numpad again.
        /// </summary>
        public void HandleDaten(GalvoniaDevice OD)
        {
            try
            {
                if (OD.OMDaten.Daten == "OC")
                {
                    if (OD.OMDaten.KeyCode == 1)
                    {
                        // The card number comes in hex: "1F" is sent as "31" padded to 18
                        // characters and kept as table 3100.
                        long zahl = long.Parse(OD.OMDaten.Daten2, System.Globalization.NumberStyles.HexNumber);
                        GalvoniaFilePCOM.WriteGalvoniaFile("T-OC", zahl.ToString().PadRight(18), OD.WS);
                        OD.OMDaten.Tischnummer = zahl * 100;
                    }
                    else
                    {
                        GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
                    }
                }
                else
                {
                    CreateMask(OD);
                }
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "HandleDaten", ex.Message, "clsTischplan"));
            }
        }

        public IGalvoniaState ReturnState()
        {
            return this;
        }

        public void TouchMenuCard(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("TouchMenuCard:" + OD.WS + " Tischplan");
        }

        #endregion
    }
}
