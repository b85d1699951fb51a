/*
 * Holds the per-device state that the Galvonia state classes read and write through OD.OMDaten.
 * This covers the exchange strings Daten, Daten2 and MSGBoxDaten, the last key code, text lines
 * for the display, lookup tables and many on/off settings. Nearly every member is a plain get/set
 * over a private field. The only logic of its own is the trimmed, upper-cased operator name and a
 * bon counter that stops at zero. The constructors create only OMList and omListWG; the other
 * lists, the hashtables and DicGaenge stay null until a caller assigns them. GalvoniaDatenArtikel
 * is a small record of a group's short text, long text and subgroup flag, kept in omListWG.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;


namespace KassePelrivexGalvonia
{
	/// <summary>
	/// GalvoniaDaten haelt die Daten eines Galvonia-Geraetes
	/// </summary>
	public class GalvoniaDaten
	{
        
		#region Declaration...
		/// <summary>
		/// Backing fields of Daten, Daten2 and MSGBoxDaten. In clsDboxReadChip, Daten carries the
		/// reader tag "LEGIC" or "ISO" and Daten2 the chip number. KasseAnforderungMBOX sends
		/// MSGBoxDaten back to the cash system unchanged.
		/// </summary>
		private string OMDaten;
		private string OMDaten2;
		private string OMDaten3;
		private string _OMDatenListExit;
		private string m_OMKartenZuOrdnung;
		private int keycode;
		private int msgboxmode;
		private long tischnummer;
		private int listindex;
		private string sutisch;
		private string filenameSignWithoutPath;
		private bool _bonsortierung;
		private int _bonSortierungBegrenzung;
		private string _faxArtikel;
		private bool _tischNachEinerMinuteVerlassen;
        private string bedienername;
		private int tiposHauptBeilageIndex;
		/// <summary>
		/// Text lines for the display. clsDboxHks.CreateMask prints one entry per row, so the
		/// length of this list decides on which row its buttons are drawn.
		/// </summary>
		private List<string> omList;
		private List<string> omZaList;
		private List<GalvoniaDatenArtikel> omlistWG;
		/// <summary>
		/// Untyped Hashtables hold keys and values as object, so readers must cast what they take
		/// out. Looking up a missing key returns null instead of throwing.
		/// </summary>
		private Hashtable hashArtikel;
		private Hashtable hashMenuArtikel;
		private Hashtable hashBeilagen;
		private SortedDictionary<int, string> dicGaenge;
		private EldaTor.TOUCH_TYPES touchtypes;
		private List<string> omlistneuebonierartikel;
		private List<GalvoniaBonierung> listBonierung;

		public string OMDatenListExit
		{
			get { return _OMDatenListExit; }
			set { _OMDatenListExit = value; }
		}

		private int checksumme1 = 0;  /*<! Hashwert für Bon */
		private int checksumme2 = 0;  /*<! Hashwert für Beilage */
		private int checksumme3 = 0;  /*<! Hashwert für Extra */

		public int Checksumme1
		{
			get { return checksumme1; }
			set { checksumme1 = value; }
		}

		public int Checksumme2
		{
			get { return checksumme2; }
			set { checksumme2 = value; }
		}

		public int Checksumme3
		{
			get { return checksumme3; }
			set { checksumme3 = value; }
		}

		private bool omBeilageWGaktiv = false;

		public bool OmBeilageWGaktiv
		{
			get { return omBeilageWGaktiv; }
			set { omBeilageWGaktiv = value; }
		}
		private string _omLetzteWarengruppe = string.Empty;   // Merker, bei WG-Beilagenaufruf, welche Warengruppe war zu letzt aktiv

		public string OmLetzteWarengruppe
		{
			get { return _omLetzteWarengruppe; }
			set { _omLetzteWarengruppe = value; }
		}
		private string retr = string.Empty;

		public string Retr
		{
			get { return retr; }
			set { retr = value; }
		}
		/// <summary>
		/// FilenameSign and SignStream start as empty strings, unlike filenameSignWithoutPath,
		/// which has no initialiser and starts null.
		/// </summary>
		private string filenameSign = string.Empty;
		private string signStream = string.Empty;
		private bool bshowArtikelNummerInList = false; 
		private bool isoCardReader = false;
		private bool legicCardReader = false;
		private bool showBetragBoniersystem = false;


		public bool ShowBetragBoniersystem
		{
			get { return showBetragBoniersystem; }
			set { showBetragBoniersystem = value; }
		}

		private bool _useOrdercardReader = false;

		/// <summary>
		/// Kartenleser OrderCard wird am Galvonia angebunden
		/// </summary>
		public bool UseOrdercardReader
		{
			get { return _useOrdercardReader; }
			set { _useOrdercardReader = value; }
		}

		/// <summary>
		/// Bonmenge
		/// </summary>
		private string boniermenge = string.Empty;

		public bool Bonsortierung
		{
			get { return _bonsortierung; }
			set { _bonsortierung = value; }
		}
		
		public int BonSortierungBegrenzung
		{
			get { return _bonSortierungBegrenzung; }
			set { _bonSortierungBegrenzung = value; }
		}
		
		public string FaxArtikel
		{
			get { return _faxArtikel; }
			set { _faxArtikel = value; }
		}



		/// <summary>
		/// Counter behind BonCounter; only IncrBonCounter and DecrBonCounter change it, and
		/// DecrBonCounter does not take it below zero.
		/// </summary>
		private int boncounter = 0;
		private int savedKeyCode = 0;
		private bool messageempfangen = false;

		public bool TischNachEinerMinuteVerlassen
		{
			get { return _tischNachEinerMinuteVerlassen; }
			set { _tischNachEinerMinuteVerlassen = value; }
		}

		private string tipos1Zeile = string.Empty;
		/// <summary>
		/// Five characters, all "0" at start, for the course assignment and the present and
		/// delivered state.
		/// </summary>
		private string tiposGang = "00000"; // Gaengezuordnung, vorlegen, geliefert;

		/// <summary>
		/// Gänge-List beim Tipos
		/// </summary>
		private List<string> _gaList;

		public List<string> GaList
		{
			get { return _gaList; }
			set { _gaList = value; }
		}
		
		/// <summary>
		/// Beilagen-List beim Tipos
		/// </summary>
		private List<string> _bdList;

		public List<string> BdList
		{
			get { return _bdList; }
			set { _bdList = value; }
		}
		
		/// <summary>
		/// Public fields rather than properties; all three start false in every constructor path.
		/// </summary>
		public bool CreateMaskOK = false;
		public bool AbortGalvonia = false;
		
		public bool ShowButtonChipRetr = false;



		/// <summary>
		/// Starts null and is set only through HashGaListen.
		/// </summary>
		private System.Collections.Hashtable hashGaListen = null;
		

		#region Properties...
		public bool ShowArtikelNummerInList
		{
			get { return bshowArtikelNummerInList; }
			set { bshowArtikelNummerInList = value; }
		}

		
		public bool IsoCardReader
		{
			get { return isoCardReader; }
			set { isoCardReader = value; }
		}

		public bool LegicCardReader
		{
			get { return legicCardReader; }
			set { legicCardReader = value; }
		}

		/// <summary>
		/// The getter returns the stored name trimmed and in upper case, e.g. " kasse1 " gives
		/// "KASSE1". Null or empty gives string.Empty, which covers the null that the one- and
		/// two-argument constructors leave. The setter stores the value unchanged, so the
		/// normalising happens on each read.
		/// </summary>
		public string Bedienername
		{
			get 
			{
				if (!string.IsNullOrEmpty(bedienername))
					return bedienername.Trim().ToUpper();
				else
					return string.Empty;

			}
			set { bedienername = value; }
		}


		public bool MessageEmpfangen
		{
			get { return messageempfangen; }
			set { messageempfangen = value; }
		}

		#endregion

		/// <summary>
		/// Empties the three exchange strings and zeroes key code, message-box mode, list index and
		/// table number. Creates OMList and omListWG and sets TouchTypes to the enum's zero value.
		/// </summary>
		public GalvoniaDaten()
		{
			this.OMDaten = string.Empty;
			this.OMDaten2 = string.Empty;
			this.OMDaten3 = string.Empty;
			boniermenge = string.Empty;
			this.keycode = 0;
			this.msgboxmode = 0;
			this.listindex = 0;
			this.tischnummer = 0;
			this.omList = new System.Collections.Generic.List<string>();
			this.omlistWG = new System.Collections.Generic.List<GalvoniaDatenArtikel>();
			this.touchtypes = default(EldaTor.TOUCH_TYPES);
			this.bedienername = string.Empty;
            this.messageempfangen = false;
            this.ShowButtonChipRetr = false;

		}

		/// <summary>
		/// Same set-up, with Daten taken from the argument. The operator name stays null, and the
		/// message flags keep their field initialisers.
		/// </summary>
		public GalvoniaDaten(string daten)
		{
			this.OMDaten = daten;
			this.OMDaten2 = string.Empty;
			this.OMDaten3 = string.Empty;
			this.keycode = 0;
			this.msgboxmode = 0;
			this.listindex = 0;
			this.tischnummer = 0;
			this.omList = new System.Collections.Generic.List<string>();
			this.omlistWG = new System.Collections.Generic.List<GalvoniaDatenArtikel>();
			this.touchtypes = default(EldaTor.TOUCH_TYPES);

		}

		/// <summary>
		/// As above, with Daten2 also taken from the arguments; MSGBoxDaten still starts empty.
		/// </summary>
		public GalvoniaDaten(string daten, string daten2)
		{
			this.OMDaten = daten;
			this.OMDaten2 = daten2;
			this.OMDaten3 = string.Empty;
			this.keycode = 0;
			this.msgboxmode = 0;
			this.listindex = 0;
			this.tischnummer = 0;
			this.omList = new System.Collections.Generic.List<string>();
			this.omlistWG = new System.Collections.Generic.List<GalvoniaDatenArtikel>();
			this.touchtypes = default(EldaTor.TOUCH_TYPES);

		}


		#region Properties
		public int SaveKeyCode
		{
			get { return savedKeyCode; }
			set { savedKeyCode = value; }
		}


		public string FilenameSign
		{
			get { return filenameSign; }
			set { filenameSign = value; }
		}

		public string FilenameSignWithoutPath
		{
			get { return filenameSignWithoutPath; }
			set { filenameSignWithoutPath = value; }
		}

		public string SignStream
		{
			get { return signStream; }
			set { signStream = value; }

		}



		public bool RefreshBonierListe
		{
			get { return _refreshBonierListe; }
			set { _refreshBonierListe = value; }
		}

		private bool _refreshBonierListe = false;

		public bool IsProduktInfo
		{
			get { return isProduktInfo; }
			set { isProduktInfo = value; }
		}

		public bool IsFAxBeilage
		{
			get { return isFAxBeilage; }
			set { isFAxBeilage = value; }
		}

		public bool IsFaxAktiv
		{
			get { return isFaxAktiv; }
			set { isFaxAktiv = value; }
		}
		
		public bool IsGangVisible
		{
			get { return isGangVisible; }
			set { isGangVisible = value; }

		}

		public bool IsGangFunktion
		{
			get { return isGangFunktion; }
			set { isGangFunktion = value; }

		}

		public bool IsGangEnabled
		{
			get { return isGangEnabled; }
			set { isGangEnabled = value; }
		}

		private bool isFaxAktiv = false;
		private bool isGangVisible = false;
		private bool isGangFunktion = false;
		private bool isGangEnabled = false;
		private bool isProduktInfo;
		private bool isFAxBeilage;
		private string fileFaxBeilage;


		public string FileFaxBeilage
		{
			get { return fileFaxBeilage; }
			set { fileFaxBeilage = value; }
		}

		/// <summary>
		/// Read-only; change it through IncrBonCounter and DecrBonCounter.
		/// </summary>
		public int BonCounter
		{
			get { return boncounter; }
		}

		public void IncrBonCounter()
		{
			boncounter = boncounter +1;
		}

		/// <summary>
		/// Lowers the counter only while it is above zero, so a call at 0 leaves 0 and surplus
		/// decrements are ignored.
		/// </summary>
		public void DecrBonCounter()
		{
			if (boncounter > 0)
				boncounter = boncounter - 1;
		}


		#endregion


		public string Daten
		{
			get { return OMDaten; }
			set { OMDaten = value; }
		}

		public string Daten2
		{
			get { return OMDaten2; }
			set { OMDaten2 = value; }
		}

		/// <summary>
		/// Last key code stored for the state classes; clsDboxHks.TouchButtonPressed reacts only to
		/// the values 2 and 3.
		/// </summary>
		public int KeyCode
		{
			get { return keycode; }
			set { keycode = value; }
		}

        public bool usePositionOfList = false;

		private bool exitList = false;

		public bool ExitList
		{
			get { return exitList; }
			set { exitList = value; }
		}

		private bool bonFromList = false;

		public bool BonFromList
		{
			get { return bonFromList; }
			set { bonFromList = value; }
		}

		private bool _isAnzahlGaeste = false;

		public bool IsAnzahlGaeste
		{
			get { return _isAnzahlGaeste; }
			set { _isAnzahlGaeste = value; }
		}




		public int MsgBoxMode
		{
			get { return msgboxmode; }
			set { msgboxmode = value; }
		}

		public string MSGBoxDaten
		{
			get { return OMDaten3; }
			set { OMDaten3 = value; }
		}

		public string OMKartenZuOrdnung
		{
			get { return m_OMKartenZuOrdnung; }
			set { m_OMKartenZuOrdnung = value; }
		}

		public int ListIndex
		{
			get { return listindex; }
			set { listindex = value; }
		}

		public List<string> OMList
		{
			get { return omList; }
			set { omList = value; }
		}

		private Hashtable hashBeilproWg;

		public System.Collections.Hashtable HashBeilproWg
		{
			get { return hashBeilproWg; }
			set { hashBeilproWg = value; }
		}

		private Hashtable hashKarteBeilage;

		public System.Collections.Hashtable HashKarteBeilage
		{
			get { return hashKarteBeilage; }
			set { hashKarteBeilage = value; }
		}

		private Hashtable hashBeilGruppe;

		public System.Collections.Hashtable HashBeilGruppe
		{
			get { return hashBeilGruppe; }
			set { hashBeilGruppe = value; }
		}

		public System.Collections.Hashtable HashBeilagen
		{
			get { return hashBeilagen; }
			set { hashBeilagen = value; }
		}


		/// <summary>
		/// Null until assigned; no constructor creates this list.
		/// </summary>
		public List<GalvoniaBonierung> ListBonierung
		{
			get { return listBonierung; }
			set { listBonierung = value; }
		}


		/// <summary>
		/// Group entries as GalvoniaDatenArtikel; every constructor creates this list empty, so it
		/// is never null unless a caller sets it so.
		/// </summary>
		public List<GalvoniaDatenArtikel> omListWG
		{
			get { return omlistWG; }
			set { omlistWG = value; }
		}

		/// <summary>
		/// A SortedDictionary keeps entries in ascending key order, so enumerating yields them
		/// sorted by the int key whatever the order they were added. Null until assigned.
		/// </summary>
		public SortedDictionary<int, string> DicGaenge
		{
			get { return dicGaenge; }
			set { dicGaenge = value; }
		}

		/// <summary>
		/// Exposes the five-character tiposGang string as it is; the setter does not check its
		/// length or content.
		/// </summary>
		public string TiposGang
		{
			get { return tiposGang; }
			set { tiposGang = value; }
		}

		public long Tischnummer
		{
			get { return tischnummer; }
			set { tischnummer = value; }
		}
        public EldaTor.TOUCH_TYPES TouchTypes
        {
            get { return touchtypes; }
            set { touchtypes = value; }
        }

		public System.Collections.Hashtable HashGaListen
		{
			get { return hashGaListen; }
			set { hashGaListen = value; }
		}


		private int iMengeStorno = 0;

		public int IMengeStorno
		{
			get { return iMengeStorno; }
			set { iMengeStorno = value; }
		}

		public System.Collections.Hashtable HashArtikel
		{
			get { return hashArtikel; }
			set { hashArtikel = value; }
		}

		public System.Collections.Hashtable HashMenuArtikel
		{
			get { return hashMenuArtikel; }
			set { hashMenuArtikel = value; }
		}

		public List<string> OMListNeueBonierArtikel
		{
			get { return omlistneuebonierartikel; }
			set { omlistneuebonierartikel = value; }
		}

		public string SuTisch
		{
			get { return sutisch; }
			set { sutisch = value; }
		}

		public List<string> OMZaList
		{
			get { return omZaList; }
			set { omZaList = value; }
		}


		public string Tipos1Zeile
		{
			get { return tipos1Zeile; }
			set { tipos1Zeile = value; }
		}


		public string BonierMenge
		{
			get { return boniermenge; }
			set { boniermenge = value; }
		}

		public int TiposHauptBeilageIndex
		{
			get { return tiposHauptBeilageIndex; }
			set { tiposHauptBeilageIndex = value; }
		}



		#endregion
	}

    /// <summary>
    /// GalvoniaDatenArtikel Klasse
    /// </summary>
    public class GalvoniaDatenArtikel
    {

        /// <summary>
        /// Short text, long text and subgroup flag of one group entry. The parameterless
        /// constructor sets them to empty strings and false.
        /// </summary>
        private string WGkurz;
        private string WGbez;
        private bool WGUntergruppe;

        #region constructor
        public GalvoniaDatenArtikel()
        {
            WGkurz = string.Empty;
            WGbez = string.Empty;
            WGUntergruppe = false;
        }

        public GalvoniaDatenArtikel(string wgkurz, string wgbez, bool wguntergruppe)
        {
            WGkurz = wgkurz;
            WGbez = wgbez;
            WGUntergruppe = wguntergruppe;
        }
        #endregion constructor
        #region Properties

        public string WGKurz
        {
            get { return WGkurz; }
            set { WGkurz = value; }
        }
        public string WGBez
        {
            get { return WGbez; }
            set { WGbez = value; }

        }
        /// <summary>
        /// Takes the constructor's third argument; it is false after the parameterless constructor.
        /// </summary>
        public bool WGUntergruppeVorhanden
        {

            get { return WGUntergruppe; }
            set { WGUntergruppe = value; }


        }
        #endregion Properties

    }

}
