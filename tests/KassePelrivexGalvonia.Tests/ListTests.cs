/*
 * Checks list data sent by the till with REFRESH- instructions. The program writes each list to
 * the handheld as a list file: ListfileOpen, one printoem line per entry ending in \x0D, then
 * ListfileClose. A later SHOW- instruction displays the list, and the chosen entry goes back to
 * the till. The tests find entries by their offset from the ListfileOpen line, so any extra line
 * sent between the open and the first entry shifts every expected position.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace KassePelrivexGalvonia.Tests
{
    /// <summary>H1 guest list, J1 article and goods-group refresh, J2 names.</summary>
    public class ListTests
    {
        [Fact]
        public void GuestListReachesTheHandheldAndTheChosenGuestTheTill()
        {
            using (var run = new ProgramRun())
            {
                run.PowerOn();
                run.Output();
                run.Till("001", "REFRESH-GA", "12|Meier|A7", "14|Huber|B2");
                var output = run.Output();
                int open = output.IndexOf("1001\tListfileOpen\tGAXY");
                Assert.True(open >= 0);
                // The first entry is at open+3, so the second guest is at open+4, with the number
                // before the name.
                Assert.Equal("1001\tprintoem\t14     Huber\\x0D", output[open + 4]);
                // A guest list refresh gets no answer from the program.
                Assert.Null(run.Reply("001", 800));
                run.Till("001", "SHOW-DBOXGADISP");
                Assert.Contains("1001\tListfileShow\tGAXY\t1\t0\t0", run.Output());
                // Code -2 selects item 2, the second guest, and the till gets its number and its
                // third field.
                run.Device("ListItemSelected|1001|-2|GAXY|2|x|1");
                Assert.Equal("14|B2", run.Reply());
                // Code 255 leaves the list and is answered CANCELGA.
                run.Device("ListItemSelected|1001|255|GAXY|1|x|1");
                Assert.Equal("CANCELGA", run.Reply());
            }
        }

        [Fact]
        public void ArticleRefreshWritesCardsAndGoodsGroupsAndAreFallsBackToTheKeptFile()
        {
            // With SHOWARTIKELNUMMER=1 in the configuration, article entries carry their number
            // before the name.
            using (var run = new ProgramRun("SHOWARTIKELNUMMER=1\r\n"))
            {
                run.PowerOn();
                run.Output();
                // WG records build the goods-group tree: GETR has an empty parent, and KALT and
                // WARM name GETR as parent. Articles go into the group named in their third field.
                run.Till("001", "REFRESH-ARV", "WG|GETR|Getraenke||", "WG|KALT|Kalte Getraenke|GETR|", "WG|WARM|Warme Getraenke|GETR|",
                    "00101|Cola|KALT|", "00102|Kaffee|WARM|");
                Assert.Null(run.Reply("001", 800));
                var output = run.Output();
                int wagr = output.IndexOf("1001\tListfileOpen\tWAGR");
                // WAGR holds only the top-level groups, so its single entry is followed directly
                // by the close.
                Assert.Equal("1001\tprintoem\tGetraenke\\x0D", output[wagr + 3]);
                Assert.Equal("1001\tListfileClose", output[wagr + 4]);
                int getr = output.IndexOf("1001\tListfileOpen\tGETR");
                // Child groups are listed under their parent in the order they were sent.
                Assert.Equal("1001\tprintoem\tWarme Getraenke\\x0D", output[getr + 4]);
                int kalt = output.IndexOf("1001\tListfileOpen\tKALT");
                Assert.Equal("1001\tprintoem\t00101    Cola\\x0D", output[kalt + 3]);
                // REFRESH-ARE is answered OK and rewrites the article lists from the kept refresh
                // data, but without the top-level WAGR list.
                run.Till("001", "REFRESH-ARE");
                Assert.Equal("OK", run.Reply());
                output = run.Output();
                int warm = output.IndexOf("1001\tListfileOpen\tWARM");
                Assert.Equal("1001\tprintoem\t00102    Kaffee\\x0D", output[warm + 3]);
                Assert.DoesNotContain("1001\tListfileOpen\tWAGR", output);
            }
        }

        [Fact]
        public void OperatorNameFromKenameAndBedienerReachesTheBill()
        {
            using (var run = new ProgramRun())
            {
                run.PowerOn();
                // The name from KENAME is printed in upper case on the next bill, and a later
                // BEDIENER record replaces it.
                run.Till("001", "REFRESH-KENAME", "7|Meier");
                Assert.Null(run.Reply("001", 800));
                run.Output();
                run.Till("001", "PRINT-OMG");
                Assert.Contains(run.Output(), l => l.Contains("\tSendSequence\t") && l.Contains("Bedienung: MEIER"));
                run.Till("001", "REFRESH-BEDIENER", "9|Huber");
                run.Till("001", "PRINT-OMG");
                Assert.Contains(run.Output(), l => l.Contains("\tSendSequence\t") && l.Contains("Bedienung: HUBER"));
            }
        }
    }
}
