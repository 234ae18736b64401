/*
 * Tests of the settings, help, collaboration, footer-menu and home scenes, each run through a
 * fresh Play with its own save folder and store file. Most start with NewGame so that a saved
 * player exists. They then press buttons or type into fields by object name. Results are read back
 * from saved models, PlayerPrefs, shown texts, the scene name and the JSON written to the store
 * file.
 */
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Settings, help, the collaboration page, the footer menu and the home start.</summary>
    public class MenuTests
    {
        [Fact]
        public void ChangingNameAndCommentSavesThemAndUploadsThem()
        {
            // NewGame has already saved Alice, so the name field is expected to open filled with
            // the saved name before it is retyped.
            Play play = new Play().NewGame("Alice", "Hello").Start("SettingsScene").Do("press PushUserNameButton");
            Assert.Equal("Alice", Play.Text("NameInputFieldText"));
            play.Do("type NameInputFieldText Bob", "type CommentInputFieldText Hi", "press PushUserNameDoneButton");
            PlayerParamModel player = play.Load<PlayerParamModel>("playerData");
            Assert.Equal(("Bob", "Hi"), (player.charName, player.comment));
            Assert.Equal("Bob", Play.Text("NameText"));
            // The store file's PlayerDatas rows carry the player as a string, so the check looks
            // for the new name inside that string instead of parsing it again.
            Assert.Contains("Bob", (string)JsonNode.Parse(File.ReadAllText(play.Store))["PlayerDatas"][0]["playerData"]);
        }

        [Fact]
        public void ChangingToAnEmptyNameShowsTheAlertAndKeepsTheOldName()
        {
            // The type command carries no text after the field name, so the name field is empty
            // when done is pressed.
            Play play = new Play().NewGame("Alice").Start("SettingsScene").Do("press PushUserNameButton", "type NameInputFieldText ", "press PushUserNameDoneButton");
            Assert.True(Play.Shown("AlertText"));
            Assert.Equal("Alice", play.Load<PlayerParamModel>("playerData").charName);
        }

        [Fact]
        public void ResetDeletesTheSaveAndSendsANewPlayerToTheOpening()
        {
            Play play = new Play().NewGame().Start("SettingsScene").Do("press PushResetButton");
            Assert.Equal("TitleScene", play.Scene);
            // The key is passed as the failure message, so a failing run names which key survived
            // the reset.
            foreach (string key in new[] { "playerData", "getPlayerList", "selectedPlayerList", "NCMBPlayerDataObjId", "GetCharNo" })
                Assert.False(play.Saved(key), key);
            // A default of -1 tells a deleted coin entry apart from any stored count.
            Assert.Equal(-1, PlayerPrefs.GetInt("coin", -1));
            Assert.Equal("0", play.Load<SystemModel>("SystemData").clearStory);
            play.Do("press PushStartButton");
            Assert.Equal("OpeningScene", play.Scene);
        }

        [Fact]
        public void DeveloperSwitchesChangeCoinsCardBoxSlotsAndDevMode()
        {
            // Worked numbers: 1500 coins is the 500 a new game holds plus the add-coin press, and
            // the card box rises to 40 from the new game's 30.
            Play play = new Play().NewGame().Start("SettingsScene")
                .Do("press PushAddCoin", "press PushAddMaxCardNum", "press PushSlot5", "press PushDevButton");
            SystemModel system = play.Load<SystemModel>("SystemData");
            Assert.Equal((1500, 40, true, true), (play.Coin, system.maxCardNum, system.teamCardSlot4, system.teamCardSlot5));
            Assert.Equal(1, PlayerPrefs.GetInt("DevMode", 0));
            Assert.Equal("開発モード（現在：ON）", Play.Text("DevText"));
            // After the reset and a slot 4 press, only slot 4 is expected on. The default of 1 in
            // the read below makes a deleted DevMode key fail, so the second dev press must store
            // 0.
            play.Do("press PushSlotReset", "press PushSlot4", "press PushDevButton");
            system = play.Load<SystemModel>("SystemData");
            Assert.Equal((true, false), (system.teamCardSlot4, system.teamCardSlot5));
            Assert.Equal(0, PlayerPrefs.GetInt("DevMode", 1));
        }

        [Fact]
        public void EachHelpTabShowsExactlyItsPage()
        {
            Play play = new Play().Start("HelpScene");
            Assert.True(Play.Shown("Help1Area") && !Play.Shown("Help2Area") && !Play.Shown("Help3Area"));
            play.Do("press PushHelp3Button");
            Assert.True(!Play.Shown("Help1Area") && !Play.Shown("Help2Area") && Play.Shown("Help3Area"));
            play.Do("press PushHelp2Button");
            Assert.True(!Play.Shown("Help1Area") && Play.Shown("Help2Area") && !Play.Shown("Help3Area"));
            play.Do("key Escape");
            Assert.Equal("HomeScene", play.Scene);
        }

        [Fact]
        public void TheCollaborationLinkOpensItsAddress()
        {
            Play play = new Play().Start("CollaborationScene").Do("press OpenUrl https://example.com/collabo");
            Assert.Contains("[open url] https://example.com/collabo", play.Printed);
        }

        [Theory]
        [InlineData("PushHomeButton", "HomeScene")]
        [InlineData("PushGachaButton", "GachaScene")]
        [InlineData("PushTeamEditButton", "TeamEditScene")]
        [InlineData("PushBattleButton", "BattleSelectScene")]
        [InlineData("PushSettingButton", "SettingsScene")]
        public void TheFooterMenuLoadsItsScenes(string button, string scene)
        {
            // The one-second wait lets the scene change finish before the scene name and the
            // engine's error list are checked.
            Play play = new Play().NewGame().Start("HomeScene").Do("press MenuManager." + button, "wait 1");
            Assert.Equal(scene, play.Scene);
            Assert.Empty(Play.Errors);
        }

        [Fact]
        public void TheMenuShowsAnInterstitialOnlyWhileAdsAreNotRemoved()
        {
            Play play = new Play().NewGame().Start("HomeScene");
            Assert.Contains("[ad] interstitial shown", play.Printed);
            // The flag is set and the output cleared before home is restarted on the same Play, so
            // only what the second start printed is searched.
            PlayerPrefs.SetInt("noAdFlg", 1);
            play.Out.GetStringBuilder().Clear();
            play.Start("HomeScene");
            Assert.DoesNotContain("[ad] interstitial shown", play.Printed);
        }

        [Fact]
        public void HomeShowsTheSavedStatsAndCoins()
        {
            new Play().NewGame().Start("HomeScene");
            Assert.Equal(("1", "1000", "20", "10", "30"), (Play.Text("LevelText"), Play.Text("HpText"), Play.Text("AtkText"), Play.Text("DefText"), Play.Text("SpeedText")));
            // Delay, range and recovery are shown ten times their stored size.
            Assert.Equal(("10", "10", "20"), (Play.Text("DelayText"), Play.Text("AtkRangeText"), Play.Text("RecoveryPointText")));
            Assert.Equal("500", Play.Text("CoinNum"));
        }
    }
}
