/*
 * Checks the payment-related screens. These cover payment buttons built from SHOW-DBOXREDRUCK
 * records, the VAT and form lists, chip reading, amount and number entry, signature capture,
 * invoice correction, split and internal accounts. Each test starts from ProgramRun.Started, sends
 * an instruction with records, feeds touch, list, numpad, telegram or signature events through
 * Device, and reads each answer with Answer. A payment answer holds the code padded to six
 * characters, the type, a form number and a VAT flag. The form number comes from the record unless
 * a FORM item was chosen, and the VAT flag becomes 1 after a MWST choice.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace KassePelrivexGalvonia.Tests
{
    /// <summary>G1-G5, G8-G11: payment screen, amounts, tables, vouchers, signature, corrections, split, internal accounts.</summary>
    public class PaymentTests
    {
        /// <summary>
        /// The first element is the instruction, and the rest are code|type|number|label records.
        /// The CHIP record gets the chip button, and the ZM records go into the ZMZM list behind
        /// the DIV. ZAHLUNGSARTEN button.
        /// </summary>
        private static readonly string[] Zahlungsarten =
        {
            "SHOW-DBOXREDRUCK", "BAR|BA|1|Bar", "ZI|ZI|2|Zimmer", "CHIP|CH|0|Chip", "ZM1|RE|0|Rechnung", "ZM2|KK|3|Kreditkarte"
        };

        [Fact]
        public void PaymentScreenSendsThePaymentOfTheTouchedButton()
        {
            using (var run = ProgramRun.Started())
            {
                run.Till("001", Zahlungsarten);
                var output = run.Output();
                Assert.Contains("1001\tTouchButton\t3\t2\t64\t0\t\t***Bar***", output);
                Assert.Contains("1001\tTouchButton\t3\t0\t68\t0\tZMZM\tDIV. ZAHLUNGSARTEN", output);
                Assert.Contains("1001\tListfileOpen\tZMZM", output);
                run.Device("TouchButtonPressed|1001|3|0|0");
                // Button 3 pays with the second record, and ZI is padded to six characters.
                Assert.Equal("ZI    |ZI|2|0", run.Answer());
            }
        }

        [Fact]
        public void PaymentKeyTenPaysCashWithTheFirstButtonAndTheListPaysItsEntry()
        {
            using (var run = ProgramRun.Started())
            {
                run.Till("001", Zahlungsarten);
                // Key 10 pays with the first main button, here cash.
                run.Device("TouchButtonPressed|1001|10|0|0");
                Assert.Equal("BAR   |BA|1|0", run.Answer());
                // List item 1 of ZMZM answers the ZM2 record.
                run.Device("ListItemSelected|1001|-2|ZMZM|1|x|1");
                Assert.Equal("ZM2   |KK|3|0", run.Answer());
                // A CHIP record first: the first other record is still the main button key 10 pays with.
                run.Till("001", "SHOW-DBOXREDRUCK", "CHIP|CH|0|Chip", "BAR|BA|1|Bar|1", "ZI|ZI|2|Zimmer");
                var output = run.Output();
                Assert.Contains("1001\tTouchButton\t3\t3\t64\t0\t\t***Bar***", output);
                // A fifth field on the BAR record brings the MW-RE button that opens the MWST
                // list.
                Assert.Contains("1001\tTouchButton\t3\t0\t4\t0\tMWST\tMW-RE", output);
                run.Device("TouchButtonPressed|1001|10|0|0");
                Assert.Equal("BAR   |BA|1|0", run.Answer());
            }
        }

        [Fact]
        public void PaymentCarriesTheChosenVatAndFormUntilItIsWritten()
        {
            using (var run = ProgramRun.Started())
            {
                run.Till("001", "SHOW-DBOXREDRUCK", "BAR|BA|1|Bar|1", "ZI|ZI|2|Zimmer");
                Assert.Contains("1001\tTouchButton\t3\t0\t4\t0\tMWST\tMW-RE", run.Output());
                // MWST item 1 sets the VAT flag and FORM item 3 replaces the form number, so ZI
                // answers 3|1 instead of 2|0.
                run.Device("ListItemSelected|1001|-2|MWST|1|x|1", "ListItemSelected|1001|-2|FORM|3|x|1");
                run.Device("TouchButtonPressed|1001|3|0|0");
                Assert.Equal("ZI    |ZI|3|1", run.Answer());
                run.Device("TouchButtonPressed|1001|2|0|0");
                // A second payment from the same screen is answered as well.
                Assert.Equal("BAR   |BA|1|1", run.Answer());
                // A VAT choice alone keeps the record's form; leaving the VAT list keeps VAT and form.
                run.Till("001", "SHOW-DBOXREDRUCK", "BAR|BA|1|Bar|1", "ZI|ZI|2|Zimmer");
                run.Device("ListItemSelected|1001|-2|MWST|1|x|1");
                run.Device("TouchButtonPressed|1001|3|0|0");
                Assert.Equal("ZI    |ZI|2|1", run.Answer());
                run.Till("001", "SHOW-DBOXREDRUCK", "BAR|BA|1|Bar|1", "ZI|ZI|2|Zimmer");
                run.Device("ListItemSelected|1001|-2|FORM|1|x|1", "ListItemSelected|1001|255|MWST|1|x|1");
                run.Device("TouchButtonPressed|1001|3|0|0");
                Assert.Equal("ZI    |ZI|1|0", run.Answer());
            }
        }

        [Fact]
        public void ChipPaymentAppendsTheLegicNumberOrCancels()
        {
            using (var run = ProgramRun.Started("L"))
            {
                run.Till("001", Zahlungsarten);
                run.Device("TouchButtonPressed|1001|4|0|0");
                // Touching the chip button shows a reading message until the reader's telegram
                // arrives.
                Assert.Contains(run.Output(), l => l == "1001\tprintoem\tChip wird gelesen");
                run.Device("ReceivedTelegram2|1001|34|000000860001100400070000");
                // The chip number is appended padded to ten characters: 7 followed by nine spaces.
                Assert.Equal("CHIP  |CH|0|0|7         ", run.Answer());
                // This telegram carries no usable number, and the payment is answered CCHIP
                // instead.
                run.Device("TouchButtonPressed|1001|4|0|0", "ReceivedTelegram2|1001|34|00000000");
                Assert.Equal("CCHIP", run.Answer());
                // A 0x88 answer carries the number as hex text: its leading zeros stay.
                run.Device("TouchButtonPressed|1001|4|0|0", "ReceivedTelegram2|1001|34|00000088001000000012340000000000");
                Assert.Equal("CHIP  |CH|0|0|001234    ", run.Answer());
            }
        }

        [Fact]
        public void ForeignCurrencyAmountIsSentAsSignAndCents()
        {
            using (var run = ProgramRun.Started())
            {
                // The amount is sign|seven-digit cents, so 0001250 is shown as -12,5 in the edit
                // field.
                run.Till("001", "SHOW-DBOXFWBETRAG", "-|0001250");
                Assert.Contains("1001\teditstring\t255\t255\t15\t-12,5", run.Output());
                // Key 17 accepts the amount unchanged.
                run.Device("TouchButtonPressed|1001|17|0|0");
                Assert.Equal("-|0001250", run.Answer());
                run.Till("001", "SHOW-DBOXFWBETRAG", "+|0000500");
                // The typed keys replace the +5,00 start with -19,99, which is sent back as
                // -|0001999.
                foreach (int key in new[] { 45, 49, 57, 44, 57, 57, 17 })
                    run.Device("TouchButtonPressed|1001|" + key + "|0|0");
                Assert.Equal("-|0001999", run.Answer());
            }
        }

        [Fact]
        public void GuestCountIsSentWithSignAndGuestTableInCents()
        {
            using (var run = ProgramRun.Started())
            {
                run.Till("001", "SHOW-DBOXANZAHLGAESTE");
                Assert.Contains("1001\tGetNumber\t16\tAnzahl Gäste eingeben", run.Output());
                run.Device("NumpadClosed|1001|1|4");
                // The guest count goes back as OK, then a plus sign and five digits: 4 becomes
                // +|00004|.
                Assert.Equal("OK\n+|00004|", run.Answer());
                run.Till("001", "SHOW-DBOXANZAHLGAESTE");
                // Numpad status 4 cancels.
                run.Device("NumpadClosed|1001|4|");
                Assert.Equal("C", run.Answer());
                run.Till("001", "SHOW-DBOXSATINR");
                Assert.Contains("1001\tGetNumber\t16\tGäste Tisch eingeben", run.Output());
                run.Device("NumpadClosed|1001|1|19,99");
                // The guest table 19,99 is sent in cents as sixteen digits: 1999 padded with
                // zeros.
                Assert.Equal("OK\n0000000000001999|", run.Answer());
            }
        }

        [Fact]
        public void VoucherAndCustomerNumberAreCollectedUntilOkOrCancel()
        {
            using (var run = ProgramRun.Started())
            {
                run.Till("001", "SHOW-DBOXGUTSCHEINNUMMER");
                // The voucher screen opens macro 112, the typed characters are collected, and key
                // 17 sends them after OK.
                Assert.Contains("1001\trunmacro\t112", run.Output());
                foreach (int key in new[] { 65, 66, 49, 17 })
                    run.Device("TouchButtonPressed|1001|" + key + "|0|0");
                Assert.Equal("OK\nAB1|", run.Answer());
                run.Till("001", "SHOW-DBOXKUNDENNUMMER");
                // Key 18 cancels the customer number after a character was typed.
                run.Device("TouchButtonPressed|1001|50|0|0", "TouchButtonPressed|1001|18|0|0");
                Assert.Equal("C", run.Answer());
            }
        }

        [Fact]
        public void SignatureIsShownAndItsPenPointsAreSavedAsBitmap()
        {
            using (var run = ProgramRun.Started())
            {
                run.Till("001", "SHOW-DBOXSIGN", "101|1234||Meier|EUR|1250");
                var output = run.Output();
                // The currency field and the amount 1250 in cents form EUR12,50.
                Assert.Contains("1001\tprintoem\tBetrag: EUR12,50", output);
                int name = output.IndexOf("1001\tprintoem\tMeier");
                Assert.Equal("1001\tLocate\t2\t2", output[name - 1]);
                // No empty text line is printed for the empty third field.
                Assert.DoesNotContain("1001\tprintoem\t", output);
                run.Device("FAXReceived2|1001|10,10;11,11;12,12|1B2A00");
                // The bitmap name is OM followed by the first two record fields: 101 and 1234 give
                // OM1011234.bmp.
                string file = Path.Combine(run.Kasse, "SIGN", "OM1011234.bmp");
                ProgramRun.Wait(() => File.Exists(file), "signature bitmap");
                System.Threading.Thread.Sleep(200);
                using (var bitmap = new Bitmap(file))
                    Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(11, 11).ToArgb());
            }
        }

        [Fact]
        public void InvoiceAndRedisplayAreAcknowledged()
        {
            using (var run = ProgramRun.Started())
            {
                run.Till("001", "SHOW-DBOXRECHNUNG");
                Assert.Equal("OK", run.Answer());
                run.Till("001", "SHOW-DBOXREDISP");
                Assert.Equal("OK", run.Answer());
            }
        }

        [Fact]
        public void InvoiceCorrectionSendsTheChosenLineOrInvoiceNumber()
        {
            using (var run = ProgramRun.Started())
            {
                // Records are number|amount|name|value, and the list opens as REKO.
                run.Till("001", "REFRESH-DBOXREDISP", "123|1250|Hans|1200", "124|990|Eva|500");
                var output = run.Output();
                Assert.Contains("1001\tListfileOpen\tREKO", output);
                Assert.Contains("1001\tListfileShow\tREKO\t1\t0\t0", output);
                run.Device("ListItemSelected|1001|-2|REKO|2|x|1");
                // REFRESH-DBOXREDISP answers the chosen line as AENDERN with a two-digit position,
                // 2 giving 02.
                Assert.Equal("AENDERN\n02", run.Answer());
                run.Device("ListItemSelected|1001|255|REKO|1|x|1");
                Assert.Equal("C", run.Answer());
                // SHOW-REDISP answers the invoice number of the chosen line in six digits instead:
                // 124 gives 000124.
                run.Till("001", "SHOW-REDISP", "123|1250|Hans|1200", "124|990|Eva|500");
                run.Device("ListItemSelected|1001|-2|REKO|2|x|1");
                Assert.Equal("000124", run.Answer());
                run.Output();
                run.Till("001", "PRINT-OMG");
                Assert.Contains(run.Output(), l => l.Contains("\tSendSequence\tTisch: 5\\x0D"));
                // A record whose amount field is not a number leads to closedevice for the
                // handheld.
                run.Till("001", "REFRESH-DBOXREDISP", "125|x|Eva|500");
                Assert.Contains("1001\tclosedevice\t1001", run.Output());
            }
        }

        /// <summary>
        /// One split position whose last field 0 is its menu group, as the menu-group test relies
        /// on.
        /// </summary>
        private const string Bier = "1|+|0005|00101|Bier|350|1|+|1750|00000|0";

        [Fact]
        public void SplitMovesAQuantityRightAndTableRebookSendsTheTable()
        {
            using (var run = ProgramRun.Started())
            {
                run.Till("001", "SHOW-DBOXSPLITT", Bier);
                Assert.Contains("1001\tprintoem\t* Bier", run.Output());
                // Button 121 moves one unit to the right and 29 confirms; the till gets SPLITTUM
                // with position|moved quantity.
                run.Device("TouchButtonPressed|1001|121|0|0", "TouchButtonPressed|1001|29|0|0");
                Assert.Equal("SPLITTUM\n1|0001", run.Answer());
                run.Till("001", "SHOW-DBOXTISCHUMBUCHEN");
                Assert.Contains("1001\trunmacro\t89", run.Output());
                run.Device("NumpadClosed|1001|1|12");
                // Table 12 is sent as 1200 in sixteen digits, the same format as the guest table.
                Assert.Equal("0000000000001200", run.Answer());
                run.Output();
                // After the rebook has been answered, button 121 only re-arms text input.
                run.Device("TouchButtonPressed|1001|121|0|0");
                Assert.Contains("1001\tgetstring\t255\t255\t0", run.Output());
            }
        }

        [Fact]
        public void SplitQuantityAppliesToOneRightMoveOnly()
        {
            using (var run = ProgramRun.Started())
            {
                run.Till("001", "SHOW-DBOXSPLITT", Bier);
                // Button 111 with TOUCH_8020 opens the numpad, and 2 is entered as the quantity.
                run.Device("TouchButtonPressed|1001|111|TOUCH_8020|0", "NumpadClosed|1001|1|2");
                run.Device("TouchButtonPressed|1001|121|0|0", "TouchButtonPressed|1001|121|0|0");
                run.Device("TouchButtonPressed|1001|29|0|0");
                // The first right move takes 2 and the second falls back to 1, giving 0003.
                Assert.Equal("SPLITTUM\n1|0003", run.Answer());
            }
        }

        [Fact]
        public void SplitRightKeepsThePositionsOwnMenuGroup()
        {
            using (var run = ProgramRun.Started())
            {
                run.Till("001", "SHOW-DBOXSPLITT", "1|+|0003|00101|Bier|350|1|+|1050|00000|0", "2|+|0002|00102|Menue|1000|1|+|2000|00000|5");
                // Button 122 and two right moves leave each position reporting 0002 moved.
                run.Device("TouchButtonPressed|1001|122|0|0", "TouchButtonPressed|1001|121|0|0", "TouchButtonPressed|1001|121|0|0");
                run.Device("TouchButtonPressed|1001|29|0|0");
                Assert.Equal("SPLITTUM\n1|0002\n2|0002", run.Answer());
            }
        }

        [Fact]
        public void InternalAccountsSendTheChosenNumberOrCancel()
        {
            using (var run = ProgramRun.Started())
            {
                run.Till("001", "SHOW-KIDISP", "12|Personal", "13|Chef");
                Assert.Contains("1001\tListfileShow\tINTR\t1\t0\t0", run.Output());
                run.Device("ListItemSelected|1001|-2|INTR|2|x|1");
                // The chosen account number is padded to four characters: 13 followed by two
                // spaces.
                Assert.Equal("13  ", run.Answer());
                run.Device("ListItemSelected|1001|255|INTR|1|x|1");
                Assert.Equal("C", run.Answer());
                // With no accounts sent, the screen is answered C at once.
                run.Till("001", "SHOW-KIDISP");
                Assert.Equal("C", run.Answer());
            }
        }
    }
}
