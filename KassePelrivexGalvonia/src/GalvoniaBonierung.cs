/*
 * Builds one pipe-separated booking record from a single booking action and passes it to
 * GalvoniaFilePCOM.WriteGalvoniaFile under the tag BONIERUNG or UPDATETI. Each constructor
 * captures the quantity, article number and flags for one kind of entry: fixbeil, a row of the
 * booking list, a function key, or the QQQQ sparte. One of the Write methods is then called with
 * the GalvoniaDevice. Those methods read the device's current booking list
 * (GetBonierfenster.BonierListe): they take a marker from its first row and a reference position
 * from its last row or from the row at OMDaten.TiposHauptBeilageIndex. WriteBonierungToFile can
 * move that index and clear posOfArtikel, so it changes state that later calls see. An exception
 * before the write is logged through WriteLog, and no record is sent.
 */
using System;
using System.Collections.Generic;

namespace KassePelrivexGalvonia
{
    public class GalvoniaBonierung
    {
        /// <summary>
        /// Signed quantity. A negative value makes the writers emit "-" as the sign field.
        /// </summary>
        private int multiplier = 0; // Menge
        /// <summary>
        /// Row index. The list constructors use it to index bonierliste, and WriteBonierungToFile
        /// uses it to index the article list of the sparte.
        /// </summary>
        private int index = 0; //Zeiger auf die Daten
        private string sparte = string.Empty;
        /// <summary>
        /// Written unpadded by every writer; only the Arnr property pads it.
        /// </summary>
        private string arnr;  // Artikelnummer aktuelle
        /// <summary>
        /// Only the two list constructors assign this, so with any other constructor it stays null.
        /// </summary>
        private string tipos; //  Aktuelle tipos
        /// <summary>
        /// Only assigned by the two constructors that take a beilage flag; the writers shown here
        /// never read it.
        /// </summary>
        private bool beilage = false; // true - Beilage
        private string posHauptAr;
        /// <summary>
        /// When set, the writers use posHauptAr instead of the last list row as the reference
        /// position, and close the booking window if the list is not empty.
        /// </summary>
        private bool fixBeil = false;        // true - fix vorgabe
        /// <summary>
        /// Extra sparte field appended to some records. The function-key constructor sets it to the
        /// sparte, the fixbeil constructor sets it to "BEIL" only for beilSparte "DBBE", and it is
        /// empty otherwise.
        /// </summary>
        private string m_sparteFromListe = string.Empty;
        /// <summary>
        /// Holds the bonsortierung text that WriteBonierungToFileFromDisplay appends when
        /// OMDaten.Bonsortierung is on.
        /// </summary>
        private string bonsortierung = string.Empty;
        #region Konstruktoren

        // fixbeil zur Bonierung Konstruktor


        public GalvoniaBonierung(int menge, string arnr, bool beilage, string posHaupt, bool bFixBeil, string beilSparte)
        {
            // This fixbeil constructor leaves index at 0, sparte empty and tipos null, so it is
            // meant for WriteBonierungBeilage or WriteBonierungGang.
            multiplier = menge;
            this.arnr = arnr;
            this.beilage = beilage;
            posHauptAr = posHaupt;
            fixBeil = bFixBeil;
            // Any other beilSparte leaves m_sparteFromListe empty, and WriteBonierungBeilage then
            // writes four spaces in that field.
            if (beilSparte == "DBBE")
            {
                m_sparteFromListe = "BEIL";
            }
        }

        /// <summary>
        /// Plain constructor with no position data: posHauptAr stays null and fixBeil stays false.
        /// </summary>
        public GalvoniaBonierung(int menge, string arnr, bool beilage)
        {
            this.multiplier = menge;
            this.arnr = arnr;
            this.beilage = beilage;
            m_sparteFromListe = string.Empty;
        }


        // Alle anderen normalen verwendung
        public GalvoniaBonierung(int index, int multiplier, List<string> bonierliste)
        {
            this.multiplier = multiplier;
            this.index = index;
            // The row needs at least seven fields, because field 6 is tested; a shorter row throws
            // here, outside any try.
            string gestring = bonierliste[index];
            string[] arr = gestring.Split('|');
            // When field 6 is "J", tipos becomes empty, and WriteBonierungToFileFromDisplay then
            // sends a BONIERUNG record instead of UPDATETI.
            if (arr[6] == "J") tipos = string.Empty; else tipos = arr[0].Trim();
            this.arnr = arr[3].Trim();
            m_sparteFromListe = string.Empty;
            // Field 11 is taken as it stands and only when the row has more than eleven fields;
            // otherwise bonsortierung stays empty.
            if (arr.Length > 11) bonsortierung = arr[11];
        }

