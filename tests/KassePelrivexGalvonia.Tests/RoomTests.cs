/*
 * Tests for room lookup, the room list, the booking display and the chip read screen. Each test
 * starts with handheld 1001 powered on through ProgramRun.Started, whose argument names the
 * readers the handheld has ("I", "L" or both). It then plays till instructions and device events
 * and checks the reply in om-pc001.txt and the recorded driver calls. Answer reads a reply with
 * carriage returns removed, and Reply with an 800 ms limit checks that no reply came.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace KassePelrivexGalvonia.Tests
{
    /// <summary>H2, H3, I1: room lookup, room list and booking display, chip read screen.</summary>
    public class RoomTests
    {
        /// <summary>
        /// A reader telegram 34 from 1001 that the tests below expect to give the number 7.
        /// </summary>
        private const string LegicSieben = "ReceivedTelegram2|1001|34|000000860001100400070000";
        // ESC B6 01 01 80: the Legic read request, its bytes above 127 kept.
        private const string LegicRequest = "1001\tSendSequence\t\\x1B\u00B6\\x01\\x01\u20AC";

        [Fact]
        public void RoomLookupSendsTheTypedRoomOrCancels()
        {
            using (var run = ProgramRun.Started("I"))
            {
                // A message box closed with the OK key answers OK before the room lookup starts.
                run.Till("001", "MBOX-O-I", "Zimmer 999 unbekannt");
                run.Device("MsgBoxClosed|1001|MSG_BOX_OK_KEY");
                Assert.Equal("OK", run.Answer());
                run.Till("001", "SHOW-DBOXRETRZI");
                // Before any room is typed this keyboard event sends nothing to the till; by then
                // macro 55 has run twice.
                run.Device("KeybStringInstr|1001|17|71|0");
                Assert.Null(run.Reply("001", 800));
                Assert.Equal(2, run.Output().Count(l => l == "1001\trunmacro\t55"));
                // The expected reply shows that these three presses send +12, padded with spaces
                // to six characters.
                foreach (int key in new[] { 49, 50, 17 })
                    run.Device("TouchButtonPressed|1001|" + key + "|0|0");
                Assert.Equal("+12   ", run.Answer());
                // Both events go in one device file; key 24 cancels the lookup with C.
                run.Device("TouchButtonPressed|1001|51|0|0", "TouchButtonPressed|1001|24|0|0");
                Assert.Equal("C", run.Answer());
            }
        }

        [Fact]
        public void RoomLookupByChipWithBothReadersSendsTheLegicNumber()
        {
            using (var run = ProgramRun.Started("IL"))
            {
                run.Till("001", "INIT", "1");
                Assert.Equal("OK", run.Answer());
                run.Till("001", "SHOW-DBOXRETRZI");
                // With both readers the lookup offers a CHIP touch button with id 25.
                Assert.Contains("1001\tTouchButton\t3\t25\t64\t0\t\tCHIP", run.Output());
                // Pressing CHIP shows the reading text and sends the Legic read request.
                run.Device("TouchButtonPressed|1001|25|0|0");
                var output = run.Output();
                Assert.Contains("1001\tprintoem\tLegic wird gelesen", output);
                Assert.Contains(LegicRequest, output);
                run.Device(LegicSieben);
                // The reply is CHIP padded to six characters, a bar, then the number read.
                Assert.Equal("CHIP  |7", run.Answer());
                // A good read does not abort the handheld.
                Assert.DoesNotContain(run.Output(), l => l.Contains("abortdevice"));
                // A 0x88 answer keeps its leading zeros in the reply, as on the chip read screen.
                run.Device("TouchButtonPressed|1001|25|0|0", "ReceivedTelegram2|1001|34|00000088001000000012340000000000");
                Assert.Equal("CHIP  |001234", run.Answer());
                // A 0x87 data-segment telegram: its serial 04 C5 56 E4 78 goes whole into the segment request.
                run.Device("ReceivedTelegram2|1001|34|0000008700010010000004C556E478");
                // Bytes above 127 appear as single characters in the recorded line, as in
                // LegicRequest.
                Assert.Contains(run.Output(), l => l.StartsWith("1001\tSendSequence\t") && l.Contains("\\x04\u00C5V\u00E4x\\x01@"));
            }
        }

        [Fact]
        public void RoomListSendsTheChosenRoom()
        {
            using (var run = ProgramRun.Started())
            {
                // Booking file of workstation 001, fields split by bars; the display below shows
                // the second field as the room and the first as the name.
                File.WriteAllLines(Path.Combine(run.Kasse, "BU001.txt"), new[] { "Meier|12|x|y|A7" }, ProgramRun.Ansi);
                run.Till("001", "SHOW-DBOXBUDISP");
                run.Device("TouchButtonPressed|1001|23|0|0");
                // Touch 23 on the booking display cancels it with C.
                Assert.Equal("C", run.Answer());
                // Each line is room|name, shown as the room, spaces, then the name in list ZIMM.
                run.Till("001", "REFRESH-GANAMEZI", "101|Meier", "102|Huber");
                var output = run.Output();
                Assert.Contains("1001\tprintoem\t102     Huber\\x0D", output);
                Assert.Contains("1001\tListfileShow\tZIMM\t1\t0\t0", output);
                // Selection code -2 on item 2 sends that item's room; code 255 answers C.
                run.Device("ListItemSelected|1001|-2|ZIMM|2|x|1");
                Assert.Equal("102", run.Answer());
                run.Device("ListItemSelected|1001|255|ZIMM|1|x|1");
                Assert.Equal("C", run.Answer());
            }
        }

        [Fact]
        public void BookingDisplayShowsRoomFirstAndSendsRoomAndBooking()
        {
            using (var run = ProgramRun.Started())
            {
                File.WriteAllLines(Path.Combine(run.Kasse, "BU001.txt"), new[] { "Meier|12|x|y|A7", "Huber|14|x|y|B3" }, ProgramRun.Ansi);
                run.Till("001", "SHOW-DBOXBUDISP");
                Assert.Contains("1001\tprintoem\t12     Meier\\x0D", run.Output());
                run.Device("ListItemSelected|1001|-2|ZIMM|2|x|1");
                // The room is right-aligned in six characters, followed by a bar and the booking's
                // fifth field.
                Assert.Equal("    14|B3", run.Answer());
            }
        }

        [Fact]
        public void ChipReadScreenSendsTheLegicNumber()
        {
            using (var run = ProgramRun.Started("L"))
            {
                run.Till("001", "SHOW-DBOXREADCHIP");
                var output = run.Output();
                Assert.Contains("1001\tprintoem\tChip wird gelesen", output);
                Assert.Contains(LegicRequest, output);
                run.Device(LegicSieben);
                // The number read is padded with spaces to ten characters.
                Assert.Equal("7         ", run.Answer());
                // A 0x88 answer carries the number as hex text: its leading zeros stay.
                run.Till("001", "SHOW-DBOXREADCHIP");
                run.Device("ReceivedTelegram2|1001|34|00000088001000000012340000000000");
                Assert.Equal("001234    ", run.Answer());
                run.Till("001", "SHOW-DBOXREADCHIP");
                run.Device("ReceivedTelegram2|1001|34|000000860001100480000000");
                // 2147483648 is above Int32.MaxValue, so the test expects the number shown
                // unsigned; it fills all ten places.
                Assert.Equal("2147483648", run.Answer());
            }
        }

        [Fact]
        public void ChipReadScreenPassesIsoNumbersAsTextAndReportsAFailedRead()
        {
            using (var run = ProgramRun.Started("I"))
            {
                run.Till("001", "SHOW-DBOXREADCHIP");
                run.Device("ReceivedTelegram2|1001|34|000000500000000031323334");
                // An ISO read sends the payload's data digits as text, padded to ten.
                Assert.Equal("31323334  ", run.Answer());
                run.Till("001", "SHOW-DBOXREADCHIP");
                // A telegram with no data is a failed read: the till gets CCHIP and the handheld
                // screen is cleared.
                run.Device("ReceivedTelegram2|1001|34|00000000");
                Assert.Equal("CCHIP", run.Answer());
                Assert.Contains("1001\tCLS", run.Output());
            }
        }
    }
}
