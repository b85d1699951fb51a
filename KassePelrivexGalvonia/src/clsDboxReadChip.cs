/*
 * Implements IGalvoniaState for reading a chip card at the device and passing its number to the
 * cash system. CreateMask starts the ISO reader, the Legic reader or both, as set in OMDaten. Each
 * reader helper opens the device, shows a waiting text and sends an escape sequence. HandleDaten
 * tags OMDaten.Daten with the reader type and hands over to TouchMenuCard. TouchMenuCard writes
 * the number from Daten2 padded to ten characters, or "CCHIP" after clearing the screen when no
 * number came. Touch and numpad events do nothing, and PowerOff only logs.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Text;
using EldaTor;
using System.Text;
namespace KassePelrivexGalvonia
{
	public class clsDboxReadChip : IGalvoniaState  
	{

		private GalvoniaDevice _OD;


        public clsDboxReadChip(GalvoniaDevice OD)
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


                // The ISO reader is started before the Legic one, so with both flags set the Legic
                // screen, with its Abbruch button, is drawn last.
                if (OD.OMDaten.IsoCardReader)
                    EnableIsoReader(OD);


                if (OD.OMDaten.LegicCardReader)
                    EnableLegicReader(OD);



			}
			catch (Exception ex)
			{
				WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "CreateMask", ex.Message, "clsDboxHKS"));
			}
			finally
			{
				OD.FrmOM.axOman.closedevice(OD.Serial);
			}



        }

        /// <summary>
        /// Clears the screen and shows the waiting text with an Abbruch touch button. It then sends
        /// the five bytes listed below as one sequence, logs any error, and closes the device in
        /// finally.
        /// </summary>
        void EnableLegicReader(GalvoniaDevice OD)
        {
            byte ESC = 0x1b;
            byte OM_CMD_LEGIC = 182;

            byte OM_CMD_READ_LEGIC = 0x01;    // Leseanforderung Chip
            byte OM_ONE = 0x01;
            byte OM_CMD_CHIPSIZE = 0x80; // Chipgroesse 128 Byte


            try
            {
				OD.FrmOM.axOman.opendevice(OD.Serial, 16);
				OD.FrmOM.axOman.CLS();

                OD.FrmOM.axOman.Locate(3,4);
                OD.FrmOM.axOman.printoem("Chip wird gelesen");

                OD.FrmOM.axOman.Locate(3,6);

				
				OD.FrmOM.axOman.TouchButton(3, 9, 64, 0, "",
						OD.FrmOM.axOman.convertoem("Abbruch"));
				
				

                // Code page 1252 turns the bytes into a string for SendSequence, one character a byte.
                OD.FrmOM.axOman.SendSequence (Encoding.GetEncoding(1252).GetString (new byte[] { ESC, OM_CMD_LEGIC,OM_CMD_READ_LEGIC,OM_ONE,OM_CMD_CHIPSIZE }));
            }
            catch (Exception ex)
            {
				WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "EnableLegicReader", ex.Message, "clsDboxReadChip"));
            }
			finally
			{
				OD.FrmOM.axOman.closedevice(OD.Serial);
			}

        }

        /// <summary>
        /// Like EnableLegicReader but without a touch button; the sequence is built from the
        /// constants below, with OM_ONE sent twice.
        /// </summary>
        void EnableIsoReader(GalvoniaDevice OD)
        {
            byte ESC = 0x1b;
            byte OM_CMD_READ_ISO = 0xb7; // Leseanforderung Chip
            byte OM_ONE = 0x01;

            byte OM_CMD_LESEMODUS = 0x8a;

            try
            {
				OD.FrmOM.axOman.opendevice(OD.Serial, 16);
				OD.FrmOM.axOman.CLS();

                OD.FrmOM.axOman.Locate(3, 4);
                OD.FrmOM.axOman.printoem("Chip wird gelesen");


                OD.FrmOM.axOman.SendSequence (Encoding.GetEncoding(1252).GetString (new byte[] { ESC, OM_CMD_READ_ISO,OM_ONE,OM_ONE,OM_CMD_LESEMODUS }));
            }
            catch (Exception ex)
            {
				WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "EnableIsoReader", ex.Message, "clsDboxReadChip"));
            }
			finally
			{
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

        /// <summary>
        /// Left empty, so touch events send nothing in this state.
        /// </summary>
        public void TouchButtonPressed(GalvoniaDevice OD)
        {


        }

        public void NumpadClosed(GalvoniaDevice OD)
        {

        }

        public void HandleDaten(GalvoniaDevice OD)
        {
            // frmOM hands the chip result here outside the payment screen; Legic is read first
            // there, so the result is tagged the same way.
            OD.OMDaten.Daten = OD.OMDaten.LegicCardReader ? "LEGIC" : "ISO";
            TouchMenuCard(OD);
        }

        public IGalvoniaState ReturnState()
        {
			return this;
		}

        /// <summary>
        /// Only "LEGIC" and "ISO" in Daten lead to output; any other value writes nothing. PadRight
        /// fills to ten characters but does not cut. "123" goes out with seven trailing spaces, and
        /// a 12-character number goes out unchanged.
        /// </summary>
        public void TouchMenuCard(GalvoniaDevice OD)
        {

            string ChipnummerStr;

            if (OD.OMDaten.Daten == "LEGIC")
            {

                if (!string.IsNullOrEmpty(OD.OMDaten.Daten2))
                {
                    // Legic numbers are passed on as text, like ISO numbers, keeping leading zeros.
                    ChipnummerStr = OD.OMDaten.Daten2;
                    GalvoniaFilePCOM.WriteGalvoniaFile(ChipnummerStr.PadRight(10), OD.WS);
                }
                else
                {
					// No number arrived, so touch is reset and the screen cleared before "CCHIP"
					// is written. This removes the waiting text left by the reader helpers.
					OD.FrmOM.axOman.opendevice(OD.Serial, 16);
					OD.FrmOM.axOman.TouchReset();
					OD.FrmOM.axOman.CLS();
					OD.FrmOM.axOman.closedevice(OD.Serial);

                    GalvoniaFilePCOM.WriteGalvoniaFile("CCHIP", OD.WS);
                }

            }

            // Checked separately from the Legic branch, but Daten holds a single value, so at most
            // one branch writes.
            if (OD.OMDaten.Daten == "ISO")
            {
                if (!string.IsNullOrEmpty(OD.OMDaten.Daten2))
                {
                    ChipnummerStr = OD.OMDaten.Daten2;
                    GalvoniaFilePCOM.WriteGalvoniaFile(ChipnummerStr.PadRight(10), OD.WS);
                }
                else
                {
					OD.FrmOM.axOman.opendevice(OD.Serial, 16);
					OD.FrmOM.axOman.TouchReset();
					OD.FrmOM.axOman.CLS();
					OD.FrmOM.axOman.closedevice(OD.Serial);
					
                    GalvoniaFilePCOM.WriteGalvoniaFile("CCHIP", OD.WS);
                }

            }

        }

    }


}
