/*
 * Tests for the table plan, the open tables list, the table number set by the till, and the bill
 * on the belt printer. A table number goes to the till multiplied by one hundred and zero-padded
 * to sixteen digits: table 12 becomes 1200, sent as 0000000000001200. Each test powers on handheld
 * 1001, plays till instructions and device events, and checks the reply and the recorded driver
 * calls.
 */
using System;
using System.Linq;
using Xunit;

namespace KassePelrivexGalvonia.Tests
{
    /// <summary>D1 table plan, D2 open tables, D3 table number and leaving the table, G6 bill on the belt printer.</summary>
    public class TableTests
    {
        [Fact]
        public void TablePlanSendsTheTypedTableTimesHundred()
        {
            using (var run = new ProgramRun())
            {
                run.PowerOn();
                run.Output();
                run.Till("001", "SHOW-DBOXTISCHPLAN");
                // The plan opens a number prompt and answers the till only once the numpad closes.
                Assert.Contains("1001\tGetNumber\t16\tTischnummer eingeben", run.Output());
                Assert.Null(run.Reply("001", 800));
                // Numpad result 1 with text 12: 12 times 100 is 1200, padded to sixteen digits.
                run.Device("NumpadClosed|1001|1|12");
                Assert.Equal("0000000000001200", run.Reply());
            }
        }

        [Fact]
        public void TablePlanAnswersTkeForNothingAndShowsTheMaskAgainForATypingSlip()
        {
            using (var run = new ProgramRun())
            {
                run.PowerOn();
                run.Till("001", "SHOW-DBOXTISCHPLAN");
                run.Output();
                // 1a is no number, so the prompt is shown again and nothing is sent.
                run.Device("NumpadClosed|1001|1|1a");
                Assert.Contains("1001\tGetNumber\t16\tTischnummer eingeben", run.Output());
                Assert.Null(run.Reply("001", 800));
                // This keyboard event also brings the prompt back without a reply.
                run.Device("KeybStringInstr|1001|17|71|0");
                Assert.Contains("1001\tGetNumber\t16\tTischnummer eingeben", run.Output());
                Assert.Null(run.Reply("001", 800));
                // Numpad result 4 with no text answers T-KE.
                run.Device("NumpadClosed|1001|4|");
                Assert.Equal("T-KE", run.Reply());
            }
        }

        [Fact]
        public void TablePlanIsRefusedWithTarUntilTheArticlesAreLoaded()
        {
            using (var run = new ProgramRun())
            {
                run.PowerOn();
                // Per PowerOn's note, a 1 in this field means article lists are present, so 0
                // marks them missing and the plan is refused.
                run.Device("MAXPowerOn|1001|1|0|");
                run.Output();
                run.Till("001", "SHOW-DBOXTISCHPLAN");
                Assert.Equal("T-AR", run.Reply());
                Assert.DoesNotContain(run.Output(), l => l.Contains("GetNumber"));
                // One article line loads the articles, after which the plan opens its prompt.
                run.Till("001", "REFRESH-ARV", "00101|Cola|KA01|");
                run.Till("001", "SHOW-DBOXTISCHPLAN");
                Assert.Contains("1001\tGetNumber\t16\tTischnummer eingeben", run.Output());
                Assert.Null(run.Reply("001", 800));
            }
        }

        [Fact]
        public void OpenTablesListSendsTheChosenTable()
        {
            using (var run = new ProgramRun())
            {
                run.PowerOn();
                run.Output();
                // Each line is table|amount in cents|third field|fourth field; 1450 is shown as
                // 14,50.
                run.Till("001", "SHOW-ORDISP", "12|1200|7|200", "14|1450|9|300");
                var output = run.Output();
                Assert.Contains("1001\tListfileOpen\tBLTI", output);
                Assert.Contains(output, l => l.StartsWith("1001\tprintoem\t14") && l.Contains("14,50"));
                Assert.Contains("1001\tListfileShow\tBLTI\t1\t0\t0", output);
                // Choosing item 2 sends its third field, 9, padded to sixteen digits.
                run.Device("ListItemSelected|1001|-2|BLTI|2|x|1");
                Assert.Equal("0000000000000009", run.Reply());
                // An open tables list with no lines answers C.
                run.Till("001", "SHOW-ORDISP");
                Assert.Equal("C", run.Reply());
            }
        }

