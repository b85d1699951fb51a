/*
 * Drives a split screen where booked positions are moved between two quantity columns and then
 * handed back as a rebooking list. CreateMask must run first: it builds SplittPos from OMList,
 * takes its current page into BonierListe, runs the screen macro for the mode and draws every row.
 * Touch keys 101–129 select a row and move menge left or right through SplittPos; NumpadClosed
 * fills menge when a quantity was asked for. Other keys page through the list or write "C",
 * "SPLITTUM" or "UEBERNEHMEN" with the rebooking list. getStringCounter is shared by every path
 * that requests input.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace KassePelrivexGalvonia
    {
    public class clsSplitten : IGalvoniaState
        {

        #region "Globale Variablen"
        private GalvoniaDevice _OD;
        /// <summary>
        /// Row on the current page picked by the last row key, 0-based; it is -1 until one is
        /// pressed. RefreshSplittArtikel redraws this row.
        /// </summary>
        private int zeileIndex = -1;
        /// <summary>
        /// Set when a row key asked for a quantity. The next NumpadClosed then stores the input in
        /// menge instead of sending a price.
        /// </summary>
        private Boolean bMengeEingeben = false;
        /// <summary>
        /// True when CreateMask was called with Daten "MB"; key 30 then sends "UEBERNEHMEN" instead
        /// of "SPLITTUM".
        /// </summary>
        private Boolean isMBaktive = false;
        /// <summary>
        /// Set by key 30 outside MB mode and reset by CreateMask. The next "SHOW-TISCH" event
        /// enables the card reader once and clears it; ShowNumPadTischnummer checks it too.
        /// </summary>
        private Boolean bActivateOrdercardReader = false;
        /// <summary>
        /// Rows of the current page, each a '|'-separated record whose field 0 is passed to
        /// SplittPos. It is replaced by SplittPos.BlaetterList on every page change.
        /// </summary>
        private List<string> BonierListe;
        /// <summary>
        /// Amount to move with the next row key. It is reset to 0 after each move, so 0 is passed
        /// when no quantity was entered.
        /// </summary>
        private int menge = 0;
        /// <summary>
        /// Created anew by each CreateMask; every other method that uses it assumes CreateMask has
        /// already run.
        /// </summary>
        private GalvoniaTischSplittPosition SplittPos;
        /// <summary>
        /// Counts outstanding getstring requests. Every path that calls getstring first checks that
        /// it is zero, so only one input request is pending at a time. Each incoming touch or data
        /// event decrements it, but not below zero.
        /// </summary>
        private int getStringCounter = 0;
        #endregion
  
        #region "Konstruktor"
        public clsSplitten(GalvoniaDevice OD)
            {
            _OD = OD;
            }
        #endregion

        #region "ZustandsFunktionen"

        public void PowerOn(GalvoniaDevice OD)
            {
            clsHelpFunc.InitOM(OD);
            }

        public void PowerOff(GalvoniaDevice OD)
            {
            WriteLog.WriteLogFile("PowerOff:" + OD.WS + " clsRetrZi");
            throw new System.Exception("The method or operation is not implemented.");
            }

        public void CreateMask(GalvoniaDevice OD)
            {
            // A new mask starts with no pending input and the card reader off, so counts left from
            // the previous screen cannot block the first request.
            getStringCounter = 0;
            bActivateOrdercardReader = false;
            try
                {
                BonierlisteBearbeiten(OD.OMDaten);

                OD.FrmOM.axOman.opendevice(OD.Serial, 16);

                // MB mode and normal mode run different screen macros; isMBaktive remembers the
                // choice for key 30.
                if (OD.OMDaten.Daten == "MB")
                    {
                    OD.FrmOM.axOman.runmacro(77);
                    isMBaktive = true;
                    }
                else
                    {
                    isMBaktive = false;
                    OD.FrmOM.axOman.runmacro(56);
                    }


                // ShowBonierArtikel draws on the device opened here, closes it itself and issues
                // the first input request.
                ShowBonierArtikel(OD, true);
                }

            catch (System.Exception e)
                {

                // A failure while building SplittPos or drawing is only logged; the device is
                // still closed.
                WriteLog.WriteLogFile(e.Message);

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
            // The touch answers the pending input request, so the count drops by one but never
            // below zero.
            if (getStringCounter > 0) getStringCounter = getStringCounter - 1;
            // These bounds are used again below for keys that fell through every row band.
            int key_menge = 100;
            int key_art = 130;
            bool mbactive  = false;
            try
                {

                // Keys 101–129 address rows in three bands: 101–109 move left, 121–129 move right,
                // and 111–119 depend on the touch type. Keys 110 and 120 match no band and fall
                // through to the input request below.
                if (OD.OMDaten.KeyCode > 100 && OD.OMDaten.KeyCode < 130)
                    {
                    if (OD.OMDaten.KeyCode > 100 && OD.OMDaten.KeyCode < 110)
                        {
                        // Example: key 104 gives zeileIndex 3, the fourth row on the page.
                        zeileIndex = OD.OMDaten.KeyCode - 101;
                        // Only rows present on the current page can be split; a key for an empty
                        // row just re-requests input.
                        if (BonierListe.Count > zeileIndex)
                            {
                            string[] tpos = BonierListe[zeileIndex].Split(Convert.ToChar("|"));
                            // Field 0 of the row and menge go to SplittToLeft, and the record it
                            // returns replaces the row.
                            BonierListe[zeileIndex] = SplittPos.SplittToLeft(tpos[0], menge);
                            menge = 0;
                            RefreshSplittArtikel(OD);
                            }
                        else
                            {
                            if (getStringCounter == 0)
                                GetString(OD);
                            
                            }


                        return;
                        }
                    if (OD.OMDaten.KeyCode > 120 && OD.OMDaten.KeyCode < 130)
                        {
                        // Example: key 123 gives zeileIndex 2.
                        zeileIndex = OD.OMDaten.KeyCode - 121;
                        if (BonierListe.Count > zeileIndex)
                            {
                            string[] tpos = BonierListe[zeileIndex].Split(Convert.ToChar("|"));
                            string result = SplittPos.SplittToRight(tpos[0], menge);
                            // When SplittToRight returns "MB", the move is done by
                            // SplittToRightWithSorting over the whole page instead of by replacing
                            // this one row.
                            if (result == "MB")
                                {
                                mbactive = SplittPos.SplittToRightWithSorting(BonierListe, tpos[0]);
                                }
                            else
                                {
                                BonierListe[zeileIndex] = result;
                                }
                            menge = 0;
                            // When the sorted move returns true, the whole page is redrawn in the
                            // MB layout; otherwise only the picked row is refreshed.
                            if (mbactive)
                                ShowBonierArtikelMB(_OD, false);
                            else
                                RefreshSplittArtikel(OD);
                            
                            }
                        else
                            {
                            if (getStringCounter == 0)
                                GetString(OD);
                            
                            }


                        return;
                        }
                    if (OD.OMDaten.KeyCode > 110 && OD.OMDaten.KeyCode < 120)
                        {
                        // Keys 111–119 map to rows 0–8.
                        zeileIndex = OD.OMDaten.KeyCode - 111;

                        // Touch type 8010 treats this band like the right-move band.
                        if (OD.OMDaten.TouchTypes == EldaTor.TOUCH_TYPES.TOUCH_8010)
                            {
                            if (BonierListe.Count > zeileIndex)
                                {
                                string[] tpos = BonierListe[zeileIndex].Split(Convert.ToChar("|"));
                                string result = SplittPos.SplittToRight(tpos[0], menge);
                                if (result == "MB")
                                    {
                                    mbactive = SplittPos.SplittToRightWithSorting(BonierListe, tpos[0]);
                                    }
                                else
                                    {
                                    BonierListe[zeileIndex] = result;
                                    }
                                menge = 0;
                                if (mbactive)
                                    ShowBonierArtikelMB(_OD, false);
                                else
                                    RefreshSplittArtikel(OD);

                                }
                            else
                                {
                                if (getStringCounter == 0)
                                    GetString(OD);
                                
                                }

                            return;
                            }

                        // Touch type 8030 treats this band like the left-move band.
                        if (OD.OMDaten.TouchTypes == EldaTor.TOUCH_TYPES.TOUCH_8030)
                            {
                            if (BonierListe.Count > zeileIndex)
                                {
                                string[] tpos = BonierListe[zeileIndex].Split(Convert.ToChar("|"));
                                BonierListe[zeileIndex] = SplittPos.SplittToLeft(tpos[0], menge);
                                menge = 0;
                                RefreshSplittArtikel(OD);
                                }
                            else
                                {
                                if (getStringCounter == 0)
                                    GetString(OD);
                                
                                }
                            return;
                            }

                        // Types 8020 and 8040 ask for the quantity first and do not move the row
                        // here. Macro 86 is run, input is requested if none is pending, and
                        // bMengeEingeben makes the next NumpadClosed store the input in menge.
                        if (OD.OMDaten.TouchTypes == EldaTor.TOUCH_TYPES.TOUCH_8020)
                            {
                            if (BonierListe.Count > 0 && zeileIndex <= BonierListe.Count - 1)
                                {
                                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                                OD.FrmOM.axOman.runmacro(86);
                                if (getStringCounter == 0)
                                    {
                                    getStringCounter = getStringCounter + 1;
                                    OD.FrmOM.axOman.getstring(255, 255, 0);
                                    }
                                OD.FrmOM.axOman.closedevice(OD.Serial);
                                bMengeEingeben = true;
                                return;
                                }
                            }
                        if (OD.OMDaten.TouchTypes == EldaTor.TOUCH_TYPES.TOUCH_8040)
                            {
                            if (BonierListe.Count > 0 && zeileIndex <= BonierListe.Count - 1)
                                {
                                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                                OD.FrmOM.axOman.runmacro(86);
                                if (getStringCounter == 0)
                                    {
                                    getStringCounter = getStringCounter + 1;
                                    OD.FrmOM.axOman.getstring(255, 255, 0);
                                    }
                                OD.FrmOM.axOman.closedevice(OD.Serial);
                                bMengeEingeben = true;
                                return;
                                }
                            }

                        }
                    }

                // Reached only by keys 110 and 120 and by keys 111–119 that no touch-type branch
                // handled; it just re-requests input.
                if (OD.OMDaten.KeyCode > key_menge && OD.OMDaten.KeyCode < key_art)
                    {
                        if (getStringCounter == 0)
                            GetString(OD);
                    
                    return;
                    }
                if (OD.OMDaten.KeyCode == 26)
                    {
                    // Keys 26 and 27 page up and down through SplittPos.
                    ButtonUpDown("PGUP");
                    return;
                    }
                if (OD.OMDaten.KeyCode == 27)
                    {
                    ButtonUpDown("PGDN");
                    return;
                    }
                if (OD.OMDaten.KeyCode == 28)
                    {
                    // Key 28 answers "C".
                    GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
                    return;
                    }
                if (OD.OMDaten.KeyCode == 29)
                    {
                    // Key 29 sends the rebooking list from SplittPos under "SPLITTUM".
                    GalvoniaFilePCOM.WriteGalvoniaFile("SPLITTUM", SplittPos.ListTischPosUmbuchen(), OD.WS);
                    return;
                    }
                if (OD.OMDaten.KeyCode == 30)
                    {
                    // In MB mode key 30 sends the list as "UEBERNEHMEN". Otherwise it also arms
                    // the card reader for the next "SHOW-TISCH" and sends "SPLITTUM".
                    if (isMBaktive)
                        {
                        GalvoniaFilePCOM.WriteGalvoniaFile("UEBERNEHMEN", SplittPos.ListTischPosUmbuchen(), OD.WS);
                        }
                    else
                        {
                        bActivateOrdercardReader = true;
                        GalvoniaFilePCOM.WriteGalvoniaFile("SPLITTUM", SplittPos.ListTischPosUmbuchen(), OD.WS);
                        return;
                        }
                    return;
                    }


                }
            catch (System.Exception ex)
                {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "TouchButtonPressed", ex.Message, "clsSplitten"));
                }
            }

        public void NumpadClosed(GalvoniaDevice OD)
            {
            try
                {
                // Quantity mode was set by an 8020 or 8040 row key. Unreadable input counts as 1,
                // and nothing is sent to the file.
                if (bMengeEingeben)
                    {
                    if (!int.TryParse(OD.OMDaten.Daten, out menge))
                        menge = 1;
                    bMengeEingeben = false;
                    
                    }

                else
                    {
                    // Otherwise the input is a price, and empty input answers "C".
                    if (OD.OMDaten.Daten != String.Empty)
                        {

                        // For the Swiss setting, commas become dots, and the dot is parsed as the
                        // decimal point whatever the machine's culture.
                        if (clsVariablen.schweiz)
                            {
                            if (OD.OMDaten.Daten.Contains(","))
                                {
                                char[] data = OD.OMDaten.Daten.ToCharArray();
                                OD.OMDaten.Daten = string.Empty;
                                for (int i = 0 ; i < data.Length ; i++)
                                    {
                                    if (data[i] == Convert.ToChar(","))
                                        {
                                        data[i] = Convert.ToChar(".");
                                        }
                                    OD.OMDaten.Daten += data[i];

                                    }
                                }
                            }


                        // The price is rounded to two decimals, turned into cents and sent as 16
                        // zero-padded digits. For example, an input read as 12.5 gives 1250 and
                        // "0000000000001250". Any parse failure lands in the catch and answers
                        // "C".
                        int intpreis = (int)Math.Round(Math.Round(double.Parse(OD.OMDaten.Daten, clsVariablen.Zahlenformat), 2) * 100);
                        GalvoniaFilePCOM.WriteGalvoniaFile(string.Format("{0:D16}", intpreis), OD.WS);

                        }
                    else
                        GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);

                    }
                }
            catch
                {
                GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
                }
            }

        public void HandleDaten(GalvoniaDevice OD)
            {
            // An "OC" event with key code 1 carries a hexadecimal number in Daten2; any other key
            // code answers "C". This path leaves getStringCounter untouched.
            if (OD.OMDaten.Daten == "OC")
                {
                if (OD.OMDaten.KeyCode == 1)
                    {
                    // Daten2 is read as hexadecimal, sent in decimal padded to 18 characters, and
                    // stored times 100 as Tischnummer. Example: "1A" is 26, sent as "26" plus 16
                    // spaces, and Tischnummer becomes 2600. A bad hex string throws out of this
                    // method, which has no try block.
                    long zahl = long.Parse(OD.OMDaten.Daten2, System.Globalization.NumberStyles.HexNumber);
                    GalvoniaFilePCOM.WriteGalvoniaFile("T-OC", zahl.ToString().PadRight(18), OD.WS);
                    zahl = (long)Math.Round(zahl * (decimal)(100.0), 2);
                    OD.OMDaten.Tischnummer = zahl;
                    }
                else
                    {
                    GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
                    }
                
                }
            else
                {
                // Every other event answers a pending input request.
                if (getStringCounter > 0) getStringCounter = getStringCounter - 1;
                if (OD.OMDaten.Daten == "SHOW-TISCH")
                    {
                    // The card reader is enabled only right after key 30 outside MB mode and only
                    // on a device that uses one. The flag is cleared so this happens once;
                    // otherwise macro 89 is run.
                    if (bActivateOrdercardReader && OD.OMDaten.UseOrdercardReader)
                        {
                        bActivateOrdercardReader = false;
                        if (OD.OMDaten.UseOrdercardReader)
                            {
                            OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                            int iReader = 0x85;
                            OD.FrmOM.axOman.enablecardreader(iReader);
                            OD.FrmOM.axOman.closedevice(OD.Serial);
                            }
                        }
                    else
                        {
                        OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                        OD.FrmOM.axOman.runmacro(89);
                        OD.FrmOM.axOman.closedevice(OD.Serial);
                        }
                    
                    }
                else
                    {

                    // Any other data just re-requests input when none is pending.
                    if (getStringCounter == 0)
                        GetString(OD);
                    }
                }
            }

       
        public IGalvoniaState ReturnState()
            {
            return this;
            }
        #endregion

        #region "CustomMethods"

        /// <summary>
        /// PageUp and PageDown report whether the page changed. If it did, the new page replaces
        /// BonierListe, then rows 1–8 are blanked and redrawn; if not, input is re-requested.
        /// </summary>
        private void ButtonUpDown(string aktion)
            {
            Boolean refreshList = false;

            if (aktion == "PGDN")
                {
                refreshList = SplittPos.PageDown();
                }
            else
                {
                refreshList = SplittPos.PageUp();
                }
            if (refreshList)
                {
                BonierListe = SplittPos.BlaetterList;
                // LeerZeilen leaves the device open and ShowBonierArtikel closes it, so the two
                // calls must stay in this order.
                LeerZeilen(_OD);
                ShowBonierArtikel(_OD, false);
                }
            else
                {

                if (getStringCounter == 0)
                    GetString(_OD);
 
                }
                      
            }

        /// <summary>
        /// Draws the header and every row of BonierListe on a device the caller has already opened.
        /// It then always requests input and closes the device, even after an error. initar is
        /// passed on to GalvoniaTischPosition.
        /// </summary>
        private void ShowBonierArtikel(GalvoniaDevice OD, Boolean initar)
            {
            try
                {
                List<string> data = new List<string>();


   
                OD.FrmOM.axOman.Locate(1, 0);
                // GetSumme returns two '|'-separated parts: part 0 goes at column 1 of row 0, and
                // part 1 goes at column 15 and into SuTisch. A result with fewer than two parts
                // throws and is logged.
                string[] suTisch = SplittPos.GetSumme().Split(Convert.ToChar("|"));
                OD.OMDaten.SuTisch = suTisch[1];
                OD.FrmOM.axOman.printoem(suTisch[0]);
                OD.FrmOM.axOman.Locate(7, 0);
                OD.FrmOM.axOman.printoem("SPLITT");
                OD.FrmOM.axOman.Locate(15, 0);
                OD.FrmOM.axOman.printoem(suTisch[1]);
               
                if (BonierListe.Count > 0)
                    data = BonierListe;

                // Rows start at screen row 1 under the header. Each row shows the first quantity
                // right-aligned in six columns, "* " and the article text at column 6, and the
                // second quantity at column 23 only when it is non-zero, after ten blanks clear
                // the old value.
                int zeilenzaehler = 1;
                foreach (string OMzl in data)
                    {
                    GalvoniaTischPosition item = new GalvoniaTischPosition(OMzl, initar);
                    OD.FrmOM.axOman.Locate(0, zeilenzaehler);
                    OD.FrmOM.axOman.printoem(item.FMenge.PadLeft(6));
                    OD.FrmOM.axOman.Locate(6, zeilenzaehler);
                    OD.FrmOM.axOman.printoem("* " + item.FArbez.ToString());
                    OD.FrmOM.axOman.Locate(23, zeilenzaehler);
                    OD.FrmOM.axOman.repeatsequence(10, " ");
                    OD.FrmOM.axOman.Locate(23, zeilenzaehler);
                    if (int.Parse(item.FMenge2) != 0)
                        OD.FrmOM.axOman.printoem(item.FMenge2);
                    OD.FrmOM.axOman.selectfont(0);

                    zeilenzaehler++;

                    }

                }
            catch (System.Exception m)
                {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(m, "ShowBonierArtikel", m.Message, "clsSplitten"));
                }

            finally
                {
                // This request is made without checking getStringCounter; the count goes up by one
                // on every call.
                getStringCounter = getStringCounter + 1;
                OD.FrmOM.axOman.getstring(255, 255, 0);
                OD.FrmOM.axOman.closedevice(OD.Serial);
                }
            }

        /// <summary>
        /// Draws the same way as ShowBonierArtikel, but opens the device itself and first runs
        /// macro 77, the macro CreateMask runs in MB mode. It is used after a sorted right move.
        /// </summary>
        private void ShowBonierArtikelMB(GalvoniaDevice OD, Boolean initar)
            {
            try
                {
                List<string> data = new List<string>();

                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                OD.FrmOM.axOman.runmacro(77);
                

                OD.FrmOM.axOman.Locate(1, 0);
                string[] suTisch = SplittPos.GetSumme().Split(Convert.ToChar("|"));
                OD.OMDaten.SuTisch = suTisch[1];
                OD.FrmOM.axOman.printoem(suTisch[0]);
                OD.FrmOM.axOman.Locate(7, 0);
                OD.FrmOM.axOman.printoem("SPLITT");
                OD.FrmOM.axOman.Locate(15, 0);
                OD.FrmOM.axOman.printoem(suTisch[1]);

                if (BonierListe.Count > 0)
                    data = BonierListe;


                int zeilenzaehler = 1;
                foreach (string OMzl in data)
                    {
                    GalvoniaTischPosition item = new GalvoniaTischPosition(OMzl, initar);
                    OD.FrmOM.axOman.Locate(0, zeilenzaehler);
                    OD.FrmOM.axOman.printoem(item.FMenge.PadLeft(6));
                    OD.FrmOM.axOman.Locate(6, zeilenzaehler);
                    OD.FrmOM.axOman.printoem("* " + item.FArbez.ToString());
                    OD.FrmOM.axOman.Locate(23, zeilenzaehler);
                    OD.FrmOM.axOman.repeatsequence(10, " ");
                    OD.FrmOM.axOman.Locate(23, zeilenzaehler);
                    if (int.Parse(item.FMenge2) != 0)
                        OD.FrmOM.axOman.printoem(item.FMenge2);
                    OD.FrmOM.axOman.selectfont(0);

                    zeilenzaehler++;

                    }

                }
            catch (System.Exception m)
                {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(m, "ShowBonierArtikel", m.Message, "clsSplitten"));
                }

            finally
                {
                getStringCounter = getStringCounter + 1;
                OD.FrmOM.axOman.getstring(255, 255, 0);
                OD.FrmOM.axOman.closedevice(OD.Serial);
                }
            }

        private void RefreshSplittArtikel(GalvoniaDevice OD)
            {
            try
                {
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                OD.FrmOM.axOman.Locate(1, 0);
                string[] suTisch = SplittPos.GetSumme().Split(Convert.ToChar("|"));
                OD.OMDaten.SuTisch = suTisch[1];
                OD.FrmOM.axOman.printoem(suTisch[0].PadRight(5, ' '));
                OD.FrmOM.axOman.Locate(15, 0);
                OD.FrmOM.axOman.printoem(suTisch[1].PadRight(7, ' '));

               
                int zeilenzaehler = zeileIndex + 1;
                string OMzl = BonierListe[zeileIndex];
                GalvoniaTischPosition item = new GalvoniaTischPosition(OMzl, false);

                        OD.FrmOM.axOman.Locate(0, zeilenzaehler);
                        OD.FrmOM.axOman.repeatsequence(10, " ");
                        OD.FrmOM.axOman.Locate(0, zeilenzaehler);
                        // Each quantity field is blanked first and printed only when non-zero, so
                        // a zero amount shows as an empty column.
                        if (int.Parse(item.FMenge) != 0)
                            OD.FrmOM.axOman.printoem(item.FMenge.PadLeft(6));
                        OD.FrmOM.axOman.Locate(23, zeilenzaehler);
                        OD.FrmOM.axOman.repeatsequence(10, " ");
                        OD.FrmOM.axOman.Locate(23, zeilenzaehler);
                        if (int.Parse(item.FMenge2) != 0)
                            OD.FrmOM.axOman.printoem(item.FMenge2);

                        // Input is requested only if none is pending.
                        if (getStringCounter == 0)
                            {
                            getStringCounter = getStringCounter + 1;
                            OD.FrmOM.axOman.getstring(255, 255, 0);
                            }
                        OD.FrmOM.axOman.closedevice(OD.Serial);

                }
            catch (System.Exception e)
                {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(e, "ShowBonierArtikel", e.Message, "clsSplitten"));
                }

            
            }

        private string GetTischsumme(string data)
            {
            string strLine = string.Empty;
            try
                {
                string[] zeile = data.Split(Convert.ToChar("|"));
                if (zeile[0].Trim() == "-")
                    {
                    strLine = zeile[0].Trim() + string.Format("{0:F}", double.Parse(zeile[1].Trim()));
                    }
                else
                    strLine = string.Format("{0:F}", double.Parse(zeile[1].Trim()));
                }
            catch (System.Exception)
                {
                return "0,00";
                }
            return strLine;
            }

        /// <summary>
        /// Blanks screen rows 1–8 with 80 spaces each and enables touch. The device is left open
        /// for the following ShowBonierArtikel.
        /// </summary>
        private void LeerZeilen(GalvoniaDevice OD)
            {
            try
                {
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                for (int i = 1 ; i <= 8 ; i++)
                    {
                    OD.FrmOM.axOman.Locate(0, i);
                    
                    OD.FrmOM.axOman.repeatsequence(80, " ");
                    }
                OD.FrmOM.axOman.TouchEnable();
                }
            catch (System.Exception ex)
                {
                WriteLog.WriteLogFile(ex.Message);
                }

            }

        /// <summary>
        /// Every caller checks that getStringCounter is zero first; this counts the new request
        /// before sending it.
        /// </summary>
        private void GetString(GalvoniaDevice OD)
            {
            getStringCounter = getStringCounter + 1;
            OD.FrmOM.axOman.opendevice(OD.Serial, 16);
            OD.FrmOM.axOman.getstring(255, 255, 0);
            OD.FrmOM.axOman.closedevice(OD.Serial);
            }

        /// <summary>
        /// When key 30 armed the card reader and the device uses one, the reader is enabled instead
        /// of a numeric entry. Otherwise touch is enabled, a 16-digit number entry with the given
        /// title is shown and input is requested. This method does not clear
        /// bActivateOrdercardReader.
        /// </summary>
        public void ShowNumPadTischnummer(GalvoniaDevice OD, string title)
            {
            if (bActivateOrdercardReader && OD.OMDaten.UseOrdercardReader)
                {
                if (OD.OMDaten.UseOrdercardReader)
                    {
                    OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                    int iReader = 0x85;
                    OD.FrmOM.axOman.enablecardreader(iReader);
                    OD.FrmOM.axOman.closedevice(OD.Serial);
                    }
                }
            else
                {
                OD.FrmOM.axOman.TouchEnable();
                OD.FrmOM.axOman.SysMode(0x04);
                OD.FrmOM.axOman.GetNumber(16, title);
                OD.FrmOM.axOman.getstring(255, 255, 0);
                }
            }

        /// <summary>
        /// Builds a new SplittPos from the list records and the device data, and takes its current
        /// page as BonierListe.
        /// </summary>
        private void BonierlisteBearbeiten(GalvoniaDaten OD)
            {
            SplittPos = new GalvoniaTischSplittPosition(OD.OMList, OD);
            BonierListe = SplittPos.BlaetterList;

            }

        /// <summary>
        /// Key code 0x49 sends the rebooking list under "SPLITTRE"; other key codes are ignored.
        /// </summary>
        public void TouchMenuCard(GalvoniaDevice OD)
            {
            if (OD.OMDaten.KeyCode == 0x49)
                {
                GalvoniaFilePCOM.WriteGalvoniaFile("SPLITTRE", SplittPos.ListTischPosUmbuchen(), OD.WS); ;
                }

            }

        #endregion

        }
    }
