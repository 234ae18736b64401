using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Card draws, sharing a card and the picture book.</summary>
    public class GachaTests
    {
        // Seeds of UnityEngine.Random for one draw: the starter again (a merge), or a new card.
        const int StarterSeed = 1;
        /// <summary>
        /// The seed that lands on a card the starter save doesn't own, so the draw adds an entry
        /// instead of merging.
        /// </summary>
        const int NewCardSeed = 16;
        /// <summary>
        /// Lands on the card of charType 3, whose bornCount the egg test follows.
        /// </summary>
        const int EggCardSeed = 4;

        /// <summary>
        /// With tutorialDone false the save keeps the tutorial step the new game left, so the draw
        /// runs as the tutorial's draw.
        /// </summary>
        static Play Gacha(bool tutorialDone = true)
        {
            Play play = new Play().NewGame();
            if (tutorialDone)
            {
                SystemModel system = play.Load<SystemModel>("SystemData");
                // Step 2 marks the tutorial's draw as done, so later draws leave clearTutorialNo
                // alone.
                system.clearTutorialNo = 2;
                play.Save(system, "SystemData");
            }
            return play.Start("GachaScene");
        }

        /// <summary>Cards ever drawn: each draw adds an entry or merges into one, raising MergeCount.</summary>
        static int Draws(Play play)
            => play.Load<GetPlayerList>("getPlayerList").getPlayerList.Sum(p => 1 + p.MergeCount) - 1;

        [Fact]
        public void ASingleDrawTakesTenCoinsAndSavesTheNewCard()
        {
            // The tutorial is still open, so this is the tutorial's draw: afterwards
            // clearTutorialNo reads 2 and the team-edit button shows.
            Play play = Gacha(tutorialDone: false);
            UnityEngine.Random.seed = NewCardSeed;
            play.Do("press PushGachaStart", "click", "wait 10");
            // A new game starts with 500 coins and one draw costs 10.
            Assert.Equal(490, play.Coin);
            // Time.timeScale must be back at 1 once the draw has finished.
            Assert.Equal(1f, Time.timeScale);
            List<PlayerParamModel> cards = play.Load<GetPlayerList>("getPlayerList").getPlayerList;
            // Ids 3 (the starter) and 4: the new card is added as an entry, not merged.
            Assert.Equal(new[] { 3, 4 }, cards.Select(c => c.uniquId).OrderBy(i => i));
            // GetCharNo stores the owned ids as strings; the picture book counts from it.
            Assert.Equal(new[] { "3", "4" }, play.LoadList<string>("GetCharNo"));
            Assert.Equal("剣士", Play.Text("CardNameText"));
            Assert.Equal(2, play.Load<SystemModel>("SystemData").clearTutorialNo);
            Assert.True(Play.Shown("teamEditButton"));
        }

        [Fact]
        public void TheBackKeyInTheMiddleOfADrawStillTakesTheTenCoins()
        {
            // Escape mid-animation goes home, but the ten coins stay spent.
            Play play = Gacha().Do("press PushGachaStart", "click", "key Escape");
            Assert.Equal(("HomeScene", 490), (play.Scene, play.Coin));
        }

        [Fact]
        public void DrawingAnOwnedCardMergesItWithinTheCapsAndSumsTheSoldiers()
        {
            Play play = Gacha();
            GetPlayerList owned = play.Load<GetPlayerList>("getPlayerList");
            // Atk 60 already sits at its cap, so the merge keeps it there and the screen marks it
            // (Max).
            owned.getPlayerList[0].atk = 60;
            owned.getPlayerList[0].num = 25;
            play.Save(owned, "getPlayerList");
            UnityEngine.Random.seed = StarterSeed;
            play.Do("press PushGachaStart", "wait 20");
            PlayerParamModel merged = play.Load<GetPlayerList>("getPlayerList").getPlayerList.Single();
            // Life, atk and delay have caps of their own; atk stays at 60 and MergeCount goes from
            // 0 to 1.
            Assert.Equal((1, 105f, 60f, 18f), (merged.MergeCount, merged.life, merged.atk, merged.delay));
            // num 25 plus the drawn card's soldiers ends at 30.
            Assert.Equal(30, merged.num);
            // The unit's copy of the card has to get the merged count as well as the owned list.
            Assert.Equal(30, play.Load<SelectedPlayerList>("selectedPlayerList").unit1SelectedPlayerList[0].num);
            Assert.Equal("★", Play.Text("MergeCardStarText"));
            Assert.EndsWith("(Max)", Play.Text("MergeAtk"));
            // A merge adds no new id to GetCharNo.
            Assert.Equal(new[] { "3" }, play.LoadList<string>("GetCharNo"));
        }

        [Fact]
        public void EachMergeOfAnEggCardLowersItsHatchTimeByOne()
        {
            Play play = Gacha();
            // Every pass restarts the scene with the same seed, so the same egg card comes up: the
            // first draw sets 10, and each merge after it lowers that by one.
            foreach (int hatchTime in new[] { 10, 9, 8 })
            {
                UnityEngine.Random.seed = EggCardSeed;
                play.Start("GachaScene").Do("press PushGachaStart", "wait 20");
                Assert.Equal(hatchTime, play.Load<GetPlayerList>("getPlayerList").getPlayerList.Single(c => c.charType == 3).bornCount);
            }
        }

        [Fact]
        public void TenDrawsTakeAHundredCoinsAndSaveTenCards()
        {
            // Ten draws cost 100 coins, taking the 500 to 400.
            Play play = Gacha().Do("press PushRenzokuGachaStart", "wait 12");
            Assert.Equal(400, play.Coin);
            // The starter counts as no draw, so ten draws plus the starter sum to 11 and the
            // result is 11 - 1.
            Assert.Equal(10, Draws(play));
            Assert.Equal(10, GameObject.FindGameObjectsWithTag("GachaRenzokuCard").Length);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void TheFreeDrawGivesFiveCardsOnceADay()
        {
            Play play = Gacha();
            Assert.True(Play.Find("freeGachaButton").GetComponent<Button>().interactable);
            // The free draw spends no coins and writes today's date, local time, as yyyy/MM/dd.
            play.Do("press PushFreeGachaStart", "wait 12");
            Assert.Equal(500, play.Coin);
            Assert.Equal(5, Draws(play));
            Assert.Equal(DateTime.Now.ToString("yyyy/MM/dd"), play.Load<SystemModel>("SystemData").lastFreeCardDelDate);
            // On the same day the button can't be pressed, so the count stays at 5.
            play.Start("GachaScene").Do("press PushFreeGachaStart", "wait 12");
            Assert.Contains("[host] freeGachaButton can't be pressed now", play.Printed);
            Assert.Equal(5, Draws(play));
        }

        [Fact]
        public void SharingADrawnCardSharesItsRarityAndName()
        {
            Play play = Gacha();
            UnityEngine.Random.seed = NewCardSeed;
            play.Do("press PushGachaStart", "wait 10", "press PushShareButton", "wait 0.5");
            Assert.Contains("[share] カードデルで「★1 剣士」をゲット！！", play.Printed);
            Assert.Contains("gochaimage.png", play.Printed);
        }

        [Fact]
        public void AfterABatchOnlyAnEnlargedCardCanBeShared()
        {
            // A batch shows ten cards, so sharing needs one to be enlarged first; without it the
            // alert opens and nothing is shared.
            Play play = Gacha().Do("press PushRenzokuGachaStart", "wait 12", "press PushShareButton");
            Assert.True(Play.Shown("AlertShareDialog"));
            Assert.DoesNotContain("[share]", play.Printed);
            play.Do("press CloseAlertShareDialog", "press PushRenzokuGachaCard", "wait 0.5", "press PushShareButton", "wait 0.5");
            Assert.Contains("[share] カードデルで「★", play.Printed);
        }

        [Fact]
        public void AFullCardBoxOpensItsDialogAndTakesNoCoins()
        {
            Play play = Gacha();
            SystemModel system = play.Load<SystemModel>("SystemData");
            // With the starter owned, a capacity of 0 makes the box full before any draw.
            system.maxCardNum = 0;
            play.Save(system, "SystemData");
            play.Do("press PushGachaStart", "wait 10");
            Assert.True(Play.Shown("MaxCardNumDialog"));
            // Owned cards / capacity: 1 of 0.
            Assert.Equal("1枚/0枚", Play.Text("CardNumText"));
            Assert.Equal(500, play.Coin);
        }

        [Fact]
        public void TooFewCoinsDisableTheDrawButtons()
        {
            Play play = Gacha();
            // 50 coins cover a single draw (10) but not ten draws (100); 9 covers neither.
            PlayerPrefs.SetInt("coin", 50);
            // The short wait lets the scene see the new coin count before the buttons are checked.
            play.Do("wait 0.1");
            Assert.True(Play.Find("startButton").GetComponent<Button>().interactable);
            Assert.False(Play.Find("renzokuGachaButton").GetComponent<Button>().interactable);
            PlayerPrefs.SetInt("coin", 9);
            play.Do("wait 0.1");
            Assert.False(Play.Find("startButton").GetComponent<Button>().interactable);
        }

        [Fact]
        public void ThePictureBookCountsTheOwnedCards()
        {
            new Play().NewGame().Start("ZukanScene");
            // One of 15 owned, and the only one is the starter, No.3.
            Assert.Equal("1 / 15", Play.Text("GetNoText"));
            Assert.Equal("No.3", Play.Text("NoText"));
        }
    }
}
