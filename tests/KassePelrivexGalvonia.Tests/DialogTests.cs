/*
 * Checks the handheld dialog screens that the till opens with SHOW- and MBOX- instructions. Each
 * test starts from ProgramRun.Started, sends one instruction with its text lines, and checks the
 * screen through the printoem, Locate and TouchButton lines of Output. It then presses touch
 * buttons by number and reads each answer with Answer. One button number can mean different things
 * on different screens: 23 answers OK on the info screen but GELESEN on the message screen.
 */
using Xunit;

namespace KassePelrivexGalvonia.Tests
{
    /// <summary>F2-F5: info and message screen, two-button prompt, HKS screen, table functions.</summary>
    public class DialogTests
    {
        [Fact]
        public void InfoScreenShowsItsLinesAndAnswersOk()
        {
            using (var run = ProgramRun.Started())
            {
                // A pipe inside one parameter splits it into separate screen lines.
                run.Till("001", "MBOX-O-I-X", "Gutschein 12|gueltig bis Mai");
                var output = run.Output();
                Assert.Contains("1001\tprintoem\tINFO", output);
                Assert.Contains("1001\tprintoem\tgueltig bis Mai", output);
                // Button 22 does nothing on the info screen, so no answer arrives within 800 ms.
                run.Device("TouchButtonPressed|1001|22|0|0");
                Assert.Null(run.Reply("001", 800));
                run.Device("TouchButtonPressed|1001|23|0|0");
                Assert.Equal("OK", run.Answer());
            }
        }

        [Fact]
        public void ReceivedMessageIsShownAndAnsweredReadOrCancel()
        {
            using (var run = ProgramRun.Started())
            {
                run.Till("001", "SHOW-DBOXMESSAGEEMPFANGEN", "Tisch 5 ist fertig", "Bitte abholen");
                var output = run.Output();
                Assert.Contains("1001\tprintoem\tNACHRICHT EMPFANGEN", output);
                Assert.Contains("1001\tprintoem\tBitte abholen", output);
                // The same screen accepts a second touch: 23 marks the message read, and 22
                // afterwards cancels.
                run.Device("TouchButtonPressed|1001|23|0|0");
                Assert.Equal("GELESEN", run.Answer());
                run.Device("TouchButtonPressed|1001|22|0|0");
                Assert.Equal("C", run.Answer());
            }
        }

        [Fact]
        public void TwoButtonPromptReportsTheTouchedButton()
        {
            using (var run = ProgramRun.Started())
            {
                run.Till("001", "SHOW-DBOX2BUTTONS", "Drucken", "Nicht drucken");
                var output = run.Output();
                Assert.Contains("1001\tprintoem\tDrucken", output);
                Assert.Contains("1001\tprintoem\tNicht drucken", output);
                // The cursor is placed at 5,15 on the line directly before the touch area for
                // button 17 starts.
                Assert.Equal("1001\tLocate\t5\t15", output[output.IndexOf("1001\tTouchStart\t17\t72\t0\t") - 1]);
                // Button 17 is the first choice and 18 the second.
                run.Device("TouchButtonPressed|1001|17|0|0");
                Assert.Equal("BUTTON1", run.Answer());
                run.Device("TouchButtonPressed|1001|18|0|0");
                Assert.Equal("BUTTON2", run.Answer());
            }
        }

        [Fact]
        public void HksScreenGoesOnOrCancels()
        {
            using (var run = ProgramRun.Started())
            {
                run.Till("001", "SHOW-DBOXHKS", "Hauptgang Schnitzel", "Beilage waehlen");
                var output = run.Output();
                Assert.Contains("1001\tprintoem\tBeilage waehlen", output);
                // The WEITER button is number 3 and answers OK; button 2 cancels.
                Assert.Contains("1001\tTouchButton\t3\t3\t64\t0\t\tWEITER", output);
                run.Device("TouchButtonPressed|1001|3|0|0");
                Assert.Equal("OK", run.Answer());
                run.Device("TouchButtonPressed|1001|2|0|0");
                Assert.Equal("C", run.Answer());
            }
        }

        [Fact]
        public void TableFunctionsSendTheCommandOfTheTouchedLine()
        {
            using (var run = ProgramRun.Started())
            {
                // Each line is command|label, and only the label is printed. Button 3 picks the
                // second line, and its command goes back with a T- prefix.
                run.Till("001", "SHOW-DBOXTISCHFUNKTIONEN", "BONST|Bonstorno", "ZEIT|Zeit", "ENDE|Ende");
                var output = run.Output();
                Assert.Contains("1001\tprintoem\tBonstorno", output);
                run.Device("TouchButtonPressed|1001|3|0|0");
                Assert.Equal("T-ZEIT", run.Answer());
                // Button 31 closes the screen with OK.
                run.Device("TouchButtonPressed|1001|31|0|0");
                Assert.Equal("OK", run.Answer());
            }
        }

        [Fact]
        public void TableFunctionsEndSkipsTheNextRedraw()
        {
            using (var run = ProgramRun.Started())
            {
                run.Till("001", "SHOW-DBOXTISCHFUNKTIONEN", "BONST|Bonstorno", "ENDE|Ende");
                run.Device("TouchButtonPressed|1001|3|0|0");
                // ENDE is sent bare, without the T- prefix used for other commands.
                Assert.Equal("ENDE", run.Answer());
                run.Output();
                // The next table screen after ENDE is not drawn.
                run.Till("001", "SHOW-DBOXTISCHFUNKTIONEN", "BONST|Bonstorno", "ENDE|Ende");
                Assert.DoesNotContain("1001\tprintoem\tBonstorno", run.Output());
                // The skip covers one redraw only, and the screen after it is drawn again.
                run.Till("001", "SHOW-DBOXTISCHFUNKTIONEN", "BONST|Bonstorno", "ENDE|Ende");
                Assert.Contains("1001\tprintoem\tBonstorno", run.Output());
            }
        }
    }
}