        /// <summary>
        /// Same as the list constructor, except that bonsortierung comes from the caller as a
        /// number instead of field 11.
        /// </summary>
        public GalvoniaBonierung(int index, int multiplier, int bonsortierung, List<string> bonierliste)
        {
            this.multiplier = multiplier;
            this.index = index;
            string gestring = bonierliste[index];
            string[] arr = gestring.Split('|');
            if (arr[6] == "J") tipos = string.Empty; else tipos = arr[0].Trim();
            this.arnr = arr[3].Trim();
            m_sparteFromListe = string.Empty;
            // Formats the number with two digits, for example 5 becomes "05" and 12 stays "12".
            this.bonsortierung = string.Format("{0:D2}", bonsortierung);
        }

        // funktionstastenbonierung Konstruktor 

        public GalvoniaBonierung(int index, int multiplier, string sparte)
        {
            // Function-key constructor. index here points into the article list that
            // WriteBonierungToFile looks up by this sparte, not into the booking list.
            this.sparte = sparte;
            this.multiplier = multiplier;
            this.index = index;
            this.arnr = string.Empty;
            m_sparteFromListe = sparte;
        }

        #endregion

        #region Sonderfall QQQQ
        /// <summary>
        /// Marks the entry with sparte "QQQQ"; m_sparteFromListe stays empty, so
        /// WriteBonierungToFile writes no trailing sparte field.
        /// </summary>
        public GalvoniaBonierung(int menge, string arnr)
        {
            this.multiplier = menge;
            this.arnr = arnr;
            this.sparte = "QQQQ";
            m_sparteFromListe = string.Empty;
        }
        #endregion

        #region Properties

        public int Index { get { return index; } }

        public int Multiplier { get { return multiplier; } }

        public string Sparte { get { return sparte; } }

        public bool Beilage { get { return beilage; } }

        /// <summary>
        /// Left-pads with zeros to at least five characters: "42" becomes "00042", and a longer
        /// number is returned unchanged.
        /// </summary>
        public string Arnr { get { return arnr.PadLeft(5, '0'); } }

        public string PosHauptArtikel { get { return posHauptAr; } }

        public bool IsFixBeil { get { return fixBeil; } }
        #endregion

        /// <summary>
        /// Writes marker|sign|quantity|arnr|reference|sparte-or-four-spaces|0 under BONIERUNG.
        /// </summary>
        public void WriteBonierungBeilage(GalvoniaDevice OD)
        {
            try
            {

                string strmarker;
                string strvar;
                // Index of the last row. It is only used when the list is not empty, so -1 is
                // never used as an index.
                int i = OD.GetBonierfenster.BonierListe.Count - 1;
                if (OD.GetBonierfenster.BonierListe.Count > 0)
                {
                    // The marker is always the trimmed-or-not first field of the first row, not of
                    // the row being referenced.
                    string[] temparr = OD.GetBonierfenster.BonierListe[0].Split('|');
                    strmarker = temparr[0];
                    // Falls fixbeil wenn fixbeil gedrückt wird diese boniertaste auf kitchen boniert überschrinbt den aktuellen bonierungseintrag.
                    string[] temparr2 = OD.GetBonierfenster.BonierListe[i].Split('|');
                    // With fixbeil the stored main position wins over the last row, and the
                    // booking window is switched off.
                    if (fixBeil)
                    {
                        strvar = posHauptAr;
                        OD.GetBonierfenster.BonierfensterAktiv = false;
                    }
                    else
                        strvar = temparr2[0].Trim();

                }
                else
                {
                    // With an empty list, "00000" stands in for the marker and, unless fixbeil is
                    // set, for the reference as well.
                    if (fixBeil)
                    {
                        strvar = posHauptAr;
                        strmarker = "00000";
                    }
                    else
                    {
                        strmarker = "00000";
                        strvar = "00000";
                    }
                }

                string zvorz = "+";
                // Only the sign field changes here; multiplier is formatted as it stands, so 3
                // becomes "0003".
                if (multiplier < 0) zvorz = "-";
                string strstat;
                // Only the "BEIL" case puts the sparte into the sixth field; every other case
                // writes four spaces there.
                if (m_sparteFromListe == "BEIL")
                {
                    strstat = strmarker + "|"
                        + zvorz + "|"
                        + string.Format("{0:d4}", multiplier) + "|"
                        + arnr + "|"
                        + strvar + "|"
                        + m_sparteFromListe + "|0";
                }
                else
                {
                    strstat = strmarker + "|"
                        + zvorz + "|"
                        + string.Format("{0:d4}", multiplier) + "|"
                        + arnr + "|"
                        + strvar + "|    |0";
                }
                // Sent to the device's workstation (OD.WS) under BONIERUNG.
                GalvoniaFilePCOM.WriteGalvoniaFile("BONIERUNG", strstat, OD.WS);

            }
            catch (Exception ae)
            {
                // Only the message is logged; the caller is not told that nothing was written.
                WriteLog.WriteLogFile(ae.Message);
            }
        }




