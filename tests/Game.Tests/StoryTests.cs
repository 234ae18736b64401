/*
 * Tests of story scenes and the battles around them. BattleTests.Ready reaches a ready player and
 * BattleTests.Fight finishes a fight. The tests check the scene and stage number held by
 * MainManager, coins, the soldier counts in the saved card and unit lists, and the ad lines
 * printed for reward videos.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Story scenes, the tutorial run, endless and training battles, revival, the ending.</summary>
    public class StoryTests
    {
        [Fact]
        public void WatchingAStoryScenePlaysItsLinesThenItsBattle()
        {
            Play play = BattleTests.Ready().Do("press PushStory 5");
            // Under a parent away from the origin, the first line still moves Alice up by its 0.5.
            GameObject stage = new GameObject("StageOffset");
            stage.transform.position = new Vector3(3f, 0f, 0f);
            Transform alice = Play.Find("Player1").transform;
            alice.SetParent(stage.transform, true);
            play.Do("wait 2");
            Assert.Equal("StoryScene", play.Scene);
            Assert.Equal("第5章", Play.Text("StoryText"));
            Assert.Equal((0f, -0.5f), (alice.position.x, alice.position.y));
            Assert.Equal("Alice", Play.Text("charNameText"));
            // Each click advances one line. The waits give the text, and then the move into
            // battle, time to finish before anything is read.
            play.Do("click", "wait 1.5");
            Assert.Equal("Alice、第5章へ行こう。", Play.Text("StoryText"));
            play.Do("click", "wait 0.5");
            Assert.Equal(("BattleScene", 5), (play.Scene, MainManager.StageNo));
        }

        [Fact]
        public void SkippingAStoryGoesStraightToItsBattle()
        {
            Play play = BattleTests.Ready().Do("press PushStory 7", "press PushSkipButton");
            Assert.Equal(("BattleScene", 7), (play.Scene, MainManager.StageNo));
        }

        [Fact]
        public void TheTutorialRunGoesThroughChapterTwoToHome()
        {
            Play play = new Play().NewGame();
            // Dev mode is set after NewGame. The six tutorial presses must step through the
            // tutorial and hide its canvas.
            PlayerPrefs.SetInt("DevMode", 1);
            Assert.True(Play.Shown("buttonDetail0"));
            for (int i = 0; i < 6; i++) play.Do("press tutrialButton");
            Assert.False(Play.Shown("tutrialCanvas"));
            BattleTests.Fight(play).Do("press PushBackButton");
            // Winning the tutorial battle leads to chapter 2's story. Winning that battle leads
            // home with the tutorial marked and 560 coins, which is 60 over a new game's 500.
            Assert.Equal(("StoryScene", 2), (play.Scene, MainManager.StageNo));
            play.Do("press PushSkipButton");
            BattleTests.Fight(play).Do("press PushBackButton");
            Assert.Equal("HomeScene", play.Scene);
            Assert.Equal(1, play.Load<SystemModel>("SystemData").clearTutorialNo);
            Assert.Equal(560, play.Coin);
        }

        [Fact]
        public void AnEndlessBattleAtTheHighestLevelPaysAndUnlocksTheNextLevel()
        {
            Play play = BattleTests.Ready(devMode: true);
            SystemModel system = play.Load<SystemModel>("SystemData");
            // Level 3 is written into the save before the select scene starts, so the scene loads
            // it as the highest level reached.
            system.endressLv = 3;
            play.Save(system, "SystemData");
            play.Start("BattleSelectScene").Do("press OpenEndressBattleBoardButton", "press PushEndressLvUpButton");
            // Up at the highest level stays at Lv.3, and three downs stop at Lv.1, so the level is
            // held at both ends. Two ups then select Lv.3 again.
            Assert.Equal("Lv.3", Play.Text("endressButtonText2"));
            play.Do("press PushEndressLvDownButton", "press PushEndressLvDownButton", "press PushEndressLvDownButton");
            Assert.Equal("Lv.1", Play.Text("endressButtonText2"));
            play.Do("press PushEndressLvUpButton", "press PushEndressLvUpButton", "press EndressBattleButton");
            Assert.Equal((8888, 3), (MainManager.StageNo, MainManager.EndressLv));
            BattleTests.Fight(play);
            Assert.True(Play.Shown("winText"));
            // The win pays 30 coins over the starting 500 and raises the highest level to 4. The
            // first card keeps its 10 soldiers.
            Assert.Equal(530, play.Coin);
            Assert.Equal(4, play.Load<SystemModel>("SystemData").endressLv);
            Assert.Equal(10, play.Load<GetPlayerList>("getPlayerList").getPlayerList[0].num);
        }

        [Fact]
        public void ATrainingBattlePitsUnitOneAgainstUnitTwoForNoCoinsAndNoLosses()
        {
            Play play = BattleTests.Ready().Start("TeamEditScene").Do("press PushSimulateDialogButton", "press DoSinulateButton 1");
            Assert.Equal(("BattleScene", 0, 1), (play.Scene, MainManager.StageNo, MainManager.simulateUnitNo));
            // Revival is disabled in training. After the fight, coins and both saved soldier
            // counts must still hold their starting values.
            Assert.False(Play.Find("ReMemberButton").GetComponent<Button>().interactable);
            Assert.Equal(11, GameObject.FindGameObjectsWithTag("Enemy").Length);
            BattleTests.Fight(play, 400);
            Assert.Equal(500, play.Coin);
            Assert.Equal(10, play.Load<GetPlayerList>("getPlayerList").getPlayerList[0].num);
            Assert.Equal(10, play.Load<SelectedPlayerList>("selectedPlayerList").unit2SelectedPlayerList[0].num);
        }

        /// <summary>
        /// Kills two uncontrolled soldiers in the chapter 2 battle: it gives the first enemy a huge
        /// attack and calls each soldier's hit with that enemy. It then checks that the saved count
        /// fell from 10 to at most 8.
        /// </summary>
        static Play LoseTwoSoldiers(Play play)
        {
            play.Do("press PushStory 2", "press PushSkipButton", "press PushBattleStart", "wait 2");
            GameObject enemy = GameObject.FindGameObjectsWithTag("Enemy")[0];
            enemy.GetComponent<Enemy>().atk = 100000;
            foreach (Player2 soldier in GameObject.FindGameObjectsWithTag("Player").Select(g => g.GetComponent<Player2>()).Where(p => !p.isControl).Take(2))
                soldier.hit(enemy);
            play.Do("wait 6");
            Assert.True(play.Load<GetPlayerList>("getPlayerList").getPlayerList[0].num <= 8);
            return play;
        }

        [Fact]
        public void ARewardVideoRevivesTheSoldiersLostInAStoryBattleOnce()
        {
            Play play = LoseTwoSoldiers(BattleTests.Ready()).Do("press PushReMemberButton", "wait 1");
            Assert.Equal(10, play.Load<GetPlayerList>("getPlayerList").getPlayerList[0].num);
            Assert.Equal(10, play.Load<SelectedPlayerList>("selectedPlayerList").unit1SelectedPlayerList[0].num);
            play.Do("press PushReMemberButton", "wait 1");
            // A second revival press must not play another video, so exactly one output line may
            // carry the reward video text.
            Assert.Single(play.Printed.Split('\n'), l => l.Contains("[ad] reward video plays"));
        }

        [Fact]
        public void OfflineTheRevivalDoesNothing()
        {
            Play play = LoseTwoSoldiers(BattleTests.Ready());
            // Going offline after the losses makes revival do nothing: the count must not rise and
            // the time scale must stay 1.
            play.Host.Online = false;
            int left = play.Load<GetPlayerList>("getPlayerList").getPlayerList[0].num;
            play.Do("press PushReMemberButton", "wait 1");
            Assert.True(play.Load<GetPlayerList>("getPlayerList").getPlayerList[0].num <= left);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void WinningTheLastChapterRollsTheEnding()
        {
            Play play = BattleTests.Ready(devMode: true).Do("press PushStory 22", "press PushSkipButton");
            BattleTests.Fight(play, 600).Do("press PushBackButton", "wait 3.5");
            Assert.Equal("EndRollScene", play.Scene);
        }
    }
}