        [Fact]
        public void TableNumberFromTheTillAndLeavingTheTableAfterPowerOn()
        {
            using (var run = new ProgramRun())
            {
                run.PowerOn();
                run.PowerOn();
                run.Till("001", "SHOW-DBOXBONIEREN");
                // Booking with no table set answers T-TI.
                Assert.Equal("T-TI", run.Reply());
                // 1250 sets table 12,5 with no reply; the bill shows hundredths with the trailing
                // zero dropped.
                run.Till("001", "REFRESH-TINR", "1250");
                Assert.Null(run.Reply("001", 800));
                run.Till("001", "PRINT-OMG");
                Assert.Contains(run.Output(), l => l.Contains("SendSequence") && l.Contains("Tisch: 12,5"));
                // Skipping to table 1300 answers OK, and the next bill shows table 13.
                run.Till("001", "TISCHUEBERSPRINGEN", "1300");
                Assert.Equal("OK", run.Reply());
                run.Till("001", "PRINT-OMG");
                Assert.Contains(run.Output(), l => l.Contains("SendSequence") && l.Contains("Tisch: 13"));
            }
        }

        [Fact]
        public void BeltPrinterBillCarriesHeaderTableOperatorPositionsTotalAndSignature()
        {
            // Both HEADER lines head the bill in order.
            using (var run = new ProgramRun("HEADER=Gasthof Linde\r\nHEADER=Dorfstrasse 1\r\n"))
            {
                run.PowerOn();
                // Operator 7 is Meier, printed on the bill in capitals.
                run.Till("001", "REFRESH-KENAME", "7|Meier");
                run.Till("001", "SHOW-DBOXTISCHPLAN");
                run.Device("NumpadClosed|1001|1|12");
                Assert.Equal("0000000000001200", run.Reply());
                // One position: quantity 2 of Cola at 350 cents prints as 2* Cola 3,50, and the
                // total 700 prints as 7,00.
                run.Till("001", "REFRESH-TISCH", "1|+|2|00101|Cola|350||+|700|0|700");
                // The signature sent here is printed at the end of the bill, after Total.
                run.Device("FAXReceived2|1001|10,10;11,10|1B2A");
                run.Output();
                run.Till("001", "PRINT-OMG");
                string bon = run.Output().Single(l => l.Contains("\tSendSequence\t"));
                Assert.Equal("1001\tSendSequence\tGasthof Linde\\x0D\\x0ADorfstrasse 1\\x0D\\x0ATisch: 12\\x0D\\x0ABedienung: MEIER\\x0D\\x0A"
                    + "  2* Cola 3,50\\x0D\\x0ATotal: 7,00\\x0D\\x0A\\x1B*", bon);
                // Printing the bill sends no reply to the till.
                Assert.Null(run.Reply("001", 800));
                run.Till("001", "PRINT-OMG");
                // A second print repeats the same bill, signature included.
                Assert.Equal(bon, run.Output().Single(l => l.Contains("\tSendSequence\t")));
                run.Till("001", "SHOW-DBOXREDRUCK", "BAR|BA|1|Bar");
                run.Device("TouchButtonPressed|1001|2|0|0");
                // Pressing touch 2 on the reprint dialog answers BAR padded to six, then BA, 1 and
                // 0.
                Assert.Equal("BAR   |BA|1|0", run.Reply());
                run.Output();
                run.Till("001", "PRINT-OMG");
                // After the reprint answer the bill ends at Total with no signature.
                Assert.EndsWith("Total: 7,00\\x0D\\x0A", run.Output().Single(l => l.Contains("\tSendSequence\t")));
            }
        }
    }
}