        /// <summary>
        /// Same record as WriteBonierungBeilage, but the sixth field is always four spaces and the
        /// last field is the caller's einfg instead of "0".
        /// </summary>
        public void WriteBonierungGang(GalvoniaDevice OD, string einfg)
        {
            try
            {

                string strmarker;
                string strvar;
                int i = OD.GetBonierfenster.BonierListe.Count - 1;
                if (OD.GetBonierfenster.BonierListe.Count > 0)
                {
                    string[] temparr = OD.GetBonierfenster.BonierListe[0].Split('|');
                    strmarker = temparr[0];
                    // Falls fixbeil wenn fixbeil gedrückt wird diese boniertaste auf kitchen boniert überschrinbt den aktuellen bonierungseintrag.
                    string[] temparr2 = OD.GetBonierfenster.BonierListe[i].Split('|');
                    if (fixBeil)
                    {
                        strvar = posHauptAr;
                        OD.GetBonierfenster.BonierfensterAktiv = false;
                    }
                    else
                        strvar = temparr2[0].Trim();

                }
                else
                {
                    if (fixBeil)
                    {
                        strvar = posHauptAr;
                        strmarker = "00000";
                    }
                    else
                    {
                        strmarker = "00000";
                        strvar = "00000";
                    }
                }

                // When the gang function is both enabled and visible, posHauptAr replaces the
                // reference chosen above, even without fixbeil.
                if (OD.OMDaten.IsGangEnabled && OD.OMDaten.IsGangVisible)
                {
                    strvar = posHauptAr;
                }


                string zvorz = "+";
                if (multiplier < 0) zvorz = "-";

                // Example: marker "00012", multiplier 2, arnr "4711", reference "00012", einfg "1"
                // gives "00012|+|0002|4711|00012|    |1".
                string strstat = strmarker + "|"
                    + zvorz + "|"
                    + string.Format("{0:d4}", multiplier) + "|"
                    + arnr + "|"
                    + strvar + "|    |" + einfg;


                GalvoniaFilePCOM.WriteGalvoniaFile("BONIERUNG", strstat, OD.WS);

            }
            catch (Exception ae)
            {
                WriteLog.WriteLogFile(ae.Message);
            }
        }






        /// <summary>
        /// Writes a menu-card record in which the reference comes from the row at
        /// TiposHauptBeilageIndex instead of the last row.
        /// </summary>
        public void WriteBonierungMenuCardToFile(GalvoniaDevice OD)
        {
            try
            {
                string sbeil;
                string[] research;
                int hauptPosition = 0;
                // A negative index means there is no main row, and "00000" is used instead.
                if (OD.OMDaten.TiposHauptBeilageIndex >= 0)
                {
                    research = OD.GetBonierfenster.BonierListe[OD.OMDaten.TiposHauptBeilageIndex].Split('|');
                    // Field 9 must parse as an integer. A non-number throws, which is logged, and
                    // nothing is written.
                    hauptPosition = int.Parse(research[9].Trim());
                    // A positive field 9 already points to a main position and is used directly;
                    // otherwise the row's own position (field 0) is used.
                    if (hauptPosition > 0) sbeil = research[9].Trim(); else sbeil = research[0].Trim();
                }
                else
                {
                    sbeil = "00000";
                }
                string strmarker;
                if (OD.GetBonierfenster.BonierListe.Count > 0)
                {
                    string[] arr = OD.GetBonierfenster.BonierListe[0].Split('|');
                    strmarker = arr[0];
                }
                else strmarker = "00000";

                string zvorz = "+";
                // The field itself is made positive, so after this call the instance no longer
                // carries the negative sign.
                if (multiplier < 0)
                {
                    multiplier = multiplier * -1;
                    zvorz = "-";
                }
                // Example: multiplier -2 gives sign "-" and quantity "0002".
                string strstat = strmarker + "|"
                    + zvorz + "|"
                    + string.Format("{0:d4}", multiplier) + "|"
                    + arnr + "|"
                    + sbeil + "|    |0";


                GalvoniaFilePCOM.WriteGalvoniaFile("BONIERUNG", strstat, OD.WS);
            }
            catch (Exception ae)
            {
                WriteLog.WriteLogFile(ae.Message);
            }
        }


