/*
 * Models one device, identified by a serial number, and passes each device event to a current
 * state object, with the device acting as the context of a state pattern. The constructor looks up
 * the device's workstation name in the settings file, creates one instance of every state class
 * with a reference back to the device, and starts in the power-on state. Every public event
 * method, such as PowerOn or HandleDaten, forwards to the current state and passes the device
 * itself, so the state can read device data and call SetState to switch. The Get properties hand
 * out those same prebuilt instances, so a caller can choose the next state without constructing
 * one.
 */
using System;
using System.Windows.Forms;

namespace KassePelrivexGalvonia
{
    public class GalvoniaDevice
    {
        #region enums
        public enum GalvoniaStatus
        {
            Online,
            Offline
        }
        /// <summary>
        /// The members are distinct single-bit values (2, 4, 8 up to 64), so several can be
        /// combined with bitwise OR and tested with AND; no member has the value 0.
        /// </summary>
        public enum BUTTONMODE
        {
            MODEMACRO = 0x2,
            MODLIST = 0x4,
            MODEENTER = 0x8,
            MODERESET = 0x10,
            MODEEXT = 0x20,
            MODEDISABLE = 0x40,
        }
        #region public variables
        /// <summary>
        /// This field has no initializer, so it starts at zero, which matches none of the named
        /// BUTTONMODE members.
        /// </summary>
        public BUTTONMODE ButtonMode;
        #endregion public variables

        #endregion enums
        #region privatevariables
        /// <summary>
        /// Stays null until a caller assigns it through OMDaten, because the constructor does not
        /// set it.
        /// </summary>
        private GalvoniaDaten _OMDaten;
        private GalvoniaStatus _status;
        private string _workstation = String.Empty;
        private int serial = 0;
        private clsPowerOnState _PowerOnState;
        private clsPowerOffState _PowerOffState;
        private clsAnmeldung _Anmeldung;
        private clsTischplan _Tischplan;
        private clsBelegteTische _belegteTische;
        private clsDbox2Buttons _Dbox2Buttons;
        private clsRekorr _Rekorr;
        private clsBonierfenster _Bonierfenster;
        private clsMessageEmpfangen _MessageEmpfangen;
        private clsRechnungsDruck _RechnungsDruck;
        private clsRetrZi _RetrZi;
        private clsZimmerList _ZimmerList;
        private clsDboxFunktionen _DboxFunktionen;
        private clsSplitten _DboxSplitten;
        private clsDboxBeilagen _DboxBeilagen;
        private clsInterneKonten _InterneKonten;
        private clsDboxHks _dboxhks;
        private clsGaesteListe _dboxGaList;
        private clsDboxReadChip _dboxReadChip;
        private clsProduktInfo _dboxproduktinfo;
        private clsGang _dboxgang;
        private clsAnmeldungChef _dboxchef;

