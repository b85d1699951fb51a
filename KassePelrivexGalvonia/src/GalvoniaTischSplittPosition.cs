/*
 * Holds the rows of a table during a split, each with a second quantity that counts how much has
 * been moved to the split side. The constructor copies every input row into modiList with an extra
 * "0000" split field and shows the first eight rows in blList. SplittToRight,
 * SplittToRightWithSorting and SplittToLeft move quantity between the original and split fields.
 * Each of them loads a row into the shared instance fields, changes menge and menge2, and rebuilds
 * the row with GetNewStringTisch, so these steps must run in that order. GetSumme totals both
 * sides, and ListTischPosUmbuchen returns position|quantity pairs for the rebooking; PageUp and
 * PageDown move the eight-row window.
 */
using System;
using System.Collections.Generic;
using System.Text;


namespace KassePelrivexGalvonia
{
    public class GalvoniaTischSplittPosition
    {
        private string tipos;
        private string vorz;
        private string menge;
        private string tiarnr;
        private string tiarbez;
        private string tipreis;
        private string tibondruck;
        private string menge2;
        private string suvorz;
        private string subetrag;
        private string timb;
        /// <summary>
        /// Runs parallel to modiList. Entry i is true while row i has a non-zero split quantity.
        /// </summary>
        private List<bool> CheckIfBookedList;
        /// <summary>
        /// Set by the constructor when any eleven-field input row has a positive field 10. It
        /// decides whether GetNewStringTisch writes the timb field.
        /// </summary>
        private bool isMA = false;
        /// <summary>
        /// public GalvoniaTischSplittPosition.IsMA
        /// </summary>
        /// <remarks>
        /// property to set or get MehrfachArtikel flag
        /// </remarks>
        /// 
        public bool IsMA
        {
            get { return isMA; }
            set { isMA = value; }
        }
        public GalvoniaDaten _OMDaten;
        /// <summary>
        /// The working copy of all rows. A ten-field input row gains menge2 as field 10, and an
        /// eleven-field row gains it as field 11, with field 10 then read as timb.
        /// </summary>
        private List<string> modiList;
        /// <summary>
        /// The current page of at most eight rows, taken from modiList.
        /// </summary>
        private List<string> blList;
        private double tisumme1 = 0; // Gebucht von lp gesehen
        private double tisumme2 = 0; // nicht gebucht von lp gesehen
        /// <summary>
        /// Index in modiList of the first row on the current page, moved in steps of eight by the
        /// paging methods.
        /// </summary>
        private int aktposition = 0;
        private int origposition = 0;
        /// <summary>
        /// GalvoniaTischSplittPosition
        /// </summary>
        /// <param name="list"></param>
        /// <param name="ODaten"></param>
        /// <remarks>
        /// Die Anzeige beginnt immer bei der ersten Position, damit Service-Positionen nicht doppelt boniert werden.
        /// </remarks>
        public GalvoniaTischSplittPosition(List<string> list, GalvoniaDaten ODaten)
        {
            // The rows are appended in input order, so indexes in modiList, CheckIfBookedList and
            // blList line up with the caller's list.
            blList = new List<string>();
            modiList = new List<string>();
            CheckIfBookedList = new List<bool>();
            _OMDaten = ODaten;
            foreach (string arrEins in list)
            {

                string[] arr = arrEins.Split('|');
                tipos = arr[0].Trim();

                CheckIfBookedList.Add(false);
                // Only the original length counts here, so field 10 is the timb value. Example:
                // field 10 "2" sets isMA; "0" leaves it false.
                if (arr.Length == 11 && !isMA)
                {
                    if (int.Parse(arr[10]) > 0)
                    {
                        isMA = true;
                    }
                }
                // Appends a zero split quantity, for example "...|00000" becomes "...|00000|0000".
                modiList.Add(arrEins + "|" + string.Format("{0:D4}", 0));
            }

            aktposition = 0;
            origposition = 0;
            // Wenn verschoben wurde DoppelPositionen verhindern. Primary und Service
            if (aktposition != 0)
            {
                origposition = aktposition;
                aktposition = 0;
            }

            // Fills the first page: with five rows all five are shown, and with twenty only rows 0
            // to 7 are shown.
            blList.Clear();
            for (int i = aktposition; i < checked(aktposition + 8); i++)
            {
                if (i < modiList.Count)
                    blList.Add(modiList[i]);
            }
        }

