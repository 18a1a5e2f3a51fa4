using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using MediaPortal;
using MediaPortal.GUI.Library;
using Xunit;

namespace MyPoker.Tests
{
    // The plug-in as the host joins it: loaded from its dll, its windows on the real skin.
    public class PokerWindowsTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so this load runs before each one; Load
        /// returns false, and fails the test, when a window's Init returns false or no ISetupForm
        /// type is found.
        /// </summary>
        public PokerWindowsTests()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            Assert.True(Program.Load(Path.Combine(folder, "MyPoker.dll"), Path.GetFullPath(Path.Combine(folder, "../../../../skin"))));
        }

        /// <summary>
        /// Commands run back to back with no render between them, then one render pass follows;
        /// Screen clears the played sounds, so each returned screen lists only sounds from its own
        /// commands.
        /// </summary>
        private static string Play(params string[] commands)
        {
            foreach (string command in commands)
                Program.Command(command);
            Program.Render();
            return Program.Screen();
        }

        /// <summary>
        /// GetField with NonPublic and Instance finds only fields declared on the window's own
        /// class, not private fields of a base class; for a name it does not find it returns null,
        /// and SetValue then throws.
        /// </summary>
        private static void SetField(GUIWindow window, string name, object value)
        {
            window.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, value);
        }

        /// <summary>
        /// Controls 24 to 28 are the five card images in order; the cast throws if the skin gives
        /// any of these ids a type other than image.
        /// </summary>
        private static string[] Cards(int windowId)
        {
            GUIWindow window = GUIWindowManager.GetWindow(windowId);
            return Enumerable.Range(24, 5).Select(id => ((GUIImage)window.GetControl(id)).FileName).ToArray();
        }

        [Fact]
        public void HostOpensTheGameWithOnlyPlayShown()
        {
            // No command has run, so this is the window as Load opened it; Screen skips images
            // without a file name, so the pattern rejects buttons 3, 4 and 30 to 39, any HELD
            // label and any card image.
            string screen = Program.Screen();

            Assert.StartsWith("window 7178", screen);
            Assert.Contains("button 2: Play", screen);
            Assert.DoesNotMatch(@"button (3|4|3\d)|HELD|image", screen);
        }

        [Fact]
        public void PlayStartsAGameAndBetCyclesFromOneToNine()
        {
            string screen = Play("click 2");

            Assert.Contains("Score 100", screen);
            Assert.Contains("Bet   1", screen);
            Assert.Contains("Turn left   100", screen);
            Assert.Contains("button 38: Hold", screen);
            Assert.All(Cards(7178), card => Assert.EndsWith("deck_background.png", card));
            // The bet starts at 1, so nine clicks of button 4 give 2 through 9 and then wrap to 1;
            // #b is read straight after each command, with no render.
            for (int bet = 2; bet <= 10; bet++)
            {
                Program.Command("click 4");
                Assert.Equal((bet > 9 ? 1 : bet).ToString(), GUIPropertyManager.GetProperty("#b"));
            }
            // Once a hand is dealt, the next click on button 4 leaves #b at 1.
            Play("click 3");
            Play("click 4");
            Assert.Equal("1", GUIPropertyManager.GetProperty("#b"));
            // Score and turns read 99, as after one deal at bet 1, and no HELD label is left.
            screen = Play("click 34", "click 2", "click 3");
            Assert.Contains("Score 99", screen);
            Assert.Contains("Turn left   99", screen);
            Assert.DoesNotContain("HELD", screen);
        }

        [Fact]
        public void DealTakesTheBetAndATurnAndTurnsFiveCards()
        {
            Play("click 2", "click 4");
            // key 0 deals as button 3 does: the bet of 2 comes off 100, leaving 98, and one turn
            // is used.
            string screen = Play("key 0");

            Assert.Contains("Score 98", screen);
            Assert.Contains("Turn left   99", screen);
            string[] cards = Cards(7178);
            Assert.Equal(5, cards.Distinct().Count());
            Assert.All(cards, card => Assert.True(File.Exists(card) && !card.EndsWith("deck_background.png")));
            // The sounds from click 2 and click 4 were cleared by the first Play, so the five
            // play.wav lines, as many as the cards, come from this deal alone.
            Assert.Equal(5, Regex.Matches(screen, "sound: play.wav").Count);
        }

        [Fact]
        public void TheLastTurnIsDrawnAndThenNoHandIsDealt()
        {
            Play("click 2");
            GUIWindow game = GUIWindowManager.GetWindow(7178);
            // Only one turn is left, so after this game's draw Deal is disabled and key 0 changes
            // neither score nor turns.
            SetField(game, "turn_left", 1);
            Play("click 3");
            // TcardsTests ranks {10, 23, 3, 5, 8} at -1; with all five cards held, the draw pays
            // nothing and the score stays at 100 less the bet of 1.
            SetField(game, "deckCards", new[] { 10, 23, 3, 5, 8 });
            string screen = Play("click 34", "click 35", "click 36", "click 37", "click 38", "click 3");

            Assert.False(game.GetControl(34).Enabled);
            Assert.Contains("button 3: Deal (disabled)", screen);
            screen = Play("key 0");
            Assert.Contains("Score 99", screen);
            Assert.Contains("Turn left   0", screen);
        }

        [Fact]
        public void HeldCardsStayThroughTheDraw()
        {
            Play("click 2", "click 3");
            string[] dealt = Cards(7178);
            // Button 35 is clicked twice and ends unheld, and key 3 holds the third card, so only
            // labels 29 and 31 read HELD and the line after them is a button.
            Assert.Matches("label 29: HELD\nlabel 31: HELD\nbutton", Play("click 34", "click 35", "click 35", "key 3"));
            Play("click 3");
            string[] drawn = Cards(7178);

            Assert.Equal(dealt[0], drawn[0]);
            Assert.Equal(dealt[2], drawn[2]);
            // Each of the three unheld cards is replaced by a card that was not among the five
            // dealt.
            Assert.Empty(new[] { drawn[1], drawn[3], drawn[4] }.Intersect(dealt));
            GUIWindow game = GUIWindowManager.GetWindow(7178);
            // After the draw, the HELD labels are hidden and hold button 34 is disabled.
            Assert.False(game.GetControl(29).Visible || game.GetControl(31).Visible || game.GetControl(34).Enabled);
        }

        [Fact]
        public void APayingHandIsDoubledAndBroughtBackIntoScore()
        {
            Play("click 2", "click 4");
            GUIWindow game = GUIWindowManager.GetWindow(7178);
            // Money 2 less the bet of 2 taken at the deal leaves 0, so the final score of 24 is
            // the doubled win alone.
            SetField(game, "money", 2);
            Play("click 3");
            // TcardsTests ranks this full house at 6; win label 11 then shows 12, which matches 6
            // times the bet of 2.
            SetField(game, "deckCards", new[] { 5, 18, 31, 2, 15 });
            string screen = Play("click 34", "click 35", "click 36", "click 37", "click 38", "click 3");

            Assert.StartsWith("window 7179", screen);
            Assert.Contains("label 10: full house", screen);
            Assert.Contains("label 11: 12", screen);
            GUIWindow doubleUp = GUIWindowManager.GetWindow(7179);
            SetField(doubleUp, "deckCards", new[] { 1, 40, 14, 27, 2 });
            // Button 5 in the double-up window doubles the win in label 11 from 12 to 24 with
            // these cards in place.
            Assert.Contains("label 11: 24", Play("click 5"));
            screen = Play("click 4");

            Assert.StartsWith("window 7178", screen);
            Assert.Contains("Score 24", screen);
            // The newline right after Deal checks that no (disabled) suffix follows once a paying
            // hand has come back.
            Assert.Contains("button 3: Deal\n", screen);
        }
    }
}