        /// <summary>
        /// Starts as _PowerOnState; SetState may replace it with any IGalvoniaState, including
        /// objects not held in the fields above.
        /// </summary>
        private IGalvoniaState _State;
        private frmOM _frmOM;
        #endregion privatevariables
        #region konstruktoren
        /// <summary>
        /// Rereads the settings file on every construction and looks up the serial in HashOMWS; an
        /// unlisted serial or a missing file gives a null workstation, because the Hashtable
        /// indexer returns null for unknown keys.
        /// </summary>
        public GalvoniaDevice(int serialnr, frmOM frmOM)
        {
            // Status is set to Online here whether or not the workstation lookup succeeded.
            this._status = GalvoniaStatus.Online;
            clsReadIni readini = new clsReadIni(clsVariablen._GalvoniaIniFileName);
            this._workstation = (string)readini.HashOMWS[serialnr];
            this.serial = serialnr;     
            _frmOM = frmOM;
            // Each state object receives this device, so all of them exist before _State is
            // assigned below.
            _PowerOnState = new clsPowerOnState(this);
            _PowerOffState = new clsPowerOffState(this);
            _Anmeldung = new clsAnmeldung(this);
            _Tischplan = new clsTischplan(this);
            _belegteTische = new clsBelegteTische(this);
            _Dbox2Buttons = new clsDbox2Buttons(this);
            _Rekorr = new clsRekorr(this);
            _Bonierfenster = new clsBonierfenster(this);
            _MessageEmpfangen = new clsMessageEmpfangen(this);
            _RechnungsDruck = new clsRechnungsDruck(this);
            _RetrZi = new clsRetrZi(this);
            _ZimmerList = new clsZimmerList(this);
            _DboxFunktionen = new clsDboxFunktionen(this);
            _DboxSplitten = new clsSplitten(this);
            _DboxBeilagen = new clsDboxBeilagen(this);
            _InterneKonten = new clsInterneKonten(this);
            _dboxhks = new clsDboxHks(this);
            _dboxGaList = new clsGaesteListe(this);
            _dboxReadChip = new clsDboxReadChip(this);
            _dboxproduktinfo = new clsProduktInfo(this);
            _dboxgang = new clsGang(this);
            _dboxchef = new clsAnmeldungChef(this);
            // Initial state: whatever the first forwarded event is, the power-on state handles it.
            _State = _PowerOnState;
        }
        #endregion konstruktoren
        #region publicInterface
        public GalvoniaStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }
        /// <summary>
        /// Each forwarding method uses whatever _State holds at call time, so if a handler calls
        /// SetState, later calls go to the new state.
        /// </summary>
        public void PowerOn()
        {
            _State.PowerOn(this);
        }
        public void CreateMask()
        {
            _State.CreateMask(this);
        }
        public void PowerOff()
        {
            _State.PowerOff(this);
        }
        /// <summary>
        /// Replaces the current state without notifying the old or new state; it also accepts null,
        /// after which every forwarded call throws NullReferenceException.
        /// </summary>
        public void SetState(IGalvoniaState state)
        {
            _State = state;            
        }
        public IGalvoniaState GetState()
        {
            return _State;
        }
        public void KasseAnforderungDBOX()
        {
            _State.KasseAnforderungDBOX(this);
        }
        public void KasseAnforderungMBOX()
        {
            _State.KasseAnforderungMBOX(this);
        }
        public void KasseSetMBOX()
        {
            _State.KasseSetMBOX(this);
        }
        public void TouchButtonPressed()
        {
            _State.TouchButtonPressed(this);
        }
        public void NumpadClosed()
        {
            _State.NumpadClosed(this);
        }
        public void HandleDaten()
        {
            _State.HandleDaten(this);
        }
        public void TouchMenuCard()
        {
            _State.TouchMenuCard(this);
        }
        #endregion publicInterface
        #region statepropertys
        /// <summary>
        /// These properties return the single instance created in the constructor, so a state
        /// object keeps its own fields across repeated switches.
        /// </summary>
        public clsPowerOffState GetPowerOffState
        {
            get { return _PowerOffState; }
        }
        public clsPowerOnState GetPowerOnState
        {
            get { return _PowerOnState; }
        }
        public clsAnmeldung GetAnmeldung
        {
            get { return _Anmeldung; }
        }
        public clsTischplan GetTischplan
        {
            get { return _Tischplan; }
        }
        public clsBelegteTische GetBelegteTische
        {
            get { return _belegteTische; }
        }
        public clsDbox2Buttons GetDbox2Buttons
        {
            get { return _Dbox2Buttons; }
        }
        public clsRekorr GetRekorr
        {
            get { return _Rekorr; }
        }
        public clsBonierfenster GetBonierfenster
        {
            get { return _Bonierfenster; }
        }
        public clsMessageEmpfangen GetMessageEmpfangen
        {
            get { return _MessageEmpfangen; }
        }
        public clsRechnungsDruck GetRechnungsDruck
        {
            get { return _RechnungsDruck; }
        }
        public clsRetrZi GetRetrZi
        {
            get { return _RetrZi; }
        }
        public clsZimmerList GetZimmerList
        {
            get { return _ZimmerList; }
        }
        public clsDboxFunktionen GetDboxFunktionen
        {
            get { return _DboxFunktionen; }
        }
        public clsSplitten GetDboxSplitten
        {
            get { return _DboxSplitten; }
        }
        
        public clsDboxBeilagen GetDboxBeilagen
        {
            get { return _DboxBeilagen; }
        }

        public clsInterneKonten GetInterneKonten 
        {
            get { return _InterneKonten; }
        }

        public clsDboxHks GetDboxHks
        {
            get { return _dboxhks; }
        }

        public clsProduktInfo GetProduktInfo 
        {
            get { return _dboxproduktinfo; }
        }
        public clsGang GetGang
        {
            get { return _dboxgang; }
        }
        public clsAnmeldungChef GetDboxChef
        {
            get { return _dboxchef; }
        }
        public clsGaesteListe GetDboxGaList 
        {
            get { return _dboxGaList; }
        }
        public clsDboxReadChip GetDboxReadChip 
        {
            get { return _dboxReadChip; }
        }
        #endregion statepropertys
        #region publicstateProperty
        /// <summary>
        /// Serial and WS are fixed at construction; WS may be null when the serial was not listed
        /// in the settings file.
        /// </summary>
        public int Serial
        {
            get
            {
                return serial;
            }
        }
        public string WS
        {
            get
            {
                return _workstation;
            }
        }
        public frmOM FrmOM
        {
            get { return _frmOM; }
        }
        #endregion publicstateProperty
        /// <summary>
        /// Unlike the properties above, this one can be set freely, and it starts as null.
        /// </summary>
        public GalvoniaDaten OMDaten
        {
            get { return _OMDaten;  }
            set { _OMDaten = value; }
        }
    }
}
