/*
 * Shows a list of open tables on a Galvonia device and reports the chosen table. CreateMask writes
 * each pipe-separated row of OMDaten.OMList into the BLTI list file under a header. It then shows
 * that file and starts getstring; an empty list is answered with C and the device is not opened.
 * HandleDaten reads the row at ListIndex, stores its third field as Tischnummer and sends it
 * zero-padded. A clear key, or any TouchButtonPressed call, is answered with C instead.
 */
using System;

namespace KassePelrivexGalvonia
{
    public class clsBelegteTische : IGalvoniaState
    {
        private const int SHOW_FULL_LINE = 255;

        private GalvoniaDevice _OD;

        #region IInterfaceGalvonia Members

        public clsBelegteTische(GalvoniaDevice OD)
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
            // Tracks whether opendevice succeeded, so finally closes only a device that was
            // opened. This includes the early return for an empty list, which still runs finally.
            bool isOpen = false;

            try
            {
                if (OD.OMDaten.OMList.Count == 0)
                {
                    GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
                    return;
                }

                OD.FrmOM.axOman.opendevice(OD.Serial, (short)Modus.oemgrid); // Set gemeinsamer Speicher
                isOpen = true;
                OD.FrmOM.axOman.clrscr(); //Kassenschirm löschen
                // Rows are printed between ListfileOpen and ListfileClose; ListfileShow then
                // displays the finished BLTI file.
                OD.FrmOM.axOman.ListfileOpen("BLTI");
                OD.FrmOM.axOman.SetListType(0, 0, 0, 0); // Systemfont
                OD.FrmOM.axOman.printoem("Offene Tische" + (char)13);
                foreach (string ZeilePlus in OD.OMDaten.OMList)
                {
                    // A row needs at least four fields. A short or unparsable row throws, the
                    // error is logged below, and the rows after it are not printed.
                    string[] daten = ZeilePlus.Split('|');
                    string tischName = daten[0].Trim();
                    // Fields 1 and 3 are parsed as doubles and divided by 100. For example, 1250
                    // is shown as 12.50, with the separator and number of decimals following the
                    // current culture.
                    string betrag = string.Format("{0:f}", (double.Parse(daten[1]) / 100));
                    string tischNummer = daten[2].Trim();
                    string anzahl = string.Format("{0:f}", (double.Parse(daten[3]) / 100));
                    OD.FrmOM.axOman.printoem(tischName + clsHelpFunc.ListTab(6) + betrag + clsHelpFunc.ListTab(10)  + tischNummer + anzahl + (char)13);
                }
                OD.FrmOM.axOman.ListfileClose();
                OD.FrmOM.axOman.ListfileShow("BLTI", 1, 0, 0);
                OD.FrmOM.axOman.getstring(SHOW_FULL_LINE, SHOW_FULL_LINE, 0);
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "CreateMask", ex.Message, "clsBelegteTische"));
            }
            finally
            {
                if (isOpen) OD.FrmOM.axOman.closedevice(OD.Serial);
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
            // There is no try/catch here, so exceptions from ShowMessageBox reach the caller.
            clsHelpFunc.ShowMessageBox(OD);
        }

        public void TouchButtonPressed(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("TouchbuttonPressed: " + OD.WS + " BelegteTische");
            // Any touch button is answered with C.
            GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
        }

        public void NumpadClosed(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("NumpadClosed:" + OD.WS + " BelegteTische");
            throw new System.Exception("The method or operation is not implemented.");
        }

        public IGalvoniaState ReturnState()
        {
            WriteLog.WriteLogFile("ReturnState: BelegteTische");
            throw new System.Exception("The method or operation is not implemented.");
        }

        public void HandleDaten(GalvoniaDevice OD)
        {
            // BonierMenge is cleared on every call, before either branch runs.
            OD.OMDaten.BonierMenge = string.Empty;
            try
            {
                if (OD.OMDaten.KeyCode == (int)TKeyCode.kcClear)
                {
                    GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
                }
                else
                {
                    // A ListIndex outside OMList, or a non-numeric third field, throws. The error
                    // is logged below, nothing is sent, and Tischnummer keeps its old value.
                    string ZeilePlus = OD.OMDaten.OMList[OD.OMDaten.ListIndex];
                    string[] daten = ZeilePlus.Split('|');
                    // The third field is the table number shown in the list.
                    long tischnummer = long.Parse(daten[2]);
                    OD.OMDaten.Tischnummer = tischnummer;
                    // D16 pads to sixteen digits, so table 17 is written as 0000000000000017.
                    GalvoniaFilePCOM.WriteGalvoniaFile(string.Format("{0:D16}", tischnummer), OD.WS);
                }
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "HandleDaten", ex.Message, "clsBelegteTische"));
            }
        }

        public void TouchMenuCard(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("TouchMenuCard:" + OD.WS + " BelegteTische");
            throw new System.Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
