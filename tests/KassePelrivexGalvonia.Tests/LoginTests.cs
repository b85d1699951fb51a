/*
 * Checks login and operator selection. The waiter's PIN from the handheld numpad goes to the till,
 * which then sends the article lists from arv<workstation>.txt in the Kasse folder to the
 * handheld. The manager screen builds a code from touch keys. REFRESH-BD with SHOW-DBOXBDDISP
 * lists the operators and lets one be picked. Answers with an OK line separate it from the value
 * with Environment.NewLine and end the value with a pipe.
 */
using System;
using System.IO;
using Xunit;

namespace KassePelrivexGalvonia.Tests
{
    /// <summary>C1 waiter login, C2 DEL-DBOXCODE, C3 manager login, C4 operator list.</summary>
    public class LoginTests
    {
        [Fact]
        public void WaiterLoginSendsThePinToTheTillAndTheArticleListsToTheHandheld()
        {
            using (var run = new ProgramRun())
            {
                // Lines after the REFRESH-ARV marker are article records whose third field names
                // their list, here KA01 and BEIL.
                File.WriteAllText(Path.Combine(run.Kasse, "arv001.txt"),
                    "REFRESH-ARV\r\n00101|Cola|KA01|\r\n00102|Bier|KA01|\r\n00201|Pommes|BEIL|B\r\n", ProgramRun.Ansi);
                run.PowerOn();
                run.Output();
                run.Till("001", "SHOW-DBOXCODE");
                Assert.Contains("1001\trunmacro\t54", run.Output());
                // A numpad close with status 5 and no text reopens the code prompt and sends
                // nothing to the till.
                run.Device("NumpadClosed|1001|5|");
                Assert.Contains("1001\trunmacro\t54", run.Output());
                Assert.Null(run.Reply("001", 800));
                // Status 1 with text sends the typed PIN to the till as it is.
                run.Device("NumpadClosed|1001|1|31234");
                Assert.Equal("31234", run.Reply());
                var output = run.Output();
                int open = output.IndexOf("1001\tListfileOpen\tKA01");
                Assert.True(open >= 0);
                // Without SHOWARTIKELNUMMER, entries show only the name, starting at open+3.
                Assert.Equal("1001\tprintoem\tCola\\x0D", output[open + 3]);
                Assert.Equal("1001\tprintoem\tBier\\x0D", output[open + 4]);
                Assert.Contains("1001\tListfileOpen\tBEIL", output);
                // A head line and a second line before the marker line.
                File.WriteAllText(Path.Combine(run.Kasse, "arv001.txt"),
                    "ARTIKEL\r\n001\r\nREFRESH-ARV\r\n00103|Wasser|KA01|\r\n", ProgramRun.Ansi);
                run.Till("001", "SHOW-DBOXCODE");
                run.Device("NumpadClosed|1001|1|31234");
                Assert.Equal("31234", run.Reply());
                output = run.Output();
                open = output.IndexOf("1001\tListfileOpen\tKA01");
                Assert.True(open >= 0);
                Assert.Equal("1001\tprintoem\tWasser\\x0D", output[open + 3]);
            }
        }

        [Fact]
        public void DelDboxcodeIsAnsweredOk()
        {
            using (var run = new ProgramRun())
            {
                run.PowerOn();
                run.Till("001", "SHOW-DBOXCODE");
                // DEL-DBOXCODE is acknowledged while a code prompt is open.
                run.Till("001", "DEL-DBOXCODE");
                Assert.Equal("OK", run.Reply());
            }
        }

        [Fact]
        public void ManagerLoginSendsTheTypedCodeAndCancels()
        {
            using (var run = new ProgramRun())
            {
                run.PowerOn();
                run.Output();
                run.Till("001", "SHOW-DBOXCHEF", "Huber");
                var output = run.Output();
                // The name given by the till is shown, and an edit field is opened for the code.
                Assert.Contains("1001\tprintoem\tName: Huber", output);
                Assert.Contains("1001\teditstring\t255\t255\t15\t", output);
                // Three keys enter the code and button 28 confirms; the till gets OK followed by
                // the code.
                run.Device("TouchButtonPressed|1001|52|0|0", "TouchButtonPressed|1001|45|0|0", "TouchButtonPressed|1001|50|0|0", "TouchButtonPressed|1001|28|0|0");
                Assert.Equal("OK" + Environment.NewLine + "0042|", run.Reply());
                // Button 27 cancels even after a key has been typed.
                run.Device("TouchButtonPressed|1001|57|0|0", "TouchButtonPressed|1001|27|0|0");
                Assert.Equal("C", run.Reply());
                // Button 29 switches to the operator display and answers K-KEDISP.
                run.Device("TouchButtonPressed|1001|29|0|0");
                Assert.Equal("K-KEDISP", run.Reply());
            }
        }

        [Fact]
        public void OperatorListReachesTheHandheldAndTheChosenOperatorTheTill()
        {
            using (var run = new ProgramRun())
            {
                run.PowerOn();
                run.Output();
                run.Till("001", "REFRESH-BD", "0007|Meier", "0009|Huber");
                var output = run.Output();
                int open = output.IndexOf("1001\tListfileOpen\tBDXX");
                Assert.True(open >= 0);
                // Entries are number then name, the second at open+4.
                Assert.Equal("1001\tprintoem\t0009     Huber\\x0D", output[open + 4]);
                Assert.Null(run.Reply("001", 800));
                run.Till("001", "SHOW-DBOXBDDISP");
                Assert.Contains("1001\tListfileShow\tBDXX\t1\t0\t0", run.Output());
                // Code -2 picks item 2, and the till gets OK followed by that operator's number.
                run.Device("ListItemSelected|1001|-2|BDXX|2|x|1");
                Assert.Equal("OK" + Environment.NewLine + "0009|", run.Reply());
                run.Till("001", "SHOW-DBOXBDDISP");
                // A second display of the list can be left with code 255, which answers C.
                run.Device("ListItemSelected|1001|255|BDXX|1|x|1");
                Assert.Equal("C", run.Reply());
            }
        }
    }
}
