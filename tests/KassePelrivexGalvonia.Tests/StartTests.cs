/*
 * Tests for program start, ending through the tray menu, ending through endall.bew, and handheld
 * power-on. Each test starts the program with the default ini through ProgramRun. It then checks
 * the log, the recorded driver calls and the files in the till folder. The tray test drives the
 * program's X windows with xdotool, xwininfo and xprop, so it needs a running X display.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace KassePelrivexGalvonia.Tests
{
    /// <summary>A1 start, A2 tray exit, A5 endall.bew, B1 power-on.</summary>
    public class StartTests
    {
        [Fact]
        public void StartOpensTheDriverAndLogsTheVersions()
        {
            using (var run = new ProgramRun())
            {
                // The start log names the program version and the driver version.
                Assert.Contains("Version: 1.0.0 Treiber-Version: 3,995", run.Log);
                Assert.Contains("Erfolgreich initialisiert", run.Log);
                var output = run.Output();
                // The driver's initialize call carries COM=1 and BAUD=9600 from the ini.
                Assert.Contains("0\tinitialize\t1\t9600", output);
                // The lock file is created at start; the tray test expects it to be gone after
                // exit.
                Assert.True(File.Exists(Path.Combine(run.Kasse, "galvonia.bew")));
            }
        }

        [Fact]
        public void PowerOnOfAListedHandheldCleansItsScreenAndAnUnknownSerialIsIgnored()
        {
            using (var run = new ProgramRun())
            {
                // Clears the start output so the empty check below covers only the unknown serial.
                run.Output();
                // 4711 is not in the ini's workstation entries, so it is logged and no driver call
                // follows.
                run.Device("MAXPowerOn|4711|1|1|");
                Assert.Contains("nicht im System hinterlegt: 4711", run.Log);
                Assert.Empty(run.Output());
                run.PowerOn();
                var output = run.Output();
                Assert.Contains("1001\tclrscr", output);
                Assert.Contains("Power on MaxPowerOn 1001", run.Log);
            }
        }

        [Fact]
        public void DonPowerOnOfANewAndThenAKnownHandheldCleansItsScreenBothTimes()
        {
            using (var run = new ProgramRun())
            {
                run.Output();
                // DONPowerOn clears the screen both the first and the second time, with no
                // DonPowerOn: entry logged.
                run.Device("DONPowerOn|1001|1|1");
                Assert.Contains("1001\tclrscr", run.Output());
                run.Device("DONPowerOn|1001|1|1");
                Assert.Contains("1001\tclrscr", run.Output());
                Assert.DoesNotContain("DonPowerOn:", run.Log);
            }
        }

        [Fact]
        public void FilledEndallFileEndsTheProgramAndAnEmptyOneDoesNot()
        {
            using (var run = new ProgramRun())
            {
                string endall = Path.Combine(run.Kasse, "endall.bew");
                // An empty endall.bew is ignored; after 500 ms the program still runs.
                File.WriteAllText(endall, string.Empty);
                System.Threading.Thread.Sleep(500);
                Assert.False(run.Exited);
                // Any content in endall.bew ends the program and is logged.
                File.WriteAllText(endall, "1");
                ProgramRun.Wait(() => run.Exited, "program end");
                Assert.Contains("EndAll.bew vorhanden", run.Log);
            }
        }

        [Fact]
        public void BeendenInTheTrayMenuEndsTheProgramCleansTheFilesAndReleasesTheLock()
        {
            using (var run = new ProgramRun())
            {
                // A saved instruction file that an exit must remove.
                File.WriteAllText(Path.Combine(run.Kasse, "pc-om001.sav"), "SHOW-DBOXCODE");
                // The main window title holds the program and driver versions.
                Assert.Contains("Treiber-Version", ProgramRun.Sh("xdotool search --name 'Version: 1.0.0' getwindowname"));
                // Finds the tray icon: the first top window that has _NET_WM_ICON and is
                // override-redirect.
                string tray = ProgramRun.Sh("for w in $(xwininfo -root -children | grep -o '^ *0x[0-9a-f]*'); do xprop -id $w _NET_WM_ICON | grep -q Icon && xwininfo -id $w | grep -q 'Override Redirect State: yes' && echo $w; done | head -1");
                Assert.NotEqual(string.Empty, tray);
                // Maps the tray window and its last child so they can take clicks.
                ProgramRun.Sh("xdotool windowmap " + tray + "; xdotool windowmap $(xwininfo -children -id " + tray + " | grep -o '0x[0-9a-f]*' | tail -1)");
                Thread.Sleep(300);
                // A right click on the icon opens the tray menu.
                ProgramRun.Sh("xdotool mousemove --window " + tray + " 10 10 click 3");
                Thread.Sleep(500);
                // The menu is taken to be another viewable override-redirect top window.
                string menu = ProgramRun.Sh("for w in $(xwininfo -root -children | grep -o '^ *0x[0-9a-f]*'); do [ $w != " + tray + " ] && xwininfo -id $w | grep -q IsViewable && xwininfo -id $w | grep -q 'Override Redirect State: yes' && echo $w; done | head -1");
                // The click at 30,36 inside the menu is meant to hit Beenden; the program must
                // then end, remove pc-om001.sav and remove galvonia.bew.
                ProgramRun.Sh("xdotool mousemove --window " + menu + " 30 36 click 1");
                ProgramRun.Wait(() => run.Exited, "program end");
                Assert.False(File.Exists(Path.Combine(run.Kasse, "pc-om001.sav")));
                Assert.False(File.Exists(Path.Combine(run.Kasse, "galvonia.bew")));
            }
        }
    }
}
