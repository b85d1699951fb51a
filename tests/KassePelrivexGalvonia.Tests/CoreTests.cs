/*
 * Drives the whole program through a ProgramRun: Till writes an instruction for a workstation,
 * Device feeds handheld driver reports, and Reply, Log, Console and Output read back the till
 * answer, log text, console text and the lines sent to the handhelds. Every test powers on
 * handheld 1001 first. Several tests read Output once and discard it, so that the later read holds
 * the lines of the step under test. StopFromWindow works the program's window with xdotool and
 * xwininfo shell commands, so the stop test needs an X display with those tools.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace KassePelrivexGalvonia.Tests
{
    /// <summary>A3 polling, A4 stop from the window, A6 logging, A7 test commands, F1 message boxes.</summary>
    public class CoreTests
    {
        [Fact]
        public void InstructionsWaitForTheirHandheldAndAreAnsweredAndLogged()
        {
            using (var run = new ProgramRun())
            {
                // Workstation 001 is served by handheld 1001; workstation 002 has no handheld
                // until PowerOn(1002).
                run.PowerOn();
                // The instruction file for 002 is written before its handheld exists.
                File.WriteAllText(Path.Combine(run.Kasse, "pc-om002.txt"), "TESTGALVONIAEXE\r\n");
                run.Till("001", "TESTGALVONIAEXE");
                Assert.Equal("OK", run.Reply("001"));
                Assert.Contains("TESTGALVONIAEXE WS:001 OK", run.Log);
                // The file is still there after 001 was answered: an instruction for a workstation
                // without a running handheld waits instead of being answered or dropped.
                Assert.True(File.Exists(Path.Combine(run.Kasse, "pc-om002.txt")));
                // Once handheld 1002 is on, the waiting file is read, answered and removed.
                run.PowerOn(1002);
                Assert.Equal("OK", run.Reply("002"));
                Assert.False(File.Exists(Path.Combine(run.Kasse, "pc-om002.txt")));
            }
        }

        [Fact]
        public void DriverErrorsAndStatusChecksumsGoToTheirFiles()
        {
            using (var run = new ProgramRun())
            {
                run.PowerOn();
                // One call feeds three reports: a radio error and two status reports carrying a
                // checksum, one for each handheld.
                run.Device("OmanError2|1001|Funkfehler|7", "DONStatusParams|1001|5", "MAXStatusParams|1002|9|1|");
                // Driver errors go to OMErrorl.log in the program folder and not to the main log.
                Assert.Contains("Funkfehler 7", File.ReadAllText(Path.Combine(run.Prog, "OMErrorl.log")));
                Assert.DoesNotContain("Funkfehler", run.Log);
                // One checksum file per handheld: the reported value followed by two zeros. The
                // extra fields of the MAX report do not appear in it.
                Assert.Equal("5|0|0", File.ReadAllText(Path.Combine(run.Kasse, "checksum1001.txt")).Trim());
                Assert.Equal("9|0|0", File.ReadAllText(Path.Combine(run.Kasse, "checksum1002.txt")).Trim());
            }
        }

        [Fact]
        public void TestCommandsInitTestDisplayAndUnknownCommandsAreAcknowledged()
        {
            using (var run = new ProgramRun())
            {
                run.PowerOn();
                run.Output();
                // INIT carries a parameter line and is acknowledged like any other command.
                run.Till("001", "INIT", "10001101|5|X");
                Assert.Equal("OK", run.Reply());
                run.Till("001", "SHOW-TESTDISP");
                Assert.Equal("OK", run.Reply());
                var output = run.Output();
                // The test display prints a title line and the workstation number on the handheld.
                Assert.Contains("1001\tprintoem\tTestanzeige", output);
                Assert.Contains("1001\tprintoem\tWS: 001", output);
                // An unknown command is still answered OK and is logged under DEFAULT.
                run.Till("001", "GIBTESNICHT");
                Assert.Equal("OK", run.Reply());
                Assert.Contains("DEFAULT WS:001 GIBTESNICHT", run.Log);
            }
        }

        [Fact]
        public void MessageBoxIsShownOnTheHandheldAndEachKeyGoesBackToTheTill()
        {
            using (var run = new ProgramRun())
            {
                run.PowerOn();
                run.Output();
                run.Till("001", "MBOX-YN-Q", "Tisch schliessen?");
                // The box goes to the handheld with type 3 and the Question icon, and the till
                // gets no answer until a key comes back.
                Assert.Contains("1001\tMsgBox\t3\tQuestion\tTisch schliessen?", run.Output());
                Assert.Null(run.Reply("001", 800));
                var keys = new[] { "MSG_BOX_YES_KEY", "MSG_BOX_NO_KEY", "MSG_BOX_OK_KEY", "MSG_BOX_CANCEL_KEY" };
                // Each close report is answered separately: YES, NO, OK and CANCEL map to Y, N, OK
                // and C.
                var replies = keys.Select(key => { run.Device("MsgBoxClosed|1001|" + key); return run.Reply(); }).ToArray();
                Assert.Equal(new[] { "Y", "N", "OK", "C" }, replies);
            }
        }

        [Fact]
        public void KeyboardReportWithoutKeyCodesRearmsInputOnlyWhenScanCodesAreEmptyToo()
        {
            using (var run = new ProgramRun())
            {
                run.PowerOn();
                run.Output();
                // Both the key code and the scan code are empty, so input is re-armed with
                // getstring.
                run.Device("KeybStringInstr|1001|||0");
                Assert.Contains("1001\tgetstring\t255\t255\t0", run.Output());
                // A scan code of 71 alone is enough to stop the re-arm.
                run.Device("KeybStringInstr|1001||71|0");
                Assert.DoesNotContain(run.Output(), line => line.Contains("getstring"));
            }
        }

        [Fact]
        public void StopFromTheWindowEndsAKnownHandheldThroughTheTillAndAnswersStop2ForAnUnknownOne()
        {
            using (var run = new ProgramRun())
            {
                run.PowerOn();
                // Workstation 001 has a running handheld, so the stop goes through its till.
                StopFromWindow("001");
                // While the stop is pending, the next code prompt is answered STOP instead of
                // being shown.
                run.Till("001", "SHOW-DBOXCODE");
                Assert.Equal("STOP", run.Reply());
                // A yes/no question during the stop is answered N without reaching the handheld.
                run.Till("001", "MBOX-YN-Q", "Weiter?");
                Assert.Equal("N", run.Reply());
                run.Output();
                // STOP-OK ends the handheld: power off for 1001 and abortdevice on channel 0.
                run.Till("001", "STOP-OK");
                Assert.Equal("OK", run.Reply());
                var output = run.Output();
                Assert.Contains("1001\tPoff\t1", output);
                Assert.Contains("0\tabortdevice\t1001", output);
                // After the stop, an instruction for 001 is not picked up, so the file stays in
                // place.
                string file = Path.Combine(run.Kasse, "pc-om001.txt");
                File.WriteAllText(file, "SHOW-DBOXCODE\r\n");
                Thread.Sleep(500);
                Assert.True(File.Exists(file));
                // Powering on again resumes the waiting code prompt: the macro is shown and no
                // answer is sent.
                run.PowerOn();
                Assert.Null(run.Reply("001", 800));
                Assert.Contains("1001\trunmacro\t54", run.Output());
                // Workstation 003 has no handheld and no till activity; the stop must not raise an
                // exception.
                StopFromWindow("003");
                Assert.DoesNotContain("Exception", run.Console);
                // Workstation 002 has a till but no handheld here, and its stop is answered STOP2.
                StopFromWindow("002");
                Assert.Equal("STOP2", run.Reply("002"));
            }
        }

        /// <summary>Shows the hidden window, types the workstation into the combo box and clicks "Galvonia beenden".</summary>
        private static void StopFromWindow(string ws)
        {
            // The first window with the main title is the one whose children are searched next.
            string main = ProgramRun.Sh("xdotool search --name 'Galvonia Interface Programm' | head -1");
            // The last hex window id that xwininfo lists among the main window's children is
            // mapped as well.
            ProgramRun.Sh("xdotool windowmap " + main + "; xdotool windowmap $(xwininfo -children -id " + main + " | grep -o '0x[0-9a-f]*' | tail -1)");
            // Gives the mapped windows time to appear before they are searched by name and
            // clicked.
            Thread.Sleep(500);
            // Clicks at offset 20,8 inside the last window titled exactly Galvonia, the combo box.
            ProgramRun.Sh("xdotool mousemove --window $(xdotool search --name '^Galvonia$' | tail -1) 20 8 click 1");
            // End followed by ten BackSpace presses clears up to ten characters before the
            // workstation is typed.
            ProgramRun.Sh("xdotool key End" + string.Concat(Enumerable.Repeat(" BackSpace", 10)) + "; xdotool type " + ws);
            ProgramRun.Sh("xdotool mousemove --window $(xdotool search --name 'Galvonia beenden' | head -1) 10 10 click 1");
            // Lets the program act on the click before the caller checks replies.
            Thread.Sleep(500);
        }
    }
}