        /// <summary>
        /// Moves splMenge, or one unit when splMenge is 0 or less, from the original quantity of
        /// the row at pos to the split quantity. It returns the rebuilt row, "MB" for a menu row,
        /// or empty when pos is not found.
        /// </summary>
        public string SplittToRight(string pos, int splMenge)
        {
            string strstat = string.Empty;
            for (int i = 0; i < modiList.Count; i++)
            {
                string strLine = modiList[i];
                string[] arrUmspltt = strLine.Split('|');
                if (arrUmspltt[0].Trim() == pos)
                {
                    tipos = arrUmspltt[0].Trim();
                    vorz = arrUmspltt[1].Trim();
                    menge = arrUmspltt[2].Trim();
                    tiarnr = arrUmspltt[3].Trim();
                    tiarbez = arrUmspltt[4].Trim();
                    tipreis = arrUmspltt[5].Trim();
                    tibondruck = arrUmspltt[6].Trim();
                    suvorz = arrUmspltt[7].Trim();
                    subetrag = arrUmspltt[8].Trim();

                    if (arrUmspltt.Length == 12)
                    {
                        // Menu rows (timb > 0) are not changed here; "MB" signals the caller to
                        // use SplittToRightWithSorting.
                        if (int.Parse(arrUmspltt[10].Trim()) > 0)
                        {
                            return "MB";
                        }
                        menge2 = arrUmspltt[11].Trim();
                        timb = arrUmspltt[10].Trim();
                    }
                    else
                    {
                        menge2 = arrUmspltt[10].Trim();
                    }

                    int t = int.Parse(menge);
                    int a = int.Parse(menge2);
                    // The amount is capped at what is left. Example: t=5, a=0, splMenge 7 is
                    // capped to 5 and gives t=0, a=5.
                    if (splMenge > 0)
                    {
                        if (splMenge > t)
                        {
                            splMenge = t;
                        }
                        t = checked(t - splMenge);
                        a = checked(a + splMenge);
                    }
                    else
                    {
                        // Without an explicit amount a single unit moves, and nothing moves when
                        // the original quantity is already 0.
                        if (t != 0)
                        {
                            t = checked(t - 1);
                            a = checked(a + 1);
                        }
                    }


                    // A row counts as booked while anything is on the split side.
                    if (a == 0) CheckIfBookedList[i] = false; else CheckIfBookedList[i] = true;
                    menge = string.Format("{0:D4}", t);
                    menge2 = string.Format("{0:D4}", a);
                    // GetNewStringTisch reads the fields loaded above, so modiList and the
                    // returned text both get the new quantities.
                    modiList[i] = GetNewStringTisch();
                    strstat = GetNewStringTisch();
                }
            }
            return strstat;
        }

