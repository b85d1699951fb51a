/*
 * Shows a product info screen on a GalvoniaDevice terminal and handles its keys as one
 * IGalvoniaState. CreateMask opens the device, prints a heading and one block per pipe-separated
 * record of OD.OMDaten.OMList, adds an OK touch button with id 23, starts getstring and closes the
 * device in every case. TouchButtonPressed reacts only to key code 23: it clears CreateMaskOK and
 * writes "OK" for OD.WS. The other members pass message-box data on, answer "OK", or log.
 */
using System;
using System.Windows.Forms;
namespace KassePelrivexGalvonia
{
    public class clsProduktInfo : IGalvoniaState
    {
        private GalvoniaDevice _OD;
        public clsProduktInfo(GalvoniaDevice OD)
        {
            _OD = OD;
        }

        #region IGalvoniaState Member

        public void PowerOn(GalvoniaDevice OD)
        {
            clsHelpFunc.InitOM(OD);
        }

        public void CreateMask(GalvoniaDevice OD)
        {
            int icol = 64;
            int sm = 1;
            int sa = 0;
            int g = 0;
            int b = 1;
            int si = 0;
            int im = 0;
            int l = 0;
            int a = 128;

            try
            {
                // An exception anywhere stops the drawing without any message, for example a
                // record with fewer than nine fields or a number or price that does not parse. The
                // finally block still closes the device.
                OD.FrmOM.axOman.opendevice(OD.Serial, 16);
                OD.FrmOM.axOman.flushkeyboard();

                //Kasse CLS
                OD.FrmOM.axOman.CLS();
                OD.FrmOM.axOman.SysMode(4); //Tastaturckschaltung inaktiv
                OD.FrmOM.axOman.DefWindow(2, 0, 0, 160, 160);
                OD.FrmOM.axOman.runmacro(104);
                OD.FrmOM.axOman.Locate(5, 0);
                OD.FrmOM.axOman.printoem("PRODUKTINFO");

                // z is the screen row, and each record takes 12 rows: a header row 3 below the
                // last block, then six detail lines starting 3 below the header. With one record
                // the header is on row 4, the details on rows 7 to 12, and z ends at 13.
                int z = 1;
                int s = 1;
                OD.FrmOM.axOman.TouchReset();
                OD.FrmOM.axOman.selectfont(0);

                foreach (string s1 in OD.OMDaten.OMList)
                {
                    string[] werte = s1.Split('|');

                    z += 3;

                    // The style locals only feed these two sums, 2 and 128, and are never changed
                    // inside the loop.
                    OD.FrmOM.axOman.FontProp(sm + sa + g + b, si + im + l + a, 0);
                    OD.FrmOM.axOman.Locate(1, z);
                    // The article number is parsed as an integer before printing, so "0042" shows
                    // as 42.
                    OD.FrmOM.axOman.selectfont(0);
                    //Artikelnummer
                    OD.FrmOM.axOman.omprint(int.Parse(werte[0].Trim()).ToString());

                    //Artikelname
                    OD.FrmOM.axOman.Locate(5, z);
                    OD.FrmOM.axOman.printoem(werte[1].Trim());

                    //Artikelpreis
                    double preis = (double.Parse(werte[2]) / 100);
                    // Field 2 is in cents and is printed with two decimals at column 22, e.g.
                    // "1250" as 12.50.
                    OD.FrmOM.axOman.Locate(22, z);
                    OD.FrmOM.axOman.printoem(string.Format("{0:F2}", preis));
                    z += 3;

                    OD.FrmOM.axOman.Locate(s, z);
                    OD.FrmOM.axOman.printoem(werte[3].Trim());
                    z += 1;
                    OD.FrmOM.axOman.Locate(s, z);
                    OD.FrmOM.axOman.printoem(werte[4].Trim());
                    z += 1;
                    OD.FrmOM.axOman.Locate(s, z);
                    OD.FrmOM.axOman.printoem(werte[5].Trim());
                    z += 1;
                    OD.FrmOM.axOman.Locate(s, z);
                    OD.FrmOM.axOman.printoem(werte[6].Trim());
                    z += 1;
                    OD.FrmOM.axOman.Locate(s, z);
                    OD.FrmOM.axOman.printoem(werte[7].Trim());
                    z += 1;
                    OD.FrmOM.axOman.Locate(s, z);
                    OD.FrmOM.axOman.printoem(werte[8].Trim());
                    z += 1;
                }

                // Five spare rows separate the last block from the OK button; with one record the
                // button lands on row 18.
                z += 1;
                z += 1;
                z += 1;
                z += 1;
                z += 1;

                OD.FrmOM.axOman.Locate(10, z);
                OD.FrmOM.axOman.TouchButton(3, 23, icol, 0, "", "OK");
                OD.FrmOM.axOman.TouchEnable();
                OD.FrmOM.axOman.getstring(255, 255, 0);

            }
            catch(Exception)
            {
                return;
            }
            finally
            {
                OD.FrmOM.axOman.closedevice(OD.Serial);
            }
        }

        public void TouchButtonPressed(GalvoniaDevice OD)
        {
            // 23 is the id of the OK button placed by CreateMask; any other key code does nothing.
            if (OD.OMDaten.KeyCode == 23)
            {
                OD.OMDaten.CreateMaskOK = false;
                GalvoniaFilePCOM.WriteGalvoniaFile("OK", OD.WS);
            }
        }

        public void HandleDaten(GalvoniaDevice OD)
        {
            
        }

        public void PowerOff(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("POWER OFF", OD.GetState());
        }

        public IGalvoniaState ReturnState()
        {
            return this;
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

        public void NumpadClosed(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("NumpadClosed:" + OD.WS + " ProduktInfo");
        }

        public void TouchMenuCard(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("TouchMenuCard:" + OD.WS + " ProduktInfo");
        }

        #endregion
    }
}
