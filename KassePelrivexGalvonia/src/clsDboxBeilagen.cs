/*
 * Shows a side-dish list on the device and turns the operator's pick into replies or booking
 * entries. CreateMask writes either a group list ("DBGR") or an item list ("DBBE") from the
 * '|'-separated records in OMList, shows it and requests input. HandleDaten later takes the picked
 * record through ListIndex and, depending on Daten2 and the key code, answers "C" or "OK", adds a
 * record to beilgruppe or adds a GalvoniaBonierung to ListBonierung. beilgruppe is the state the
 * two share: CreateMask starts it empty for a group list and HandleDaten collects into it until
 * key code 0 sends it. CreateMask, KasseSetMBOX and TouchMenuCard open the device by serial and
 * close it in a finally block.
 */
using System;
using System.Collections.Generic;

namespace KassePelrivexGalvonia
    {
    public class clsDboxBeilagen : IGalvoniaState
        {
        /// <summary>
        /// Device passed to the constructor; HandleDaten clears BonierMenge through this field
        /// rather than through its parameter.
        /// </summary>
        private GalvoniaDevice _OD;

        public clsDboxBeilagen(GalvoniaDevice OD)
            {
            _OD = OD;
            }


        public void PowerOn(GalvoniaDevice OD)
            {
            clsHelpFunc.InitOM(OD);
            }

        public void PowerOff(GalvoniaDevice OD)
            {
            WriteLog.WriteLogFile("POWER OFF", OD.GetState());


            }

        public void CreateMask(GalvoniaDevice OD)
            {
            try
                {

                // Daten selects the layout: "BEILAGENGRUPPE" builds the group list and any other
                // value builds the item list. Starting a group list also discards records
                // collected by an earlier one.
                if (OD.OMDaten.Daten == "BEILAGENGRUPPE")
                    {
                    beilgruppe = new List<string>();
                    OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                    OD.FrmOM.axOman.flushkeyboard();
                    OD.FrmOM.axOman.ListfileOpen("DBGR");

                    // The list type takes two extra values from fields 5 and 6 of the first
                    // record; with an empty OMList both stay 0. A first record with fewer than
                    // seven fields or non-numeric values there throws, and the error only reaches
                    // the log.
                    int emuID = 0;
                    int empl = 0;
                    if (OD.OMDaten.OMList.Count > 0)
                        {
                        string beilageninhalt = OD.OMDaten.OMList[0];
                        string[] beilageninfo = beilageninhalt.Split(Convert.ToChar("|"));
                        emuID = int.Parse(beilageninfo[5]);
                        empl = int.Parse(beilageninfo[6]);
                        }
                    OD.FrmOM.axOman.SetListType(4, emuID, empl, 0);

                    // Carriage return (char 13) ends each line written to the list file; the first
                    // line is the heading.
                    OD.FrmOM.axOman.printoem("Beilagen" + Convert.ToChar(13));

                    foreach (string beil in OD.OMDaten.OMList)
                        {
                        string[] beilagedata = beil.Split(Convert.ToChar("|"));
                        // Only field 1, trimmed, is shown for a group.
                        OD.FrmOM.axOman.printoem(beilagedata[1].Trim() + Convert.ToChar(13));
                        }

                    OD.FrmOM.axOman.ListfileClose();
                    OD.FrmOM.axOman.ListfileShow("DBGR", 1, 0, 0);
                    // Requests input for the list that was just shown; TouchMenuCard repeats the
                    // same request.
                    OD.FrmOM.axOman.getstring(255, 255, 0);
                    }
                else
                    {
                    OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                    OD.FrmOM.axOman.flushkeyboard();
                    OD.FrmOM.axOman.ListfileOpen("DBBE");

                    OD.FrmOM.axOman.SetListType(3, 0, 0, 0);

                    OD.FrmOM.axOman.printoem("Beilagen" + Convert.ToChar(13));

                    foreach (string beil in OD.OMDaten.OMList)
                        {
                        string[] beilagedata = beil.Split(Convert.ToChar("|"));
                        // Field 0 is parsed and printed without leading zeros, so "0042" becomes
                        // "42". A non-numeric field throws, skips the rest of the list and is only
                        // logged, and the device is still closed by the finally block.
                        string artnr = string.Format("{0:d}", int.Parse(beilagedata[0]));
                        OD.FrmOM.axOman.printoem(artnr + clsHelpFunc.ListTab(4) + beilagedata[1].Trim() + Convert.ToChar(13));
                        }

                    OD.FrmOM.axOman.ListfileClose();
                    OD.FrmOM.axOman.ListfileShow("DBBE", 1, 0, 0);
                    OD.FrmOM.axOman.getstring(255, 255, 0);
                    }



                }
            catch (System.Exception ex)
                {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "CreateMask", ex.Message, "clsDboxBeilagen"));
                }

            finally
                {
                OD.FrmOM.axOman.closedevice(OD.Serial);
                }
            }

        /// <summary>
        /// Passes the message-box data through unchanged to the file for this workstation.
        /// </summary>
        public void KasseAnforderungMBOX(GalvoniaDevice OD)
            {
            GalvoniaFilePCOM.WriteGalvoniaFile(OD.OMDaten.MSGBoxDaten, OD.WS);
            }

        public void KasseAnforderungDBOX(GalvoniaDevice OD)
            {
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", OD.WS);
            }

        /// <summary>
        /// Opens the device, empties its keyboard buffer and shows a fixed notice that a list
        /// without side dishes is ignored.
        /// </summary>
        public void KasseSetMBOX(GalvoniaDevice OD)
            {
            try
                {
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                OD.FrmOM.axOman.flushkeyboard();
                OD.FrmOM.axOman.MsgBox(0x04, "Meldung", "Liste ohne Beilagen wird ignoriert!");
                }
            catch (System.Exception m)
                {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(m, "ShowMessageBox", m.Message, "clsHelpFunc"));
                }

            finally
                {
                OD.FrmOM.axOman.closedevice(OD.Serial);
                }
            }

        public void TouchButtonPressed(GalvoniaDevice OD)
            {
            WriteLog.WriteLogFile("TouchButtonPressed:" + OD.WS + " DboxBeilagen");
            throw new System.Exception("The method or operation is not implemented.");
            }

        public void NumpadClosed(GalvoniaDevice OD)
            {
            WriteLog.WriteLogFile("NumpadClosed:" + OD.WS + " DboxBeilagen");
            throw new System.Exception("The method or operation is not implemented.");
            }

        public IGalvoniaState ReturnState()
            {
            WriteLog.WriteLogFile("ReturnState: DboxBeilagen");
            throw new System.Exception("The method or operation is not implemented.");
            }

        /// <summary>
        /// Handles the operator's answer to the list shown by CreateMask. Daten2 tells which list
        /// was open; "DBGR" is the group list.
        /// </summary>
        public void HandleDaten(GalvoniaDevice OD)
            {
            try
                {
                // The clear key cancels the pick: the group list answers "C", the item list "OK",
                // and the entered quantity is dropped.
                if (OD.OMDaten.KeyCode == (int)TKeyCode.kcClear)
                    {
                    if (OD.OMDaten.Daten2 == "DBGR")
                        {
                        GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
                        }
                    else
                        GalvoniaFilePCOM.WriteGalvoniaFile("OK", OD.WS);
                    _OD.OMDaten.BonierMenge = string.Empty;
                    }
                else
                    {
                    if (OD.OMDaten.Daten2 == "DBGR")
                        {
                        // ListIndex picks the chosen record from the same OMList that built the
                        // list; an index outside it throws and is logged.
                        string getData = OD.OMDaten.OMList[OD.OMDaten.ListIndex];
                        string[] data = getData.Split(Convert.ToChar("|"));
                        if (beilgruppe == null)
                            beilgruppe = new List<string>();
                        // The record is the quantity padded to five digits, the group number and
                        // a trailing "|".
                        string satz = string.Format("{0:D5}", int.Parse(OD.OMDaten.BonierMenge)) + "|" + data[0] + "|";
                        beilgruppe.Add(satz);
                        // Key code 0 finishes the selection and sends every collected group record
                        // with "OK". Any other key keeps collecting, so several groups can be
                        // picked before the list is sent.
                        if (OD.OMDaten.KeyCode == 0)
                            {
                            GalvoniaFilePCOM.WriteGalvoniaFile("OK", beilgruppe, OD.WS);
                            }
                        }
                    else
                        {
                        string getData = OD.OMDaten.OMList[OD.OMDaten.ListIndex];
                        string[] data = getData.Split(Convert.ToChar("|"));
                        // The quantity comes from BonierMenge and the article from fields 0 and 3.
                        // The card assignment is used once and then cleared, so it does not carry
                        // over to the next item.
                        GalvoniaBonierung item = new GalvoniaBonierung(int.Parse(OD.OMDaten.BonierMenge), data[0].Trim(), true, data[3].Trim(), true, OD.OMDaten.OMKartenZuOrdnung);
                        OD.OMDaten.OMKartenZuOrdnung = string.Empty;
                        // Without a ListBonierung the item is dropped, but key code 0 still
                        // answers "OK".
                        if (OD.OMDaten.ListBonierung != null)
                            {
                            OD.OMDaten.ListBonierung.Add(item);
                            }
                        if (OD.OMDaten.KeyCode == 0)
                            GalvoniaFilePCOM.WriteGalvoniaFile("OK", OD.WS);
                        }
                    }
                // The quantity is reset after every answer so the next pick starts empty. If
                // parsing throws first, this line is skipped and the old value stays.
                _OD.OMDaten.BonierMenge = string.Empty;
                }
            catch (System.Exception e)
                {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(e, "HandleDaten", e.Message, "clsDboxBeilagen"));
                }
            }

        /// <summary>
        /// Reopens the device only to ask for the next input.
        /// </summary>
        public void TouchMenuCard(GalvoniaDevice OD)
            {
            try
                {
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                OD.FrmOM.axOman.getstring(255, 255, 0);
                }
            catch (System.Exception e)
                {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(e, "TouchMenuCard", e.Message, "clsDboxBeilagen"));
                }
            finally
                {
                OD.FrmOM.axOman.closedevice(OD.Serial);
                }
            }

        private int GrenzMengeFixBeilagen = 0;
        private int vglMengeFixeBeilagen = 0;
        /// <summary>
        /// Group records collected across HandleDaten calls, each a five-digit quantity and a group
        /// number. Stays null until CreateMask or the first group pick creates it.
        /// </summary>
        private List<string> beilgruppe = null;
        }
    }