        /// <summary>
        /// GalvoniaBonierung.WriteBonierungToFileFromDisplay
        /// </summary>
        /// <param name="OD">GalvoniaDevice object reference</param>
        /// <remarks>
        /// Writes a Tipos Bonierung to the GalvoNia server for printing.
        /// </remarks>
        public void WriteBonierungToFileFromDisplay(GalvoniaDevice OD)
        {
            // Like WriteBonierungMenuCardToFile, this negates the multiplier field in place when
            // it is negative.
            try
            {
                // construct Booking string
                string zvorz = "+";
                if (multiplier < 0)
                {
                    multiplier = multiplier * -1;
                    zvorz = "-";
                }

                string strmarker;
                if (OD.GetBonierfenster.BonierListe.Count > 0)
                {
                    string[] arr = OD.GetBonierfenster.BonierListe[0].Split('|');
                    strmarker = arr[0];
                }
                else strmarker = "00000";

                string strstat;
                // Only an empty tipos, set by the list constructors for a row whose field 6 is
                // "J", takes this branch. A null tipos from the other constructors takes the
                // UPDATETI branch.
                if (tipos == string.Empty)
                {
                    // Short record ending in a pipe after arnr: marker|sign|quantity|arnr|.
                    strstat = strmarker + "|"
                        + zvorz + "|"
                        + string.Format("{0:d4}", multiplier) + "|"
                        + arnr + "|";

                    GalvoniaFilePCOM.WriteGalvoniaFile("BONIERUNG", strstat, OD.WS);
                }
                else
                {
                    // UPDATETI records carry no marker. They start with the sign and add tipos and
                    // OMDaten.Tipos1Zeile, plus the stored bonsortierung when the Bonsortierung
                    // option is on.
                    if (OD.OMDaten.Bonsortierung)
                    {
                        strstat = zvorz + "|"
                            + string.Format("{0:d4}", multiplier) + "|"
                            + arnr + "|"
                            + tipos + "|"
                            + OD.OMDaten.Tipos1Zeile + "|"
                            + bonsortierung;


                        GalvoniaFilePCOM.WriteGalvoniaFile("UPDATETI", strstat, OD.WS);
                    }
                    else
                    {
                        strstat = zvorz + "|"
                       + string.Format("{0:d4}", multiplier) + "|"
                       + arnr + "|"
                       + tipos + "|"
                       + OD.OMDaten.Tipos1Zeile;


                        GalvoniaFilePCOM.WriteGalvoniaFile("UPDATETI", strstat, OD.WS);
                    }

                }
            }
            catch (Exception ae)
            {
                WriteLog.WriteLogFile(ae.Message);
            }
        }


