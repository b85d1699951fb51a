/*
 * Drives a number-entry mask where the waiter types digits or reads a card, and the result goes to
 * the till as text through GalvoniaFilePCOM. CreateMask and the redraw branch of HandleDaten build
 * the same screen from device macros plus an optional CHIP touch button. TouchButtonPressed
 * collects digits in retr and starts a magnetic or Legic read when the CHIP button is touched.
 * Card data then found in OMDaten.Daten2 is turned into a "CHIP  |" reply by HandleDaten. A Daten
 * value of "LEGICDATASEG" instead sends a longer Legic data-segment command.
 */
using System;
using System.Text;

namespace KassePelrivexGalvonia
{
    public class clsRetrZi : IGalvoniaState
    {
        /// <summary>
        /// Digits typed so far. Key 17 sends and clears them, keys 24 and 25 clear them, and they
        /// are also cleared after a card reply.
        /// </summary>
        private string retr = string.Empty;
        private GalvoniaDevice _OD = null;

        //***************************************************************************************
        //
        //***************************************************************************************
        #region Konstruktoren
        public clsRetrZi(GalvoniaDevice OD)
        {
            _OD = OD;
        }
        #endregion Konstruktoren
        //***************************************************************************************
        //
        //***************************************************************************************
        #region IGalvoniaState Members

