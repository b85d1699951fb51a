/*
 * Drives the bill payment screen of a GalvoniaDevice terminal as one IGalvoniaState and turns the
 * operator's choices into records written through GalvoniaFilePCOM for OD.WS. When Daten is "FW",
 * CreateMask shows an amount editor. Otherwise it builds one touch button per OMZaList payment
 * record, keeps the record behind each button in hashZa, and keeps the "ZM" records of the DIV.
 * ZAHLUNGSARTEN list in hashZaList. Keys come to TouchButtonPressed, list and command results to
 * HandleDaten, numpad results to NumpadClosed, and chip reads to TouchMenuCard. Between these
 * calls the fields hold the VAT and form choice, the pending chip record, voucher input and the
 * count of open getstring requests. Payments other than CHIP end in WriteZahlungsatz.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
namespace KassePelrivexGalvonia
{
    public class clsRechnungsDruck : IGalvoniaState
    {
        private GalvoniaDevice _OD;
        /// <summary>
        /// Form number picked in a list, used only while sform is true. The default 5 and a pick of
        /// the fifth entry are both sent as form "0".
        /// </summary>
        private int sformular = 5;
        /// <summary>
        /// smwst is ListIndex + 1 from the MWST list, and bmwst marks that such a pick was made.
        /// Only smwst 1 sends VAT flag "1".
        /// </summary>
        private int smwst = 0;
        private bool bmwst = false;
        private bool sform = false;
        private int zeileIndex = -1;
        private int hauptZeile = 0; // hashZa key of the main button, which key 10 pays with
        /// <summary>
        /// True while the FW amount editor is open. TouchButtonPressed then collects characters
        /// into betrag until key 17 and falls back to sBetrag when nothing was typed.
        /// </summary>
        private bool bFw = false;
        private string sBetrag = string.Empty;
        private string betrag = string.Empty;
        /// <summary>
        /// Payment record held from the press of the CHIP button until TouchMenuCard appends the
        /// card number.
        /// </summary>
        private string chipZahlungssatz = string.Empty;
        private bool isZmListisCreated = false;
        /// <summary>
        /// hashZa maps iz (button id minus 1) to the OMZaList record of that button and is rebuilt
        /// for each bill. hashZaList maps ZMZM list indexes, starting at 0, to their records.
        /// </summary>
        private System.Collections.Hashtable hashZa = null;
        private System.Collections.Hashtable hashZaList = null;
        private string gutscheincode = string.Empty;
        private bool bGutschein = false;
        /// <summary>
        /// Copy of the records seen while the ZMZM list file was written; the next bill compares
        /// against it to decide whether the file is rebuilt.
        /// </summary>
        private List<string> vglList = null;
        /// <summary>
        /// Number of getstring requests started and not yet answered by TouchButtonPressed or
        /// HandleDaten. HandleDaten starts a new one only when this is 0.
        /// </summary>
        private int getStringCounter = 0;

        public clsRechnungsDruck(GalvoniaDevice OD)
        {
            _OD = OD;
        }

        /// <summary>
        /// Writes the ZMZM list file on the already opened device and fills hashZaList with the
        /// same entries in the same order, so ListIndex n from that list finds hashZaList[n].
        /// Records whose first field contains "ZM" become entries, except those containing "ZM1".
        /// For example, ZM1, ZM2, ZM3 give key 0 for ZM2 and key 1 for ZM3. hashZaList must already
        /// exist when this runs.
        /// </summary>
        private void CreateRechnungsList()
        {
            int ikey = 0;
            _OD.FrmOM.axOman.ListfileOpen("ZMZM");
            _OD.FrmOM.axOman.SetListType(1,0,0, 1);
            _OD.FrmOM.axOman.printoem("Zahlungsarten" + System.Convert.ToChar(13));

            vglList = new List<string>();
            foreach (string s in _OD.OMDaten.OMZaList)
            {
                string[] werte = s.Split('|');
               // Every record is copied to vglList, not only the ones that become entries.
               vglList.Add(s);
                 if (werte[0].Contains("ZM"))
                {
                    if (werte[0].Contains("ZM1"))
                        continue;
                    _OD.FrmOM.axOman.SetEntryType(1,0,0, 0);
                    _OD.FrmOM.axOman.printoem(werte[3].Trim() + System.Convert.ToChar(13));
                    hashZaList.Add(ikey, s);
                    ikey += 1;
                }
            }
            _OD.FrmOM.axOman.ListfileClose();
        }

        /// <summary>
        /// Shows the bill mask. It resets the VAT and form choice, rebuilds the ZMZM list when
        /// needed, runs the preparing macros, prints SuTisch and lays out the payment buttons
        /// before starting getstring. Errors are logged and the device is closed in every case.
        /// </summary>
        private void CreateRechnungsZeilen(GalvoniaDevice OD)
        {
            try
            {
                bmwst = false;
                smwst = 0;
                sformular = 5;
                sform = false;
                hauptZeile = 0;
                bool rgmlisted = false;
                int y = 0;
                int x = 5;

                // A null vglList means no list has been built yet, and isZmListisCreated is then
                // still false, so the list gets built below.
                if (vglList != null)
                {
                    if (vglList.Count == OD.OMDaten.OMList.Count)
                    {

                        for (int i = 0; i < OD.OMDaten.OMList.Count; i++)
                        {
                            if (vglList[i].ToString() != OD.OMDaten.OMList[i].ToString())
                            {
                                isZmListisCreated = false;
                                break; ;
                            }
                        }

                    }
                    else
                        isZmListisCreated = false;
                }
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                // hashZaList is recreated together with the list file, so its keys restart at 0
                // just like the new list indexes.
                if (!isZmListisCreated)
                {
                    hashZaList = new System.Collections.Hashtable();
                    CreateRechnungsList();
                    isZmListisCreated = true;
                }

                OD.FrmOM.axOman.flushkeyboard();
                OD.FrmOM.axOman.runmacro(75);//ZAHLART LÖSCHEN
                OD.FrmOM.axOman.runmacro(53);//EINGABENZURÜCKSETZEN
                OD.FrmOM.axOman.runmacro(78);//Zusätze Belegdruck
                OD.FrmOM.axOman.printoem(OD.OMDaten.SuTisch);

                if (clsVariablen.schweiz) y = 3; else y = 3;

                x = 0;
                OD.FrmOM.axOman.Locate(x, y);
                // iz numbers the records that receive a key. For CHIP, BA, ZM2, ZM3, KK: CHIP gets
                // iz 1 (button 2 at column 18, row 2), and BA gets iz 2 as hauptZeile on row 3.
                // ZM2 becomes the DIV. ZAHLUNGSARTEN button on row 4, using up iz 3 with no hashZa
                // entry. ZM3 is skipped, and KK gets iz 4 with button 5 on row 5.
                int iz = 1;
                foreach (string s1 in _OD.OMDaten.OMZaList)
                {
                    string[] werte = s1.Split('|');
                    if (werte[0].Trim() == "CHIP")
                    {
                        // CHIP buttons sit at a fixed place and do not advance y, so the other
                        // buttons keep consecutive rows.
                        OD.FrmOM.axOman.Locate(18, 2);
                        // The button id 1 + iz comes back as key code 1 + iz, which
                        // TouchButtonPressed turns into hashZa key iz.
                        OD.FrmOM.axOman.TouchButton(3, 1 + iz, 64, 0, "", OD.FrmOM.axOman.convertoem(werte[3].Trim()));

                        hashZa.Add(iz, s1);
                        OD.FrmOM.axOman.Locate(x, y);

                        iz += 1;
                    }
                    else
                    {
                        // The first record that is not CHIP becomes the main button whose hashZa
                        // key is used by key 10. Field 4 "1" adds the MWST list button, and a
                        // field 1 containing "ZI" changes the column and the star framing.
                        if (hauptZeile == 0)
                        {
                            hauptZeile = iz;
                            if (werte.Length > 4)
                            {
                                if (werte[4].Trim() == "1")
                                    _OD.FrmOM.axOman.TouchButton(3, 0, 4, 0, "MWST", "MW-RE");
                            }

                            if (werte[1].Trim().Contains("ZI"))
                            {
                                OD.FrmOM.axOman.Locate(7, y);
                                OD.FrmOM.axOman.TouchButton(3, 1 + iz, 64, 0, "", "*" + OD.FrmOM.axOman.convertoem(werte[3].Trim()) + "*");
                            }
                            else
                            {
                                OD.FrmOM.axOman.Locate(10, y);
                                OD.FrmOM.axOman.TouchButton(3, 1 + iz, 64, 0, "", "***" + OD.FrmOM.axOman.convertoem(werte[3].Trim()) + "***");
                            }

                            hashZa.Add(iz, s1);
                            OD.FrmOM.axOman.selectfont(0);
                        }
                        else
                        {
                            // Only the first ZM record yields the single button that opens the
                            // ZMZM list, and that record is not stored in hashZa. Later ZM records
                            // take neither a row nor an iz value.
                            if (werte[0].Trim().Contains("ZM") && !rgmlisted)
                            {
                                _OD.FrmOM.axOman.TouchButton(3, 0, 68, 0, "ZMZM", "DIV. ZAHLUNGSARTEN");
                                rgmlisted = true;
                            }
                            else
                            {
                                if (!werte[0].Trim().Contains("ZM"))
                                {
                                    OD.FrmOM.axOman.TouchButton(3, 1 + iz, 64, 0, "", OD.FrmOM.axOman.convertoem(werte[3].Trim()));
                                    hashZa.Add(iz, s1);
                                }
                                else
                                {
                                    continue;
                                }
                            }


                        }

                        y += 1;
                        iz += 1;
                        OD.FrmOM.axOman.Locate(x, y);
                    }
                }
                OD.FrmOM.axOman.TouchEnable();
                OD.FrmOM.axOman.getstring(255, 255, 0);
                // The counter rises only after getstring returned, because an exception jumps
                // straight to the catch.
                getStringCounter += 1;

            }
            catch (Exception er)
            {
                WriteLog.WriteLogFile(er.Message);
                return;
            }
            finally
            {
                OD.FrmOM.axOman.closedevice(OD.Serial);
            }
        }
        #region IGalvoniaState Member

        public void PowerOn(GalvoniaDevice OD)
        {
            clsHelpFunc.InitOM(OD);
        }

        public void PowerOff(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("POWER OFF", OD.GetState());
        }

        /// <summary>
        /// Each mask starts with no open getstring requests.
        /// </summary>
        public void CreateMask(GalvoniaDevice OD)
        {
            getStringCounter = 0;
            if (OD.OMDaten.Daten == "FW")
            {
                // The suggested amount is returned with its sign, as shown in the edit field.
                sBetrag = CreateFremdwaehrung(OD);

                bFw = true;
            }
            else
            {
                // A fresh hashZa is needed because Hashtable.Add rejects keys still present from
                // the previous bill.
                hashZa = new System.Collections.Hashtable();
                // A new bill carries no earlier guest's signature; a reprint after "F" comes without
                // this screen and keeps it.
                OD.OMDaten.SignStream = string.Empty;

                bFw = false;
                CreateRechnungsZeilen(OD);
            }
        }

        /// <summary>
        /// Shows RE-BETRAG with an edit field prefilled from Daten2 ("sign|cents") and returns that
        /// proposal. cu is capped at bda / 8 = 20, so the text starts at graphic x 5 + (160 - 160 +
        /// 3) = 8. "-|1250" gives wert 12.5 and the proposal "-12.5". wert.ToString follows the
        /// current culture, so the separator may be a comma. After an error it returns wert without
        /// a sign, which is 0 if parsing failed.
        /// </summary>
        private string CreateFremdwaehrung(GalvoniaDevice OD)
        {
            int cu = 22;
            double wert = 0;
            int bda = 160;

            try
            {
                if (!(cu < bda / 8))
                    cu = bda / 8;

                _OD.FrmOM.axOman.opendevice(_OD.Serial, 16);
                _OD.FrmOM.axOman.runmacro(73);
                _OD.FrmOM.axOman.graphiclocate((5 + (bda - cu * 8 + 3)), 2);
                _OD.FrmOM.axOman.TouchEnable();
                _OD.FrmOM.axOman.printoem("RE-BETRAG:  ");
                string[] werte;
                string vorzeichen, vorschlag;
                string value = _OD.OMDaten.Daten2;

                char[] charSeparators = new char[] { '|' };
                werte = value.Split(charSeparators, StringSplitOptions.None);

                vorzeichen = werte[0];

                wert = Math.Round(double.Parse(werte[1].Trim()) / 100, 2);

                if (vorzeichen == "-")
                    vorschlag = vorzeichen + wert.ToString();
                else
                    vorschlag = wert.ToString();


                _OD.FrmOM.axOman.editstring(255, 255, 15, vorschlag);
                return vorschlag;


            }
            catch (Exception er)
            {
                WriteLog.WriteLogFile(er.Message);
                return wert.ToString();
            }
            finally
            {
                _OD.FrmOM.axOman.closedevice(_OD.Serial);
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

        /// <summary>
        /// Each key answers one getstring request, so the counter drops first. In FW mode, key
        /// codes 44 to 57 (',', '-', '.', '/' and the digits) build betrag, and in voucher mode
        /// codes 30 to 90 build the code. Otherwise the key picks a payment button, the FAX or RET
        /// action, or cancel.
        /// </summary>
        public void TouchButtonPressed(GalvoniaDevice OD)
        {
            getStringCounter -= 1;
            if (bFw)
            {
                char c = Convert.ToChar(OD.OMDaten.KeyCode);
                if (OD.OMDaten.KeyCode >= 44 && OD.OMDaten.KeyCode <= 57)
                {
                    betrag += c.ToString();
                }

                if (OD.OMDaten.KeyCode == 17) //OK
                {
                    // OK with nothing typed accepts the proposal sBetrag, including its sign.
                    if (betrag == string.Empty)
                        betrag = sBetrag;

                    // With the Swiss setting a typed comma becomes a dot before parsing with
                    // clsVariablen.Zahlenformat.
                    if (clsVariablen.schweiz)
                        betrag = betrag.Replace(',', '.');

                    string daten = string.Empty;
                    string zeichen = "+";
                    // The amount is sent as sign and 7-digit unsigned cents, e.g. "12.5" gives
                    // "+|0001250" and "-5" gives "-|0000500".
                    int wert = (int)Math.Round(double.Parse(betrag, clsVariablen.Zahlenformat) * 100, 2);
                    bFw = false;

                    // The sign is taken from the text, and the digits are then sent as an absolute
                    // value.
                    if (betrag.Contains("-"))
                    {
                        zeichen = "-";
                    }


                    daten = zeichen + "|" + string.Format("{0:D7}", Math.Abs(wert));
                    GalvoniaFilePCOM.WriteGalvoniaFile(daten, OD.WS);
                    betrag = string.Empty;

                }
            }
            else
            {
                if (bGutschein)
                {
                    if (OD.OMDaten.KeyCode == 17) //OK
                    {
                        bGutschein = false;
                        // The collected code is sent upper-cased with a trailing '|' next to "OK".
                        GalvoniaFilePCOM.WriteGalvoniaFile("OK", gutscheincode.ToUpper() + "|", OD.WS);
                    }
                    else if (OD.OMDaten.KeyCode == 18) //C
                    {
                        bGutschein = false;
                        GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
                    }
                    else if (OD.OMDaten.KeyCode >= 30 && OD.OMDaten.KeyCode <= 90)
                    {
                        gutscheincode += Convert.ToChar(OD.OMDaten.KeyCode);
                    }
                }
                else if (OD.OMDaten.KeyCode == 24) //FAX
                {
                    ShowFax();
                }
                else if (OD.OMDaten.KeyCode == 25) //RET
                {
                    GalvoniaFilePCOM.WriteGalvoniaFile("OK", OD.WS);
                }
                else
                {
                    string zmnum= string.Empty;
                    string mwst = string.Empty;
                    string za = string.Empty;
                    string zform = string.Empty;
                    if (OD.OMDaten.KeyCode == 31) // "C" auf Tastatur betätigt/CHIP abbrechen
                    {
                        GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
                    }
                    else
                    {
                        // Key 10 stands for the main button and forces payment code "BA". Other
                        // keys map to hashZa key KeyCode - 1.
                        if (OD.OMDaten.KeyCode == 10) // "-" auf Tastatur betätigt --> Button 1 MWST
                        {
                            zeileIndex = hauptZeile; // row 1 of the bill mask, the first record without CHIP
                        }
                        else
                        {
                            zeileIndex = OD.OMDaten.KeyCode - 1;
                        }



                        string[] werte;
                        // hashZa holds only the keys that CreateRechnungsZeilen built for the
                        // current bill.
                        string value = hashZa[zeileIndex].ToString();
                        char[] charSeparators = new char[] { '|' };
                        werte = value.Split(charSeparators, StringSplitOptions.None);
                                                                                       //Keycode:= iz als Dezimal minus 1 aus CreateRechnungsZeilen.

                        if (bmwst)
                        {
                            // The VAT flag is "1" only when the first MWST list entry was picked
                            // (smwst 1); the second entry gives smwst 2 and flag "0".
                            if (smwst == 1)
                            {
                                mwst = smwst.ToString();
                            }
                            else
                            {
                                mwst = "0";
                            }
                        }
                        else
                        {
                            mwst = "0";
                        }

                        // A form picked in the list overrides field 2 of the record. List index 4
                        // gives sformular 5, sent as "0"; list index 1 is sent as "2".
                        if (sform)
                        {
                            if (sformular == 5)
                                zform = "0";
                            else
                                zform = sformular.ToString();
                        }
                        else
                        {
                            zform = werte[2].ToString();
                        }

                        zmnum = werte[0].Trim();
                        if (OD.OMDaten.KeyCode == 10) // "-" auf Tastatur betätigt --> Button 1 MWST
                        {
                            za = "BA";   //zmnam
                        }
                        else za = werte[1].Trim(); //zmnam

                        // CHIP waits for a card instead of writing now: the record is kept in
                        // chipZahlungssatz, and TouchMenuCard writes it with the card number. Both
                        // readers are started when both flags are set.
                        if (zmnum.Trim() == "CHIP")
                        {
                            //Zusatz für CHIP zahlungssatz
                            chipZahlungssatz = zmnum.PadRight(6) + "|" + za + "|" + zform + "|" + mwst;

                            if (OD.OMDaten.IsoCardReader)
                                EnableIsoReader(OD); //Cardreader über Menükarte...
                            if (OD.OMDaten.LegicCardReader)
                            {
                                EnableLegicReader(OD); //Cardreader über Menükarte...
                            }
                        }
                        else
                        {
                            WriteZahlungsatz(zmnum, za, zform, OD.WS, mwst);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the payment record of the entry picked in the ZMZM list, using the same VAT and
        /// form rules as the buttons in TouchButtonPressed. The index is the list index, which is
        /// also the hashZaList key.
        /// </summary>
        private void ListZAPressed(int index)
        {
            string zform = string.Empty;
            string mwst = string.Empty;
            string za = string.Empty;
            string rgm = string.Empty;
            string[] werte;
            string value = hashZaList[index].ToString();
            char[] charSeparators = new char[] { '|' };
            werte = value.Split(charSeparators, StringSplitOptions.None);
            if (bmwst)
            {
                if (smwst == 1)
                {
                    mwst = smwst.ToString();
                }
                else
                {
                    mwst = "0";
                }
            }
            else
            {
                mwst = "0";
            }

            if (sform)
            {
                if (sformular == 5)
                    zform = "0";
                else
                    zform = sformular.ToString();
            }
            else
            {
                zform = werte[2].ToString();
            }



            rgm = werte[0].Trim();
            za = werte[1].Trim();

            WriteZahlungsatz(rgm, za, zform, _OD.WS, mwst);
        }

        /// <summary>
        /// For example, zm "ZM2", za "R", form "3" and VAT "0" give "ZM2   |R|3|0". Clearing
        /// zeileIndex and sform makes the next payment use the record's own form again, while the
        /// VAT choice stays until the next bill mask.
        /// </summary>
        private void WriteZahlungsatz(string zm, string za, string formular, string ws, string mwst)
        {
            //Zahlungsart z.B. Rechnung nummer
            string zahlungssatz = zm.PadRight(6) + "|" + za + "|" + formular + "|" + mwst;

            GalvoniaFilePCOM.WriteGalvoniaFile(zahlungssatz, ws);
            zeileIndex = -1;
            sform = false;

        }

        /// <summary>
        /// Empty Daten means the numpad was left without a value, and "C" is sent. A guest count is
        /// sent as sign and five digits: "4" becomes "+|00004|", and text that is not a whole
        /// number becomes "+|00000|". Any other value is an amount and is sent as 16-digit cents.
        /// </summary>
        public void NumpadClosed(GalvoniaDevice OD)
        {
            if (OD.OMDaten.Daten != string.Empty)
            {
                if (_OD.OMDaten.IsAnzahlGaeste)
                {
                    _OD.OMDaten.IsAnzahlGaeste = false;
                    string vorzeichen = "+";
                    int ig = 0;
                    if (int.TryParse(OD.OMDaten.Daten, out ig))
                    {
                        if (ig < 0)
                            vorzeichen = "-";

                        GalvoniaFilePCOM.WriteGalvoniaFile("OK", vorzeichen + "|" + string.Format("{0:D5}|", ig), OD.WS);
                    }
                    else
                    {
                        GalvoniaFilePCOM.WriteGalvoniaFile("OK", vorzeichen + "|" + string.Format("{0:D5}|", 0), OD.WS);
                    }
                }
                else
                {
                    char[] tmp;
                    if (clsVariablen.schweiz)
                    {
                        if (OD.OMDaten.Daten.Contains(","))
                        {
                            tmp = OD.OMDaten.Daten.ToCharArray();
                            OD.OMDaten.Daten = string.Empty;
                            for (int i = 0; i < tmp.Length; i++)
                            {
                                if (tmp[i] == ',')
                                {
                                    tmp[i] = '.';
                                }
                                OD.OMDaten.Daten += tmp[i];
                            }
                        }
                    }
                    // The Swiss setting changes commas to dots and parses the dot as the decimal
                    // point. "12.345" rounds to 12.35 and is sent as 1235.
                    int wert = (int)Math.Round(Math.Round(double.Parse(OD.OMDaten.Daten, clsVariablen.Zahlenformat), 2) * 100);
                    // For example, 1235 is sent as "0000000000001235|".
                    GalvoniaFilePCOM.WriteGalvoniaFile("OK", string.Format("{0:D16}|", wert), OD.WS);
                }
            }
            else
            {
                _OD.OMDaten.IsAnzahlGaeste = false;
                GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
            }
        }



        /// <summary>
        /// Clears the screen, opens the device numpad with the given title and starts getstring. It
        /// serves both the table number and the guest count, and it reads no value itself.
        /// </summary>
        public void ShowNumPadTischnummer(GalvoniaDevice OD, string title)
        {
            OD.FrmOM.axOman.opendevice(OD.Serial, 16);
            OD.FrmOM.axOman.TouchEnable();
            OD.FrmOM.axOman.SysMode(4); //Tastaturckschaltung inaktiv
            OD.FrmOM.axOman.DefWindow(2, 0, 0, 160, 160);
            OD.FrmOM.axOman.clrscr();
            OD.FrmOM.axOman.GetNumber(16, title);
            OD.FrmOM.axOman.getstring(255, 255, 0);
            OD.FrmOM.axOman.closedevice(OD.Serial);
        }

        /// <summary>
        /// Starts one getstring and raises getStringCounter to match.
        /// </summary>
        void GetString(GalvoniaDevice OD)
        {
            getStringCounter += 1;
            OD.FrmOM.axOman.opendevice(OD.Serial, 16);
            OD.FrmOM.axOman.getstring(255, 255, 0);
            OD.FrmOM.axOman.closedevice(OD.Serial);

        }
        /// <summary>
        /// Dispatches on Daten. "SIGN", "SHOW-GUTSCHEIN", "SHOW-TISCH", "ANZAHLGAESTE" and "OMG"
        /// are commands; any other value is a device list result named by Daten2, with ListIndex
        /// and KeyCode. The counter drops first because this call answers a getstring request.
        /// </summary>
        public void HandleDaten(GalvoniaDevice OD)
        {
            getStringCounter -= 1;
            if (OD.OMDaten.Daten == "SIGN")
            {
                string name = string.Empty;
                string zimmer = string.Empty;
                string betrag = string.Empty;

                string[] werte;
                string value = OD.OMDaten.Daten2;
                char[] charSeparators = new char[] { '|' };
                werte = value.Split(charSeparators, StringSplitOptions.None);

                // Daten2 fields 0 and 1 name the signature file; for example "12" and "3" give
                // OM123.bmp under GetPathOfSign().
                OD.OMDaten.FilenameSign = clsVariablen.GetPathOfSign() + "OM" + werte[0].Trim() + werte[1].Trim() + ".bmp";
                OD.OMDaten.FilenameSignWithoutPath=  "Sign.bmp";

                // With more than two fields, fields 2 to 5 must exist. Field 5 is in cents and
                // shown with two decimals after the field 4 prefix, e.g. 1250 as 12.50.
                if (werte.Length > 2)
                {
                    betrag = string.Format("{0:F2}", Math.Round(double.Parse(werte[5].Trim()) / 100, 2));
                    betrag = werte[4].Trim() + betrag;
                    name = werte[3].Trim();
                    zimmer = werte[2].Trim();
                }

                // Field 6 "1" turns UseMrtReport off and any other value turns it on; without
                // field 6 the setting stays as it is.
                if (werte.Length > 6)
                {
                    if (werte[6].Trim() == "1")
                    {
                        clsVariablen.UseMrtReport = false;
                    }
                    else
                    {
                        clsVariablen.UseMrtReport = true; 
                    }
                }

                ShowBeforeFax(betrag, name, zimmer);

                OD.OMDaten.Daten = string.Empty;
                OD.OMDaten.Daten2 = string.Empty;
            }
            else if (OD.OMDaten.Daten == "SHOW-GUTSCHEIN")
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                OD.FrmOM.axOman.flushkeyboard();
                OD.FrmOM.axOman.runmacro(109);
                OD.FrmOM.axOman.runmacro(110);
                OD.FrmOM.axOman.runmacro(111);
                OD.FrmOM.axOman.runmacro(112);
                OD.FrmOM.axOman.closedevice(OD.Serial);
                OD.OMDaten.OmLetzteWarengruppe = clsVariablen.OMLetzteKarte;
                OD.OMDaten.Daten = string.Empty;
                gutscheincode = string.Empty;
                // From here on, keys go to the voucher branch of TouchButtonPressed until key 17
                // or 18 ends it.
                bGutschein = true;

            }
            else if (OD.OMDaten.Daten == "SHOW-TISCH")
            {
                ShowNumPadTischnummer(OD, "Gäste Tisch eingeben");
                OD.OMDaten.Daten = string.Empty;
                OD.OMDaten.Daten2 = string.Empty;
            }
            else if (OD.OMDaten.Daten == "ANZAHLGAESTE")
            {
                ShowNumPadTischnummer(OD, "Anzahl Gäste eingeben");
                OD.OMDaten.Daten = string.Empty;
                OD.OMDaten.Daten2 = string.Empty;
            }
            else if (OD.OMDaten.Daten == "OMG")
            {
                clsHelpFunc.PrintBillToOMGuertel(OD);
                // An "OK" answer is written only when clsVariablen.oldVersion is set.
                if (clsVariablen.oldVersion)
                    GalvoniaFilePCOM.WriteGalvoniaFile("OK", OD.WS);
                OD.OMDaten.Daten = string.Empty;
                OD.OMDaten.Daten2 = string.Empty;
            }
            else
            {
                // A picked MWST entry sets the VAT choice and then falls into the branch below,
                // which leaves the form choice alone and re-arms input.
                if (OD.OMDaten.Daten2 == "MWST" && !OD.OMDaten.ExitList)
                {
                    bmwst = true;
                    // ListIndex von Devices: Zeile 2   CaptureDevice.OK_Pressed(Aufruf MWST):= ListIndex + 1 für MWST == 1;
                    smwst = (OD.OMDaten.ListIndex + 1);
                }
                if (OD.OMDaten.Daten2 == "ZMZM" && !OD.OMDaten.ExitList)
                {
                    // A ZMZM pick writes its payment at once and starts no new getstring.
                    ListZAPressed(OD.OMDaten.ListIndex);
                }
                else
                {
                    if (OD.OMDaten.KeyCode == 999)
                    {
                        return; // bei if (OD.OMDaten.ExitList) gibt es die Möglichkeit der Rückkehr zur Rechnungsmaske ohne Zahlungsart zu buchen!!!!
                    }
                    if (OD.OMDaten.Daten2 == "MWST")
                    {
                        // A VAT list result or exit leaves the form choice as it is.
                    }
                    else if (OD.OMDaten.KeyCode == (int)TKeyCode.kcClear)
                    {
                        sform = false;
                    }
                    else
                    {
                        // Any other list result is taken as the form choice ListIndex + 1; for
                        // example, index 2 gives sformular 3.
                        sformular = (OD.OMDaten.ListIndex + 1);
                        sform = true;
                    }

                    OD.OMDaten.BonierMenge = string.Empty;
                    // A new getstring starts only when none is open, so a second request is not
                    // started while one is pending.
                    if (getStringCounter == 0)
                    {
                        getStringCounter += 1;
                        OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                        OD.FrmOM.axOman.TouchEnable();
                        OD.FrmOM.axOman.getstring(255, 255, 0);
                        OD.FrmOM.axOman.closedevice(OD.Serial);
                    }

                }
            }
        }

        /// <summary>
        /// Shows "Chip wird gelesen" with an Abbruch button of id 9 and sends the 5-byte reader
        /// command. The bytes go through code page 1252, one character per byte, because
        /// SendSequence takes a string. Errors are logged and the device is closed either way.
        /// </summary>
        private void EnableLegicReader(GalvoniaDevice OD)
        {
            byte[] a = new byte[5];
            a[0] = 0x1B;                        //ESC
            a[1] = 0xb6;               //codes B4 = 180 // B5 = 181  // B6 = 182// B7 = 183 // B8= 184
            a[2] = 0x01;                //Kommandonr 1 fr LEGIC-CIS
            a[3] = 0x01;
            a[4] = 0x80;

            try
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                OD.FrmOM.axOman.CLS();
                OD.FrmOM.axOman.Locate(3, 4);
                OD.FrmOM.axOman.printoem("Chip wird gelesen");
                OD.FrmOM.axOman.Locate(3, 6);
                OD.FrmOM.axOman.TouchButton(3, 9, 64, 0, "", OD.FrmOM.axOman.convertoem("Abbruch"));
                OD.FrmOM.axOman.SendSequence(System.Text.Encoding.GetEncoding(1252).GetString(a));
            }
            catch (Exception er)
            {
                WriteLog.WriteLogFile("EnableLegicReader - Exception" + er.Message);
            }
            finally
            {
                OD.FrmOM.axOman.closedevice(OD.Serial);
            }
        }

        /// <summary>
        /// Same screen as EnableLegicReader but without an Abbruch button, sending its own 5-byte
        /// command in the same way.
        /// </summary>
        private void EnableIsoReader(GalvoniaDevice OD)
        {
            byte[] a = new byte[5];
            a[0] = 0x1B;                        //ESC
            a[1] = 0xb7;               //codes B4 = 180 // B5 = 181  // B6 = 182// B7 = 183 // B8= 184
            a[2] = 0x01;
            a[3] = 0x01;
            a[4] = 0x8A;

            try
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                OD.FrmOM.axOman.CLS();
                OD.FrmOM.axOman.Locate(3, 4);
                OD.FrmOM.axOman.printoem("Chip wird gelesen");
                OD.FrmOM.axOman.SendSequence(System.Text.Encoding.GetEncoding(1252).GetString(a));
            }
            catch (Exception er)
            {
                WriteLog.WriteLogFile("EnableIsoReader - Exception" + er.Message);
            }
            finally
            {
                OD.FrmOM.axOman.closedevice(OD.Serial);
            }
        }

        #endregion

        #region IGalvoniaState Member


        /// <summary>
        /// Logs the call and then always throws, so no state is returned.
        /// </summary>
        public IGalvoniaState ReturnState()
        {
            WriteLog.WriteLogFile("ReturnState: RechnungsDruck");
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        #region IGalvoniaState Member


        /// <summary>
        /// Completes a CHIP payment. Daten names the reader, Daten2 holds the card number, and the
        /// record from chipZahlungssatz is written with that number. An empty number clears the
        /// screen and sends "CCHIP". zeileIndex and sform are reset on every call, whatever Daten
        /// holds.
        /// </summary>
        public void TouchMenuCard(GalvoniaDevice OD)
        {
            if (OD.OMDaten.Daten == "LEGIC")
            {
                if (!string.IsNullOrEmpty(OD.OMDaten.Daten2))
                {
                    // The LEGIC number goes on as text, keeping leading zeros, padded to 10.
                    string zs = chipZahlungssatz + "|" +  OD.OMDaten.Daten2.PadRight(10);
                    GalvoniaFilePCOM.WriteGalvoniaFile(zs, OD.WS);
                }
                else
                {
                    OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                    OD.FrmOM.axOman.TouchReset();
                    OD.FrmOM.axOman.CLS();
                    OD.FrmOM.axOman.closedevice(OD.Serial);
                    GalvoniaFilePCOM.WriteGalvoniaFile("CCHIP", OD.WS);
                }
            }
            if (OD.OMDaten.Daten == "ISO")
            {
                if (!string.IsNullOrEmpty(OD.OMDaten.Daten2))
                {
                    string zs = chipZahlungssatz + "|" + OD.OMDaten.Daten2;
                    GalvoniaFilePCOM.WriteGalvoniaFile(zs.PadRight(10), OD.WS);
                }
                else
                {
                    OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                    OD.FrmOM.axOman.TouchReset();
                    OD.FrmOM.axOman.CLS();
                    OD.FrmOM.axOman.closedevice(OD.Serial);
                    GalvoniaFilePCOM.WriteGalvoniaFile("CCHIP", OD.WS);
                }
            }

            zeileIndex = -1;
            sform = false;
        }

        /// <summary>
        /// Runs macro 103 while the device is open; errors are only logged.
        /// </summary>
        private void ShowFax()
        {
            try
            {
                _OD.FrmOM.axOman.opendevice(_OD.Serial, 16);
                if (clsVariablen.UseMrtReport)
                {
                    _OD.FrmOM.axOman.runmacro(103);
                }
                else
                {
                    _OD.FrmOM.axOman.runmacro(103);
                }
            }
            catch (Exception er)
            {
                WriteLog.WriteLogFile(er.Message);
            }
            finally
            {
                _OD.FrmOM.axOman.closedevice(_OD.Serial);
            }
        }

        /// <summary>
        /// Amount, zimmer and name are each printed only when present. getstring runs in finally,
        /// so input is requested even after an error.
        /// </summary>
        private void ShowBeforeFax(string betrag, string name, string zimmer)
        {
            // zeile moves down only after a line is printed, so missing parts leave no gap.
            // Without an amount, zimmer lands on row 1 and name on row 2.
            int zeile = 1;
            try
            {
                _OD.FrmOM.axOman.opendevice(_OD.Serial, 16);
                _OD.FrmOM.axOman.runmacro(90);
                if (!string.IsNullOrEmpty(betrag))
                {
                    _OD.FrmOM.axOman.Locate(2, zeile);
                    _OD.FrmOM.axOman.printoem("Betrag: " + betrag);
                    zeile += 1;
                }
                if (!string.IsNullOrEmpty(zimmer))
                {
                    _OD.FrmOM.axOman.Locate(2, zeile);
                    _OD.FrmOM.axOman.printoem(zimmer);
                    zeile += 1;
                }
                if (!string.IsNullOrEmpty(name))
                {
                    _OD.FrmOM.axOman.Locate(2, zeile);
                    _OD.FrmOM.axOman.printoem(name);
                }




            }
            catch (Exception er)
            {
                WriteLog.WriteLogFile(er.Message);
            }
            finally
            {
                _OD.FrmOM.axOman.getstring(255, 255, 0);
                _OD.FrmOM.axOman.closedevice(_OD.Serial);
            }
        }
        #endregion

    }
}
