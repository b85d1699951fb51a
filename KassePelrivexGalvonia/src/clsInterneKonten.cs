/*
 * Shows the register's list of internal accounts on a handheld and sends back the chosen account
 * number, or the cancel reply "C", as a reply file. CreateMask builds the device list from
 * OMDaten.OMList, where each entry is split at '|' into a number and a display text. It keeps a
 * copy of the entries it wrote, so the device list file is rebuilt only when OMList changes.
 * HandleDaten maps the selected ListIndex back to the same OMList entry, so OMList must keep its
 * order between the two calls.
 */
using System;
using System.Collections.Generic;
using AxEldaTor;

namespace KassePelrivexGalvonia
{
    public class clsInterneKonten : IGalvoniaState
    {

        GalvoniaDevice _OD;
        /// <summary>
        /// True once the INTR list file matches vglList. Cleared when OMList no longer matches,
        /// which forces a rebuild on the same call.
        /// </summary>
        bool isLoaded = false;
        /// <summary>
        /// Copy of the OMList entries last written to the device, compared entry by entry on each
        /// CreateMask. It is null until the first build, and isLoaded starts false, so the first
        /// call always builds.
        /// </summary>
        List<string> vglList = null;

        public clsInterneKonten(GalvoniaDevice OD)
        {
            _OD = OD;
        }

        #region IGalvoniaState Members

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
            Boolean isOpen = false;

            try
            {
                // An empty list leaves nothing to pick, so the register gets "C" at once and the
                // device is never opened.
                if (OD.OMDaten.OMList.Count == 0)
                {
                    GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
                    return;
                }

                // Any difference in count or in a single entry marks the cache stale. For example,
                // a cached ["1|Bar","2|Küche"] against ["1|Bar","3|Büro"] clears isLoaded at index
                // 1.
                if (vglList != null)
                {
                    if (vglList.Count == OD.OMDaten.OMList.Count)
                    {                                                
                        for (int i = 0; i < OD.OMDaten.OMList.Count; i++)
                        {
                            if (vglList[i].ToString() != OD.OMDaten.OMList[i].ToString())
                            {
                                isLoaded = false;
                                break;
                            }
                        }                        
                    }
                    else
                        isLoaded = false;
                }

                // Set just before opendevice, so the finally block calls closedevice whenever an
                // open was attempted but not after the early return above.
                isOpen = true;
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                OD.FrmOM.axOman.flushkeyboard();
                OD.FrmOM.axOman.CLS();
                OD.FrmOM.axOman.TouchReset();

                if (!isLoaded)
                {                    
                    // Writes a header line, then one entry per account. Only the text after '|' is
                    // shown; the number stays in OMList for HandleDaten.
                    OD.FrmOM.axOman.ListfileOpen("INTR");
                    OD.FrmOM.axOman.SetListType(1, 0, 0, 1);
                    OD.FrmOM.axOman.printoem("INTERNE KONTEN" + Convert.ToChar(13));
                    // The cache is refilled in the same order as the shown entries, so list
                    // positions and OMList indexes line up.
                    vglList = new List<string>();

                    foreach (string element in OD.OMDaten.OMList)
                    {
                        vglList.Add(element);
                        // An entry without '|' makes newElement[1] throw. The exception is logged
                        // and isLoaded stays false, so the next call rebuilds.
                        string[] newElement = element.Split('|');
                        String Text = newElement[1].Trim();

                        OD.FrmOM.axOman.SetEntryType(1, 0, 0, 0);
                        // PadLeft(2) only changes texts shorter than two characters; longer texts
                        // print unchanged.
                        OD.FrmOM.axOman.printoem(Text.PadLeft(2) + Convert.ToChar(13));
                    }

                    OD.FrmOM.axOman.ListfileClose();
                    isLoaded = true;
                }

                // The list is shown on every call, whether it was rebuilt or taken from the cache.
                OD.FrmOM.axOman.ListfileShow("INTR", 1, 0, 0);
                OD.FrmOM.axOman.getstring(255, 255, 0);
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "CreateMask", ex.Message, "clsInterneKonten"));
            }
            finally
            {
                if (isOpen == true)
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
            WriteLog.WriteLogFile("TouchButtonPressed:" + OD.WS + " DboxInterneKonten");
        }

        public void NumpadClosed(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("NumpadClosed:" + OD.WS + " DboxInterneKonten");
        }

        public IGalvoniaState ReturnState()
        {
            WriteLog.WriteLogFile("ReturnState: DboxInterneKonten");
            return this;
        }

        /// <summary>
        /// Key code 99 replies "C". Any other key replies with the part before '|' of the entry at
        /// ListIndex, padded right to four characters, so "7|Personal" gives "7   ". That part is
        /// not trimmed, unlike the display text. An index out of range is logged and no reply is
        /// written.
        /// </summary>
        public void HandleDaten(GalvoniaDevice OD)
        {
            try
            {
                if (OD.OMDaten.KeyCode == (int)TKeyCode.kcClear)
                {
                    GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
                }
                else
                {
                    String cur = OD.OMDaten.OMList[OD.OMDaten.ListIndex];
                    String[] current = cur.Split('|');
                    GalvoniaFilePCOM.WriteGalvoniaFile(current[0].PadRight(4), OD.WS);
                }
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "HandleDaten", ex.Message, "clsInterneKonten"));
            }
        }
        #endregion

        #region IGalvoniaState Members


        public void TouchMenuCard(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("TouchMenuCard:" + OD.WS + " DboxInterneKonten");
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
