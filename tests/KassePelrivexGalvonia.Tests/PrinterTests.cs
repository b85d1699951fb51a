/*
 * Tests printing to radio printer stations through ProgramRun. The ini's extra lines map each
 * station name to a serial. A device telegram 0 from that serial registers the station. A
 * PRINT-DSn instruction from the till then sends the text of the workstation's DSn.txt to the
 * station. Each test clears the recorded driver output with Output() just before the step it
 * checks, so the assertions see only that step's calls.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace KassePelrivexGalvonia.Tests
{
    /// <summary>G7 radio printer stations: PRINT-DS1..9, telegram 0/0 registers a station, telegram 36.</summary>
    public class PrinterTests
    {
        /// <summary>
        /// Appended to galvonia.ini after the base settings: DS1 goes to serial 2001 and DS9 to
        /// 2009, apart from the handheld serials 1001 and 1002.
        /// </summary>
        private const string Stations = "DS1=2001\r\nDS9=2009\r\n";

        [Fact]
        public void PrintDs9SendsTheTillsTextToTheRegisteredStation()
        {
            using (var run = new ProgramRun(Stations))
            {
                run.PowerOn();
                // Telegram 0 from serial 2009 registers DS9; without it the print is refused, as
                // the next test shows.
                run.Device("ReceivedTelegram2|2009|0|0000000005");
                File.WriteAllText(Path.Combine(run.Kasse, "WS001", "DS9.txt"), "Bon Tisch 7");
                run.Output();
                run.Till("001", "PRINT-DS9");
                Assert.Contains("2009\tSendSequence\tBon Tisch 7", run.Output());
                // The station's text file is used up by the print and is gone afterwards.
                Assert.False(File.Exists(Path.Combine(run.Kasse, "WS001", "DS9.txt")));
            }
        }

        [Fact]
        public void StationThatNeverRegisteredPrintsNothing()
        {
            using (var run = new ProgramRun(Stations))
            {
                run.PowerOn();
                File.WriteAllText(Path.Combine(run.Kasse, "WS001", "DS1.txt"), "Bon");
                run.Output();
                // No registration telegram came from 2001, so DS1 sends nothing and only a log
                // entry is written.
                run.Till("001", "PRINT-DS1");
                Assert.DoesNotContain(run.Output(), line => line.Contains("SendSequence"));
                Assert.Contains("Druckstation nicht angemeldet: DS1", run.Log);
            }
        }

        [Fact]
        public void TillOnlyWorkstationPrintsThroughItsOwnFolder()
        {
            // Started later so the WS003 folder exists before the program starts; WS003 has no
            // handheld in the ini, yet its till still prints from its own folder.
            using (var run = new ProgramRun(Stations, false))
            {
                Directory.CreateDirectory(Path.Combine(run.Kasse, "WS003"));
                run.Start();
                run.Device("ReceivedTelegram2|2001|0|0000000003");
                File.WriteAllText(Path.Combine(run.Kasse, "WS003", "DS1.txt"), "Kassenbon");
                run.Output();
                run.Till("003", "PRINT-DS1");
                Assert.Contains("2001\tSendSequence\tKassenbon", run.Output());
            }
        }

        [Fact]
        public void PrintResultTelegramAnswersTheHandheldsTillAndIgnoresAStation()
        {
            using (var run = new ProgramRun(Stations))
            {
                run.PowerOn();
                // Telegram 36 from handheld 1001 is answered to workstation 001's till: this
                // payload with OK, the one below with the repeat prompt.
                run.Device("ReceivedTelegram2|1001|36|000000000000000000");
                Assert.Equal("OK", run.Reply());
                run.Device("ReceivedTelegram2|1001|36|000000000000010000");
                Assert.Equal("F\nFehler beim Drucken! Wiederholen?|", run.Reply());
                run.Output();
                // The same telegram from station serial 2001 must not abort any device.
                run.Device("ReceivedTelegram2|2001|36|000000000000000000");
                Assert.DoesNotContain(run.Output(), line => line.Contains("abortdevice"));
            }
        }
    }
}