        public void PowerOn(GalvoniaDevice OD)
        {
            clsHelpFunc.InitOM(OD);
        }
        public void PowerOff(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("POWER OFF", OD.GetState());
        }
        //***************************************************************************************
        //
        //***************************************************************************************
        public void CreateMask(GalvoniaDevice OD)
        {
            int yPos = 0;
            try
            {
                _OD.FrmOM.axOman.opendevice(OD.Serial, (int)TOpenDevice.otlMessageBox);
                _OD.FrmOM.axOman.flushkeyboard();
                _OD.FrmOM.axOman.runmacro((int)TCreatemask.RetrZi);
                _OD.FrmOM.axOman.runmacro(55);
                // The CHIP button is placed 20 below this base, at y 124.
                yPos = 104;

                // Button CHIP
                if ((_OD.OMDaten.IsoCardReader || _OD.OMDaten.LegicCardReader) && _OD.OMDaten.ShowButtonChipRetr == true)
                {
                    _OD.FrmOM.axOman.graphiclocate(0, yPos + 20);
                    _OD.FrmOM.axOman.TouchButton(3, 25, 64, 0, "", "CHIP");
                }
                _OD.FrmOM.axOman.runmacro(82);
            }
            catch { }
            finally
            {
                // getstring and closedevice sit in finally, so they run even when drawing throws.
                // Any exception from the try block is discarded.
                _OD.FrmOM.axOman.getstring(255, 255, 8);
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
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", OD.WS);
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
            // The key code is converted to the character with that code. It is appended only when
            // the code lies between kc0 and kc9.
            char c = Convert.ToChar(OD.OMDaten.KeyCode);

            if (OD.OMDaten.KeyCode >= (int)TKeyCode.kc0 && OD.OMDaten.KeyCode <= (int)TKeyCode.kc9)
            {
                retr = retr + c.ToString();
            }
            // Key 17 sends the buffer. A "+" is put in front unless one is already there, and the
            // text is padded to six characters, e.g. digits 1 and 2 give "+12   ". Longer input is
            // sent without shortening.
            if (OD.OMDaten.KeyCode == 17)
            {
                if (!retr.Contains("+"))
                    retr = "+" + retr;
                GalvoniaFilePCOM.WriteGalvoniaFile(retr.PadRight(6), OD.WS);
                retr = string.Empty;
            }
            // Key 24 cancels: the till gets "C" and the typed digits are dropped.
            if (OD.OMDaten.KeyCode == 24)
            {
                GalvoniaFilePCOM.WriteGalvoniaFile("C", OD.WS);
                retr = string.Empty;
            }
            // Key 25, the CHIP button, drops typed digits and starts exactly one reader. With a
            // Legic reader, clsVariablen.readLegicDataSegment picks EnableLegicReaderFunc2 over
            // EnableLegicReader; without one, the magnetic reader is used.
            if (OD.OMDaten.KeyCode == 25)
            {
                retr = string.Empty;
                if (OD.OMDaten.LegicCardReader)
                {
                    if (clsVariablen.readLegicDataSegment)
                        EnableLegicReaderFunc2(OD);
                    else
                        EnableLegicReader(OD);
                }
                else
                    EnableMagReader(OD);
            }
        }
        //***************************************************************************************
        //
        //***************************************************************************************
        public void NumpadClosed(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("NumpadClosed:" + OD.WS + " RetrZi");
            throw new Exception("The method or operation is not implemented.");
        }
        //***************************************************************************************
        //
        //***************************************************************************************
        public void HandleDaten(GalvoniaDevice OD)
        {
            OD.OMDaten.BonierMenge = string.Empty;
            // The "LEGICDATASEG" marker asks for the data-segment read. Daten is cleared
            // afterwards so the marker is handled only once, while Daten2 is left for that command
            // to append.
            if (OD.OMDaten.Daten == "LEGICDATASEG")
            {
                EnableLegicReaderReadDataSegment(OD);
                OD.OMDaten.Daten = string.Empty;
            }
            else
            {
                // Empty Daten2 means no card data is present, so the entry screen is drawn again
                // with the same macros and optional CHIP button as CreateMask, without flushing
                // the keyboard.
                if (OD.OMDaten.Daten2 == string.Empty)
                {
                    try
                    {
                        _OD.FrmOM.axOman.opendevice(OD.Serial, (int)TOpenDevice.otlMessageBox);

                        _OD.FrmOM.axOman.runmacro(55);

                        int yPos = 104;

                        // Button CHIP
                        if ((_OD.OMDaten.IsoCardReader || _OD.OMDaten.LegicCardReader) && _OD.OMDaten.ShowButtonChipRetr == true)
                        {
                            _OD.FrmOM.axOman.graphiclocate(0, yPos + 20);
                            _OD.FrmOM.axOman.TouchButton(3, 25, 64, 0, "", "CHIP");
                        }
                        _OD.FrmOM.axOman.runmacro(82);
                        _OD.FrmOM.axOman.getstring(255, 255, 20);
                    }
                    catch { }
                    finally
                    {
                        OD.FrmOM.axOman.closedevice(OD.Serial);
                    }
                }
                else
                {
                    // An ISO reader forwards Daten2 unchanged after "CHIP  |"; with both readers
                    // the data is Legic's (frmOM reads Legic first). Each branch clears retr and
                    // Daten2, so a later call without new data redraws the screen.
                    if (OD.OMDaten.IsoCardReader && !OD.OMDaten.LegicCardReader)
                    {
                        retr = "CHIP  |" + OD.OMDaten.Daten2;
                        GalvoniaFilePCOM.WriteGalvoniaFile(retr, OD.WS);
                        retr = string.Empty;
                        OD.OMDaten.Daten2 = string.Empty;
                    }
                    if (OD.OMDaten.LegicCardReader)
                    {
                        // The Legic number goes on as text, keeping leading zeros, as in the chip
                        // read screen.
                        retr = "CHIP  |" + OD.OMDaten.Daten2;
                        GalvoniaFilePCOM.WriteGalvoniaFile(retr, OD.WS);
                        retr = string.Empty;
                        OD.OMDaten.Daten2 = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the display, shows a reading prompt and sends one five-byte escape sequence.
        /// readertype fills both the third and fourth bytes. No reply is read here, errors are
        /// ignored and the device is always closed.
        /// </summary>
        private void EnableMagReader(GalvoniaDevice OD)
        {
            byte ESC = 27;
            byte command = 183;
            byte readertype = 1;  //{1= ISO Msr, 2= Legic, 3= Mifare}
            byte numberTracks = 138;  // {138 Track 2, 139 Track 3}
            try
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, (int)TOpenDevice.otlMessageBox);
                OD.FrmOM.axOman.CLS();
                OD.FrmOM.axOman.Locate(3, 4);
                OD.FrmOM.axOman.printoem("Chip wird gelesen");
                // Code page 1252 keeps bytes above 127 such as 183; 7-bit ASCII would give '?'.
                OD.FrmOM.axOman.SendSequence(Encoding.GetEncoding(1252).GetString(new byte[5] { ESC, command, readertype, readertype, numberTracks }));
            }
            catch { }
            finally
            {
                OD.FrmOM.axOman.closedevice(OD.Serial);
            }
        }
        /// <summary>
        /// Same flow as EnableMagReader, but with the Legic command byte and card type 1.
        /// </summary>
        private void EnableLegicReader(GalvoniaDevice OD)
        {
            byte ESC = 27;
            byte command = 182;
            byte cardType = 1;
            byte z09 = 1;
            byte z10 = 128; // hex 80 = 1 DIV 0x80= 1 primary Segment 2; DIV 0x02 last-insert

            try
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, (int)TOpenDevice.otlMessageBox);
                OD.FrmOM.axOman.CLS();
                OD.FrmOM.axOman.Locate(3, 4);
                OD.FrmOM.axOman.printoem("Legic wird gelesen");
                OD.FrmOM.axOman.SendSequence(Encoding.GetEncoding(1252).GetString(new byte[5] { ESC, command, cardType, z09, z10 }));
            }
            catch { }
            finally
            {
                OD.FrmOM.axOman.closedevice(OD.Serial);
            }
        }
        private void EnableLegicReaderFunc2(GalvoniaDevice OD)
        {
            byte ESC = 27;
            byte command = 182;
            // Card type 2 and the prompt text are the only differences from EnableLegicReader.
            byte cardType = 2;
            byte z09 = 1;
            byte z10 = 128; // hex 80 = 1 DIV 0x80= 1 primary Segment 2; DIV 0x02 last-insert
            try
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, (int)TOpenDevice.otlMessageBox);
                OD.FrmOM.axOman.CLS();
                OD.FrmOM.axOman.Locate(3, 4);
                OD.FrmOM.axOman.printoem("Legic Seriennummer wird gelesen");
                OD.FrmOM.axOman.SendSequence(Encoding.GetEncoding(1252).GetString(new byte[5] { ESC, command, cardType, z09, z10 }));
            }
            catch { }
            finally
            {
                OD.FrmOM.axOman.closedevice(OD.Serial);
            }
        }

