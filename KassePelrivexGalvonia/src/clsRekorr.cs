/*
 * Shows the invoice correction list on a handheld and sends the picked entry back to the till.
 * CreateMask opens the device and writes each pipe-separated OMList entry as one row of the REKO
 * list file. It then shows that list and closes the device. HandleDaten later uses
 * OMDaten.ListIndex to find the same OMList entry and writes the reply through GalvoniaFilePCOM,
 * so OMList must stay unchanged between drawing and selection. Message box requests are forwarded
 * or shown through the shared helpers.
 */
using System;

namespace KassePelrivexGalvonia
{
    public class clsRekorr : IGalvoniaState
    {
        private GalvoniaDevice _OD = null;

        #region Konstruktoren
        public clsRekorr(GalvoniaDevice OD)
        {
            _OD = OD;
        }
        #endregion Konstruktoren

        #region IGalvoniaState Members

        //***************************************************************************************
        //
        //***************************************************************************************
        public void PowerOn(GalvoniaDevice OD)
        {
            clsHelpFunc.InitOM(OD);
        }
        //***************************************************************************************
        //
        //***************************************************************************************
        public void PowerOff(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("POWER OFF", OD.GetState());
        }
        //***************************************************************************************
        //
        //***************************************************************************************
        public void CreateMask(GalvoniaDevice OD)
        {
            // Any exception, including a parse failure on a malformed row, is passed to
            // WriteLog.OnLogFileEvent and ends the drawing at that point.
            try
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, (int)TOpenDevice.otlMessageBox);
                OD.FrmOM.axOman.clrscr();
                OD.FrmOM.axOman.flushkeyboard();
                OD.FrmOM.axOman.TouchReset();

                OD.FrmOM.axOman.ListfileOpen("REKO");
                OD.FrmOM.axOman.SetListType(0, 0, 0, 0);
                OD.FrmOM.axOman.printoem("Rechnungskorrektur" + Convert.ToChar(13));

                // Each entry needs at least four pipe-separated fields: invoice number, amount,
                // waiter and table, with amount and table stored multiplied by 100. Fewer fields
                // raise IndexOutOfRangeException, which the catch below logs.
                foreach (string sl in OD.OMDaten.OMList)
                {
                    string[] slArr = sl.Split('|');
                    // The amount field is divided by 100 and rounded to two places, e.g. "1250"
                    // gives 12.5, which the F format below prints as 12.50. Parsing and the
                    // decimal separator follow the current culture.
                    double dRek = (Math.Round(double.Parse(slArr[1]) / 100,2));

                    // Rechnungsnummer hinterher konvertieren, weil doppelte Auslasser drin waren
                    string sRechnungsnummer = string.Format("{0:d}", int.Parse(slArr[0]));
                    // PadRight only widens short amounts to six characters, so "12.50" becomes
                    // "12.50 ", while a longer value such as "1234.50" is kept whole and not cut.
                    string sBetrag = string.Format("{0:F}", dRek).PadRight(6, ' ');
                    string sKellner = slArr[2].Trim();
                    // The table field is also divided by 100 and printed with two decimals, e.g.
                    // "500" becomes 5.00. It is appended right after the waiter text with no tab
                    // between them.
                    string sTisch = string.Format("{0:F}", double.Parse(slArr[3]) / 100);

                    // One row is the invoice number, ListTab(6), the amount, ListTab(11), then
                    // waiter and table. Char 13, a carriage return, ends the row in the list file.
                    OD.FrmOM.axOman.printoem(
                         sRechnungsnummer +
                         clsHelpFunc.ListTab(6) +
                         sBetrag +
                         clsHelpFunc.ListTab(11) +
                         sKellner +
                          sTisch +
                         Convert.ToChar(13));
                }
                OD.FrmOM.axOman.ListfileClose();
                // The list is shown only after ListfileClose, so every row written above is in the
                // REKO file before it is displayed.
                OD.FrmOM.axOman.ListfileShow("REKO", 1, 0, 0);
                OD.FrmOM.axOman.getstring(255, 255, (int)TIO.ioUpdate);
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(),
                    new LogFileArgs(ex, "CreateMask", ex.Message, "clsRekorr"));
            }
            finally
            {
                OD.FrmOM.axOman.closedevice(OD.Serial);
            }
        }
        //***************************************************************************************
        //
        //***************************************************************************************
        public void KasseAnforderungMBOX(GalvoniaDevice OD)
        {
            GalvoniaFilePCOM.WriteGalvoniaFile(OD.OMDaten.MSGBoxDaten, OD.WS);
        }
        //***************************************************************************************
        //
        //***************************************************************************************
        public void KasseAnforderungDBOX(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("KasseAnforderungDbox:" + OD.WS + " Rekorr");
            throw new Exception("The method or operation is not implemented.");
        }
        //***************************************************************************************
        //
        //***************************************************************************************
        public void KasseSetMBOX(GalvoniaDevice OD)
        {
            clsHelpFunc.ShowMessageBox(OD);
        }

        //***************************************************************************************
        //
        //***************************************************************************************
        public void TouchButtonPressed(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("TouchButtonPressed:" + OD.WS + " Rekorr");
            throw new Exception("The method or operation is not implemented.");
        }
        //***************************************************************************************
        //
        //***************************************************************************************
        public void NumpadClosed(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("NumpadClosed:" + OD.WS + " Rekorr");
            throw new Exception("The method or operation is not implemented.");
        }
        //***************************************************************************************
        //
        //***************************************************************************************
        public void HandleDaten(GalvoniaDevice OD)
        {
            OD.OMDaten.BonierMenge = string.Empty;
            // The clear key answers the till with "C" instead of a selection.
            if (OD.OMDaten.KeyCode == (int)TKeyCode.kcClear)
            {
                GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
            }
            else
            {
                // ListIndex is the row the waiter picked and indexes OMList directly, so it relies
                // on the row order written in CreateMask.
                string[] slRekListArr = OD.OMDaten.OMList[OD.OMDaten.ListIndex].Split('|');

                long Rechnungsnummer = long.Parse(slRekListArr[0]);

                OD.OMDaten.Tischnummer = long.Parse(slRekListArr[3]);

                // The line number is one-based: ListIndex 0 becomes 1, which the D2 format below
                // sends as "01".
                int rechnungszeilenr = OD.OMDaten.ListIndex + 1;
                // clsVariablen.ShowDboxRedispAlt picks the reply form. When it is set, the invoice
                // number is sent padded to six digits, e.g. 42 becomes "000042". Otherwise
                // "AENDERN" is sent with the two-digit line number.
                if (clsVariablen.ShowDboxRedispAlt == true)
                {
                    GalvoniaFilePCOM.WriteGalvoniaFile(
                        string.Format("{0:D6}", Rechnungsnummer), OD.WS);
                }
                else
                {
                    GalvoniaFilePCOM.WriteGalvoniaFile(
                        "AENDERN",
                        string.Format("{0:D2}", rechnungszeilenr),
                        OD.WS);
                }
            }
        }

        public IGalvoniaState ReturnState()
        {
            return this;
        }

        //***************************************************************************************
        //
        //***************************************************************************************
        public void TouchMenuCard(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("TouchMenuCard:" + OD.WS + " Rekorr");
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
    }
}
