/*
 * Models a 52-card deck and scores five-card hands for the poker windows. Cards are numbers 1 to
 * 52. getSuit splits a number into suit group 0–3, and getFace gives its face 2–14 with ace high.
 * calcScore ranks a hand from 10 (royal flush) down to 1 (jacks or better), or -1. shuffle must
 * run before each round of getCard calls, since it clears the dealt flags getCard depends on.
 */
using System;
using MediaPortal.Profile;
using MediaPortal.GUI.Library;

namespace GUIPoker
{
    public class Tcardsgame
    {
        /// <summary>
        /// Deck order. init fills it with 1 to 52 and shuffle swaps its entries.
        /// </summary>
        protected int[] _cards = new int[52];
        /// <summary>
        /// Dealt flag per index. getCard sets it and init clears it.
        /// </summary>
        protected bool[] _iscardmoved = new bool[52];

        public void init()
        {
            
            for (int i = 0; i < 52;i++)
            {
                _cards[i] = i+1;
                _iscardmoved[i] = false;
            }
        
        }
        /// <summary>
        /// Suit groups 1 and 2 count as red, and 0 and 3 as black. So card 14 (group 1) is red.
        /// </summary>
        public bool isRed(int card)
        {
            int suit = getSuit(card);
            if ((suit == 1) || (suit == 2)) return true;
            return false;
        }
        public bool isBlack(int card)
        {
            int suit = getSuit(card);
            if ((suit == 0) || (suit == 3)) return true;
            return false;
        }
        /// <summary>
        /// Resets the deck, then swaps 105 randomly chosen pairs. A pair may pick the same index
        /// twice, which swaps nothing.
        /// </summary>
        public void shuffle()
        {
            int i, temp, first, second;
            Random rand = new Random();
            init();
            for(i=1; i<106;i++)
            {
                first = rand.Next(52);
                second = rand.Next(52);
                temp=_cards[first];
                _cards[first]=_cards[second];
                _cards[second]=temp;
            }
        
        }
        /// <summary>
        /// Tries random indices until one is not yet dealt, marks it and returns index + 1. Results
        /// are therefore 1 to 52 and unique until the next shuffle. Only 52 calls can succeed per
        /// shuffle, since a further call finds no free index and keeps looping.
        /// </summary>
        public int getCard()
        {
            int index=0;
            try
            {
                bool isok = false;
                Random rand = new Random();

                while (!isok)
                {
                    index = rand.Next(52);
                    if (!_iscardmoved[index]) { isok = true; _iscardmoved[index] = true; }

                }

            }
            catch(IndexOutOfRangeException e)
            {
                MediaPortal.GUI.Library.Log.Write(" Index out :{0}, {1}, i= {2} ",e.Message,e.StackTrace,index.ToString());
            }
            return index+1;
        }
        /// <summary>
        /// Integer division groups numbers in blocks of 13: 1–13 give 0, 14–26 give 1, and 40–52
        /// give 3.
        /// </summary>
        public int getSuit(int card)
        {
            return (card - 1) / 13;
        }
        /// <summary>
        /// Remainder 1 becomes 14 so aces rank high, and remainder 0 becomes 13. For example, card
        /// 27 gives 14, card 26 gives 13 and card 15 gives 2.
        /// </summary>
        public int getFace(int card)
        {
            int face = card % 13;

            if (face == 1)
                face = 14;

            if (face == 0)
                face = 13;

            return face;
        }
        /// <summary>
        /// Returns an empty string for any score not listed, including -1.
        /// </summary>
        public string getScorToString(int scor)
        {
            string res = "";
            if (scor == 10) res = "royal flush";
            if (scor == 9) res = "straight flush";
            if (scor == 7) res = "four of a kind";
            if (scor == 6) res = "full house";
            if (scor == 5) res = "flush";
            if (scor == 4) res = "straight";
            if (scor == 3) res = "three of a kind";
            if (scor == 2) res = "two pair";
            if (scor == 1) res = "jacks or better";
            return res;
        }
        /// <summary>
        /// First checks for a single suit, then sorts the faces so equal faces sit together and a
        /// straight reads as five consecutive values. Tests run from the best hand down and return
        /// at the first match, so a full house never reaches the three-of-a-kind or two-pair
        /// checks.
        /// </summary>
        public int calcScore(int[] cards)
        {
            int score = 0;
            bool samesuit = true;
            int suit = getSuit(cards[0]);

            for (int i = 1; i < 5; i++)
            {
                if (suit != getSuit(cards[i]))
                {
                    samesuit = false;
                    break;
                }
            }

            int[] sameface = new int[5];

            for (int i = 0; i < 5; i++)
            {
                sameface[i] = getFace(cards[i]);
            }

            Array.Sort(sameface);
            bool straight = true;
            for (int i = 0; i < 4; i++)
            {
                if (sameface[i] + 1 != sameface[i + 1])
                {
                    straight = false;
                    break;
                }
            }

            // 10-J-Q-K-A sorts as 10 to 14. The ace-low A-2-3-4-5 sorts as 2,3,4,5,14; it counts
            // as a straight, but never as a royal flush.
            bool aceHighStraight = straight && sameface[4] == 14;
            if (!straight && sameface[0] == 2 && sameface[1] == 3 && sameface[2] == 4 && sameface[3] == 5 && sameface[4] == 14)
                straight = true;

            if (aceHighStraight)
            {//10 
                if (samesuit) { score = 10; return score; }
            }
            if (straight)
            {
                if (samesuit) { score = 9; return score; }
            }
            // After sorting, four equal faces sit at positions 0–3 or 1–4.
            if ((sameface[0] == sameface[1]) && (sameface[1] == sameface[2]) && (sameface[2] == sameface[3]))
            { score = 7; return score; }
            if ((sameface[1] == sameface[2]) && (sameface[2] == sameface[3]) && (sameface[3] == sameface[4]))
            { score = 7; return score; }

            // A full house after sorting is three equal faces then two, or two then three.
            if ((sameface[0] == sameface[1]) && (sameface[1] == sameface[2]) && (sameface[3] == sameface[4]))
            { score = 6; return score; }
            if ((sameface[0] == sameface[1]) && (sameface[2] == sameface[3]) && (sameface[3] == sameface[4]))
            { score = 6; return score; }
            if (samesuit)
            {
                score = 5;
                return score;
            }
            if (straight)
            {
                score = 4;
                return score;
            }
            if ((sameface[0] == sameface[1]) && (sameface[1] == sameface[2]))
            { score = 3; return score; }
            if ((sameface[1] == sameface[2]) && (sameface[2] == sameface[3]))
            { score = 3; return score; }
            if ((sameface[2] == sameface[3]) && (sameface[3] == sameface[4]))
            { score = 3; return score; }
            if ((sameface[0] == sameface[1]) && (sameface[2] == sameface[3]))
            { score = 2; return score; }
            if ((sameface[0] == sameface[1]) && (sameface[3] == sameface[4]))
            { score = 2; return score; }
            if ((sameface[1] == sameface[2]) && (sameface[3] == sameface[4]))
            { score = 2; return score; }

            // A lone pair pays only if its face is above 10: jacks (11), queens, kings or aces
            // (14).
            if ((sameface[0] > 10) && (sameface[0] == sameface[1]))
            { score = 1; return score; }
            if ((sameface[1] > 10) && (sameface[1] == sameface[2]))
            { score = 1; return score; }
            if ((sameface[2] > 10) && (sameface[2] == sameface[3]))
            { score = 1; return score; }
            if ((sameface[3] > 10) && (sameface[3] == sameface[4]))
            { score = 1; return score; }
            // -1 means no paying hand, and testIfWin treats any score not above 0 as a loss.
            score = -1;
            return score;
        }
    }
}