        /// <summary>
        /// Moves a whole menu at once: every row from pos onward that shares pos's timb number has
        /// its full quantity moved to the split side, and the matching row in the caller's list is
        /// replaced too.
        /// </summary>
        public bool SplittToRightWithSorting(List<string> list, string pos)
        {
            string timbnr = string.Empty;
            int multiplikator = 0;
            for (int j = 0; j < modiList.Count; j++)
            {
                // "timbnr" wird gebraucht für die Menüs (Back-Block)
                string strLine = modiList[j];
                string[] arrUmspltt = strLine.Split('|');

                if (arrUmspltt[0].Trim() == pos)
                {
                    // hier nur Menüs abfangen ......
                    if (arrUmspltt.Length == 12)
                    {
                        // The timb number is taken only from a twelve-field row with a positive
                        // field 10. If none is found, timbnr stays empty.
                        if (int.Parse(arrUmspltt[10].Trim()) > 0)
                        {
                            timbnr = arrUmspltt[10].Trim();
                            break;
                        }
                    }
                }
            } // end - for


            // anzahl counts the rows moved; the return value is true only if more than one row was
            // moved.
            int anzahl = 0;
            bool bgleich = false;
            for (int j = 0; j < modiList.Count; j++)
            {
                string strLine = modiList[j];
                string[] arrUmspltt = strLine.Split('|');

                // Rows before pos are skipped. Once pos has been seen, every later row is checked,
                // not only the next one.
                if (arrUmspltt[0].Trim() == pos && !bgleich)
                {
                    bgleich = true;
                }

                // Field 10 is read for every row, so each row in modiList needs at least eleven
                // fields. An empty timbnr only matches rows whose field 10 is empty.
                if (arrUmspltt[10].Trim() == timbnr && bgleich)
                {
                    anzahl++;
                    tipos = arrUmspltt[0].Trim();
                    vorz = arrUmspltt[1].Trim();
                    menge = arrUmspltt[2].Trim();
                    tiarnr = arrUmspltt[3].Trim();
                    tiarbez = arrUmspltt[4].Trim();
                    tipreis = arrUmspltt[5].Trim();
                    tibondruck = arrUmspltt[6].Trim();
                    suvorz = arrUmspltt[7].Trim();
                    subetrag = arrUmspltt[8].Trim();

                    if (arrUmspltt.Length == 12)
                    {
                        // For a menu row the multiplier is the row's own quantity, so all of it
                        // moves. Example: menge "0002" and menge2 "0000" become "0000" and "0002".
                        multiplikator = int.Parse(menge);
                        menge2 = arrUmspltt[11].Trim();
                        timb = arrUmspltt[10].Trim();
                    }
                    else
                    {
                        menge2 = arrUmspltt[10].Trim();
                    }

                    int t = int.Parse(menge);
                    int a = int.Parse(menge2);
                    // Same capping rule as in SplittToRight, here applied with the row's full
                    // quantity.
                    if (multiplikator > 0)
                    {
                        if (multiplikator > t)
                        {
                            multiplikator = t;
                        }
                        t = checked(t - multiplikator);
                        a = checked(a + multiplikator);
                    }
                    else
                    {
                        if (t != 0)
                        {
                            t = checked(t - 1);
                            a = checked(a + 1);
                        }
                    }


                    if (a == 0) CheckIfBookedList[j] = false; else CheckIfBookedList[j] = true;
                    menge = string.Format("{0:D4}", t);
                    menge2 = string.Format("{0:D4}", a);
                    modiList[j] = GetNewStringTisch();
                    // Replaces the first row in the caller's list whose trimmed position matches.
                    // A row that is not found there is left unchanged.
                    for (int i = 0; i < list.Count; i++)
                    {
                        string[] _arr = list[i].Split('|');
                        if (_arr[0].Trim() == tipos)
                        {
                            list[i] = GetNewStringTisch();
                            break;
                        }
                    }
                }
            }
            // True means a menu with several parts was moved.
            if (anzahl > 1) return true;
            return false;
        }

        /// <summary>
        /// The reverse of SplittToRight: splMenge, or one unit when splMenge is 0 or less, moves
        /// from the split quantity back to the original quantity. It returns the rebuilt row, or
        /// empty when pos is not found.
        /// </summary>
        public string SplittToLeft(string pos, int splMenge)
        {
            string strstat = string.Empty;
            for (int y = 0; y < modiList.Count; y++)
            {
                string strLine = modiList[y];
                string[] arrUmspltt = strLine.Split('|');


                if (arrUmspltt[0].Trim() == pos)
                {
                    tipos = arrUmspltt[0].Trim();
                    vorz = arrUmspltt[1].Trim();
                    menge = arrUmspltt[2].Trim();
                    tiarnr = arrUmspltt[3].Trim();
                    tiarbez = arrUmspltt[4].Trim();
                    tipreis = arrUmspltt[5].Trim();
                    tibondruck = arrUmspltt[6].Trim();
                    suvorz = arrUmspltt[7].Trim();
                    subetrag = arrUmspltt[8].Trim();
                    if (arrUmspltt.Length == 12)
                    {
                        menge2 = arrUmspltt[11].Trim(); timb = arrUmspltt[10].Trim();
                    }
                    else menge2 = arrUmspltt[10].Trim();

                    int t = int.Parse(menge);
                    int a = int.Parse(menge2);
                    // Capped at the split quantity. Example: t=0, a=5, splMenge 2 gives t=2, a=3,
                    // and the row stays booked.
                    if (splMenge > 0)
                    {
                        if (splMenge > a)
                        {
                            splMenge = a;
                        }
                        t = checked(t + splMenge);
                        a = checked(a - splMenge);
                    }
                    else
                    {
                        // A single unit moves back only while something is on the split side.
                        if (a != 0)
                        {
                            t = checked(t + 1);
                            a = checked(a - 1);
                        }
                    }

                    if (a == 0) CheckIfBookedList[y] = false; else CheckIfBookedList[y] = true;
                    menge = string.Format("{0:D4}", t);
                    menge2 = string.Format("{0:D4}", a);
                    modiList[y] = GetNewStringTisch();
                    strstat = GetNewStringTisch();
                }
            }
            return strstat;
        }

