/*
 * Drives the booking screens through ProgramRun, mostly for handheld 1001, whose till lines go on
 * channel 001. Till sends till lines and Device sends handheld events as pipe-separated text.
 * Answer and Reply read what the program sends back to the till. Output, wrapped by Shown, returns
 * the handheld commands written since its last call, as serial, command and arguments separated by
 * tabs. Most tests start from Table, which loads menu keys, articles and a two-row table, then
 * check the till request or handheld command each event produces.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace KassePelrivexGalvonia.Tests
{
    /// <summary>The booking window, article lists, menu keys, entries of the booking screens.</summary>
    public class BookingTests
    {
        // tipos|sign|quantity|article|text|price|printed|total sign|total|main position|amount|sort
        const string Printed = "00001|+|0002|00012|Schnitzel|1250|J|+|3750|00000|2500|00";
        const string Open = "00002|+|0001|00015|Bier|1250||+|3750|00000|1250|00";

        /// <summary>
        /// The first line heads the article list. Each article line holds number, text, card and a
        /// flag, and the last line lists cards. 00031 and 00032 on KA02 are booked with a main
        /// position in the side dish tests, and 00090 is the course the course test books.
        /// </summary>
        static readonly string[] Articles = {
            "REFRESH-ARV", "00012|Schnitzel|KA01|", "00015|Bier|KA01|", "00031|Pommes|KA02|B", "00032|Reis|KA02|B",
            "00090|Vorspeise||G", "00091|Hauptgang||G", "WG|KA01|Speisen||KA02" };

        /// <summary>
        /// Menu keys for handheld 001, given as scan code, kind and value. 10 books article 00012,
        /// 11 to 15 enter digits, star and OK, and 16 opens card KA01. 17, 18 and 19 carry GANG,
        /// minus and plus.
        /// </summary>
        const string Keys = "[GALVONIA-TASTEN]\n10 A 00012\n11 Z 1\n12 Z 2\n13 Z 3\n14 Z *\n15 Z OK\n16 K KA01\n17 Z GANG\n18 Z -\n19 Z +\n";

        /// <summary>Handheld 1001 on, menu keys present, articles loaded, a table of two rows shown.</summary>
        private static ProgramRun Table(params string[] rows)
        {
            var run = new ProgramRun();
            // The key file is written before PowerOn, which reads it. A later rewrite only takes
            // effect after a second PowerOn or a MAXPowerOn.
            File.WriteAllText(Path.Combine(run.Kasse, "OM", "galvonia-tasten001.ini"), Keys, ProgramRun.Ansi);
            run.PowerOn();
            run.Till("001", Articles);
            var lines = new string[rows.Length + 1];
            lines[0] = "REFRESH-TISCH";
            rows.CopyTo(lines, 1);
            run.Till("001", lines);
            // Drains the setup output so each test's Shown sees only its own commands.
            Shown(run);
            return run;
        }

        private static ProgramRun Table() => Table(Printed, Open);

        private static string Shown(ProgramRun run)
        {
            // Waits before reading so the handheld commands caused by the previous step have been
            // written.
            Thread.Sleep(400);
            return string.Join("\n", run.Output());
        }

        /// <summary>
        /// Presses a menu key on handheld 1001; only the scan code varies here.
        /// </summary>
        private static void Key(ProgramRun run, int scan) => run.Device("KeybStringInstr|1001|31|" + scan + "|0");

        [Fact]
        public void BookingWindowShowsTheTableAndItsCommands()
        {
            using (var run = new ProgramRun())
            {
                // Powering each handheld on twice must not disturb the bookings that follow.
                run.PowerOn();
                run.PowerOn();
                run.PowerOn(1002);
                run.PowerOn(1002);
                run.Till("001", "SHOW-DBOXBONIEREN", "");
                Assert.Equal("T-TI", run.Answer());
                run.Till("001", "REFRESH-TISCH", Printed, Open);
                string shown = Shown(run);
                // Shows quantity 2 of Schnitzel and the table total 3750 as 37,50.
                Assert.Contains("1001\tprintoem\t  2* Schnitzel", shown);
                Assert.Contains("1001\tprintoem\t   37,50", shown);
                run.Till("001", "REFRESH-TISCH-PGUP", Open);
                // Page up shows only the rows sent with it, here the open Bier row.
                Assert.Contains("1001\tprintoem\t  1* Bier", Shown(run));
                run.Till("001", "VORSCHALTTASTE");
                // The pre-key of 001 leaves the booking request of 002 alone.
                run.Till("002", "SHOW-DBOXBONIEREN", "");
                Assert.Equal("T-TI", run.Reply("002"));
                run.Till("001", "SHOW-DBOXBONIEREN", "");
                // After the pre-key, the next booking request for 001 opens no text entry.
                Assert.DoesNotContain("getstring", Shown(run));
                run.Till("001", "KOMMENTAR");
                Assert.Equal("OK", run.Answer());
                Assert.Contains("1001\tgetstring", Shown(run));
                run.Till("001", "SHOW-DBOXDIV", "Tisch 5|belegt");
                Assert.Contains("1001\tprintoem\tbelegt", Shown(run));
                run.Till("001", "DEL-DBOXDIV");
                // Deleting the info box needs no reply from the program.
                Assert.Null(run.Reply("001", 800));
            }
        }

        [Fact]
        public void ArticlesPickedFromAListGoToTheTillOneAtATime()
        {
            using (var run = Table())
            {
                // Two picks of quantity 2 and 1 are followed by a finish code. The till gets only
                // the first pick, and nothing more until it refreshes the table and asks again.
                run.Device("ListItemSelected|1001|-1|KA01|1|x|2", "ListItemSelected|1001|-1|KA01|2|x|1", "ListItemSelected|1001|1|KA01|0|x|1");
                Assert.Equal("BONIERUNG\n00001|+|0002|00012|00000|KA01", run.Answer());
                Assert.Null(run.Reply("001", 800));
                run.Till("001", "REFRESH-TISCH", Printed, Open, "00003|+|0002|00012|Schnitzel|1250||+|6250|00000|2500|00");
                run.Till("001", "SHOW-DBOXBONIEREN", "");
                // The second pick carries 00003 where the first carried 00000; 00003 is the
                // Schnitzel row the refresh added.
                Assert.Equal("BONIERUNG\n00001|+|0001|00015|00003|KA01", run.Answer());
            }
        }

        [Fact]
        public void CancelledListTakesBackOnlyItsOwnPicks()
        {
            using (var run = Table())
            {
                run.Device("ListItemSelected|1001|-1|KA01|1|x|1", "ListItemSelected|1001|255|KA01|0|x|1");
                // Code 255 cancels the list, so the pick made before it is never sent, not even on
                // the next booking request.
                Assert.Null(run.Reply("001", 800));
                run.Till("001", "SHOW-DBOXBONIEREN", "");
                Assert.Null(run.Reply("001", 800));
                // A pick of 1001, then 1002 picks and finishes: the cancel of 1001 still takes its pick back.
                run.PowerOn(1002);
                run.Till("002", Articles);
                run.Till("002", "REFRESH-TISCH", Printed, Open);
                run.Device("ListItemSelected|1001|-1|KA01|1|x|1", "ListItemSelected|1002|-1|KA01|2|x|1", "ListItemSelected|1002|1|KA01|0|x|1");
                // The reply for 002 is compared without carriage returns.
                Assert.Equal("BONIERUNG\n00001|+|0001|00015|00000|KA01", run.Reply("002")?.Replace("\r", string.Empty));
                run.Device("ListItemSelected|1001|255|KA01|0|x|1");
                run.Till("001", "SHOW-DBOXBONIEREN", "");
                Assert.Null(run.Reply("001", 800));
            }
        }

        [Fact]
        public void MenuKeysBookAnArticleEnterNumbersAndOpenACard()
        {
            using (var run = Table())
            {
                Key(run, 10);
                // Key 10 books one of article 00012 at once, with a blank card and a last field of
                // 0.
                Assert.Equal("BONIERUNG\n00001|+|0001|00012|00000|    |0", run.Answer());
                Key(run, 13); Key(run, 14); Key(run, 11); Key(run, 12);
                // Keys 13, 14, 11 and 12 type 3*12, quantity 3 of article 12. OK then turns it
                // into a booking of 0003 of 00012.
                Assert.Contains("1001\tprintoem\t3*12", Shown(run));
                Key(run, 15);
                Assert.Equal("BONIERUNG\n00001|+|0003|00012|00000|    |0", run.Answer());
                Key(run, 16);
                Assert.Contains("1001\tListfileShow\tKA01", Shown(run));
                // A short line does not end reading, a card name may hold "REM", a later line of a key wins.
                File.WriteAllText(Path.Combine(run.Kasse, "OM", "galvonia-tasten001.ini"), Keys + "18 K\n19 K CREM\n16 K KA02\n", ProgramRun.Ansi);
                run.PowerOn();
                // Discards the output of the second power on before the keys are pressed.
                Shown(run);
                Key(run, 19);
                Assert.Contains("1001\tListfileShow\tCREM", Shown(run));
                Key(run, 16);
                Assert.Contains("1001\tListfileShow\tKA02", Shown(run));
            }
        }

        [Fact]
        public void MacroChecksumZeroLinksTheCardAndFunctionKeysOnly()
        {
            using (var run = Table())
            {
                run.Device("MAXPowerOn|1001|0|1|");
                string shown = Shown(run);
                // Of the menu keys, only card key 16 is linked; digit and article keys give no
                // Keylink.
                Assert.Contains("1001\tKeylink\t16\t7\t104\tKA01", shown);
                Assert.Single(shown.Split('\n'), l => l.Contains("\tKeylink\t"));
                // A short line is passed over, a card name may hold "REM", and a key number that is
                // no number still leaves the device closed.
                File.WriteAllText(Path.Combine(run.Kasse, "OM", "galvonia-tasten001.ini"), Keys + "18 K\n19 K CREM\nF1 K KA02\n", ProgramRun.Ansi);
                run.Device("MAXPowerOn|1001|0|1|");
                var output = Shown(run).Split('\n').ToList();
                // The line right after the last Keylink must close the device, because F1 is not a
                // key number.
                int last = output.FindLastIndex(l => l.Contains("\tKeylink\t"));
                Assert.Equal(new[] { "1001\tKeylink\t16\t7\t104\tKA01", "1001\tKeylink\t19\t7\t104\tCREM" }, output.FindAll(l => l.Contains("\tKeylink\t")));
                Assert.Equal("1001\tclosedevice\t1001", output[last + 1]);
            }
        }

        [Fact]
        public void TouchedRowsChangeQuantityOrAreCancelledButPrintedRowsAreKept()
        {
            using (var run = Table())
            {
                run.Device("TouchButtonPressed|1001|102|0|0");
                // Touching the open row without a function adds one, so quantity 1 becomes 0002.
                Assert.Equal("UPDATETI\n+|0002|00015|00002|00001", run.Answer());
                run.Device("TouchButtonPressed|1001|102|TG_STORNO|0");
                Assert.Equal("STORNO\n00002|00001", run.Answer());
                run.Device("TouchButtonPressed|1001|101|TG_STORNO|0");
                // Cancelling the printed row sends nothing.
                Assert.Null(run.Reply("001", 800));
                run.Device("TouchButtonPressed|1001|112|TG_MENGE|0");
                // The quantity function opens the numpad macro, and entering 4 sets the row to
                // 0004.
                Assert.Contains("1001\trunmacro\t86", Shown(run));
                run.Device("NumpadClosed|1001|1|4");
                Assert.Equal("UPDATETI\n+|0004|00015|00002|00001", run.Answer());
                run.Device("TouchButtonPressed|1001|112|TG_STORNO|0");
                Assert.Equal("STORNO\n00002|00001", run.Answer());
                Shown(run);
                Key(run, 18);
                // Here keys 18 and 19 send nothing to the till and leave the device waiting for
                // text input.
                Assert.Contains("1001\tgetstring", Shown(run));
                Key(run, 19);
                Assert.Contains("1001\tgetstring", Shown(run));
                run.Till("001", "REFRESH-TISCH", Printed, "00002|+|0002|00015|Bier|1250|B|+|3750|00000|2500|00");
                run.Device("TouchButtonPressed|1001|112|0|0");
                Key(run, 18);
                // Once the refresh marks the row with B, selecting it and pressing 18 sends
                // quantity 0001 with a minus sign.
                Assert.Equal("UPDATETI\n-|0001|00015|00002|00001", run.Answer());
            }
        }

        [Fact]
        public void ReceiptSortingCountsUpToItsLimitAndDown()
        {
            using (var run = Table(Printed, "00002|-|0001|00015|Bier|1250||+|3750|00000|1250|03"))
            {
                // INIT passes 3, which the next steps show to be the sort limit. The open row at
                // 03 stays at 03 on the quantity function and goes down to 02 on cancel.
                run.Till("001", "INIT", "00000001|3|");
                Assert.Equal("OK", run.Answer());
                run.Device("TouchButtonPressed|1001|122|TG_MENGE|0");
                Assert.Equal("UPDATETI\n-|0001|00015|00002|00001|03", run.Answer());
                run.Device("TouchButtonPressed|1001|122|TG_STORNO|0");
                Assert.Equal("UPDATETI\n-|0001|00015|00002|00001|02", run.Answer());
                run.Device("TouchButtonPressed|1001|121|TG_MENGE|0");
                // Sorting the printed row sends nothing.
                Assert.Null(run.Reply("001", 800));
                run.Device("TouchButtonPressed|1001|101|TG_STORNO|0");
                Assert.Null(run.Reply("001", 800));
            }
        }

        [Fact]
        public void WindowKeysSplitBillPageAndCalculator()
        {
            using (var run = Table())
            {
                run.Till("001", "REFRESH-TISCH-PGDN");
                run.Device("TouchButtonPressed|1001|26|0|0");
                // After page down, button 26 pages up from row 00001, and button 27 then sends
                // nothing.
                Assert.Equal("PGUP\n00001", run.Answer());
                run.Device("TouchButtonPressed|1001|27|0|0");
                Assert.Null(run.Reply("001", 800));
                run.Device("TouchButtonPressed|1001|72|0|0");
                Assert.Contains("1001\tCalculator", Shown(run));
                run.Device("TouchButtonPressed|1001|29|0|0");
                Assert.Equal("SPLITT", run.Answer());
                run.Device("TouchButtonPressed|1001|30|0|0");
                Assert.Equal("BON", run.Answer());
            }
        }

        [Fact]
        public void SplitAndBonOnAnEmptyTableOnlyWaitForInput()
        {
            using (var run = Table(new string[0]))
            {
                run.Device("TouchButtonPressed|1001|29|0|0", "TouchButtonPressed|1001|30|0|0");
                // With no rows, split and bon send nothing to the till, and the device gets
                // TouchEnable.
                Assert.Null(run.Reply("001", 800));
                Assert.Contains("1001\tTouchEnable", Shown(run));
            }
        }

        [Fact]
        public void PriceEntryGoesToTheTillInCents()
        {
            using (var run = Table())
            {
                run.Till("001", "SHOW-DBOXPREIS");
                Assert.Contains("1001\trunmacro\t87", Shown(run));
                run.Device("NumpadClosed|1001|1|12,5");
                // 12,5 is sent in cents as 1250, padded to seven digits. Numpad code 4 is answered
                // with C.
                Assert.Equal("OK\n0001250|", run.Answer());
                run.Till("001", "SHOW-DBOXPREIS");
                run.Device("NumpadClosed|1001|4|");
                Assert.Equal("C", run.Answer());
            }
        }

        [Fact]
        public void CancelQuantityIsLimitedToTheBookedQuantity()
        {
            using (var run = Table())
            {
                run.Till("001", "SHOW-DBOXMENGESTORNO", "3");
                Assert.Contains("1001\trunmacro\t86", Shown(run));
                run.Device("NumpadClosed|1001|1|2");
                Assert.Equal("OK\n0002|", run.Answer());
                run.Till("001", "SHOW-DBOXMENGESTORNO", "3");
                run.Device("NumpadClosed|1001|1|5");
                // 5 is more than the 3 booked, so the till gets 0000 instead; the earlier 2 goes
                // through as 0002.
                Assert.Equal("OK\n0000|", run.Answer());
            }
        }

        [Fact]
        public void ArticleTextIsTypedAndSent()
        {
            using (var run = Table())
            {
                run.Till("001", "SHOW-DBOXARTEXT");
                Assert.Contains("1001\trunmacro\t66", Shown(run));
                run.Device("TouchButtonPressed|1001|65|0|0", "TouchButtonPressed|1001|91|0|0", "TouchButtonPressed|1001|66|0|0", "TouchButtonPressed|1001|17|0|0");
                // Four buttons on the text macro give the text AB, sent with a trailing bar.
                Assert.Equal("OK\nAB|", run.Answer());
            }
        }

        [Fact]
        public void FaxNoteIsConfirmedAndTheFaxArticleIsBookedToTheSelectedRow()
        {
            using (var run = Table())
            {
                run.Till("001", "SHOW-DBOXFAX", "fax1.bmp");
                Assert.Contains("1001\trunmacro\t103", Shown(run));
                run.Device("FAXReceived2|1001|10,10;11,11;12,12|");
                using (var note = new Bitmap(Path.Combine(run.Kasse, "BitmapsFax", "fax1.bmp")))
                    Assert.Equal(new Size(4, 4), note.Size);
                run.Device("TouchButtonPressed|1001|1|0|0");
                Assert.Equal("OK", run.Answer());
                // After INIT names 00099, the keyboard event with 17 and 74 books 00099 against
                // row 00002.
                run.Till("001", "INIT", "00000000|0|00099");
                Assert.Equal("OK", run.Answer());
                run.Device("KeybStringInstr|1001|17|74|0");
                Assert.Equal("BONIERUNG\n00001|+|0001|00099|00002|    |0", run.Answer());
                // The same note drawn at the bottom edge is cropped alike.
                run.Till("001", "SHOW-DBOXFAX", "fax2.bmp");
                run.Device("FAXReceived2|1001|10,156;11,157;12,158|");
                using (var note = new Bitmap(Path.Combine(run.Kasse, "BitmapsFax", "fax2.bmp")))
                    Assert.Equal(new Size(4, 4), note.Size);
            }
        }

        [Fact]
        public void SideDishesFromTheTillsListAreBookedToTheirMainDish()
        {
            using (var run = Table())
            {
                Key(run, 10);
                Assert.StartsWith("BONIERUNG", run.Answer());
                run.Till("001", "SHOW-DBOXBEILAGEN", "00031|Pommes|x|00002", "00032|Reis|x|00002");
                // The side dish line shows the article number and text, followed by the literal
                // text \x0D as sent.
                Assert.Contains("1001\tprintoem\t31    Pommes\\x0D", Shown(run));
                run.Device("ListItemSelected|1001|-2|DBBE|2|x|2");
                Assert.Equal("OK", run.Answer());
                run.Till("001", "SHOW-DBOXBONIEREN", "");
                // Picking item 2 with quantity 2 answers OK. The next booking request then sends
                // 0002 of Reis with main position 00002 and BEIL as the card.
                Assert.Equal("BONIERUNG\n00001|+|0002|00032|00002|BEIL|0", run.Answer());
            }
        }

        [Fact]
        public void SideDishGroupsAndSideDishQuantity()
        {
            using (var run = Table())
            {
                run.Till("001", "SHOW-DBOXBEILAGENGRUPPE", "00040|Salate|x|x|x|1|2", "00041|Gemuese|x|x|x|1|2");
                Assert.Contains("1001\tSetListType\t4\t1\t2\t0", Shown(run));
                run.Device("ListItemSelected|1001|-1|DBGR|1|x|2", "ListItemSelected|1001|-2|DBGR|2|x|1");
                // Each group pick gives its own line of quantity and group number: 2 of 00040 and
                // 1 of 00041.
                Assert.Equal("OK\n00002|00040|\n00001|00041|", run.Answer());
                run.Till("001", "SHOW-DBOXMENGEBEILAGE");
                run.Device("NumpadClosed|1001|1|3");
                // Numpad entry 3 gives 0003, and code 4 gives C.
                Assert.Equal("OK\n0003|", run.Answer());
                run.Till("001", "SHOW-DBOXMENGEBEILAGE");
                run.Device("NumpadClosed|1001|4|");
                Assert.Equal("C", run.Answer());
            }
        }

        [Fact]
        public void SideDishFromACardFollowsItsMainDishOntoAShortPage()
        {
            using (var run = Table())
            {
                run.Device("ListItemSelected|1001|-1|KA02|1|x|1", "ListItemSelected|1001|-1|KA02|2|x|1", "ListItemSelected|1001|1|KA02|0|x|1");
                Assert.Equal("BONIERUNG\n00001|+|0001|00031|00002|KA02", run.Answer());
                run.Till("001", "REFRESH-TISCH", "00003|+|0001|00031|Pommes|0||+|3750|00002|0|00");
                run.Till("001", "SHOW-DBOXBONIEREN", "");
                // After a refresh down to the single row 00003, the second side dish is sent with
                // 00003 as its first field and still has main position 00002.
                Assert.Equal("BONIERUNG\n00003|+|0001|00032|00002|KA02", run.Answer());
            }
        }

        [Fact]
        public void CourseIsPlacedBeforeTheSelectedDish()
        {
            using (var run = Table())
            {
                // 0001 turns the course function on; the next test sends 0000 instead, and the
                // same key then shows no courses.
                run.Till("001", "SHOW-DBOXBONIEREN", "0001");
                Key(run, 17);
                string shown = Shown(run);
                Assert.Contains("1001\tprintoem\tVorspeise", shown);
                Assert.Contains("G-VOR", shown);
                run.Device("TouchButtonPressed|1001|101|0|0", "TouchButtonPressed|1001|24|0|0");
                // Touching a row and then button 24 places course 00090 with 00002 and a last
                // field of 1.
                Assert.Equal("BONIERUNG\n00001|+|0001|00090|00002|    |1", run.Answer());
                run.Till("001", "MBOX-O-W", "Gang gesetzt");
                run.Device("MsgBoxClosed|1001|MSG_BOX_OK_KEY");
                Assert.Equal("OK", run.Answer());
                run.Till("001", "REFRESH-TISCH", Printed, Open);
                run.Till("001", "SHOW-DBOXBONIEREN", "0001");
                run.Device("TouchButtonPressed|1001|112|2|0");
                // Cancelling with button 112 and function 2 does not stop the course key from
                // showing courses again.
                Assert.Equal("STORNO\n00002|00001", run.Answer());
                Key(run, 17);
                Assert.Contains("1001\tprintoem\tVorspeise", Shown(run));
            }
        }

        [Fact]
        public void CourseKeyWithoutCourseFunctionOnlyWaitsForInput()
        {
            using (var run = Table())
            {
                run.Till("001", "SHOW-DBOXBONIEREN", "0000");
                Key(run, 17);
                string shown = Shown(run);
                Assert.DoesNotContain("Vorspeise", shown);
                // Without the course function, key 17 falls back to text input.
                Assert.Contains("1001\tgetstring", shown);
            }
        }

        [Fact]
        public void ProductInfoIsShownAndConfirmed()
        {
            using (var run = Table())
            {
                run.Till("001", "SHOW-DBOXPRODUKTINFO", "00012|Schnitzel|1250|vom Kalb|mit Zitrone|||||");
                string shown = Shown(run);
                Assert.Contains("1001\tprintoem\tvom Kalb", shown);
                // Price 1250 appears as 12,50 beside the description, and button 23 confirms with
                // OK.
                Assert.Contains("1001\tprintoem\t12,50", shown);
                run.Device("TouchButtonPressed|1001|23|0|0");
                Assert.Equal("OK", run.Answer());
            }
        }
    }
}
