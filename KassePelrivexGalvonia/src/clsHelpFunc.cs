/*
 * Helpers the screen states and frmOM share: the handheld's power-on reset, message boxes, the
 * info display, the article, goods-group, guest and operator lists loaded onto the handheld, the
 * program's lock file, the checksum file, the belt-printer bill and the radio printer stations.
 * Every device call runs between opendevice(serial, 16) and closedevice in finally; errors are
 * logged and never reach the caller.
 *
 * Article lines (REFRESH-ARV, and arv<ws>.txt as the fallback), one per line, '|'-separated:
 *   article:     ARNR|TEXT|KARTE|ART   ARNR five digits, KARTE the 4-character list the article
 *                                      is shown in (empty: in none), ART "B" side dish, "G" course,
 *                                      empty otherwise
 *   goods group: WG|KARTE|TEXT|OBERKARTE|BEILAGENKARTE   OBERKARTE empty: shown in WAGR;
 *                                      BEILAGENKARTE: side-dish card of this group (may be empty)
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using KassePelrivexGalvonia.Properties;

namespace KassePelrivexGalvonia
{
    public class clsHelpFunc
    {
        private GalvoniaDevice _OD;
        private static FileStream sperreFile = null;

        public clsHelpFunc(GalvoniaDevice OD)
        {
            _OD = OD;
        }

        #region Statische Hilfen

        /// <summary>
        /// Every state's power-on: clears the handheld, resets the window flags, reads the menu
        /// keys (and programs them when the device asked for macros), starts the till when this
        /// program checks it, and replays the last instruction of this workstation.
        /// </summary>
        public static void InitOM(GalvoniaDevice OD)
        {
            try
            {
                try
                {
                    OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                    OD.FrmOM.axOman.clrscr();
                    OD.FrmOM.axOman.TouchReset();
                    OD.FrmOM.axOman.flushkeyboard();
                }
                finally
                {
                    OD.FrmOM.axOman.closedevice(OD.Serial);
                }

                OD.GetBonierfenster.BonierfensterAktiv = false;
                OD.OMDaten.CreateMaskOK = false;
                OD.OMDaten.TiposHauptBeilageIndex = -1;
                OD.OMDaten.HashMenuArtikel = GalvoniaFilePCOM.ReadGalvoniaArtikelFileMenuCard(OD.WS);
                // Macro checksum 0 at power-on: the key links are sent again. The device must be
                // closed here, the reader opens it in its own mode.
                if (OD.OMDaten.Daten == "MACRO")
                {
                    GalvoniaFilePCOM.ReadGalvoniaArtikelFileMenuCardMACRO(OD.WS, OD);
                    OD.OMDaten.Daten = string.Empty;
                }

                if (OD.OMDaten.HashArtikel == null) OD.OMDaten.HashArtikel = new Hashtable();
                if (OD.OMDaten.HashBeilagen == null) OD.OMDaten.HashBeilagen = new Hashtable();
                if (OD.OMDaten.HashBeilproWg == null) OD.OMDaten.HashBeilproWg = new Hashtable();
                if (OD.OMDaten.DicGaenge == null) OD.OMDaten.DicGaenge = new SortedDictionary<int, string>();

                if (!clsVariablen.DoNotCheckKasseStart)
                    clsCheckKasse.StartKasseIfNotRunning(OD.WS);

                GalvoniaFilePCOM.CopyGalvoniaSaveFileToOriginal(OD.WS);
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "InitOM", ex.Message, "clsHelpFunc"));
            }
        }

        /// <summary>
        /// MBOX-*: box type MSGBoxDaten as title, text Daten2. The answer comes with MsgBoxClosed.
        /// </summary>
        public static void ShowMessageBox(GalvoniaDevice OD)
        {
            try
            {
                try
                {
                    OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                    OD.FrmOM.axOman.flushkeyboard();
                    OD.FrmOM.axOman.MsgBox(OD.OMDaten.MsgBoxMode, OD.OMDaten.MSGBoxDaten, OD.OMDaten.Daten2);
                }
                finally
                {
                    OD.FrmOM.axOman.closedevice(OD.Serial);
                }
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "ShowMessageBox", ex.Message, "clsHelpFunc"));
            }
        }

        public static void ShowMessageWithGetString(GalvoniaDevice OD)
        {
            try
            {
                try
                {
                    OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                    OD.FrmOM.axOman.flushkeyboard();
                    OD.FrmOM.axOman.MsgBox(OD.OMDaten.MsgBoxMode, OD.OMDaten.MSGBoxDaten, OD.OMDaten.Daten2);
                    OD.FrmOM.axOman.getstring(255, 255, 0);
                }
                finally
                {
                    OD.FrmOM.axOman.closedevice(OD.Serial);
                }
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "ShowMessageWithGetString", ex.Message, "clsHelpFunc"));
            }
        }

        /// <summary>
        /// SHOW-DBOXDIV: shows the '|'-separated lines of Daten2, one per row; no input, no reply.
        /// </summary>
        public static void ShowDboxDiv(GalvoniaDevice om)
        {
            try
            {
                try
                {
                    om.FrmOM.axOman.opendevice(om.Serial, 16);
                    om.FrmOM.axOman.flushkeyboard();
                    om.FrmOM.axOman.clrscr();
                    om.FrmOM.axOman.SysMode(4);
                    om.FrmOM.axOman.DefWindow(2, 0, 0, 160, 160);
                    om.FrmOM.axOman.TouchReset();
                    om.FrmOM.axOman.selectfont(0);
                    int zeile = 1;
                    foreach (string text in om.OMDaten.Daten2.Split('|'))
                    {
                        om.FrmOM.axOman.Locate(2, zeile);
                        om.FrmOM.axOman.printoem(text);
                        zeile++;
                    }
                }
                finally
                {
                    om.FrmOM.axOman.closedevice(om.Serial);
                }
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "ShowDboxDiv", ex.Message, "clsHelpFunc"));
            }
        }

        /// <summary>
        /// Column gap inside a list row: n blanks.
        /// </summary>
        public static string ListTab(int n)
        {
            return new string(' ', n);
        }

        /// <summary>
        /// Holds galvonia.bew in the till folder open and locked while the program runs, as the
        /// till does with prstart.bew.
        /// </summary>
        public static void SperreFile()
        {
            try
            {
                if (sperreFile == null)
                    sperreFile = new FileStream(clsVariablen.GetPath + "galvonia.bew", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "SperreFile", ex.Message, "clsHelpFunc"));
            }
        }

        public static void CloseSperreFile()
        {
            try
            {
                if (sperreFile != null)
                {
                    string name = sperreFile.Name;
                    sperreFile.Close();
                    sperreFile = null;
                    File.Delete(name);
                }
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "CloseSperreFile", ex.Message, "clsHelpFunc"));
            }
        }

        /// <summary>
        /// Status telegram: checksum&lt;serial&gt;.txt in the till folder, one line "c1|c2|c3".
        /// </summary>
        public static void WriteChecksumtoFile(int checksumme1, int checksumme2, int checksumme3, int serial)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(clsVariablen.GetPath + "checksum" + serial + ".txt", false))
                {
                    sw.WriteLine(checksumme1 + "|" + checksumme2 + "|" + checksumme3);
                }
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "WriteChecksumtoFile", ex.Message, "clsHelpFunc"));
            }
        }

        /// <summary>
        /// STOP-OK: switches the handheld off and ends its link.
        /// </summary>
        public static void AbortGalvonia(GalvoniaDevice om)
        {
            try
            {
                try
                {
                    om.FrmOM.axOman.opendevice(om.Serial, 16);
                    om.FrmOM.axOman.Poff(1);
                }
                finally
                {
                    om.FrmOM.axOman.closedevice(om.Serial);
                }
                om.FrmOM.axOman.abortdevice(om.Serial);
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "AbortGalvonia", ex.Message, "clsHelpFunc"));
            }
        }

        /// <summary>
        /// PRINT-OMG: header lines, table, operator, the positions of the last REFRESH-TISCH, total
        /// and signature, sent to the belt printer. The result comes back as telegram 36.
        /// </summary>
        public static void PrintBillToOMGuertel(GalvoniaDevice OD)
        {
            try
            {
                StringBuilder bon = new StringBuilder();
                foreach (string header in clsVariablen.HeaderList)
                    bon.Append(header + "\r\n");
                bon.Append("Tisch: " + ((double)OD.OMDaten.Tischnummer / 100).ToString() + "\r\n");
                bon.Append("Bedienung: " + OD.OMDaten.Bedienername + "\r\n");
                if (OD.GetBonierfenster.BonierListe != null)
                {
                    foreach (string zeile in OD.GetBonierfenster.BonierListe)
                    {
                        GalvoniaTischPosition pos = new GalvoniaTischPosition(zeile);
                        bon.Append(pos.FMenge.PadLeft(3) + "* " + pos.FArbez.Trim() + " "
                            + (OD.OMDaten.ShowBetragBoniersystem ? pos.FBetrag : pos.FPreis) + "\r\n");
                    }
                }
                bon.Append("Total: " + OD.OMDaten.SuTisch + "\r\n");
                bon.Append(OD.OMDaten.SignStream);

                try
                {
                    OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                    OD.FrmOM.axOman.SendSequence(bon.ToString());
                }
                finally
                {
                    OD.FrmOM.axOman.closedevice(OD.Serial);
                }
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "PrintBillToOMGuertel", ex.Message, "clsHelpFunc"));
            }
        }

        /// <summary>
        /// PRINT-DSn: sends the text the till left in WS&lt;ws&gt;\DSn.txt to the radio printer
        /// station configured as DSn, and deletes the file.
        /// </summary>
        public static void PrintToRFPrinterStation(string station, string ws)
        {
            try
            {
                if (clsVariablen.hashPrinterSNR == null || !clsVariablen.hashPrinterSNR.Contains(station))
                {
                    WriteLog.OnLogFileEvent(new object(), new LogFileArgs("PrintToRFPrinterStation", "Druckstation nicht eingetragen: " + station + " WS" + ws, "clsHelpFunc"));
                    return;
                }
                int serial = int.Parse((string)clsVariablen.hashPrinterSNR[station]);
                if (!clsVariablen.hashPrinterHandles.Contains(serial.ToString()))
                {
                    WriteLog.OnLogFileEvent(new object(), new LogFileArgs("PrintToRFPrinterStation", "Druckstation nicht angemeldet: " + station + " Serial: " + serial, "clsHelpFunc"));
                    return;
                }
                clsVariablen.printerHandle = (int)clsVariablen.hashPrinterHandles[serial.ToString()];

                string datei = clsVariablen.GetPathOfWS(ws) + station + ".txt";
                string text;
                using (StreamReader sr = new StreamReader(datei, Encoding.GetEncoding(1252)))
                {
                    text = sr.ReadToEnd();
                }

                try
                {
                    clsVariablen.frmOM.axOman.opendevice(serial, 16);
                    clsVariablen.frmOM.axOman.SendSequence(text);
                }
                finally
                {
                    clsVariablen.frmOM.axOman.closedevice(serial);
                }
                File.Delete(datei);
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "PrintToRFPrinterStation", ex.Message, "clsHelpFunc"));
            }
        }

        #endregion

        #region Listen laden

        /// <summary>
        /// Login, REFRESH-ARE, REFRESH-ARV: fills the article tables from the article lines and
        /// writes every card as a device list.
        /// </summary>
        public void LadeArtikelToOM()
        {
            try
            {
                Hashtable hashArtikel = new Hashtable();
                Hashtable hashBeilagen = new Hashtable();
                Hashtable hashBeilproWg = new Hashtable();
                SortedDictionary<int, string> dicGaenge = new SortedDictionary<int, string>();
                List<string> karten = new List<string>();

                foreach (string zeile in ArtikelZeilen())
                {
                    string[] f = zeile.Split('|');
                    if (f[0].Trim() == "WG")
                    {
                        if (f[4].Trim() != string.Empty)
                            hashBeilproWg[f[1].Trim()] = f[4].Trim();
                        continue;
                    }
                    string arnr = f[0].Trim();
                    string karte = f[2].Trim();
                    if (f[3].Trim() == "B")
                        hashBeilagen[arnr] = f[1].Trim();
                    if (f[3].Trim() == "G")
                        dicGaenge[int.Parse(arnr)] = f[1].Trim();
                    if (karte != string.Empty)
                    {
                        if (!hashArtikel.Contains(karte))
                        {
                            hashArtikel.Add(karte, new List<string>());
                            karten.Add(karte);
                        }
                        ((List<string>)hashArtikel[karte]).Add(zeile);
                    }
                }

                _OD.OMDaten.HashArtikel = hashArtikel;
                _OD.OMDaten.HashBeilagen = hashBeilagen;
                _OD.OMDaten.HashBeilproWg = hashBeilproWg;
                _OD.OMDaten.DicGaenge = dicGaenge;

                try
                {
                    _OD.FrmOM.axOman.opendevice(_OD.Serial, 16);
                    foreach (string karte in karten)
                    {
                        List<string> zeilen = new List<string>();
                        foreach (string artikel in (List<string>)hashArtikel[karte])
                        {
                            string[] f = artikel.Split('|');
                            if (_OD.OMDaten.ShowArtikelNummerInList)
                                zeilen.Add(f[0].Trim() + ListTab(4) + f[1].Trim());
                            else
                                zeilen.Add(f[1].Trim());
                        }
                        SchreibeListe(karte, karte, 3, zeilen);
                    }
                }
                finally
                {
                    _OD.FrmOM.axOman.closedevice(_OD.Serial);
                }
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "LadeArtikelToOM", ex.Message, "clsHelpFunc"));
            }
        }

        /// <summary>
        /// REFRESH-ARV: fills omListWG from the goods-group lines and writes WAGR (the top groups)
        /// and the card of every group that has sub-groups.
        /// </summary>
        public void LoadWarengruppen()
        {
            try
            {
                List<string[]> gruppen = new List<string[]>();
                foreach (string zeile in ArtikelZeilen())
                {
                    string[] f = zeile.Split('|');
                    if (f[0].Trim() == "WG")
                        gruppen.Add(f);
                }

                List<GalvoniaDatenArtikel> listWG = new List<GalvoniaDatenArtikel>();
                foreach (string[] g in gruppen)
                {
                    bool untergruppe = false;
                    foreach (string[] u in gruppen)
                    {
                        if (u[3].Trim() == g[1].Trim())
                            untergruppe = true;
                    }
                    listWG.Add(new GalvoniaDatenArtikel(g[1].Trim(), g[2].Trim(), untergruppe));
                }
                _OD.OMDaten.omListWG = listWG;

                try
                {
                    _OD.FrmOM.axOman.opendevice(_OD.Serial, 16);
                    SchreibeListe("WAGR", "Warengruppen", 0, GruppenZeilen(gruppen, string.Empty));
                    foreach (GalvoniaDatenArtikel wg in listWG)
                    {
                        if (wg.WGUntergruppeVorhanden)
                            SchreibeListe(wg.WGKurz, wg.WGBez, 0, GruppenZeilen(gruppen, wg.WGKurz));
                    }
                }
                finally
                {
                    _OD.FrmOM.axOman.closedevice(_OD.Serial);
                }
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "LoadWarengruppen", ex.Message, "clsHelpFunc"));
            }
        }

        /// <summary>
        /// REFRESH-GA: guest list GAXY, rows "field0 field1" in GaList order.
        /// </summary>
        public void LoadGAToOM()
        {
            try
            {
                try
                {
                    _OD.FrmOM.axOman.opendevice(_OD.Serial, 16);
                    SchreibeListe("GAXY", "Gäste", 0, ZweiFelder(_OD.OMDaten.GaList));
                }
                finally
                {
                    _OD.FrmOM.axOman.closedevice(_OD.Serial);
                }
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "LoadGAToOM", ex.Message, "clsHelpFunc"));
            }
        }

        /// <summary>
        /// REFRESH-BD: operator list BDXX, rows "field0 field1" in BdList order.
        /// </summary>
        public void LoadBDToOM()
        {
            try
            {
                try
                {
                    _OD.FrmOM.axOman.opendevice(_OD.Serial, 16);
                    SchreibeListe("BDXX", "Bediener", 0, ZweiFelder(_OD.OMDaten.BdList));
                }
                finally
                {
                    _OD.FrmOM.axOman.closedevice(_OD.Serial);
                }
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "LoadBDToOM", ex.Message, "clsHelpFunc"));
            }
        }

        /// <summary>
        /// SHOW-TESTDISP: workstation, serial and program version on the handheld.
        /// </summary>
        public void SendingTestData()
        {
            try
            {
                try
                {
                    _OD.FrmOM.axOman.opendevice(_OD.Serial, 16);
                    _OD.FrmOM.axOman.clrscr();
                    _OD.FrmOM.axOman.TouchReset();
                    _OD.FrmOM.axOman.flushkeyboard();
                    _OD.FrmOM.axOman.Locate(0, 0);
                    _OD.FrmOM.axOman.printoem("Testanzeige");
                    _OD.FrmOM.axOman.Locate(0, 2);
                    _OD.FrmOM.axOman.printoem("WS: " + _OD.WS);
                    _OD.FrmOM.axOman.Locate(0, 3);
                    _OD.FrmOM.axOman.printoem("Serial: " + _OD.Serial);
                    _OD.FrmOM.axOman.Locate(0, 4);
                    _OD.FrmOM.axOman.printoem("Version: " + Resources.Version);
                }
                finally
                {
                    _OD.FrmOM.axOman.closedevice(_OD.Serial);
                }
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "SendingTestData", ex.Message, "clsHelpFunc"));
            }
        }

        /// <summary>
        /// The article lines of the last REFRESH-ARV; when OMList holds none, those kept in
        /// arv&lt;ws&gt;.txt.
        /// </summary>
        private List<string> ArtikelZeilen()
        {
            if (_OD.OMDaten.OMList.Count > 0)
                return _OD.OMDaten.OMList;
            GalvoniaFilePCOM.ReadGalvoniaArtikelFile(_OD.WS);
            return GalvoniaFilePCOM.List;
        }

        private static List<string> GruppenZeilen(List<string[]> gruppen, string oberkarte)
        {
            List<string> zeilen = new List<string>();
            foreach (string[] g in gruppen)
            {
                if (g[3].Trim() == oberkarte)
                    zeilen.Add(g[2].Trim());
            }
            return zeilen;
        }

        private static List<string> ZweiFelder(List<string> liste)
        {
            List<string> zeilen = new List<string>();
            foreach (string zeile in liste)
            {
                string[] f = zeile.Split('|');
                zeilen.Add(f[0].Trim() + ListTab(5) + f[1].Trim());
            }
            return zeilen;
        }

        /// <summary>
        /// Writes one device list; the device must be open. The first row is the title, so the
        /// device's 1-based index of a row is its position in zeilen plus one.
        /// </summary>
        private void SchreibeListe(string name, string titel, int listType, List<string> zeilen)
        {
            _OD.FrmOM.axOman.ListfileOpen(name);
            _OD.FrmOM.axOman.SetListType(listType, 0, 0, 0);
            _OD.FrmOM.axOman.printoem(titel + (char)13);
            foreach (string zeile in zeilen)
                _OD.FrmOM.axOman.printoem(zeile + (char)13);
            _OD.FrmOM.axOman.ListfileClose();
        }

        #endregion
    }
}
