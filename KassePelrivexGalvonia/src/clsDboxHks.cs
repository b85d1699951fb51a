/*
 * Implements IGalvoniaState for a screen that lists the lines of OMDaten.OMList under two touch
 * buttons and answers the cash system by key code. CreateMask opens the device, resets window and
 * touch state, draws rows and buttons, and enables touch input. It closes the device in finally
 * and logs any exception. TouchButtonPressed writes "C" for key code 2 and "OK" for key code 3
 * through GalvoniaFilePCOM. The message-box requests reply with MSGBoxDaten or "OK", and the
 * remaining events only log.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Text;
using EldaTor;
namespace KassePelrivexGalvonia
{
	public class clsDboxHks : IGalvoniaState  
	{

		private GalvoniaDevice _OD;


        public clsDboxHks(GalvoniaDevice OD)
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
            // The widths sum to 2 and the heights to 4, so every FontProp call below receives (2,
            // 4, 0).
            int x = 1;   // Breite des Fontroums 1-x
            int x1 = 0;  // Breite des Fontroums 1-x1
            int x2 = 0;  // Breite des Fontroums 1-x2
            int x3 = 1;  // Breite des Fontroums 1-x3

            int y = 0;   // Hoehe des Fontroums 1-y
            int y1 = 4;  // Hoehe des Fontroums 1-y1
            int y2 = 0;  // Hoehe des Fontroums 1-y2
    


            try
            {
				OD.FrmOM.axOman.opendevice(OD.Serial, 16);
				OD.FrmOM.axOman.SysMode(4);
				OD.FrmOM.axOman.DefWindow(0, 0, 0, 160, 160);
				OD.FrmOM.axOman.CLS();
				OD.FrmOM.axOman.flushkeyboard();
				OD.FrmOM.axOman.TouchReset();
				
                int iZeile = 0;
                
                int ispalte = 1;

                foreach (var item in OD.OMDaten.OMList)
                {
                    OD.FrmOM.axOman.FontProp(x + x1 + x2 + x3, y + y1 + y2, 0);
                    OD.FrmOM.axOman.Locate(ispalte, iZeile);
                    OD.FrmOM.axOman.printoem(item);

                    iZeile++;
                }

                // Leaves one empty row after the list. With three entries the loop ends at iZeile
                // 3, so both buttons go on row 4; an empty list puts them on row 1.
                iZeile++;

                OD.FrmOM.axOman.Locate(ispalte, iZeile);

				
				// The second arguments, 2 here and 3 for WEITER, match the two key codes that
				// TouchButtonPressed handles.
				OD.FrmOM.axOman.TouchButton(3, 2, 64, 0, "",
						OD.FrmOM.axOman.convertoem("ABBRUCH"));
				
				
                ispalte = 15;

                OD.FrmOM.axOman.Locate(ispalte, iZeile);
				
				OD.FrmOM.axOman.TouchButton(3, 3, 64, 0, "",
						OD.FrmOM.axOman.convertoem("WEITER"));

                OD.FrmOM.axOman.TouchEnable();
                OD.FrmOM.axOman.getstring(255, 255, 0);
            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "CreateMask", ex.Message, "clsDboxHKS"));
			}
			finally
			{
				// Runs on success and failure alike, so the device is closed even when drawing
				// throws.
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
            // Two independent checks; any key code other than 2 or 3 writes nothing back.
            if (OD.OMDaten.KeyCode == 2) // Hauptmenu
            {
                GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);

            }

            if (OD.OMDaten.KeyCode == 3) // Beilagen
            {
                GalvoniaFilePCOM.WriteGalvoniaFile("OK", OD.WS);

            }

        }

        public void NumpadClosed(GalvoniaDevice OD)
        {

            WriteLog.WriteLogFile("NumpadClosed:" + OD.WS+" Dbox2Buttons");

        }

        public void HandleDaten(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("HandleDaten:" + OD.WS+" Dbox2Buttons");

        }

        public IGalvoniaState ReturnState()
        {
			return this;
		}

        public void TouchMenuCard(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("TouchMenuCard:" + OD.WS+" Dbox2Buttons");
        }

    }


}
