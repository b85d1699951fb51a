/*
 * Powers handhelds on with a card reader letter, then sends card telegrams and order-card events.
 * Each test checks what reaches the till: a card number, a cancel or nothing.
 */
using System.Linq;
using Xunit;

namespace KassePelrivexGalvonia.Tests
{
    /// <summary>I2 card telegrams (ISO, Legic, unreadable), I3 order-card reader.</summary>
    public class CardTests
    {
        [Fact]
        public void IsoAndLegicCardTelegramsGiveTheCardNumberAndAnUnreadableCardNone()
        {
            using (var run = new ProgramRun())
            {
                run.PowerOn(1001, "I");
                run.PowerOn(1002, "L");
                run.Till("001", "SHOW-DBOXRETRZI");
                run.Till("002", "SHOW-DBOXRETRZI");
                run.Device("ReceivedTelegram2|1001|34|000000500000123456789A");
                // The telegram on 1001 and the one on 1002 each reply on their own channel with
                // CHIP and the card number.
                Assert.Equal("CHIP  |123456789A", run.Reply("001"));
                run.Device("ReceivedTelegram2|1002|34|0000008600011004000102030000");
                Assert.Equal("CHIP  |197121", run.Reply("002"));
                // Drains earlier output so the next check sees only the commands for the
                // unreadable card.
                run.Output();
                run.Device("ReceivedTelegram2|1001|34|000000010000000000000000");
                // An unreadable card sends nothing to the till and runs macro 55 on the handheld.
                Assert.Null(run.Reply("001", 800));
                Assert.Contains("1001\trunmacro\t55", run.Output());
            }
        }

        [Fact]
        public void OrderCardIsPassedToTheTablePlanOnlyWhileInitSwitchesTheReaderOn()
        {
            using (var run = new ProgramRun())
            {
                run.PowerOn();
                run.Till("001", "INIT", "000001");
                Assert.Equal("OK", run.Reply());
                run.Till("001", "SHOW-DBOXTISCHPLAN");
                run.Device("OrderCardRead|1001|128|1F");
                // With the reader switched on by INIT, hex 1F reaches the table plan as 31, padded
                // to 18 characters. A read error gives C.
                Assert.Equal("T-OC\n" + "31".PadRight(18), run.Reply());
                run.Device("OrderCardRead|1001|ORDER_CARD_READ_ERROR|");
                Assert.Equal("C", run.Reply());
                run.Till("001", "INIT", "000000");
                Assert.Equal("OK", run.Reply());
                run.Device("OrderCardRead|1001|128|1F");
                // INIT 000000 switches the reader off, so the same card now sends nothing.
                Assert.Null(run.Reply("001", 800));
            }
        }
    }
}
