/*
 * Parses one pipe-separated table position row into string fields and formats them for display:
 * quantity without decimals, price and amount from cents, article number as a number. The first
 * constructor reads the full row, including the optional amount (field 10) and sort number (field
 * 11). The second constructor reads only fields 0 to 6 and a split quantity, so the properties
 * built on the remaining fields are not filled for rows created that way.
 */
using System;

namespace KassePelrivexGalvonia
{
    public class GalvoniaTischPosition
    {
        private string tipos;
        private string vorz;
        private string menge;
        private string tiarnr;
        private string tiarbez;
        private string tipreis;
        private string tibondruck;
        private string menge2;
        private string suVorz;
        private string suBetrag;
        private string tibetrag;
        private string tiBonsortierung;
        private string tiBonsortierung2; // wird beim Entfernen von Positionen gebraucht (Bonsortierung kann nicht über tipos gesetzt werden)
        /// <summary>
        /// Set from field 11 alone, unlike TiBonsortierung, which prefers the print field.
        /// </summary>
        public string TiBonsortierung2 { get { return tiBonsortierung2; } }
        private string tiposHaupt;

        /// <summary>
        /// The row needs at least ten fields (indexes 0 to 9); a shorter row throws
        /// IndexOutOfRangeException.
        /// </summary>
        public GalvoniaTischPosition(string data)
        {
            string[] arr = data.Split('|');
            tipos = arr[0].Trim();
            vorz = arr[1].Trim();
            menge = arr[2].Trim();
            tiarnr = arr[3].Trim();
            tiarbez = arr[4].Trim();
            tipreis = arr[5].Trim();
            tibondruck = arr[6].Trim();
            menge2 = string.Empty;
            suVorz = arr[7].Trim();
            suBetrag = arr[8].Trim();
            tiposHaupt = arr[9].Trim();
            // Only rows with at least eleven fields carry an amount; otherwise tibetrag stays null
            // and FBetrag will fail to parse.
            if (arr.Length > 10) tibetrag = arr[10].Trim();
            if (arr.Length > 11)
            {
                // Field 11 must be an integer, or the constructor throws FormatException.
                int bonsort = int.Parse(arr[11].Trim());
                // A non-empty print field (field 6) takes priority. Otherwise the sort number is
                // used, with 0 mapped to empty. Example: field 6 "" and field 11 "03" gives "3".
                if (!string.IsNullOrEmpty(tibondruck.Trim())) tiBonsortierung = tibondruck; else
                {
                    if (bonsort == 0) tiBonsortierung = string.Empty; else tiBonsortierung = bonsort.ToString();
                }
                if (bonsort == 0) tiBonsortierung2 = string.Empty; else tiBonsortierung2 = bonsort.ToString();
            }
        }

        /// <summary>
        /// The flag is not read. This form takes the split quantity from field 11 when the row has
        /// exactly twelve fields, and from field 10 otherwise.
        /// </summary>
        public GalvoniaTischPosition(string data, bool yesno)
        {

            string[] arr = data.Split('|');
            tipos = arr[0].Trim();
            vorz = arr[1].Trim();
            menge = arr[2].Trim();
            tiarnr = arr[3].Trim();
            tiarbez = arr[4].Trim();
            tipreis = arr[5].Trim();
            tibondruck = arr[6].Trim();
            if (arr.Length == 12)
            { menge2 = arr[11].Trim(); }
            else menge2 = arr[10].Trim();
        }

        // TiposHaupt

        /// <summary>
        /// public GalvoniaTischPosition.TiposHaupt
        /// Hiermit wird geprüft ob es ein Beilageartikel ist.
        /// </summary>
        public string TiposHaupt
        {
            get { return tiposHaupt; }
            set { tiposHaupt = value; }
        }
        /// <summary>
        /// Returns sign|amount of the table total. With the two-argument constructor both parts are
        /// null, and the result is just "|".
        /// </summary>
        public string TischsummeRaw 
        { get { return suVorz + "|" + suBetrag; } }

        public string FMenge
        {
            get
            {
                // "F" uses the current culture and two decimals: "0003" becomes "3.00" or "3,00".
                string strRet = string.Format("{0:F}", (double.Parse(menge)));

                // The schweiz flag chooses which decimal separator is cut off. If it does not
                // match the culture's separator, LastIndexOf returns -1 and Substring throws.
                // Example: "3,00" becomes "3", and with vorz "-" it becomes "-3".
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

        public string FMenge2
        {
            get
            {
                // Same cutting rule as FMenge, applied to the split quantity and still using the
                // position's sign.
                string strRet = string.Format("{0:F}", (double.Parse(menge2)));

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

                // Shown as a number with two decimals: "00042" becomes "42.00" in an
                // invariant-style culture.
                return string.Format("{0:F}", (double.Parse(tiarnr)));


            }
        }
        public string FArbez
        {
            get
            { return tiarbez; }
        }
        public string FPreis
        {
            get
            {
                double Dec;

                // The price is stored in cents: "1250" becomes 12.5 and is shown as "12.50".
                Dec = double.Parse(tipreis) / 100;

                return string.Format("{0:F}", Dec);
            }
        }
        public string FBetrag
        {
            get
            {
                // Reading this property resets any sign other than "-" to empty. IsNegativ and
                // FMenge give the same result before and after.
                if (vorz != "-") vorz = string.Empty;
                double Dec;
                Dec = double.Parse(tibetrag) / 100;

                return string.Format("{0:F}", Dec);
            }
        }
        /// <summary>
        /// True only for the exact sign "-".
        /// </summary>
        public bool IsNegativ
        {
            get
            {
                if (vorz == "-") return true;
                return false;
            }
        }
        public string FBonDruck
        {
            get
            {
                return tibondruck;
            }
        }
        public string TiBonsortierung
        {
            get { return tiBonsortierung; }
            set { tiBonsortierung = value; }
        }


        public string TiPos
        {
            get
            { return tipos; }
        }


    }
}