        /// <summary>
        /// Writes a booking for a function-key or QQQQ entry: the article comes from
        /// OMDaten.HashArtikel[sparte] at index, and the marker identifies the position the booking
        /// relates to.
        /// </summary>
        public void WriteBonierungToFile(GalvoniaDevice OD)
        {
            int hauptPosition = 0;
            try
            {
                // Without an article list for this sparte, nothing is written and no error is
                // logged.
                if (OD.OMDaten.HashArtikel.Contains(sparte))
                {
                    // Markerfindung 
                    string strmarker = "00000";
                    if (OD.OMDaten.TiposHauptBeilageIndex >= 0 && OD.GetBonierfenster.BonierListe.Count > 0)
                    {
                        /* 
                         * Falls in der Bonierungsliste zu viele Eintrage sind auf den Beilageeintrag getrimmt wurde
                         * in den meisten Fällen sehr riskant da 8 einträge auf der Tiposseite vorhanden sind
                         * aber nicht in die liste geladen wurden
                         */
                        if (OD.OMDaten.TiposHauptBeilageIndex >= OD.GetBonierfenster.BonierListe.Count)
                        {
                            // The stored index lies beyond the list. With usePositionOfList,
                            // posOfArtikel, when present, becomes the marker, and the index is
                            // moved to the row carrying that position. posOfArtikel is not cleared
                            // on this path.
                            if (OD.OMDaten.usePositionOfList)
                            {
                                if (!string.IsNullOrEmpty(OD.GetBonierfenster.posOfArtikel))
                                    strmarker = OD.GetBonierfenster.posOfArtikel;
                                //Korrektur des Index damit ausgerechnet wird welches opos es ist.
                                int indexCounter = 0;
                                // The comparison uses the untrimmed field 0. If no row matches,
                                // the index keeps its out-of-range value.
                                foreach (string eintrag in OD.GetBonierfenster.BonierListe)
                                {
                                    string[] umsplitt = eintrag.Split('|');
                                    if (umsplitt[0] == strmarker)
                                    {
                                        OD.OMDaten.TiposHauptBeilageIndex = indexCounter;
                                        break;
                                    }
                                    indexCounter++;
                                }
                            }
                        }
                        else
                        {
                            // Same rule as in WriteBonierungMenuCardToFile: a positive field 9 is
                            // the main position, otherwise the row's own position is used. A
                            // non-numeric field 9 throws and is logged.
                            string[] research = OD.GetBonierfenster.BonierListe[OD.OMDaten.TiposHauptBeilageIndex].Split('|');
                            hauptPosition = int.Parse(research[9].Trim());
                            if (hauptPosition > 0) strmarker = research[9].Trim(); else strmarker = research[0].Trim();

                            // Re-points TiposHauptBeilageIndex at the first row whose field 0
                            // equals the marker. This changes shared state that later bookings
                            // use.
                            if (OD.OMDaten.usePositionOfList)
                            {
                                int indexCounter = 0;
                                foreach (string eintrag in OD.GetBonierfenster.BonierListe)
                                {
                                    string[] umsplitt = eintrag.Split('|');
                                    if (umsplitt[0] == strmarker)
                                    {
                                        OD.OMDaten.TiposHauptBeilageIndex = indexCounter;
                                        break;
                                    }
                                    indexCounter++;
                                }
                            }
                        }
                    }
                    else
                    {
                        // No main row, or an empty list: a pending posOfArtikel is used once and
                        // then cleared, so the next booking falls back to "00000".
                        if (!string.IsNullOrEmpty(OD.GetBonierfenster.posOfArtikel))
                        {
                            strmarker = OD.GetBonierfenster.posOfArtikel;
                            OD.GetBonierfenster.posOfArtikel = string.Empty;
                        }
                        else
                        {
                            strmarker = "00000";
                        }
                    }

                    // The cast assumes the HashArtikel entry for this sparte is a List<string>.
                    // Field 0 of the row at index is the article number written below.
                    List<string> ArrLp = (List<string>)OD.OMDaten.HashArtikel[sparte];
                    string[] arr = ArrLp[index].Split('|');
                    string zvorz = "+";
                    int menge = multiplier;
                    // Only the local copy is made positive here, unlike in the menu-card and
                    // display writers.
                    if (menge < 0)
                    {
                        zvorz = "-";
                        menge = menge * -1;
                    }


                    string sbeil;
                    // The first field is the first row's position, or "00000" for an empty list;
                    // the marker goes in the fifth field.
                    if (OD.GetBonierfenster.BonierListe.Count > 0)
                    {
                        string[] research = OD.GetBonierfenster.BonierListe[0].Split('|');
                        sbeil = research[0];
                    }
                    else sbeil = "00000";

                    string bstat;
                    // The function-key constructor sets m_sparteFromListe to the sparte, so those
                    // records get a sixth field. QQQQ records end after the marker.
                    if (string.IsNullOrEmpty(m_sparteFromListe))
                    {
                        bstat = sbeil + "|"
                             + zvorz + "|"
                             + string.Format("{0:d4}", menge) + "|"
                             + arr[0].Trim() + "|"
                             + strmarker;
                    }
                    else
                    {
                        bstat = sbeil + "|"
                            + zvorz + "|"
                            + string.Format("{0:d4}", menge) + "|"
                            + arr[0].Trim() + "|"
                            + strmarker + "|"
                            + m_sparteFromListe;
                    }

                    // Example: first row position "00003", quantity -1, article "123", marker
                    // "00003", no sparte gives "00003|-|0001|123|00003".
                    GalvoniaFilePCOM.WriteGalvoniaFile("BONIERUNG", bstat, OD.WS);
                }
            }
            catch (Exception ae)
            {
                // The record is not written when an exception occurs; only the message is kept.
                WriteLog.WriteLogFile(ae.Message);
            }
        }
    }
}
