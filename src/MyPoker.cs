/*
 * Runs a five-card draw poker game window: Play (newGame) resets the bank to 100 and gives 100
 * hands, Deal (button or remote key 0) runs drawGame, and remote keys 1–5 or the hold buttons mark
 * cards to keep. drawGame alternates between a fresh five-card deal and a redraw of unheld cards,
 * with _isfirsttime showing which comes next. Both steps set flags that make Render reveal the
 * cards one by one. When a redraw's reveal ends, a paying hand is scored, its score and bet are
 * saved to myPoker.xml and the win window opens. Its result comes back through the same file when
 * this window is initialised again.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using MediaPortal.GUI.Library;
using MediaPortal.Profile;
using MediaPortal.Util;

namespace GUIPoker
{
    public class MyPoker : GUIWindow, ISetupForm
    {
        private enum Option
        {
            waitTime = 100
        }
		private int timeCount;
        /// <summary>
        /// The player's bank. Each fresh deal subtracts bet, and a return from the win window adds
        /// the winnings read from myPoker.xml.
        /// </summary>
        private int money=100;
        private int bet ;
        /// <summary>
        /// Hands left. Each fresh deal takes one, and Deal is disabled once this or money drops
        /// below 1.
        /// </summary>
        private int turn_left=100;
		/// <summary>
		/// Reveal position: 0 before a reveal, 1 to 5 as each card is shown, and 6 once the reveal
		/// is done.
		/// </summary>
		private int currentCard;
        private bool canDraw;
        /// <summary>
        /// False until the first window init has hidden the game controls. OnAction ignores remote
        /// keys until then.
        /// </summary>
        private bool _isStarted;
        private bool _iswin;
        /// <summary>
        /// True when the next deal is a fresh hand, which charges the bet and deals five new cards.
        /// False while the player may hold cards before the redraw. testDrawState flips it after
        /// each reveal.
        /// </summary>
        private bool _isfirsttime = true;
        /// <summary>
        /// False while a reveal is running. Buttons and keys that start or change a hand wait for
        /// it to be true.
        /// </summary>
        private bool _isdrawfinish = true;
        private bool[] heldCards = new bool[5];
        private int[] deckCards = new int[5];
        Tcardsgame pokercards = new Tcardsgame();

        /// <summary>
        /// Control ids from the skin file. The card, held-label and held-button groups each use
        /// five consecutive ids, so position i is reached by adding i to the first id.
        /// </summary>
        private enum Controls
        {
            btn_play = 2,
            btn_deal = 3,
            btn_bet = 4,
            card1 = 24,  
            card2 = 25,  
            card3 = 26,  
            card4 = 27,  
            card5 = 28,  
            txtheld1=29,
            txtheld2=30,
            txtheld3=31,
            txtheld4=32,
            txtheld5=33,
            btnheld1=34,
            btnheld2=35,
            btnheld3=36,
            btnheld4=37,
            btnheld5=38 
        }
        #region ISetupForm Members

        public MyPoker()
        {

        }

        public string PluginName()
        {
            return "My Poker";
        }

        public string Description()
        {
            return "My Poker";
        }

        public string Author()
        {
            return "Velnovex";
        }

        public void ShowPlugin()
        {
            MessageBox.Show("Nothing to configure");
        }

        public bool CanEnable()
        {
            return true;
        }

        public int GetWindowId()
        {
            return 7178;
        }

        public bool DefaultEnabled()
        {
            return true;
        }

        public bool HasSetup()
        {
            return true;
        }

        public bool GetHome(out string strButtonText, out string strButtonImage, out string strButtonImageFocus, out string strPictureImage)
        {
            strButtonText = PluginName();

            strButtonImage = string.Empty;
            strButtonImageFocus = string.Empty;

            strPictureImage = string.Empty;
            return true;
        }
        #endregion
        public override int GetID
        {
            get
            {
                return 7178;
            }
            set
            {
            }
        }
        public override bool Init()
        {
            return Load(GUIGraphicsContext.Skin + @"\mypoker.xml");
        }
        protected override void OnClicked(int controlId, GUIControl control, MediaPortal.GUI.Library.Action.ActionType actionType)
        {
            base.OnClicked(controlId, control, actionType);
        }

        protected override void OnPageLoad()
        {
        }
        /// <summary>
        /// Position cardNum (1 to 5) maps to image control 23 + cardNum, so position 1 is card1
        /// (24). Type 0 shows the card back. A positive card number shows card{n}.png and can play
        /// the deal sound. A negative value leaves the image as it was.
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

        /// <summary>
        /// While a reveal is pending, each frame gives renderCards a chance to show the next card
        /// before the base window draws.
        /// </summary>
        public override void Render(float timePassed)
        {
            if ((canDraw) && !_isdrawfinish)
                renderCards();
            base.Render(timePassed);
        }


        /// <summary>
        /// Keys act only after start-up and while no reveal runs. Key 0 deals. A fresh hand also
        /// needs money and hands left, but the redraw is always allowed. Keys 1–5 toggle holds on
        /// positions 0–4.
        /// </summary>
        public override void OnAction(MediaPortal.GUI.Library.Action action)
        {
            if ((_isdrawfinish) && (_isStarted))
            {
                if ((action.wID == MediaPortal.GUI.Library.Action.ActionType.REMOTE_0) && (_isdrawfinish) && (!_isfirsttime || ((money > 0) && (turn_left > 0))))
                {
                    drawGame();
                }

                if (action.wID == MediaPortal.GUI.Library.Action.ActionType.REMOTE_1)
                {
                    toggleHeld(0);
                }
                if (action.wID == MediaPortal.GUI.Library.Action.ActionType.REMOTE_2)
                {
                    toggleHeld(1);
                }
                if (action.wID == MediaPortal.GUI.Library.Action.ActionType.REMOTE_3)
                {
                    toggleHeld(2);
                }
                if (action.wID == MediaPortal.GUI.Library.Action.ActionType.REMOTE_4)
                {
                    toggleHeld(3);
                }
                if (action.wID == MediaPortal.GUI.Library.Action.ActionType.REMOTE_5)
                {
                    toggleHeld(4);
                }
            }
            base.OnAction(action);
        }
        /// <summary>
        /// Advances at most once per 200 ms. Starting from 0, the first step shows position 1 and
        /// the fifth shows position 5. The sixth ends the reveal and calls testDrawState. The
        /// unsigned cast keeps the elapsed time right when TickCount wraps negative.
        /// </summary>
        private void renderCards()
        {
             if ((uint)(Environment.TickCount - timeCount) > 200)
            {
                timeCount = Environment.TickCount;
                currentCard++;
                if ((currentCard > 0) && (currentCard < 6))
                {
                    setCard(currentCard, deckCards[currentCard - 1], true);
                }
                if (currentCard > 5)
                {
                    _isdrawfinish = true;
                    testDrawState();
                }
            }

        }
        /// <summary>
        /// Any score above 0 (1 to 10) is a paying hand. Score and bet are saved for the win window
        /// to read on its init. _iswin makes OnInit collect the result on return. A losing hand
        /// changes nothing.
        /// </summary>
        private bool testIfWin() { 

            int res=pokercards.calcScore(deckCards);
            if (res > 0)
            {
                XmlSettingsProvider xml = new XmlSettingsProvider(@"myPoker.xml");
                xml.SetValue("myPoker", "score", res.ToString());
                xml.SetValue("myPoker", "bet", bet.ToString());
                xml.Save();
                _iswin = true;
                GUIWindowManager.ActivateWindow(7179);
            }
            return false;
        }
        /// <summary>
        /// Runs when a reveal finishes. After a fresh deal it only clears _isfirsttime, so the
        /// player can hold cards and redraw. After a redraw it arms the next fresh deal, clears all
        /// holds and their labels, and scores the hand.
        /// </summary>
        private void testDrawState()
        {
            if (_isfirsttime) { _isfirsttime = false; return; }
            _isfirsttime = true;
            for (int i = 0; i < 5; i++)
            {GUIControl.HideControl(GetID, (int)Controls.txtheld1 + i); heldCards[i] = false;}
            testIfWin();

        }
        /// <summary>
        /// Starts a session. All positions show the card back with holds cleared, Deal and Bet
        /// appear with Deal enabled, and the bet, bank and hand count go to 1, 100 and 100.
        /// </summary>
        private void newGame()
        { 
           for (int i = 0; i < 5;i++) 
           {
               GUIControl.ShowControl(GetID, ((int)Controls.btnheld1 + i));
               GUIControl.HideControl(GetID, ((int)Controls.txtheld1 + i));
               heldCards[i] = false;
               setCard((1 + i),0,false);
           }
           _isfirsttime = true;
           GUIControl.ShowControl(GetID, (int)Controls.btn_deal);
           GUIControl.EnableControl(GetID, (int)Controls.btn_deal);
           GUIControl.ShowControl(GetID, (int)Controls.btn_bet);
           GUIPropertyManager.SetProperty("#txtsco", "Score");
		   GUIPropertyManager.SetProperty("#txtbet", "Bet  ");
		   GUIPropertyManager.SetProperty("#txtturn", "Turn left  ");
		   bet = 1;
		   money=100;
		   turn_left=100;
		   showScore();
           pokercards.shuffle();
        }
        /// <summary>
        /// drawGame calls this before the reveal flips _isfirsttime, so it only acts on a redraw.
        /// When money or hands are used up, Deal is disabled. OnInit enables it again if winnings
        /// bring money back above 0.
        /// </summary>
        private void testEndGame()
        {
          if (!_isfirsttime && ((money < 1) || (turn_left<1)))
                GUIControl.DisableControl(GetID, (int)Controls.btn_deal);
        }
        private void showScore() {
            GUIPropertyManager.SetProperty("#b", bet.ToString());
			GUIPropertyManager.SetProperty("#sco", money.ToString());
			GUIPropertyManager.SetProperty("#turn", turn_left.ToString());
        
        }
        /// <summary>
        /// A fresh hand shuffles, charges the bet, uses one hand, deals five cards face down and
        /// enables the hold buttons. For example, money 100 with bet 3 leaves 97 and 99 hands. A
        /// redraw replaces only unheld cards and disables the hold buttons. Both restart the
        /// reveal.
        /// </summary>
        private void drawGame()
        {
            int i;
            if (_isfirsttime)
            {
                pokercards.shuffle();
                money -= bet;
                turn_left--;

                for (i = 0; i < 5; i++)
                {
                    deckCards[i] = pokercards.getCard();
                    setCard((1 + i), 0, false);
                    GUIControl.EnableControl(GetID, (int)Controls.btnheld1 + i);
                }
            }
            else
            {
                for (i = 0; i < 5; i++)
                {
                    if (!heldCards[i])
                        deckCards[i] = pokercards.getCard();
                    GUIControl.DisableControl(GetID, (int)Controls.btnheld1 + i);
                }
            }
            testEndGame();
            canDraw = true;
            _isdrawfinish = false;
            currentCard = 0;
            showScore();
        }
        /// <summary>
        /// Window init runs the base handler before OnInit so the controls exist. Clicks are
        /// ignored while a reveal runs.
        /// </summary>
        public override bool OnMessage(GUIMessage message)
        {
            switch (message.Message)
            {
                case GUIMessage.MessageType.GUI_MSG_WINDOW_INIT:
                    base.OnMessage(message);
                    return OnInit();

                case GUIMessage.MessageType.GUI_MSG_CLICKED:
                    int iControl = message.SenderControlId;

					if ((iControl == (int)Controls.btn_play) && (_isdrawfinish))
					{
						newGame();
					}
					if ((iControl == (int)Controls.btn_deal) && (_isdrawfinish))
					{
						drawGame();
					}
					if ((iControl == (int)Controls.btn_bet) && (_isdrawfinish) && (_isfirsttime))
					{
						bet++;
						// The bet cycles from 1 to 9. A press at 9 goes back to 1.
						if (bet > 9) bet = 1;
						showScore();
					}
					for (var i = 0; i < 5; i++)
						if (iControl == (int)Controls.btnheld1 + i)
							toggleHeld(i);
                    
                    break;
            }
            return base.OnMessage(message);
        }

        /// <summary>
        /// Flips the hold on position index (0 to 4) and shows or hides its held label to match.
        /// </summary>
        private void toggleHeld(int index)
        { 
            if (!heldCards[index])
            {
                GUIControl.ShowControl(GetID,(int)(Controls.txtheld1 + index));
                heldCards[index] = !heldCards[index];
                return;
            }
                GUIControl.HideControl(GetID,(int)(Controls.txtheld1 + index));
                heldCards[index] = !heldCards[index];
        }
        /// <summary>
        /// After the win window, adds its stored money value (0 after a lost gamble) and re-enables
        /// Deal if money and hands remain. On first open, hides the hold, deal and bet controls
        /// until Play starts a session.
        /// </summary>
        private bool OnInit()
        {
            if (_iswin)
            {
                _iswin = false;
                using (Settings xmlreader = new Settings("myPoker.xml"))
                {
                    money += int.Parse(xmlreader.GetValue("myPoker", "money"));
                    if ((money > 0) && (turn_left > 0)) GUIControl.EnableControl(GetID, (int)Controls.btn_deal);
                    
                    showScore();
                }
            }
            if (!_isStarted)
            {
                for (int i = 0; i < 5; i++)
                {
                    GUIControl.HideControl(GetID, (int)(Controls.txtheld1 + i));
                    GUIControl.HideControl(GetID, (int)(Controls.btnheld1 + i));
                }
                GUIControl.HideControl(GetID, (int)Controls.btn_deal);
                GUIControl.HideControl(GetID, (int)Controls.btn_bet);
                GUIPropertyManager.SetProperty("#txtsco", " ");
                GUIPropertyManager.SetProperty("#txtbet", " ");
                GUIPropertyManager.SetProperty("#txtturn", " ");
                bet = 1;
                _isStarted = true;
            }
            return true;
        }
    }
}