        /// <summary>
        /// Sums price times quantity for the original side (summe1) and the split side (summe2)
        /// over all rows. As a side effect the instance fields are left holding the last row.
        /// </summary>
        public string GetSumme()
        {
            double summe1 = 0;

            double summe2 = 0;
            for (int i = 0; i < modiList.Count; i++)
            {
                string strLine = modiList[i];
                string[] arrUmspltt = strLine.Split('|');
                tipos = arrUmspltt[0].Trim();
                vorz = arrUmspltt[1].Trim();
                menge = arrUmspltt[2].Trim();
                tiarnr = arrUmspltt[3].Trim();
                tiarbez = arrUmspltt[4].Trim();
                tipreis = arrUmspltt[5].Trim();
                tibondruck = arrUmspltt[6].Trim();
                suvorz = arrUmspltt[7].Trim();
                subetrag = arrUmspltt[8].Trim();
                if (arrUmspltt.Length == 12)
                {
                    menge2 = arrUmspltt[11].Trim();
                }
                else
                {
                    menge2 = arrUmspltt[10].Trim();
                }

                // Prices are in cents and the sign makes a row count negative. Example: price 250,
                // menge 2, menge2 1 adds 5.00 and 2.50; with sign "-" it adds -5.00 and -2.50.
                if (vorz == "-")
                {
                    summe1 = summe1 + (double.Parse(tipreis) / 100) * int.Parse(menge) * -1;
                    summe2 = summe2 + (double.Parse(tipreis) / 100) * int.Parse(menge2) * -1;
                }
                else
                {
                    summe1 = summe1 + (double.Parse(tipreis) / 100) * int.Parse(menge);
                    summe2 = summe2 + (double.Parse(tipreis) / 100) * int.Parse(menge2);
                }
            }
            // ListTischPosUmbuchen reads tisumme1 later, so GetSumme must run before it for the
            // total to be current.
            tisumme1 = summe1;
            tisumme2 = summe2;
            return string.Format("{0:F}", summe1) + "|" + string.Format("{0:F}", summe2);
        }

        /// <summary>
        /// Returns position|quantity pairs for rows with a non-zero quantity. These are the
        /// original quantities when nothing was split, and the split quantities otherwise.
        /// </summary>
        public List<string> ListTischPosUmbuchen()
        {
            List<string> artlist = new List<string>();
            bool state = false;
            // state ends true only when the list has rows and none is booked. An empty list leaves
            // it false.
            foreach (bool t in CheckIfBookedList)
            {
                if (t)
                {
                    state = false;
                    break;
                }
                else
                    state = true;
            }



            if (state)
            { // alles zurück buchen
                for (int i = 0; i < modiList.Count; i++)
                {
                    string strLine = modiList[i];
                    string[] arrUmspltt = strLine.Split('|');
                    tipos = arrUmspltt[0].Trim();

                    // Nothing was moved, so the original quantity (field 2) is returned. Example:
                    // "0003|+|0002|..." gives "0003|0002".
                    menge2 = arrUmspltt[2].Trim();// Gebuchte Menge Entfernt

                    int aa = int.Parse(menge2);
                    if (aa != 0)
                    {
                        artlist.Add(tipos + "|" + menge2);
                    }
                }
                // Stores the original-side total from the last GetSumme, or 0.00 if GetSumme was
                // never called.
                _OMDaten.SuTisch = string.Format("{0:F}", tisumme1);
            }
            else
            {
                // Takes the split quantity from the last field, which is field 11 or field 10
                // depending on the row length.
                for (int i = 0; i < modiList.Count; i++)
                {
                    string strLine = modiList[i];
                    string[] arrUmspltt = strLine.Split('|');
                    tipos = arrUmspltt[0].Trim();
                    if (arrUmspltt.Length == 12)
                    {
                        menge2 = arrUmspltt[11].Trim();
                    }
                    else
                    {
                        menge2 = arrUmspltt[10].Trim();
                    }

                    int aa = int.Parse(menge2);
                    if (aa != 0)
                    {
                        artlist.Add(tipos + "|" + menge2);
                    }

                }
            }
            return artlist;
        }