        /// <summary>
        /// Builds one Legic command from a 12-byte header, the text in OMDaten.Daten2 appended
        /// unchanged, and a 5-byte trailer, then sends it as a single sequence. Unlike the other
        /// reader methods, a failure here is written to the log.
        /// </summary>
        private void EnableLegicReaderReadDataSegment(GalvoniaDevice OD)
        {
            byte ESC = 27;
            byte command = 182;
            byte z04 = 3;
            byte highbyte = 15;
            highbyte = 18;
            byte lowbyte = 30;
            byte chrfftotalTime = 0; // total wait time (ff ff = endless) before the Segment is returned
            byte z08 = 0;
            byte z09 = 0;
            byte z10 = 0;
            byte z11 = 0;
            byte action = 2;
            byte SegmentAddress = 10;

            byte z15 = 0;
            byte WaitOption = 0;
            byte GetUid = 1;
            byte CardType = 64;
            byte z19 = 0;
            byte z20 = 0;
            byte z21 = 0;
            try
            {
                OD.FrmOM.axOman.opendevice(OD.Serial, (int)TOpenDevice.otlMessageBox);
                OD.FrmOM.axOman.CLS();
                OD.FrmOM.axOman.Locate(3, 4);
                OD.FrmOM.axOman.printoem("Legic Data wird ausgelesen");

                //Read DataSegment

                string sendsequence;
                // Header order is ESC, command, z04, highbyte, lowbyte, the wait-time byte, four
                // zero bytes, action and SegmentAddress. The Daten2 text must follow directly
                // after it.
                sendsequence = Encoding.GetEncoding(1252).GetString(new byte[12] { ESC, command, z04, highbyte, lowbyte, chrfftotalTime, z08, z09, z10, z11, action, SegmentAddress });
                sendsequence += OD.OMDaten.Daten2; //add data
                string sendsequence2 = sendsequence + Encoding.GetEncoding(1252).GetString(new byte[5] { GetUid, CardType, z19, z20, z21 });
                OD.FrmOM.axOman.SendSequence(sendsequence2);
            }
            catch (Exception ex)
            {
                WriteLog.WriteLogFile(ex.Message);
            }
            finally
            {
                OD.FrmOM.axOman.closedevice(OD.Serial);
            }
        }


        #endregion
        #region IGalvoniaState Members


        public IGalvoniaState ReturnState()
        {
            return this;
        }
        #endregion
        #region IGalvoniaState Members

        public void TouchMenuCard(GalvoniaDevice OD)
        {
            WriteLog.WriteLogFile("TouchMenuCard:" + OD.WS + " clsRetrZi");
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
