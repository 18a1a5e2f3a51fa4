/*
 * Runs the double-up gamble after a paying hand. On init it reads bet and score from myPoker.xml,
 * sets the stake to bet times score and deals five face-down cards. Each Black or Red click
 * reveals the next card: a right colour doubles the stake, while a wrong one zeroes it and hides
 * both buttons. Done returns to the poker window, and on close the stake is written back as money
 * for that window to collect.
 */
using System;
using MediaPortal.GUI.Library;
using MediaPortal.Profile;
using MediaPortal.Util;
namespace GUIPoker
{
    public class PokerWinWindow : GUIWindow
    {
        private enum Controls
        {
            btn_done=4,
            btn_black=5,
            btn_red=6,
            card1=24,
            card2=25,
            card3=26,
            card4=27,
            card5=28
        }
        private int bet;
        private int score;
        /// <summary>
        /// The current stake. It starts at bet × score and is the amount paid back.
        /// </summary>
        private int winscore;
        /// <summary>
        /// Cards revealed so far (0 to 5), which is also the position of the last card shown.
        /// </summary>
        private int turn;
        Tcardsgame pokercards = new Tcardsgame();
        private int[] deckCards = new int[5];
        public PokerWinWindow()
        {
        
        
        }
        public override int GetID
        {
            get
            {
                return 7179;
            }
            set
            {
            }
        }
        public override bool Init()
        {
            return Load(GUIGraphicsContext.Skin + @"\mypokerwin.xml");
        }
        protected override void OnClicked(int controlId, GUIControl control, MediaPortal.GUI.Library.Action.ActionType actionType)
        {
        }
        public override bool OnMessage(GUIMessage message)
        {
            switch (message.Message)
            {
                case GUIMessage.MessageType.GUI_MSG_WINDOW_INIT:
                    base.OnMessage(message);
                    onInit();
                    return true;
                case GUIMessage.MessageType.GUI_MSG_CLICKED:
                    int iControl = message.SenderControlId;
					if (iControl == (int)Controls.btn_done)
					{
						GUIWindowManager.ShowPreviousWindow();
					}
					// Allows at most five guesses, one per face-down card.
					if (turn < 5)
					{
						if (iControl == (int)Controls.btn_black)
						{
							testCard(1);

						}
						if (iControl == (int)Controls.btn_red)
						{
							testCard(2);

						}
					}
                    break;
                // The stake is written on every close, so the poker window reads the final stake
                // whether it was kept or lost.
                case GUIMessage.MessageType.GUI_MSG_WINDOW_DEINIT:
                    using (Settings xmlwriter = new Settings("myPoker.xml"))
                    {
                        xmlwriter.SetValue("myPoker", "money", winscore.ToString());
                    }
                    break;

            }
            return base.OnMessage(message);
        }

        /// <summary>
        /// Type 1 guesses black and type 2 guesses red. For example, bet 2 on a full house (score
        /// 6) starts at 12. Two right guesses give 24 and then 48, and a wrong one sets 0. After a
        /// loss the hidden buttons stop further guesses.
        /// </summary>
        public bool testCard(int type)
        { 
            turn++;
            bool iswin=false;

            setCard(turn, deckCards[turn- 1], true);
            if ((type == 1) && (pokercards.isBlack(deckCards[turn - 1]))) iswin = true;
            if ((type == 2) && (pokercards.isRed(deckCards[turn - 1]))) iswin = true;
            if (iswin)
            {
                winscore *= 2;
            }
            else
            {
                GUIControl.HideControl(GetID, (int)Controls.btn_black);
				GUIControl.HideControl(GetID, (int)Controls.btn_red);  
				winscore = 0;
				GUIPropertyManager.SetProperty("#wintxt", "You lose"); 
            }   
			GUIPropertyManager.SetProperty("#winsum",winscore.ToString());
            return iswin;
        }
        /// <summary>
        /// The stake starts at bet × score, so bet 3 with three of a kind (score 3) gives 9. The
        /// turn count is reset so guesses reveal positions 1 to 5 in order.
        /// </summary>
        public void onInit()
        {

            XmlSettingsProvider xmlreader = new XmlSettingsProvider("myPoker.xml");
            bet = int.Parse((string)xmlreader.GetValue("myPoker", "bet"));
            score = int.Parse((string)xmlreader.GetValue("myPoker", "score"));
            winscore = bet * score;
            GUIPropertyManager.SetProperty("#wintxt", pokercards.getScorToString(score)); 
			GUIPropertyManager.SetProperty("#winsum", winscore.ToString());
            GUIControl.ShowControl(GetID, (int)Controls.btn_black);
            GUIControl.ShowControl(GetID, (int)Controls.btn_red);

            pokercards.shuffle();
            turn = 0;
            for (int i = 1; i < 6; i++)
            {
                setCard(i, 0, false);
                deckCards[i - 1] = pokercards.getCard();
            }

        }
        /// <summary>
        /// Uses the same mapping as the poker window: position 1 to 5 is image control 23 +
        /// position, and 0 shows the card back.
        /// </summary>
        private void setCard(int cardNum, int cardType, bool playSound)
        {
            GUIImage MyImageControl = (GUIImage)GetControl(23 + cardNum);

            if (cardType == 0)
            {
                MyImageControl.SetFileName(GUIGraphicsContext.Skin + @"\media\poker\deck_background.png");
            }
            
            if (cardType > 0)
            {
                MyImageControl.SetFileName(GUIGraphicsContext.Skin + string.Format(@"\media\poker\card{0}.png", cardType));
                if (playSound)
                {
                    Utils.PlaySound(GUIGraphicsContext.Skin + @"\media\poker\play.wav", false, true);
                }
            }
        }

    }
}
