/*
 * Checks the plug-in's card logic directly, without the host: calcScore ranks five card numbers
 * from -1 for no paying hand up to 10 for a royal flush, getScorToString names each rank, isBlack
 * and isRed follow the suit, and getCard after shuffle deals each of the 52 cards once.
 */
using System.Collections.Generic;
using GUIPoker;
using Xunit;

namespace MyPoker.Tests
{
    public class TcardsTests
    {
        // card n: suit (n-1)/13, face n%13 with 1 an ace and 0 a king
        [Theory]
        [InlineData(new[] { 10, 11, 12, 13, 1 }, 10, "royal flush")]
        [InlineData(new[] { 18, 19, 20, 21, 22 }, 9, "straight flush")]
        [InlineData(new[] { 5, 18, 31, 44, 2 }, 7, "four of a kind")]
        [InlineData(new[] { 5, 18, 31, 2, 15 }, 6, "full house")]
        [InlineData(new[] { 27, 29, 33, 36, 38 }, 5, "flush")]
        [InlineData(new[] { 6, 20, 34, 48, 10 }, 4, "straight")]
        [InlineData(new[] { 1, 15, 29, 43, 5 }, 4, "straight")]
        [InlineData(new[] { 7, 20, 33, 2, 4 }, 3, "three of a kind")]
        [InlineData(new[] { 7, 20, 3, 16, 4 }, 2, "two pair")]
        [InlineData(new[] { 11, 24, 3, 5, 8 }, 1, "jacks or better")]
        [InlineData(new[] { 10, 23, 3, 5, 8 }, -1, "")]
        [InlineData(new[] { 2, 17, 32, 47, 9 }, -1, "")]
        public void CalcScoreRanksHands(int[] hand, int score, string name)
        {
            Tcardsgame cards = new Tcardsgame();

            // {1, 15, 29, 43, 5} has faces 1 to 5 in mixed suits, so the ace also counts low in a
            // straight; {10, 23, 3, 5, 8} holds only a pair of tens and ranks -1, whose name is
            // empty.
            Assert.Equal(score, cards.calcScore(hand));
            Assert.Equal(name, cards.getScorToString(score));
        }

        [Fact]
        public void ColourFollowsSuit()
        {
            Tcardsgame cards = new Tcardsgame();

            Assert.True(cards.isBlack(1) && cards.isBlack(52));
            Assert.True(cards.isRed(14) && cards.isRed(39));
            Assert.False(cards.isRed(13) || cards.isBlack(27));
        }

        [Fact]
        public void GetCardDealsEachCardOnceAfterSuffle()
        {
            Tcardsgame cards = new Tcardsgame();
            HashSet<int> dealt = new HashSet<int>();

            cards.shuffle();
            for (int i = 0; i < 52; i++)
                Assert.True(dealt.Add(cards.getCard()));
            Assert.Equal(52, dealt.Count);
            Assert.DoesNotContain(0, dealt);
        }
    }
}
