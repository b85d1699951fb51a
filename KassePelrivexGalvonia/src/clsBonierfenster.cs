/*
 * Runs the booking window of a GalvoniaDevice as an IGalvoniaState. CreateMask loads the
 * pipe-separated rows of OMDaten.OMList into BonierListe and draws them. Replies from the device
 * then arrive in TouchButtonPressed (key codes), HandleDaten (text commands in Daten and Daten2)
 * or NumpadClosed (numpad results). Each handler either writes a command through
 * GalvoniaFilePCOM.WriteGalvoniaFile and clears BonierfensterAktiv, or asks for more input with
 * GetString. Fields such as zeileIndex, Nummerneingabe and the numpad flags carry state between
 * these calls, and an optional timer leaves the table one minute after the last input request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;

namespace KassePelrivexGalvonia
{
    public class clsBonierfenster : IGalvoniaState

    {
        /// <summary>
        /// Every handler gets the device as OD, while this field holds the device passed to the
        /// constructor. The timer handler, ButtonUpDown and ShowArtikelListe have only this field,
        /// and a few other spots read _OD.OMDaten directly, so both are expected to refer to the
        /// same device.
        /// </summary>
        GalvoniaDevice _OD;
        int TB_EXT_MOD = 32;
        int TB_AUTOMODE = 128;
        /// <summary>
        /// TB_MOD_DISABLE and TB_MOD_RESET are added (64 + 16 = 80) to form the mode of the table
        /// and RETR buttons drawn in ShowBonierArtikel. Each value is a single distinct bit, so the
        /// sum equals their bitwise OR.
        /// </summary>
        int TB_MOD_DISABLE = 64;
        int TB_MOD_ENTER = 8;
        int TB_MOD_RESET = 16;
        int TB_MOD_MACRO = 2;
        /// <summary>
        /// False until CreateMask has run its first-entry block, and cleared whenever a command is
        /// handed over. The next CreateMask then runs macro 50 again and resets the highlight, the
        /// drawn-row count and the button flag.
        /// </summary>
        public bool    BonierfensterAktiv = false;  
        /// <summary>
        /// Set by both KasseAnforderung methods after their reply has been written.
        /// </summary>
        public bool    NeedGetString = false;
        public bool    ZimmerButtonAnzeigen = false;
        /// <summary>
        /// Set by CreateMask when OMDaten.ListBonierung holds entries, and recomputed by
        /// HandleDaten while it works through that list. While it is true, GetString and
        /// GetStringAndTouchEnable do nothing, and ShowBonierArtikel skips its own getstring.
        /// </summary>
        public bool    bonsvorhanden = false;
        /// <summary>
        /// The three numpad flags below are set by HandleDaten just before it opens a numpad and
        /// are read by NumpadClosed, which clears the flag it acts on. bPreiseingabe makes the
        /// result a price in cents, bMengeStorno a cancel quantity and bMengeBeilage a side-dish
        /// quantity.
        /// </summary>
        bool    bPreiseingabe = false;
        bool    bMengeStorno = false;
        bool    bMengeBeilage = false;
        /// <summary>
        /// While true, TouchButtonPressed collects key codes into artikeltext instead of handling
        /// them normally. HandleDaten sets it for SHOW-ARTEXT and clears it on any other data.
        /// </summary>
        bool    bArtikeltext = false;
        bool    bIsFaxBeilage = false;
        /// <summary>
        /// Zero-based index into BonierListe of the row last touched, or -1 for none. Touch keys
        /// 101-109, 111-119 and 121-129 each map to rows 0 to 8. ShowBonierArtikel leaves it on the
        /// last drawn row, and a STORNO sets it back to -1.
        /// </summary>
        int zeileIndex = -1;
        /// <summary>
        /// Last usable row index. It is copied from zeileIndex whenever zeileIndex is not beyond
        /// the end of the list, and it is used by the +/- buttons and the side-dish checks.
        /// </summary>
        int zeileIndexOld = -1;
        /// <summary>
        /// Quantity typed on the numpad when no numpad flag is set. NumpadClosed parses it and
        /// books it against the row in zeileIndex.
        /// </summary>
        int addmenge = 0;
        /// <summary>
        /// Keeps ShowBonierArtikel from drawing the table and RETR buttons more than once per
        /// opening. CreateMask clears it on first entry.
        /// </summary>
        bool    firstButton = false;
        /// <summary>
        /// Marks a STORNO that came from the ZIFFER text command. When no row can be cancelled,
        /// TouchMenuCard then reopens the window through ActivateAndGetStringAfterClosingList
        /// instead of calling a plain GetString.
        /// </summary>
        bool    StornoByMenuCard = false;    


        /// <summary>
        /// Digits typed in the window; the digit path in HandleDaten appends only while it is
        /// shorter than five characters, and the minus key may add a leading '-'. OK pads it to
        /// five digits as an article number, and key 28 sends it as a table number.
        /// </summary>
        string Nummerneingabe = String.Empty;
        /// <summary>
        /// Quantity captured by '*': the digits typed so far move here and Nummerneingabe starts
        /// over. So '3', '*', '42', 'OK' books three of article 00042.
        /// </summary>
        string NummerMenge = String.Empty;
        string artikeltext = String.Empty;
        /// <summary>
        /// Text printed at column 10 of the top line, e.g. '3*42' for the entry above. It differs
        /// from Nummerneingabe because it also keeps the quantity and the '*'.
        /// </summary>
        string showNumbers = String.Empty;
        /// <summary>
        /// Current rows as pipe-separated strings taken from OMDaten.OMList. This class reads field
        /// 0 (sent with STORNO and paging), field 1 ('-' marks a negative row), field 2 (quantity),
        /// field 6 ('J' or 'B' blocks direct changes), field 9 and field 11.
        /// </summary>
        public List<string> BonierListe;
        /// <summary>
        /// Number of rows already drawn. ShowBonierArtikel prints from this index on, so normally
        /// only appended rows are printed; a value of 0, or one above the list size, leads to
        /// printing from the first row.
        /// </summary>
        int oldCountOfList = 0;
        /// <summary>
        /// True while ShowBonierArtikel holds the device open, so ShowZeileInvers neither opens nor
        /// closes it during a redraw.
        /// </summary>
        bool openDevice = false;
        /// <summary>
        /// Set by the ZIFFER '+' and '-' paths. The next ShowBonierArtikel then restores zeileIndex
        /// from zeileIndexOld instead of leaving it on the last drawn row, so repeated presses keep
        /// acting on the same row.
        /// </summary>
        bool plusMinusButton = false;
        /// <summary>
        /// Set by ButtonUpDown when a page command is sent. With eight rows, the next
        /// ShowBonierArtikel turns it into oldCountOfList = 9, so the page is redrawn in full.
        /// </summary>
        bool pageup = false;
        /// <summary>
        /// Highlight tracking: inversed is true while oldInversedIndex names the highlighted row.
        /// deleteInversed makes the next ShowZeileInvers only remove that highlight and return.
        /// </summary>
        bool inversed = false;
        bool deleteInversed = false;
        int oldInversedIndex = -1;

        /// <summary>
        /// Reference time for the one-minute exit. It is reset when the timer starts and after each
        /// input request made by GetString, GetStringAndTouchEnable and the two Activate methods.
        /// </summary>
        DateTime vglDateTime;
        System.Timers.Timer _timer = null;

        /// <summary>
        /// Filled by BonierlisteGetPosArtikel from the last row: field 9 when it parses to a number
        /// above zero, otherwise field 0.
        /// </summary>
        public  string    posOfArtikel = string.Empty;
        /// <summary>
        /// Set when a row is selected while OMDaten.TiposHauptBeilageIndex is already set.
        /// CheckBeilageNachSparten then takes zeileIndex as the reference row once and clears the
        /// flag.
        /// </summary>
        bool    preArSelected = false;
        /// <summary>
        /// Makes ShowBonierArtikel clear the display and print every row on its next call; that
        /// call clears the flag after use.
        /// </summary>
        bool    refreshBonierListe = false;

        public clsBonierfenster(GalvoniaDevice OD) 
        {
            _OD = OD;
        }

        /// <summary>
        /// Resets the device through clsHelpFunc.InitOM and marks the window as inactive, so the
        /// next CreateMask performs its first-entry setup.
        /// </summary>
        public void PowerOn(GalvoniaDevice OD)
        {
            clsHelpFunc.InitOM(OD);
            BonierfensterAktiv = false;
        }

        /// <summary>
        /// Only logs the power-off with the device state; no field is reset here.
        /// </summary>
        public void PowerOff(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("POWER OFF", OD.GetState());
        }

        /// <summary>
        /// Runs each time this state is shown. It refreshes BonierListe, opens the device and draws
        /// the rows through ShowBonierArtikel, which closes the device again on its normal exits.
        /// When OMDaten.TischNachEinerMinuteVerlassen is set, it also starts the idle timer. Any
        /// exception is logged and the window stays as far as it was drawn.
        /// </summary>
        public void CreateMask(GalvoniaDevice OD)
        {
            try
            {
                clsVariablen.setGetStringInMessageBox = false;
                // The shared RefreshBonierListe request is moved into the local flag and cleared,
                // so each request forces only one full redraw.
                if (_OD.OMDaten.RefreshBonierListe) refreshBonierListe = true;
                _OD.OMDaten.RefreshBonierListe = false;
                // Must run before drawing: it replaces BonierListe and sets oldCountOfList, which
                // decides whether ShowBonierArtikel prints only new rows or all of them.
                BonierlisteBearbeiten(OD.OMDaten);
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                // First entry after the window was left. Besides running macro 50, it forgets the
                // highlight and the drawn-row count, so every row is printed, and it copies
                // zeileIndex into zeileIndexOld.
                if (!BonierfensterAktiv)
                {
                    OD.FrmOM.axOman.runmacro(50);
                    BonierfensterAktiv = true;
                    inversed = false;
                    oldCountOfList = 0;
                    zeileIndexOld = zeileIndex;
                    firstButton = false;
                }
                // bonsvorhanden is only raised here; HandleDaten lowers it when the last pending
                // entry is handled.
                if (OD.OMDaten.ListBonierung != null)
                {
                    if (OD.OMDaten.ListBonierung.Count > 0)
                    {
                        bonsvorhanden = true;  
                    }
                }
                ShowBonierArtikel(OD);
                if (OD.OMDaten.TischNachEinerMinuteVerlassen)
                {
                    // The timer is created and its handler attached only once, so repeated
                    // CreateMask calls reuse it without adding the handler twice. Each call
                    // restarts the timer and resets vglDateTime, which gives a fresh minute.
                    if (_timer == null)
                    {
                        _timer = new System.Timers.Timer();
                        _timer.Interval = 1000;
                        _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
                    }  
                    _timer.Enabled = true;
                    _timer.Start();
                    vglDateTime = DateTime.Now;
                }
            }
            catch (Exception e)
            {
                WriteLog.OnLogFileEvent(new Object(), new LogFileArgs(e, "CreateMask", e.Message, "clsBonierfenster"));
            }
        }

        /// <summary>
        /// Fires every second while enabled, and leaves the table only when a full minute has
        /// passed since vglDateTime. Example: with the last input request 59.5 seconds ago the tick
        /// does nothing; the next tick, at about 60.5 seconds, writes T-TI, stops the timer and
        /// calls Poff(1).
        /// </summary>
        void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The setting is read again on every tick, so clearing it on OMDaten stops the
            // automatic exit even though the timer keeps running.
            if (_OD.OMDaten.TischNachEinerMinuteVerlassen)
            {
                if (_timer != null)                
                {
                    // Leaves the table once a minute has passed since the last input request.
                    if (((DateTime.Now - vglDateTime).TotalMinutes >= 1))
                    {
                        // Written without a table number, which is the same reply key 28 sends
                        // when no digits were typed.
                        GalvoniaFilePCOM.WriteGalvoniaFile("T-TI", _OD.WS);
                        BonierfensterAktiv = false;
                        _timer.Stop();
                        _timer.Enabled = false;
                        // The device is opened, powered off and closed within the tick itself, in
                        // the same way every other method here closes it after use.
                        _OD.FrmOM.axOman.opendevice(_OD.Serial, 16);
                        _OD.FrmOM.axOman.Poff(1);
                        _OD.FrmOM.axOman.closedevice(_OD.Serial);
                    }
                }
            }
        }

        /// <summary>
        /// Replies to a message-box request with OMDaten.MSGBoxDaten as the command.
        /// </summary>
        public void KasseAnforderungMBOX(GalvoniaDevice OD) 
        {
            GalvoniaFilePCOM.WriteGalvoniaFile(OD.OMDaten.MSGBoxDaten, OD.WS);
            NeedGetString = true; 
        }

        public void KasseAnforderungDBOX(GalvoniaDevice OD)
        {
            GalvoniaFilePCOM.WriteGalvoniaFile("OK",OD.WS);
            NeedGetString = true;
        }

        /// <summary>
        /// Shows the message box and leaves the window. The variant with text input is used once
        /// after the SPLITT or BON replies, which set clsVariablen.setGetStringInMessageBox; the
        /// flag is then cleared here.
        /// </summary>
        public void KasseSetMBOX(GalvoniaDevice OD) 
        {
            if(clsVariablen.setGetStringInMessageBox)
            {
                clsHelpFunc.ShowMessageWithGetString(OD);
                clsVariablen.setGetStringInMessageBox = false;
            }
            else
            {
                clsHelpFunc.ShowMessageBox(OD);
            }
            BonierfensterAktiv = false;
        }

        /// <summary>
        /// Stops the idle timer, but only when the exit feature is on. It is called by the paths
        /// that write T-TI, SPLITT, BON, ENDRE, GANG, INFO and the other ZIFFER text commands.
        /// </summary>
        private void StopTimer(GalvoniaDevice OD)
        {
            if (_OD.OMDaten.TischNachEinerMinuteVerlassen)
            {
                if (_timer != null)       
                {
                    _timer.Stop();
                    _timer.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Handles a key code from the display. The checks run in a fixed order: article-text entry
        /// first, then a pending fax reply, then the row keys 101-129, then the function keys. Each
        /// earlier branch returns, so for example a row key pressed during article-text entry is
        /// dropped. On any exception the error is logged, input is requested again and the window
        /// is marked inactive.
        /// </summary>
        public void TouchButtonPressed(GalvoniaDevice OD)
        {
            try
            {
                if (bArtikeltext)
                {
                    // Key 17 ends the text entry. The collected characters go out as OK with a
                    // trailing '|', e.g. 'AB|', and the window is left.
                    if (OD.OMDaten.KeyCode == 17)
                    {
                        bArtikeltext = false;
                        GalvoniaFilePCOM.WriteGalvoniaFile("OK", artikeltext + "|", OD.WS);
                        ActivateTouchDisplay(OD);
                        BonierfensterAktiv = false;
                        return;
                    }

                    // Codes 30 to 90 are appended as the character with that code, e.g. 65 adds
                    // 'A'. All other codes are dropped while the text entry is active.
                    if (OD.OMDaten.KeyCode >= 30 && OD.OMDaten.KeyCode <= 90)
                    {
                        artikeltext += Convert.ToChar(OD.OMDaten.KeyCode);
                        return;
                    }
                    return;
                }

                // After SHOW-FAX, the next touch of any key answers OK and clears both fax flags.
                if (OD.OMDaten.IsFAxBeilage)
                {
                    OD.OMDaten.IsFAxBeilage = false;
                    OD.OMDaten.IsFaxAktiv = false;
                    GalvoniaFilePCOM.WriteGalvoniaFile("OK", OD.WS);
                    return;
                }

                // The row keys come in three blocks of nine: 101-109 change quantities, 121-129
                // change the counter in field 11, and 111-119 act by touch type. Subtracting 101,
                // 121 or 111 gives the row, e.g. key 113 is row 2.
                if (OD.OMDaten.KeyCode > 100 && OD.OMDaten.KeyCode < 130)
                {
                    if (OD.OMDaten.KeyCode > 100 && OD.OMDaten.KeyCode < 110)
                    {                       
                        zeileIndex = OD.OMDaten.KeyCode - 101;

                        // A key beyond the listed rows only requests input again.
                        if (BonierListe.Count > 0 && zeileIndex <= BonierListe.Count - 1)
                        {
                            // With Bonsortierung, TG_MENGE and TG_DEFERED add one, TG_STORNO
                            // subtracts one, and any other type only requests input.
                            if (OD.OMDaten.Bonsortierung)
                            {
                                if (OD.OMDaten.TouchTypes == EldaTor.TOUCH_TYPES.TG_MENGE || OD.OMDaten.TouchTypes == EldaTor.TOUCH_TYPES.TG_DEFERED)
                                {
                                    AddMengeToBonierung(zeileIndex, OD);
                                }
                                else if (OD.OMDaten.TouchTypes == EldaTor.TOUCH_TYPES.TG_STORNO)
                                {
                                    string veraenderteMenge = BonierListe[zeileIndex];
                                    string[] teileMenge = veraenderteMenge.Split(new[] { '|' });

                                    // Printed ("J") and "B" rows are not cancelled by a touch;
                                    // input is requested again instead.
                                    if (teileMenge[6].Trim() != "J" && teileMenge[6].Trim() != "B")
                                        SubtractMengeFromBonierung(zeileIndex, OD);
                                    else
                                    {
                                        GetString(OD);
                                    }
                                }
                                else GetString(OD);
                            }
                            else
                            {
                                // Without Bonsortierung, every touch type other than TG_STORNO
                                // adds one.
                                if (OD.OMDaten.TouchTypes == EldaTor.TOUCH_TYPES.TG_STORNO)
                                {
                                    string veraenderteMenge = BonierListe[zeileIndex];
                                    string[] teileMenge = veraenderteMenge.Split(new[] { '|' });

                                    if (teileMenge[6].Trim() != "J" && teileMenge[6].Trim() != "B")
                                        SubtractMengeFromBonierung(zeileIndex, OD);
                                    else
                                    {
                                        GetString(OD);
                                    }
                                }
                                else
                                {
                                    AddMengeToBonierung(zeileIndex, OD);
                                }
                            }
                        }
                        else
                        {
                            GetString(OD);
                        }
                        return;
                    }
                    // Only with Bonsortierung, and only for rows not marked 'J' or 'B' in field 6,
                    // is SubtractAddMengeFromBonsortierung reached. TG_MENGE and TG_DEFERED raise
                    // field 11, and TG_STORNO lowers it.
                    if (OD.OMDaten.KeyCode > 120 && OD.OMDaten.KeyCode < 130)
                    {
                        zeileIndex = OD.OMDaten.KeyCode - 121;
                        
                        if (BonierListe.Count > 0 && zeileIndex <= BonierListe.Count - 1)
                        {
                            if (OD.OMDaten.Bonsortierung)
                            {
                                string veraenderteMenge = BonierListe[zeileIndex];
                                string[] teileMenge = veraenderteMenge.Split(new[] { '|' });

                                if (teileMenge[6].Trim() != "J" && teileMenge[6].Trim() != "B")
                                {
                                    if (OD.OMDaten.TouchTypes == EldaTor.TOUCH_TYPES.TG_MENGE || OD.OMDaten.TouchTypes == EldaTor.TOUCH_TYPES.TG_DEFERED)
                                    {
                                       SubtractAddMengeFromBonsortierung(zeileIndex, OD, false);
                                    }
                                    else if (OD.OMDaten.TouchTypes == EldaTor.TOUCH_TYPES.TG_STORNO)
                                    {
                                       SubtractAddMengeFromBonsortierung(zeileIndex, OD, true);
                                    }
                                    else GetString(OD);
                                }
                                else GetString(OD);
                            }
                            else
                            {
                                GetString(OD);
                            }
                        }
                        else
                        {
                            GetString(OD);    
                        }
                        return;
                    }
                    if (OD.OMDaten.KeyCode > 110 && OD.OMDaten.KeyCode < 120)
                    {
                        zeileIndex = OD.OMDaten.KeyCode - 111;
                        // TG_MENGE opens the quantity-cancel numpad (macro 86). TG_STORNO
                        // cancels the touched row outright.
                        if (OD.OMDaten.TouchTypes == EldaTor.TOUCH_TYPES.TG_MENGE)
                        {
                            // Macro 86 is opened here without setting bMengeStorno. The result
                            // therefore reaches the plain quantity path of NumpadClosed and is
                            // booked for zeileIndex.
                            if (BonierListe.Count > 0 && zeileIndex <= BonierListe.Count - 1)
                            {
                                ShowNumPadMenge(OD, 86);
                            }
                            else
                            {
                                GetString(OD);
                            }
                           return;
                        }
                        if (OD.OMDaten.TouchTypes == EldaTor.TOUCH_TYPES.TG_STORNO)
                        {
                            if (BonierListe.Count > 0 && zeileIndex <= BonierListe.Count - 1)
                            {
                                if( zeileIndex >= 0 && zeileIndex <= 8 && BonierListe.Count > 0 )
                                {
                                    // The payload is field 0 of the touched row, a '|', then field
                                    // 0 of the first row; e.g. rows starting '00012' and '00003'
                                    // give '00012|00003'. Key 14, TouchMenuCard and the
                                    // zero-quantity case of the +/- methods build the same form.
                                    string[] position = BonierListe[0].Split(new[] { '|' });
                                    string[] teileZeile = BonierListe[zeileIndex].Split(new[] { '|' });
                                    string s = teileZeile[0].Trim() + "|" + position[0].Trim();
                                    GalvoniaFilePCOM.WriteGalvoniaFile("STORNO", s, OD.WS);
                                    zeileIndex = -1;
                                }
                            }
                            else
                            {
                                GetString(OD);
                            }
                            return;
                        }
                        // Any other touch type only selects the row: ShowZeileInvers highlights it
                        // and also asks for the next input.
                        zeileIndex = OD.OMDaten.KeyCode - 111;
                        // Touching a row while a main row for side dishes is pending replaces that
                        // pending row. The index is cleared, and preArSelected tells
                        // CheckBeilageNachSparten to use this row.
                        if (OD.OMDaten.TiposHauptBeilageIndex >= 0)
                        {
                            preArSelected = true;
                            OD.OMDaten.TiposHauptBeilageIndex = -1;
                        }
                        zeileIndexOld = zeileIndex;
                        ShowZeileInvers(OD, true);
                        return;
                    }
               }


            // Key 28 writes T-TI with any typed digits as the table number, left-padded with zeros
            // to 16 characters; e.g. '42' becomes '0000000000000042'. It also stores the number in
            // OMDaten.Tischnummer, then leaves the window.
            if (OD.OMDaten.KeyCode == 28)
            {
               if (Nummerneingabe.Length > 0)
               {
                    GalvoniaFilePCOM.WriteGalvoniaFile("T-TI", Nummerneingabe.PadLeft(16, '0'), OD.WS);
                    OD.OMDaten.Tischnummer = long.Parse(Nummerneingabe);
                    Nummerneingabe = String.Empty;
                    showNumbers = String.Empty;
                }
               else
               {
                  GalvoniaFilePCOM.WriteGalvoniaFile("T-TI", OD.WS);
               }
               BonierfensterAktiv = false;
               StopTimer(OD);
               return;
           }
           // Key 29 sends SPLITT only when rows exist; with an empty list, touch is enabled again
           // and input is requested.
           if (OD.OMDaten.KeyCode == 29)
           {
               if (BonierListe.Count > 0)
               {
                   // Makes the next KasseSetMBOX show its box with text input.
                   clsVariablen.setGetStringInMessageBox = true;
                   GalvoniaFilePCOM.WriteGalvoniaFile("SPLITT", OD.WS);
                   BonierfensterAktiv = false;
                   StopTimer(OD);
               }
               else
               {
                   GetStringAndTouchEnable(OD);
               }
               return;
           }
           if (OD.OMDaten.KeyCode == 25)   //RETR
           {
               GalvoniaFilePCOM.WriteGalvoniaFile("R-RETR", OD.WS);
               // After RETR, the next CreateMask clears the display and prints every row.
               refreshBonierListe = true;
               BonierfensterAktiv = false;
               return;
           }
           // Works the same way as key 29, but sends BON.
           if (OD.OMDaten.KeyCode == 30)   //Bonieren
           {
               if (BonierListe.Count > 0)
               {
                   clsVariablen.setGetStringInMessageBox = true;
                   GalvoniaFilePCOM.WriteGalvoniaFile("BON", OD.WS);
                   BonierfensterAktiv = false;
                   StopTimer(OD);
               }
               else
               {
                   GetStringAndTouchEnable(OD);
               }
               return;
           }
           // The paging keys do not return. No later check matches 26 or 27, so control reaches
           // the final return once ButtonUpDown has run.
           if (OD.OMDaten.KeyCode == 26) // PG_UP
           {
               ButtonUpDown("PGUP");
           }
           if (OD.OMDaten.KeyCode == 27)  // PG_DOWN
           {
               ButtonUpDown("PGDN");
           }
           // The calculator is opened and closed before input is requested, because ShowCalculator
           // and GetString each open and close the device themselves.
           if (OD.OMDaten.KeyCode == 72)   // CALCULATOR
           {
               ShowCalculator(OD);
               GetString(OD);
               return;
           }
           if (OD.OMDaten.KeyCode == 1) // ENTER
           {
               GetString(OD);
           }
           // Key 14 cancels the selected row when zeileIndex is 0 to 8 and inside the list, then
           // clears the index and leaves the window. With no selection (-1), input is requested
           // again.
           if (OD.OMDaten.KeyCode == 14) // STORNO
           {
               if (zeileIndex >= 0 && zeileIndex <= 8 && BonierListe.Count > 0)
               {
                   if (BonierListe.Count > 0 && zeileIndex <= BonierListe.Count - 1)
                   {
                       string[] position = BonierListe[0].Split(new[] { '|' });
                       string[] teileZeile = BonierListe[zeileIndex].Split(new[] { '|' });
                       string s = teileZeile[0].Trim() + "|" + position[0].Trim();
                       GalvoniaFilePCOM.WriteGalvoniaFile("STORNO", s, OD.WS);
                       zeileIndex = -1;
                       BonierfensterAktiv = false;
                   }
               }
               else
               {
                   GetString(OD);
               }
           }
            return;
            }
            catch (Exception e)
            {               
                WriteLog.OnLogFileEvent(new Object(), new LogFileArgs(e, "TouchButtonPressed", e.Message, "clsBonierfenster"));
                // After an error, input is requested again and the window is marked inactive, so
                // the next CreateMask starts fresh.
                GetString(OD);
                BonierfensterAktiv = false; 
            }
        }

        /// <summary>
        /// Handles the value entered on a numpad, read from OMDaten.Daten. The reply depends on
        /// which flag HandleDaten set before opening the numpad; without a flag, the value is a
        /// quantity for the row in zeileIndex. Each branch clears the flag it used, so a later
        /// numpad is not read as the same kind.
        /// </summary>
        public void NumpadClosed(GalvoniaDevice OD)
        {
            try
            {
                // The upper branch runs when a value was entered or when a quantity flag is
                // pending, so an empty side-dish or cancel numpad still gets its reply there.
                if (!(OD.OMDaten.Daten == String.Empty) || bMengeStorno || bMengeBeilage)
                {
                    if (bMengeBeilage)
                    {
                        int menge = 0;
                        bMengeBeilage = false;

                       
                        // An empty side-dish entry answers C. A number answers OK padded to four
                        // digits, e.g. 3 gives '0003|'. Anything that does not parse answers C
                        // with '0000|'.
                        if (OD.OMDaten.Daten == String.Empty)
                        {
                           GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
                        }
                        else
                        {
                            if (Int32.TryParse(OD.OMDaten.Daten, out menge))
                            {
                                // The reply is the number padded to four digits plus "|", e.g.
                                // "0003|".
                                GalvoniaFilePCOM.WriteGalvoniaFile("OK", String.Format("{0:D4}", menge)+"|", OD.WS);
                            }
                            else GalvoniaFilePCOM.WriteGalvoniaFile("C", String.Format("{0:D4}", 0)+"|", OD.WS);
                        }
                        return;
                    }
                    
                    if (bMengeStorno)
                    {
                        int stornoMenge = 0;
                        bMengeStorno = false;

                        // A cancel quantity is limited by OMDaten.IMengeStorno. With a limit of 3,
                        // entering 2 answers '0002|', while entering 5, nothing or text answers
                        // '0000|'.
                        if (OD.OMDaten.Daten == String.Empty)
                        {
                            GalvoniaFilePCOM.WriteGalvoniaFile("OK", String.Format("{0:D4}", 0)+"|", OD.WS);
                        }
                        else
                        {
                            if (Int32.TryParse(OD.OMDaten.Daten, out stornoMenge))
                            {
                                if (stornoMenge > OD.OMDaten.IMengeStorno)
                                {
                                    GalvoniaFilePCOM.WriteGalvoniaFile("OK", String.Format("{0:D4}", 0) + "|", OD.WS);
                                }
                                else
                                    GalvoniaFilePCOM.WriteGalvoniaFile("OK", String.Format("{0:D4}", stornoMenge)+"|", OD.WS);
                            }
                            else
                                GalvoniaFilePCOM.WriteGalvoniaFile("OK", String.Format("{0:D4}", 0)+"|", OD.WS);
                        }
                    }
                    else
                    {
                        if (bPreiseingabe)
                        {
                            if(clsVariablen.schweiz)
                            {
                                // In Swiss mode a decimal comma is turned into a point, which is
                                // parsed as the decimal point.
                                OD.OMDaten.Daten = OD.OMDaten.Daten.Replace(',', '.');
                            }
                            // The price is parsed with clsVariablen.Zahlenformat and turned into
                            // whole cents below.
                            double preis = double.Parse(OD.OMDaten.Daten, clsVariablen.Zahlenformat);
                            // Cents are rounded twice: Math.Round to two decimals, then
                            // Convert.ToInt32 to the nearest integer with halves going to even.
                            // For example, 12.5 gives 1250, which is sent as '0001250|'.
                            int preisCent = Convert.ToInt32(Math.Round((preis * 100), 2));
                            bPreiseingabe = false;
                            // The {0:D} format has no effect on a string argument, so the seven
                            // digits come from PadLeft alone.
                            GalvoniaFilePCOM.WriteGalvoniaFile("OK", String.Format("{0:D}", preisCent.ToString().PadLeft(7,'0'))+"|", OD.WS);
                        }
                        else
                        {
                           // Without a flag, the value is a quantity for row zeileIndex. A
                           // non-number, or an index outside BonierListe, throws here and is
                           // answered with a new input request.
                           try
                           {
                               addmenge = int.Parse(OD.OMDaten.Daten);

                               string veraenderteMenge = BonierListe[zeileIndex];
                               string[] teileMenge = veraenderteMenge.Split(new[] { '|' });

                               // Field 0 of the first row is stored as OMDaten.Tipos1Zeile before
                               // each booking from the display, just as the +/- methods do.
                               OD.OMDaten.Tipos1Zeile = BonierListe[0].Split(new[] { '|' })[0];

                                                               
                               // The booking is built from the row index, the typed quantity and
                               // the whole list, and is written through
                               // WriteBonierungToFileFromDisplay.
                               GalvoniaBonierung b1 = new GalvoniaBonierung(zeileIndex, addmenge, BonierListe);
                               b1.WriteBonierungToFileFromDisplay(OD);
                              
                           }
                           catch (Exception)
                           {
                              GetString(OD);
                           }
                        }
                    }
                }
                else
                {
                    // Reached only with an empty value and neither quantity flag set. A pending
                    // price entry is answered with C and cleared; in every other case input is
                    // simply requested again.
                    if (bMengeBeilage)
                    {
                        bMengeBeilage = false;
                        GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
                        return;
                    }

                    if (bMengeStorno)
                    {
                        bPreiseingabe = false;
                        GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
                    }
                    else
                    {
                        if (bPreiseingabe)
                        {
                            bPreiseingabe = false;
                            GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
                        }
                        else
                        {
                            GetString(OD);
                        }
                    }
                }
            }
            catch (Exception e)
            {     
                WriteLog.OnLogFileEvent(new Object(), new LogFileArgs(e, "NumpadClosed", e.Message, "clsBonierfenster"));
            }
        }

        /// <summary>
        /// Opens the device, empties its keyboard buffer and runs macro 103. The device is closed
        /// even when one of these calls fails.
        /// </summary>
        private void ShowFax(GalvoniaDevice OD)
        {
            try
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                OD.FrmOM.axOman.flushkeyboard();
                OD.FrmOM.axOman.runmacro(103);
            }
            catch (Exception e)
            {
                WriteLog.WriteLogFile("ShowFax " + e.Message);
            }
            finally
            {
                OD.FrmOM.axOman.closedevice(OD.Serial);
            }
        }

        /// <summary>
        /// Handles text data from the device. Daten names a command and Daten2 carries its
        /// argument, while ZIFFER carries digit-pad presses and window commands. Data that is none
        /// of these triggers booking of the next pending entry of OMDaten.ListBonierung. The
        /// finally block clears Daten and Daten2 on every exit, returns included, so no command is
        /// handled twice.
        /// </summary>
        public void HandleDaten(GalvoniaDevice OD)
        {
            bool foundMenge = false;
            clsVariablen.setGetStringInMessageBox = false;

            // Any data ends the article-text entry, so keys pressed afterwards are handled
            // normally.
            if (bArtikeltext)
                bArtikeltext = false;
            try
            {
                // Reloads BonierListe and records the last row's position, without sending any
                // reply to the device.
                if (OD.OMDaten.Daten == "GETPOSOFARTIKEL")
                {
                    OD.OMDaten.Daten = string.Empty;
                    BonierlisteGetPosArtikel(OD.OMDaten);
                    return;
                }

                // Re-activates the window and asks for input when kcClear arrives.
                if (OD.OMDaten.KeyCode == (int)TKeyCode.kcClear) // Bonierfenster öffnen nach Schliessen der "Karte"
                {
                    OD.OMDaten.KeyCode = 0;
                    ActivateAndGetStringAfterClosingList(OD);
                    return;
                }

                // Shows the article list named in Daten2. For BEIL, the list comes from the
                // side-dish mapping of the last goods group, and only a name other than BEIL is
                // kept as OMKartenZuOrdnung.
                if (OD.OMDaten.Daten == "KARTE")
                {
                    OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                    ShowArtikelListe(OD.OMDaten.Daten2);
                    
                    if (OD.OMDaten.Daten2 != "BEIL")
                        OD.OMDaten.OMKartenZuOrdnung = OD.OMDaten.Daten2;
                    
                    OD.OMDaten.Daten = String.Empty;
                    OD.OMDaten.Daten2 = String.Empty;
                    OD.FrmOM.axOman.closedevice(OD.Serial);
                    return;
                }

                // The price, cancel-quantity and side-dish numpads differ only in the flag set and
                // the macro used (87, 86 and 87). NumpadClosed tells them apart by the flag.
                if (OD.OMDaten.Daten == "SHOW-PREIS")
                {
                    bPreiseingabe = true;
                    ShowNumPadMenge(OD, 87);

                    return;
                }

                if (OD.OMDaten.Daten == "SHOW-MENGESTORNO")
                {
                    bMengeStorno = true;
                    ShowNumPadMenge(OD, 86);
                                        
                    return;
                }

                // Opens the text entry with macros 66, 69, 70 and 71 in that order, and keeps the
                // current card as the last goods group. It then switches TouchButtonPressed into
                // character collection with an empty artikeltext.
                if (OD.OMDaten.Daten == "SHOW-ARTEXT")
                {
                    OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                    OD.FrmOM.axOman.flushkeyboard();
                    OD.FrmOM.axOman.runmacro(66);
                    OD.FrmOM.axOman.runmacro(69);
                    OD.FrmOM.axOman.runmacro(70);
                    OD.FrmOM.axOman.runmacro(71);
                    OD.FrmOM.axOman.closedevice(OD.Serial);

                    OD.OMDaten.OmLetzteWarengruppe = clsVariablen.OMLetzteKarte;
                    OD.OMDaten.Daten = String.Empty;
                    artikeltext = String.Empty;
                    bArtikeltext = true;
                    return;
                }

                if (OD.OMDaten.Daten == "SHOW-MENGEBEILAGE")
                {
                    bMengeBeilage = true;
                    ShowNumPadMenge(OD, 87);

                    return;
                }

                // The fax file name is trimmed into FileFaxBeilage. The fax branch in
                // TouchButtonPressed answers the next touch with OK.
                if (OD.OMDaten.Daten == "SHOW-FAX")
                {
                    OD.OMDaten.FileFaxBeilage = OD.OMDaten.Daten2.Trim();
                    OD.OMDaten.IsFAxBeilage = true;
                    ShowFax(OD);
                    OD.OMDaten.OmLetzteWarengruppe = clsVariablen.OMLetzteKarte;
                    OD.OMDaten.Daten = String.Empty;
                    artikeltext = String.Empty;
                    return;
                }

                if (OD.OMDaten.Daten == "ZIFFER")
                {
                    // If digits were typed, '+' removes a leading '-' from the input. If none were
                    // typed, it adds one to the row in zeileIndexOld, which follows zeileIndex
                    // only while that index lies inside the list.
                    if (OD.OMDaten.Daten2 == "+") // Menge im Bonierfenster ändern
                    {
                        if (Nummerneingabe.Length > 0)
                        {
                            if (Nummerneingabe.Contains("-"))
                            {
                                DeleteNummerOnDisplay(OD);
                                Nummerneingabe = Nummerneingabe.Substring(1);
                                showNumbers = showNumbers.Substring(1);
                                OD.OMDaten.BonierMenge = Nummerneingabe;
                                ShowNummerOnDisplay(OD);
                            }
                            GetString(OD);
                            return;
                        }
                        if (!(zeileIndex > BonierListe.Count - 1))
                        {
                                zeileIndexOld = zeileIndex;
                        }
                                               
                        plusMinusButton = true;           
                        AddMengeToBonierung(zeileIndexOld, OD);
                        foundMenge = true;
                        OD.OMDaten.Daten = String.Empty;
                        OD.OMDaten.Daten2 = String.Empty;
                        return;
                    }
                    // If digits were typed, '-' puts a single '-' in front of the input, e.g. '12'
                    // becomes '-12'. If none were typed, it subtracts one from the row in
                    // zeileIndexOld.
                    if (OD.OMDaten.Daten2 == "-") // Menge im Bonierfenster ändern
                    {
                        if (Nummerneingabe.Length > 0)
                        {
                            if (!Nummerneingabe.Contains("-"))
                            {
                                Nummerneingabe = OD.OMDaten.Daten2 + Nummerneingabe;
                                showNumbers = OD.OMDaten.Daten2 + showNumbers;
                                OD.OMDaten.BonierMenge = Nummerneingabe;
                                ShowNummerOnDisplay(OD);
                            }
                            GetString(OD);
                            return;
                        }
                        if (!(zeileIndex > BonierListe.Count - 1))
                        {
                            zeileIndexOld = zeileIndex;
                        }                     
                        plusMinusButton = true;                     
                        SubtractMengeFromBonierung(zeileIndexOld, OD);
                        foundMenge = true;
                        OD.OMDaten.Daten = String.Empty;
                        OD.OMDaten.Daten2 = String.Empty;
                        return;
                    }
                    // C clears the input and the display. foundMenge keeps the digit step at the
                    // end of this block from appending 'C'.
                    if (OD.OMDaten.Daten2 == "C")
                    {
                        DeleteNummerOnDisplay(OD);
                        Nummerneingabe = String.Empty;
                        NummerMenge = String.Empty;
                        showNumbers = String.Empty;
                        OD.OMDaten.BonierMenge = String.Empty;
                        OD.OMDaten.Daten = String.Empty;
                        foundMenge = true;
                    }
                    // '*' turns the typed digits into the quantity: '3' then '*' stores 3 as
                    // NummerMenge, shows '3*' and starts the article number from empty.
                    if (OD.OMDaten.Daten2 == "*")
                    {
                        NummerMenge = Nummerneingabe;
                        OD.OMDaten.BonierMenge = NummerMenge;
                        showNumbers = NummerMenge + "*";
                        Nummerneingabe = String.Empty;
                        ShowNummerOnDisplay(OD);
                        OD.OMDaten.Daten = String.Empty;
                        foundMenge = true;
                    }

                    // Reuses the key-14 handling of TouchMenuCard. StornoByMenuCard makes it
                    // reopen the window after the article list when no row can be cancelled.
                    if (OD.OMDaten.Daten2.ToUpper() == "STORNO") // STORNO eingeben im Bonierfenster
                    {
                        OD.OMDaten.KeyCode = 14;
                        StornoByMenuCard = true;
                        TouchMenuCard(OD);
                      
                        OD.OMDaten.Daten2 = String.Empty;
                        OD.OMDaten.Daten = String.Empty;
                        return;
                    }
                    // W-BON, BAR, SA-RG, SA-NR and MB each forward their own name as the command,
                    // leave the window and stop the idle timer.
                    if (OD.OMDaten.Daten2.ToUpper() == "W-BON") // WARENGRUPPEN BON eingeben im Bonierfenster
                    {
                        OD.OMDaten.KeyCode = 14;
                        GalvoniaFilePCOM.WriteGalvoniaFile("W-BON", OD.WS);
                        BonierfensterAktiv = false;
                        OD.OMDaten.Daten2 = String.Empty;
                        OD.OMDaten.Daten = String.Empty;
                        StopTimer(OD);
                        return;
                    }
                    if (OD.OMDaten.Daten2.ToUpper() == "BAR") // BAR eingeben im Bonierfenster
                    {
                        OD.OMDaten.KeyCode = 14;
                        GalvoniaFilePCOM.WriteGalvoniaFile("BAR", OD.WS);
                        BonierfensterAktiv = false;
                        OD.OMDaten.Daten2 = String.Empty;
                        OD.OMDaten.Daten = String.Empty;
                        StopTimer(OD);
                        return;
                    }
                    if (OD.OMDaten.Daten2.ToUpper() == "SA-RG") // AR-GRUPPEN BON eingeben im Bonierfenster
                    {
                        OD.OMDaten.KeyCode = 14;
                        GalvoniaFilePCOM.WriteGalvoniaFile("SA-RG", OD.WS);
                        BonierfensterAktiv = false;
                        OD.OMDaten.Daten2 = String.Empty;
                        OD.OMDaten.Daten = String.Empty;
                        StopTimer(OD);
                        return;
                    }
                    if (OD.OMDaten.Daten2.ToUpper() == "SA-NR") // STORNO ARTIKEL EINZELN BON eingeben im Bonierfenster
                    {
                        OD.OMDaten.KeyCode = 14;
                        GalvoniaFilePCOM.WriteGalvoniaFile("SA-NR", OD.WS);
                        BonierfensterAktiv = false;
                        OD.OMDaten.Daten2 = String.Empty;
                        OD.OMDaten.Daten = String.Empty;
                        StopTimer(OD);
                        return;
                    }
                    if (OD.OMDaten.Daten2.ToUpper() == "MB") // MIT BON eingeben im Bonierfenster
                    {
                        OD.OMDaten.KeyCode = 14;
                        GalvoniaFilePCOM.WriteGalvoniaFile("MB", OD.WS);
                        BonierfensterAktiv = false;
                        OD.OMDaten.Daten2 = String.Empty;
                        OD.OMDaten.Daten = String.Empty;
                        StopTimer(OD);
                        return;
                    }
                    if (OD.OMDaten.Daten2.ToUpper() == "GANG") // GANG eingeben im Bonierfenster
                    {
                       // GANG is refused with a new input request when OMDaten.DicGaenge is empty,
                       // when the function is off, or when IsGangEnabled is already set.
                       if (OD.OMDaten.DicGaenge.Count == 0 || !OD.OMDaten.IsGangFunktion || OD.OMDaten.IsGangEnabled == true)
                       {
                          GetString(OD);
                          return;
                       }

                       OD.OMDaten.IsGangEnabled = true;
                       OD.OMDaten.KeyCode = 14;
                       // IsGangVisible depends on the last row and the selected row. An unusable
                       // zeileIndex such as -1 makes that check throw internally, and the result
                       // is false.
                       OD.OMDaten.IsGangVisible = GetPosArtikelVisibleGang(OD.OMDaten);
                       OD.OMDaten.IsProduktInfo = true;

                        // Without a selected row (e.g. -1 after a cancel) TiposGang is not taken.
                        if (zeileIndex >= 0 && zeileIndex < BonierListe.Count)
                        {
                            string veraenderteMenge = BonierListe[zeileIndex];
                            string[] teileMenge = veraenderteMenge.Split(new[] { '|' });
                            OD.OMDaten.TiposGang = teileMenge[0];
                        }
                       //Wechsel zum Gang
                       OD.SetState(OD.GetGang);
                       // The device switches to its GetGang state and draws that mask at once.
                       // This window is then marked inactive for its next entry.
                       OD.CreateMask();
                       

                        BonierfensterAktiv = false;
                        OD.OMDaten.Daten2 = String.Empty;
                        OD.OMDaten.Daten = String.Empty;
                        StopTimer(OD);
                        return;
                    }

                    if (OD.OMDaten.Daten2.ToUpper() == "INFO") // INFO eingeben im Bonierfenster
                    {
                        OD.OMDaten.KeyCode = 14;
                        GalvoniaFilePCOM.WriteGalvoniaFile("PRINFO", OD.WS);
                        // IsProduktInfo makes the next BonierlisteBearbeiten keep the current
                        // BonierListe once, instead of taking OMList.
                        OD.OMDaten.IsProduktInfo = true;
                        BonierfensterAktiv = false;
                        OD.OMDaten.Daten2 = String.Empty;
                        OD.OMDaten.Daten = String.Empty;
                        StopTimer(OD);
                        return;
                    }

                    // OK books NummerMenge (1 when empty) of the typed article, padded to five
                    // digits; e.g. '42' becomes '00042'. An empty input, or a six-character one
                    // such as '-12345', only clears the input and asks again.
                    if (OD.OMDaten.Daten2 == "OK")   // OK eingeben im Bonierfenster
                    {
                        if (!(zeileIndex > BonierListe.Count - 1))
                        {
                            zeileIndexOld = zeileIndex;
                        }
                        int menge = 0;

                        if (NummerMenge.Length > 0)
                        {
                            menge = int.Parse(NummerMenge);
                        }
                        else
                        {
                            menge = 1;
                        }
                       
                        if (Nummerneingabe.Length < 6 && Nummerneingabe.Length > 0)
                        {
                            Nummerneingabe = Nummerneingabe.PadLeft(5, '0');
                            GalvoniaBonierung b = new GalvoniaBonierung(menge, Nummerneingabe);
                            
                            // CheckIfBeilage runs first, so TiposHauptBeilageIndex is already set
                            // when the booking is written.
                            CheckIfBeilage(OD, Nummerneingabe);
                            b.WriteBonierungMenuCardToFile(OD);
                            NummerMenge = String.Empty;
                            Nummerneingabe = String.Empty;
                            showNumbers = String.Empty;
                            OD.OMDaten.BonierMenge = String.Empty;
                            OD.OMDaten.OmLetzteWarengruppe = String.Empty;
                            DeleteNummerOnDisplay(OD);
                        }
                        else
                        {
                            NummerMenge = String.Empty;
                            Nummerneingabe = String.Empty;
                            showNumbers = String.Empty;
                            OD.OMDaten.BonierMenge = String.Empty;
                            OD.OMDaten.OmLetzteWarengruppe = String.Empty;
                            DeleteNummerOnDisplay(OD);
                            GetString(OD);
                        }
                        OD.OMDaten.Daten = String.Empty;
                        OD.OMDaten.Daten2 = String.Empty;
                        return;
                    }

                    // Any other Daten2 is taken as a digit and appended while the input is shorter
                    // than five characters. Further presses are not appended but are still
                    // answered with a new input request.
                    if (Nummerneingabe.Length < 5 && foundMenge == false )
                    {
                        Nummerneingabe += OD.OMDaten.Daten2;
                        showNumbers += OD.OMDaten.Daten2;
                        OD.OMDaten.BonierMenge = Nummerneingabe;
                        ShowNummerOnDisplay(OD);
                    }
                    OD.OMDaten.Daten = String.Empty;
                    OD.OMDaten.Daten2 = String.Empty;
                    foundMenge = false;
                    GetString(OD);

                    return;
                }
                
                // Any data other than ZIFFER abandons a half-typed entry and blanks it on the
                // display.
                if (OD.OMDaten.BonierMenge != String.Empty)
                {
                    OD.OMDaten.BonierMenge = String.Empty;
                    Nummerneingabe = String.Empty;
                    NummerMenge = String.Empty;
                    showNumbers = String.Empty;
                    DeleteNummerOnDisplay(OD);
                }
             
                // Key 98 with no pending list only reopens the window. With a list, the display is
                // re-activated and the list is worked through below.
                if (OD.OMDaten.KeyCode == 98 && OD.OMDaten.ListBonierung == null)
                {
                    ActivateAndGetStringAfterClosingList(OD);
                    OD.OMDaten.KeyCode = 0;
                    return;
                }

                if (OD.OMDaten.KeyCode == 98 && OD.OMDaten.ListBonierung != null)
                {
                    ActivateTouchDisplay(OD);
                }
              
                bool bonieren = false;

                // The list is copied so that entries can be removed from OMDaten.ListBonierung
                // while the loop runs over the copy.
                List<GalvoniaBonierung> tmpList = new List<GalvoniaBonierung>();

                foreach (GalvoniaBonierung bon in OD.OMDaten.ListBonierung)
                {
                   tmpList.Add(bon);
                }

                // QQQQ entries are all booked from the menu card in one pass, and WAGR entries are
                // dropped. The first other entry is booked and ends the loop by moving i past the
                // end, leaving the rest for later calls. Example: [WAGR, X, Y] removes WAGR, books
                // X with bonsvorhanden true (two entries were left) and keeps Y.
                for (int i = 0; i < tmpList.Count; i++)
                {
                    GalvoniaBonierung b;
                    b = tmpList[i];
                    bonieren = true;
                    if (b.Sparte == "QQQQ")
                    {
                        CheckIfBeilage(OD, b.Arnr);
                        b.WriteBonierungMenuCardToFile(OD);
                        OD.OMDaten.Daten = "BON";
                        OD.OMDaten.ListBonierung.Remove(b);

                    }
                    else
                    {
                        if (b.Sparte != "WAGR")
                        {
                            if (OD.OMDaten.ListBonierung.Count > 1)
                                bonsvorhanden = true;                           
                            else bonsvorhanden = false;
                            
                            // Side-dish entries are written as such. Other entries first check
                            // whether their article is a side dish of the row chosen by
                            // CheckBeilageNachSparten.
                            if (b.Beilage)
                            {
                                b.WriteBonierungBeilage(OD);
                            }
                            else
                            {
                                CheckBeilageNachSparten(OD, b);
                                b.WriteBonierungToFile(OD);
                            }
                            

                            OD.OMDaten.Daten = "BON";
                            OD.OMDaten.ListBonierung.Remove(b);
                            
                            i = tmpList.Count + 1;
                        }
                        else
                        {
                            OD.OMDaten.ListBonierung.Remove(b);
                        }
                    }
                }
                // bonieren is set for every entry visited, WAGR ones included, so input is
                // requested here only when the list was empty.
                if (!bonieren)
                {
                    GetString(OD);
                }
                return;
            }
            catch (Exception e)
            {
                WriteLog.OnLogFileEvent(new Object(), new LogFileArgs(e, "HandleDaten", e.Message, "clsBonierfenster"));
            }
            finally
            {
                OD.OMDaten.Daten = String.Empty;
                OD.OMDaten.Daten2 = String.Empty;
            }
        }
           
        /// <summary>
        /// Adds one to a row by writing a new GalvoniaBonierung for it. For rows marked 'J' or 'B'
        /// in field 6, the amount booked is always 1. Otherwise the field-2 quantity moves one
        /// step: a '+' row with 3 books 4, and a '-' row with 3 gives 2, which is negated to -2. A
        /// '-' row with 1 reaches 0 and is cancelled with STORNO. An index outside the list only
        /// requests input.
        /// </summary>
        private void AddMengeToBonierung(int Index, GalvoniaDevice OD)
        {
            try
            {
                if (BonierListe.Count > 0 && Index >= 0 && Index <= BonierListe.Count - 1)

                {
                    OD.OMDaten.Tipos1Zeile = BonierListe[0].Split(new[] { '|' })[0];
                    string veraenderteMenge = BonierListe[Index];
                    string[] teileMenge = veraenderteMenge.Split(new[] { '|' });
                    
                   
                    int menge = 0;
                    string operation = teileMenge[1];

                    if (teileMenge[6] == "J" || teileMenge[6] == "B")
                    {
                        if (operation == "-") menge = -1;
                        else menge = 1; 
                    }  
                    else
                    {
                        if (operation == "-") menge = int.Parse(teileMenge[2]) - 1;
                        else menge = int.Parse(teileMenge[2]) + 1;
                    }

                    if (menge == 0)
                    {
                        string[] position = BonierListe[0].Split(new[] { '|' });
                        string s = teileMenge[0].Trim() + "|" + position[0].Trim();
                        GalvoniaFilePCOM.WriteGalvoniaFile("STORNO", s, OD.WS);
                        plusMinusButton = false;
                        return;
                    }

                    if (operation == "-") menge = menge * -1;

                    GalvoniaBonierung b1 = new GalvoniaBonierung(Index, menge, BonierListe);
                    b1.WriteBonierungToFileFromDisplay(OD);
                }
                else
                {
                    GetString(OD);
                }
            }
            catch (Exception e)
            {
                WriteLog.OnLogFileEvent(new Object(), new LogFileArgs(e, "AddMengeToBonierung", e.Message, "clsBonierfenster"));
            }
        }

        /// <summary>
        /// Subtracts one from a row. Rows marked 'J' or 'B' always book -1. Otherwise a '+' row
        /// with 3 books 2, a '+' row with 1 reaches 0 and is cancelled with STORNO, and a '-' row
        /// with 3 gives 4, which is negated to -4.
        /// </summary>
        private void SubtractMengeFromBonierung(int Index, GalvoniaDevice OD)
        {
            try
            {
                if (BonierListe.Count > 0 && Index >= 0 && Index <= BonierListe.Count - 1)

                {
                    OD.OMDaten.Tipos1Zeile = BonierListe[0].Split(new[] { '|' })[0];
                    string veraenderteMenge = BonierListe[Index];
                    string[] teileMenge = veraenderteMenge.Split(new[] { '|' });

                    int menge = 0;
                    string operation = teileMenge[1];

                    // This mirrors AddMengeToBonierung with the direction reversed.
                    if (teileMenge[6] == "J" || teileMenge[6] == "B")
                    {
                        if (operation == "-") menge = 1;
                        else menge = -1;

                    }
                    else
                    {
                        if (operation == "-") menge = int.Parse(teileMenge[2]) + 1;
                        else menge = int.Parse(teileMenge[2]) - 1;
                    }

                    if (menge == 0)
                    {
                        string[] position = BonierListe[0].Split(new[] { '|' });
                        string s = teileMenge[0].Trim() + "|" + position[0].Trim();
                        GalvoniaFilePCOM.WriteGalvoniaFile("STORNO", s, OD.WS);
                        plusMinusButton = false;
                        return;
                    }

                    if (operation == "-")
                        menge = menge * -1;

                    GalvoniaBonierung b1 = new GalvoniaBonierung(Index, menge, BonierListe);
                    b1.WriteBonierungToFileFromDisplay(OD);
                }
                else
                {
                    GetString(OD);
                }
            }
            catch (Exception e)
            {
                WriteLog.OnLogFileEvent(new Object(), new LogFileArgs(e, "SubtractMengeFromBonierung", e.Message, "clsBonierfenster"));
            }
        }

        /// <summary>
        /// Changes only the counter in field 11 and books the row's unchanged signed quantity
        /// together with the new counter. A negative counter only requests input. Subtracting stops
        /// at 0, and adding stops at OMDaten.BonSortierungBegrenzung; e.g. with a limit of 3, a
        /// counter of 3 stays 3.
        /// </summary>
        private void SubtractAddMengeFromBonsortierung(int Index, GalvoniaDevice OD, bool subtractMenge)
        {
            try
            {
                if (BonierListe.Count > 0 && Index <= BonierListe.Count - 1)

                {
                    OD.OMDaten.Tipos1Zeile = BonierListe[0].Split(new[] { '|' })[0];
                    string veraenderteMenge = BonierListe[Index];
                    string[] teileMenge = veraenderteMenge.Split(new[] { '|' });

                    int menge = 0;
                    string operation = teileMenge[1];
                    int rest = int.Parse(teileMenge[11].Trim());

                    if (rest < 0)
                    {
                        GetString(OD);
                        return;
                    }

                    
                    if (subtractMenge)
                    {
                        rest -= 1;
                        if (rest < 0)
                            rest += 1;
                    }
                    else
                    {
                        rest += 1;
                        if (rest > OD.OMDaten.BonSortierungBegrenzung)
                            rest = OD.OMDaten.BonSortierungBegrenzung;
                    }
                    
                    // The quantity is taken from field 2 as it stands and negated for '-' rows, so
                    // only the counter differs from the current row.
                    menge = int.Parse(teileMenge[2]);
                    if (operation == "-") menge = menge * -1;
                    
                    GalvoniaBonierung b1 = new GalvoniaBonierung(Index, menge, rest, BonierListe);
                    b1.WriteBonierungToFileFromDisplay(OD);

                }
                else
                {
                    GetString(OD);
                }
            }
            catch (Exception e)
            {
                WriteLog.OnLogFileEvent(new Object(), new LogFileArgs(e, "SubtractMengeFromBonierung", e.Message, "clsBonierfenster"));
            }
        }

        /// <summary>
        /// Returns this same instance, so the fields above keep their values for as long as the
        /// device uses this state object.
        /// </summary>
        public IGalvoniaState ReturnState()
        {
            return this;
        }
        
        /// <summary>
        /// Sends the paging command together with an article key. PGUP uses field 0 of the first
        /// row, or '00000' on an empty list. PGDN uses the last row's field 0, but only when
        /// exactly eight rows are shown; otherwise it just asks for input.
        /// </summary>
        private void ButtonUpDown(string aktion)
        {
            try
            {
                string artikelnummer = "00000";
                if (BonierListe.Count > 0)
                {
                    pageup = true;
                    if (aktion == "PGDN")
                    {
                        if (BonierListe.Count == 8)
                        {
                            artikelnummer = BonierListe[BonierListe.Count - 1].Split(new[] { '|' })[0].Trim();
                        }
                        else
                        {
                            GetString(_OD);
                            return;
                        }
                    }
                    else
                    {
                        artikelnummer = BonierListe[0].Split(new[] { '|' })[0].Trim();
                    }

                    GalvoniaFilePCOM.WriteGalvoniaFile(aktion, artikelnummer, _OD.WS);
                }
                else
                {
                    if (aktion == "PGUP")
                    {
                        GalvoniaFilePCOM.WriteGalvoniaFile(aktion, artikelnummer, _OD.WS);
                    }
                    else
                    {
                        GetString(_OD);
                    }
                }
            }
            catch (Exception e)
            {
               WriteLog.OnLogFileEvent(new Object(), new LogFileArgs(e, "ButtonUpDown", e.Message, "clsBonierfenster"));
            }
        }

        /// <summary>
        /// Writes showNumbers at column 10 of the top line. DeleteNummerOnDisplay blanks the same
        /// place with 15 spaces.
        /// </summary>
        private void ShowNummerOnDisplay(GalvoniaDevice OD)
        {
            try
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                OD.FrmOM.axOman.Locate(10, 0);
                OD.FrmOM.axOman.printoem(showNumbers);
            }
            catch (Exception e)
            {
                WriteLog.OnLogFileEvent(new Object(), new LogFileArgs(e, "ShowNumberOnDisplay", e.Message, "clsBonierfenster"));
            }
            finally
            {
                OD.FrmOM.axOman.closedevice(OD.Serial);
            }
        }        

        /// <summary>
        /// Moves the row highlight. The previously highlighted row is toggled back first, then
        /// zeileIndex is toggled on when it is 0 to 8 and inside the list. With getstring true,
        /// input is requested afterwards. With deleteInversed set and a highlight present, it only
        /// removes that highlight and returns.
        /// </summary>
        private void ShowZeileInvers(GalvoniaDevice OD, bool getstring)
        {
            try
            {
                // Opening and closing are skipped while ShowBonierArtikel holds the device
                // (openDevice).
                if(!openDevice)
                 OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                 int Row;
                if (inversed && (oldInversedIndex >= 0))
                {
                    if (BonierListe.Count > 0 && oldInversedIndex <= BonierListe.Count - 1)
                    {
                        // The line toggled is oldInversedIndex + 1,
                        // i.e. screen rows are one-based against the list.
                        Row = oldInversedIndex + 1;

                        OD.FrmOM.axOman.toggleline(Row);
                        oldInversedIndex = -1;
                        inversed = false;
                        if (deleteInversed)
                        {
                            if(!openDevice)
                            OD.FrmOM.axOman.closedevice(OD.Serial);
                            deleteInversed = false;
                            return;
                        }
                    }
                }
                if (zeileIndex >= 0 && zeileIndex <= 8 && BonierListe.Count > 0)
                {
                    if (BonierListe.Count > 0 && zeileIndex <= BonierListe.Count - 1)
                    {
                        oldInversedIndex = zeileIndex;
                        Row = zeileIndex + 1;
                        inversed = true;
                        OD.FrmOM.axOman.toggleline(Row);
                    }
                }

                if (getstring)
                {
                    OD.FrmOM.axOman.getstring(255, 255, 0);
                }
                if (!openDevice)
                    OD.FrmOM.axOman.closedevice(OD.Serial);
                return;
            }
            catch(Exception e)
            {
                WriteLog.OnLogFileEvent(new Object(), new LogFileArgs(e, "ShowZeileInvers", e.Message, "clsBonierfenster"));
            }
        }

        private void DeleteNummerOnDisplay(GalvoniaDevice OD)
        {
            try
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                OD.FrmOM.axOman.Locate(10, 0);
                OD.FrmOM.axOman.repeatsequence(15, " ");               
            }
            catch (Exception e)
            {
                WriteLog.WriteLogFile("DeleteNumberOnDisplay: " + e.Message);
            }
            finally
            {
                OD.FrmOM.axOman.closedevice(OD.Serial);
            }
        }

        /// <summary>
        /// Draws BonierListe from screen row 1 down, under a top line with the table button and the
        /// total. Normally only the rows from oldCountOfList on are printed, so one added row
        /// prints one line. A list that shrank, kept its size or was flagged by refreshBonierListe
        /// is printed from the first row. The method ends by printing the total, enabling touch
        /// and, unless entries are pending, asking for input.
        /// </summary>
        private void ShowBonierArtikel(GalvoniaDevice OD)
        {
            bool onlyOne = false;
            try
            {
                openDevice = false;
                // With eight rows drawn and eight present, macro 49 runs before anything else and
                // the highlight is forgotten.
                if(BonierListe.Count == 8 && oldCountOfList == 8)
                {
                    //clear display
                    OD.FrmOM.axOman.runmacro(49);
                    inversed = false;
                }

                // After paging, 9 is larger than any eight-row list, so the branch further down
                // prints the whole page.
                if (pageup && BonierListe.Count == 8)
                {
                    oldCountOfList = 9;
                }

                pageup = false;
                
                List<string> list = new List<string>();

                openDevice = true;
                OD.FrmOM.axOman.Locate(0, 0);

                // The table number is shown divided by 100, using the culture's decimal separator;
                // e.g. 1205 appears as 'T12.05' and 1200 as 'T12'.
                double tischCent = (((double)OD.OMDaten.Tischnummer)/100);

                if (!firstButton)
                {
                    OD.FrmOM.axOman.TouchButton(3, 28, TB_MOD_DISABLE+TB_MOD_RESET, 0, "", "T"+tischCent.ToString());
                    if (!String.IsNullOrEmpty(OD.OMDaten.Retr))
                    {
                        OD.FrmOM.axOman.Locate(13, 9);
                        OD.FrmOM.axOman.TouchButton(3, 25, TB_MOD_DISABLE+TB_MOD_RESET, 0, "", OD.OMDaten.Retr);
                    }
                    firstButton = true;
                }
                
                if(BonierListe.Count > 0)
                    list =  BonierListe;

                // For an empty list, the total is blanked with 14 spaces at column 17 and the
                // device is closed here, before the row loop.
                if (BonierListe.Count == 0)
                {
                    OD.FrmOM.axOman.runmacro(49);
                    OD.FrmOM.axOman.Locate(17, 0);
                    OD.FrmOM.axOman.repeatsequence(14," ");
                    OD.FrmOM.axOman.KeylinkMode(1);
                    OD.FrmOM.axOman.runmacro(65);
                    inversed = false;
                    if (!bonsvorhanden)
                    {
                        OD.FrmOM.axOman.getstring(255, 255, 0);
                    }
                    OD.FrmOM.axOman.closedevice(OD.Serial);
                    openDevice = false;
                    return;
                }

                string daten = String.Empty;
                int row = 1;

                // A single row always gets macro 49 first; the later branch then skips running it
                // a second time.
                if(list.Count == 1)
                {
                    onlyOne = true;
                    OD.FrmOM.axOman.runmacro(49);
                }

                int p = 0;
                // An unchanged count restarts printing at row 1, over the lines already there.
                if (oldCountOfList == list.Count)
                {
                    oldCountOfList = 0;
                    row = 1;
                }

                // Fewer rows than drawn, or a refresh request, clears the display and prints all
                // rows. Otherwise printing continues below the drawn rows; e.g. with 3 drawn and 4
                // present, only list[3] is printed, on row 4.
                if (oldCountOfList > list.Count || refreshBonierListe)
                {
                    refreshBonierListe = false;
                    if(!onlyOne)
                    {
                        OD.FrmOM.axOman.runmacro(49);
                        inversed = false;
                    }
                    oldCountOfList = 0;
                    row = 1;
                }
                else
                    row = oldCountOfList + 1;

                // The old highlight is removed before rows are printed over it. deleteInversed
                // makes ShowZeileInvers return right after the toggle.
                if (inversed && !onlyOne)
                {
                    deleteInversed = true;
                    ShowZeileInvers(OD, false);
                }
                for (p = oldCountOfList; p <= (list.Count -1); p++)
                {
                    String l = list[p];
                    GalvoniaTischPosition op = new GalvoniaTischPosition(l);

                        OD.FrmOM.axOman.Locate(0, row);
                        // Columns: from 0, the quantity right-aligned in three characters with '*
                        // ' and the name; from 18, the amount or price (for negative rows a '-' at
                        // 19 and the amount at 20); at 23, the print mark or sort value; at 25,
                        // TiBonsortierung2 when FBonDruck is set.
                        OD.FrmOM.axOman.printoem(op.FMenge.PadLeft(3) + "* " + op.FArbez.Trim());
                                            
                        OD.FrmOM.axOman.Locate(18, row);

                        if (_OD.OMDaten.ShowBetragBoniersystem)
                        {
                            if (op.IsNegativ)
                            {
                                OD.FrmOM.axOman.Locate(19, row);
                                OD.FrmOM.axOman.printoem("-");
                                OD.FrmOM.axOman.Locate(20, row);
                                OD.FrmOM.axOman.printoem(op.FBetrag.PadRight(5));
                            }
                            else
                            {
                                OD.FrmOM.axOman.printoem(op.FBetrag.PadRight(5));
                            }
                        }
                        else
                        {                           
                            OD.FrmOM.axOman.printoem(op.FPreis.PadRight(5));
                        }

                         OD.FrmOM.axOman.Locate(23, row);

                        if(!OD.OMDaten.Bonsortierung)
                        {
                           OD.FrmOM.axOman.printoem(op.FBonDruck);
                        }
                        else
                        {
                          OD.FrmOM.axOman.printoem(op.TiBonsortierung);
                        }

                        
                        OD.FrmOM.axOman.Locate(25, row);

                        if (!String.IsNullOrEmpty(op.FBonDruck))
                        {
                          OD.FrmOM.axOman.printoem(op.TiBonsortierung2);
                        }

                        // zeileIndex ends on the last printed row, and daten on that row's
                        // TischsummeRaw, which supplies the table total.
                        zeileIndex = row - 1;
                        row += 1;

                        daten = op.TischsummeRaw;                 
                }

                // With eight or more rows, the next call prints everything again.
                if (list.Count >= 8)
                    refreshBonierListe = true;

                OD.FrmOM.axOman.Locate(17, 0);
                OD.OMDaten.SuTisch = GetTischsumme(daten);
                OD.FrmOM.axOman.printoem(GetTischsumme(daten).PadLeft(8));                

                OD.FrmOM.axOman.TouchEnable();
                OD.FrmOM.axOman.KeylinkMode(1);
                OD.FrmOM.axOman.runmacro(65);

                // After a +/- change, the selection returns to the row that was changed rather
                // than staying on the last printed row.
                if(plusMinusButton)
                    zeileIndex = zeileIndexOld;
                
                if (!bonsvorhanden)
                {
                    OD.FrmOM.axOman.getstring(255, 255, 0);
                }
                OD.FrmOM.axOman.closedevice(OD.Serial);
                openDevice = false;
                plusMinusButton = false;
 
            }
            catch (Exception e)
            {
                WriteLog.OnLogFileEvent(new Object(), new LogFileArgs(e, "ShowBonierArtikel", e.Message, "clsBonierfenster"));
            }
        }        

        /// <summary>
        /// Formats the total from a 'sign|cents' string: '-|1250' gives '-12.50' and ' |1250' gives
        /// '12.50', with the separator taken from the current culture. Any split or parse failure,
        /// such as an empty string with no second field, returns the fixed text '0,00'.
        /// </summary>
        private string GetTischsumme(string data)
        {
            string sum = String.Empty;
            try
            {
                string[] tischsumme = data.Split(new[] { '|' });

                if(tischsumme[0].Trim() == "-")
                {
                    sum = tischsumme[0].Trim() + string.Format("{0:F}", (double.Parse(tischsumme[1].Trim()))/100);
                }else 
                 sum = string.Format("{0:F}", (double.Parse(tischsumme[1].Trim()))/100);
            }
            catch
            {
                return "0,00";
            }

            return sum;
        }   

        private void ShowCalculator(GalvoniaDevice OD)
        {
            try
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                OD.FrmOM.axOman.Calculator();
            }
            catch (Exception e)
            {
                WriteLog.WriteLogFile(e.Message);
            }
            finally
            {
                OD.FrmOM.axOman.closedevice(OD.Serial);
            }
        }     

        /// <summary>
        /// Asks the device for the next input unless bookings are pending. Each request resets
        /// vglDateTime, so the one-minute exit counts from the last request.
        /// </summary>
        public void GetString(GalvoniaDevice OD)
        {
            if (bonsvorhanden)
            {
                
            }
            else
            {
                try
                {
                    OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                    OD.FrmOM.axOman.getstring(255, 255, 0);
                }
                catch (Exception e)
                {
                    WriteLog.WriteLogFile("GetString: " + e.Message);
                }
                finally
                {
                    OD.FrmOM.axOman.closedevice(OD.Serial);
                    vglDateTime = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Works like GetString, but enables touch before asking for input.
        /// </summary>
        public void GetStringAndTouchEnable(GalvoniaDevice OD)
        {
            if (bonsvorhanden)
            {
               
            }
            else
            {
                try
                {
                    OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                    OD.FrmOM.axOman.TouchEnable();
                    OD.FrmOM.axOman.getstring(255, 255, 0);
                }
                catch (Exception e)
                {
                    WriteLog.WriteLogFile(e.Message);
                }
                finally
                {
                    OD.FrmOM.axOman.closedevice(OD.Serial);
                    vglDateTime = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Runs macro 65 and resets vglDateTime without asking for input.
        /// </summary>
        public void ActivateTouchDisplay(GalvoniaDevice OD)
        {
            try
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                OD.FrmOM.axOman.runmacro(65);
            }
            catch (Exception e)
            {
                WriteLog.WriteLogFile(e.Message);
            }
            finally
            {
                OD.FrmOM.axOman.closedevice(OD.Serial);
                vglDateTime = DateTime.Now;
            }
        }
        /// <summary>
        /// Runs macro 65, sets keylink mode 1 and asks for input. It is used where the window must
        /// return after an article list or a STORNO from the text command.
        /// </summary>
        public void ActivateAndGetStringAfterClosingList(GalvoniaDevice OD)
        {
            try
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                OD.FrmOM.axOman.runmacro(65);
                OD.FrmOM.axOman.KeylinkMode(1);
                OD.FrmOM.axOman.getstring(255, 255, 0);
                
            }
            catch (Exception e)
            {
                WriteLog.WriteLogFile(e.Message);
            }
            finally
            {
                OD.FrmOM.axOman.closedevice(OD.Serial);
                vglDateTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Shows an article list through macro 104 and ListfileShow, then asks for input; callers
        /// open and close the device around it. For BEIL, the name is replaced by the side-dish
        /// list mapped to OmLetzteWarengruppe in HashBeilproWg, which is also kept in
        /// clsVariablen.OMLetzteBeilagenKarte. Without a mapping, 'BEIL' is shown as given.
        /// </summary>
        private void ShowArtikelListe(string karte)
        {
            try
            {

                if (karte == "BEIL")
                {
                    if(!String.IsNullOrEmpty(_OD.OMDaten.OmLetzteWarengruppe))
                    {
                       if(_OD.OMDaten.HashBeilproWg.Contains(_OD.OMDaten.OmLetzteWarengruppe))
                       {
                           karte = (string)_OD.OMDaten.HashBeilproWg[_OD.OMDaten.OmLetzteWarengruppe];
                           clsVariablen.OMLetzteBeilagenKarte = karte;
                           _OD.OMDaten.OmBeilageWGaktiv = true;
                       }
                    }
                }
                _OD.FrmOM.axOman.runmacro(104);
                _OD.FrmOM.axOman.ListfileShow(karte, 1, 0);
                _OD.FrmOM.axOman.getstring(255, 255, 0);
            }
            catch (Exception e)
            {
                WriteLog.WriteLogFile(e.Message);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Chooses the main row for a side dish booked from the menu card. zeileIndexOld follows
        /// zeileIndex whenever that index is not past the end, including -1, and with no row the
        /// main index is cleared. For an article in HashBeilagen, the row becomes
        /// TiposHauptBeilageIndex unless one is already set, and the window is marked inactive. Any
        /// other article clears the main index.
        /// </summary>
        private void CheckIfBeilage(GalvoniaDevice OD, string arnr)
        {            
            try
            {
                if (!(zeileIndex > BonierListe.Count - 1))
                {
                    zeileIndexOld = zeileIndex;
                }
                if (zeileIndexOld < 0)
                {
                    OD.OMDaten.TiposHauptBeilageIndex = -1;
                    return;
                }      
          
                if (OD.OMDaten.HashBeilagen.Contains(arnr) && BonierListe.Count > 0)
                {
                    if (OD.OMDaten.TiposHauptBeilageIndex < 0)
                        OD.OMDaten.TiposHauptBeilageIndex = zeileIndexOld;
                  
                    BonierfensterAktiv = false;
                }
                else
                {
                    OD.OMDaten.TiposHauptBeilageIndex = -1;
                }
            }
            catch (Exception e)
            {
                WriteLog.OnLogFileEvent(new Object(), new LogFileArgs(e, "CheckIfBeilage", e.Message, "clsBonierfenster"));
            }
        }

        /// <summary>
        /// Works like CheckIfBeilage for a fax article, except that the row becomes the main index
        /// whenever rows exist, whatever the article.
        /// </summary>
        private void CheckIfBeilageFaxBeilage(GalvoniaDevice OD, string arnr)
        {
            try
            {
                if (!(zeileIndex > BonierListe.Count - 1))
                {
                    zeileIndexOld = zeileIndex;
                }
                if (zeileIndexOld < 0)
                {
                    OD.OMDaten.TiposHauptBeilageIndex = -1;
                    return;
                }
                if (BonierListe.Count > 0)
                {
                    if (OD.OMDaten.TiposHauptBeilageIndex < 0)
                        OD.OMDaten.TiposHauptBeilageIndex = zeileIndexOld;

                    BonierfensterAktiv = false;
                }
                else
                {
                    OD.OMDaten.TiposHauptBeilageIndex = -1;
                }
            }
            catch (Exception e)
            {
                WriteLog.OnLogFileEvent(new Object(), new LogFileArgs(e, "CheckIfBeilage", e.Message, "clsBonierfenster"));
            }
        }

        /// <summary>
        /// For a normal booking, looks up the article list in OMDaten.HashArtikel by Sparte, takes
        /// row bon.Index of it, and uses field 0 as the article number. The reference row is the
        /// last row when no main row is pending and no row was preselected; otherwise it is
        /// zeileIndex. For example, with four rows and nothing selected it is row 3. A side-dish
        /// article sets TiposHauptBeilageIndex to that row if unset and forces a full redraw; any
        /// other article clears the index.
        /// </summary>
        private void CheckBeilageNachSparten(GalvoniaDevice OD, GalvoniaBonierung bon)
        {
            try
            {                
                if (OD.OMDaten.HashArtikel.Contains(bon.Sparte))
                {
                    List<string> l =  (List<string>)OD.OMDaten.HashArtikel[bon.Sparte];

                    string[] teile;
                    string arnr;
                                        
                        string endstring = l[bon.Index];
                        teile = endstring.Split(new[] { '|' });

                        arnr = String.Empty;

                        if (teile.Length > 0)
                            arnr = teile[0].Trim();
                        else return;

                    if (!(zeileIndex > BonierListe.Count - 1))
                    {
                        if (OD.OMDaten.TiposHauptBeilageIndex < 0 && !preArSelected)
                        {
                            zeileIndexOld = BonierListe.Count - 1;
                        }
                        else
                            zeileIndexOld = zeileIndex;
                        
                        preArSelected = false;
                    }

                    if (zeileIndexOld < 0)
                    {
                        OD.OMDaten.TiposHauptBeilageIndex = -1;
                        return;
                    }

                    if (OD.OMDaten.HashBeilagen.Contains(arnr))
                    {
                        if (OD.OMDaten.TiposHauptBeilageIndex < 0)
                        {
                            OD.OMDaten.TiposHauptBeilageIndex = zeileIndexOld;
                        }
                        refreshBonierListe = true;
                    }
                    else
                    {
                        OD.OMDaten.TiposHauptBeilageIndex = -1;
                    }
                }
            }
            catch (Exception e)
            {
                WriteLog.OnLogFileEvent(new Object(), new LogFileArgs(e, "CheckBeilageNachSparten", e.Message, "clsBonierfenster"));
            }
        }     

        /// <summary>
        /// Opens the device, runs the given numpad macro and closes the device again. The numpad
        /// result arrives later in NumpadClosed.
        /// </summary>
        public void ShowNumPadMenge(GalvoniaDevice OD, int macro)
        {
            try
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                OD.FrmOM.axOman.runmacro(macro);
            }
            catch (Exception e)
            {
                WriteLog.WriteLogFile("ShowNumPadMenge: " + e.Message);
            }
            finally
            {
                OD.FrmOM.axOman.closedevice(OD.Serial);
            }
        }

        /// <summary>
        /// Sets oldCountOfList before BonierListe is replaced. Growth by exactly one row keeps the
        /// old count, so only the new row is printed (e.g. 3 to 4); growth by more resets it to 0
        /// (e.g. 3 to 5). After a shrink the old, larger count stays, which ShowBonierArtikel turns
        /// into a full redraw.
        /// </summary>
        private void BonierlisteBearbeiten(GalvoniaDaten OD)
        {
            if (BonierListe == null)
            oldCountOfList = 0;
            else
            {
                
                oldCountOfList = BonierListe.Count;
                if(oldCountOfList < OD.OMList.Count)
                {
                    if(OD.OMList.Count - oldCountOfList != 1)
                    {
                        oldCountOfList = 0;
                    }
                }
            }
            
            // A pending product-info flag keeps the current BonierListe for this one call, and the
            // flag is cleared.
            if (OD.IsProduktInfo)
            {
                OD.IsProduktInfo = false;
            }
            else
            BonierListe = OD.OMList;
        }

        /// <summary>
        /// Takes OMList as BonierListe, marks it for a full redraw and records the last row's
        /// position in posOfArtikel. Field 9 is used when it parses above zero; e.g. ' 0' falls
        /// back to field 0. OMDaten.usePositionOfList is set only when rows exist.
        /// </summary>
        private void BonierlisteGetPosArtikel(GalvoniaDaten OD)
        {
            try
            {
                BonierListe = OD.OMList;

                int i = 0;

                oldCountOfList = BonierListe.Count;
                refreshBonierListe = true;

                if (BonierListe != null)
                {
                    if (BonierListe.Count > 0)
                    {
                        string veraenderteMenge = BonierListe[BonierListe.Count - 1];
                        string[] teileMenge = veraenderteMenge.Split(new[] { '|' });

                        i = int.Parse(teileMenge[9].Trim());
                        if(i > 0)
                        {
                            posOfArtikel = teileMenge[9];
                        }
                        else
                        {
                           posOfArtikel = teileMenge[0];
                        }

                        OD.usePositionOfList = true;
                    }
                }
            }
            catch (Exception e)
            {
                WriteLog.WriteLogFile("BonierlisteGetPosArtikel: " + e.Message);
            }           
        }

        /// <summary>
        /// Decides whether the course choice is visible. The last row must not be marked 'J' in
        /// FBonDruck, and the selected row must have TiposHaupt '00000' and no 'J'. It also sets
        /// oldCountOfList to the current size, so the next draw continues below the rows already
        /// present.
        /// </summary>
        private bool GetPosArtikelVisibleGang(GalvoniaDaten OD)
        {
            try
            {
                oldCountOfList = BonierListe.Count;
                bool isVisible = false;
               
                if (BonierListe != null)
                {
                    if (BonierListe.Count > 0)
                    {
                        GalvoniaTischPosition otp1 = new GalvoniaTischPosition(BonierListe[BonierListe.Count - 1]);
                        if (otp1.FBonDruck == "J")
                            isVisible = false;
                        else
                            isVisible = true;

                        GalvoniaTischPosition otp = new GalvoniaTischPosition(BonierListe[zeileIndex]);
                       if (otp.TiposHaupt != "00000")
                            isVisible = false;

                       if (otp.FBonDruck == "J")
                           isVisible = false;
                    }
                }
                return isVisible;
            }
            catch (Exception e)
            {
                WriteLog.WriteLogFile("GetPosArtikelVisibleGang: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Handles keys from an article list. Key 73 sends ENDRE and leaves the window. Key 74
        /// books a pending fax article, reopens the last goods-group list, or asks for input. Key
        /// 14 cancels the selected row in the same way as TouchButtonPressed.
        /// </summary>
        public void TouchMenuCard(GalvoniaDevice OD)
        {
            try
            {
                if (OD.OMDaten.KeyCode == 73)    // Ende eingeben in der Artikelkarte
                {
                    GalvoniaFilePCOM.WriteGalvoniaFile("ENDRE", OD.WS);
                    BonierfensterAktiv = false;
                    StopTimer(OD);
                }

                if (OD.OMDaten.KeyCode == 74)    // ArtikelText eingeben in der Artikelkarte
                {
                    // A fax article is booked only when its Sparte is QQQQ, and IsFaxAktiv is set
                    // before the booking is written.
                    if (!String.IsNullOrEmpty(_OD.OMDaten.FaxArtikel))
                    {
                        GalvoniaBonierung b = new GalvoniaBonierung(1, _OD.OMDaten.FaxArtikel);
                        if (b.Sparte == "QQQQ")
                        {
                            CheckIfBeilageFaxBeilage(OD, b.Arnr);
                            _OD.OMDaten.IsFaxAktiv = true;
                            b.WriteBonierungMenuCardToFile(OD);                            
                        }
                    }
                    else
                    {
                        // Once the list is shown, Daten2 is stored as OMKartenZuOrdnung, and
                        // Daten, Daten2 and OmLetzteWarengruppe are cleared.
                        _OD.FrmOM.axOman.opendevice(_OD.Serial, 16);
                        if (!String.IsNullOrEmpty(OD.OMDaten.OmLetzteWarengruppe))
                        {
                            ShowArtikelListe(OD.OMDaten.OmLetzteWarengruppe);

                            OD.OMDaten.OMKartenZuOrdnung = OD.OMDaten.Daten2;
                            OD.OMDaten.Daten = String.Empty;
                            OD.OMDaten.Daten2 = String.Empty;
                            OD.OMDaten.OmLetzteWarengruppe = String.Empty;
                        }
                        else
                        {
                            OD.FrmOM.axOman.getstring(255, 255, 0);
                        }
                        OD.FrmOM.axOman.closedevice(OD.Serial);
                    }
                }

                if (OD.OMDaten.KeyCode == 14) // STORNO
                {
                    if (zeileIndex >= 0 && zeileIndex <= 8 && BonierListe.Count > 0)
                    {
                        if (BonierListe.Count > 0 && zeileIndex <= BonierListe.Count - 1)
                        {
                            string[] position = BonierListe[0].Split(new[] { '|' });
                            string[] teileZeile = BonierListe[zeileIndex].Split(new[] { '|' });

                            string s = teileZeile[0].Trim() + "|" + position[0].Trim();
                            GalvoniaFilePCOM.WriteGalvoniaFile("STORNO", s, OD.WS);
                            zeileIndex = -1;
                        }
                        else
                        {
                            // When no row can be cancelled, a STORNO that came from the text
                            // command reopens the window; otherwise input is simply requested.
                            if (StornoByMenuCard)
                            {
                                StornoByMenuCard = false;
                                ActivateAndGetStringAfterClosingList(OD);
                            }
                            else
                              GetString(OD);
                        }
                    }
                    else
                    {
                        if (StornoByMenuCard)
                        {
                            StornoByMenuCard = false;
                            ActivateAndGetStringAfterClosingList(OD);
                        }
                        else
                          GetString(OD);
                    }
                    // StornoByMenuCard is cleared on every key-14 path, so a later key 14 from the
                    // display is not taken as coming from the text command.
                    StornoByMenuCard = false;
                    return;
                }
            }
            catch (Exception e)
            {
                WriteLog.OnLogFileEvent(new Object(), new LogFileArgs(e, "TouchMenuCard", e.Message, "clsBonierfenster"));
            }
        }
    }

    
}