        /// <summary>
        /// Returns the live list, so a later page change also changes what the caller holds.
        /// </summary>
        public List<string> BlaetterList
        {
            get
            {

                return blList;
            }
        }

        // paging methoden

        public bool PageUp()
        {
            // Already on the first page.
            if (aktposition == 0) return false;
            // No bounds check is needed here: aktposition only rises through PageDown and always
            // stays below the row count, so the eight rows below it exist.
            aktposition = checked(aktposition - 8);

            blList.Clear();
            for (int i = aktposition; i < checked(aktposition + 8); i++)
            {
                blList.Add(modiList[i]);
            }
            return true;
        }

        public bool PageDown()
        {
            // Eight rows or fewer fit on one page, so there is no next page.
            if (modiList.Count <= 8) return false;
            // Moves on only if a row exists at aktposition+8. Example: with 17 rows and
            // aktposition 8, the window moves to 16 and shows one row; with 16 rows it stays.
            if (modiList.Count < checked(aktposition + 8 + 1)) return false;
            aktposition = checked(aktposition + 8);

            blList.Clear();
            for (int i = aktposition; i < checked(aktposition + 8) && i < modiList.Count; i++)
            {
                blList.Add(modiList[i]);
            }
            return true;

        }
        /// <summary>
        /// Serializes the current instance fields back into a row:
        /// position|sign|quantity|article|name|price|print|sum sign|sum|00000[|timb]|split
        /// quantity.
        /// </summary>
        public string GetNewStringTisch()
        {
            System.Text.StringBuilder strbRet = new System.Text.StringBuilder();
            strbRet.Append(tipos);
            strbRet.Append("|");
            strbRet.Append(vorz);
            strbRet.Append("|");
            strbRet.Append(menge);
            strbRet.Append("|");
            strbRet.Append(tiarnr);
            strbRet.Append("|");
            strbRet.Append(tiarbez);
            strbRet.Append("|");
            strbRet.Append(tipreis);
            strbRet.Append("|");
            strbRet.Append(tibondruck);
            strbRet.Append("|");
            strbRet.Append(suvorz);
            strbRet.Append("|");
            strbRet.Append(subetrag);
            strbRet.Append("|");
            // Field 9 is always written as "00000", whatever the row held there before.
            strbRet.Append("00000");
            // The timb field is written only when the table has menu rows. Then every rebuilt row
            // has twelve fields; otherwise it has eleven.
            if (IsMA)
            {
                strbRet.Append("|");
                strbRet.Append(timb);
            }
            strbRet.Append("|");
            strbRet.Append(menge2);
            return strbRet.ToString();
        }

        /// <summary>
        /// Same cutting rule as GalvoniaTischPosition.FMenge, applied to the row loaded last.
        /// </summary>
        public string FMenge
        {
            get
            {
                string strRet = string.Format("{0:F}", double.Parse(menge));
                if (clsVariablen.schweiz)
                {
                    if (vorz == "-") strRet = vorz + strRet.Substring(0, strRet.LastIndexOf('.')); else strRet = strRet.Substring(0, strRet.LastIndexOf('.'));
                }
                else
                {
                    if (vorz == "-") strRet = vorz + strRet.Substring(0, strRet.LastIndexOf(',')); else strRet = strRet.Substring(0, strRet.LastIndexOf(','));
                }
                return strRet;
            }
        }
        public string FArnr
        {
            get
            {

                return string.Format("{0:F}", double.Parse(tiarnr));


            }
        }
        public string FArbez
        {
            get
            { return tiarbez; }
        }
        /// <summary>
        /// Formats the raw value without dividing by 100: "250" becomes "250.00".
        /// </summary>
        public string FPreis
        {
            get
            {
                return string.Format("{0:F}", double.Parse(tipreis));
            }
        }
        public string FBonDruck
        {
            get
            {
                return tibondruck;
            }
        }

        public string TiPos
        {
            get { return tipos; }
        }
    }
}
