/*
 * Tests of the title, opening and new-game flow. Results are checked through scene names, saved
 * models, coins and the rows written to the JSON store file. NewGame is both the subject here and
 * the setup that the other test files build on.
 */
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    /// <summary>Title, opening and new game, settings, help, menu and home start.</summary>
    public class StartTests
    {
        [Fact]
        public void TitleRoutesANewPlayerToTheOpeningAndASavedOneHome()
        {
            Play play = new Play().Start("TitleScene").Do("press PushStartButton");
            Assert.Equal("OpeningScene", play.Scene);
            // NewGame on the same Play starts again from the title, and afterward the same start
            // button must lead home.
            play.NewGame();
            play.Start("TitleScene").Do("press PushStartButton");
            Assert.Equal("HomeScene", play.Scene);
        }

        [Fact]
        public void NewGameWritesTheStartingSaveUploadsThePlayerAndStartsTheTutorialBattle()
        {
            Play play = new Play().NewGame("Alice", "Hello");
            Assert.Equal("BattleScene", play.Scene);
            Assert.Equal(1, MainManager.StageNo);
            Assert.Equal(500, play.Coin);
            SystemModel system = play.Load<SystemModel>("SystemData");
            Assert.Equal(("0", "3", 1, 30), (system.clearStory, system.gachaLevel, system.endressLv, system.maxCardNum));
            PlayerParamModel player = play.Load<PlayerParamModel>("playerData");
            Assert.Equal(("Alice", "Hello", "Yuusha", 1), (player.charName, player.comment, player.animator, player.level));
            SelectedPlayerList units = play.Load<SelectedPlayerList>("selectedPlayerList");
            // Units 1 and 2 both start with card 3 while unit 3 starts empty. GetCharNo lists the
            // same id as text.
            Assert.Equal(3, units.unit1SelectedPlayerList[0].uniquId);
            Assert.Equal(3, units.unit2SelectedPlayerList[0].uniquId);
            Assert.Empty(units.unit3SelectedPlayerList);
            Assert.Equal("見習い兵", play.Load<GetPlayerList>("getPlayerList").getPlayerList[0].charName);
            Assert.Equal(new[] { "3" }, play.LoadList<string>("GetCharNo"));
            JsonArray rows = JsonNode.Parse(File.ReadAllText(play.Store))["PlayerDatas"].AsArray();
            Assert.Single(rows);
            // The saved object id must match the objectId of the single store row, which links the
            // local save to its uploaded row.
            Assert.Equal(play.Load<string>("NCMBPlayerDataObjId"), (string)rows[0]["objectId"]);
            Assert.Contains("Alice", (string)rows[0]["playerData"]);
        }

        [Fact]
        public void ASecondPlayerOnTheSameMachineAddsASecondRow()
        {
            Play first = new Play().NewGame("Alice");
            // The second Play gets its own save folder but the first one's store path, so the
            // store gains a second row rather than starting a new file.
            new Play(store: first.Store).NewGame("Bea");
            Assert.Equal(2, JsonNode.Parse(File.ReadAllText(first.Store))["PlayerDatas"].AsArray().Count);
        }

        [Theory]
        [InlineData("", "Hello")]
        [InlineData("Alice", "")]
        public void NewGameWithAnEmptyNameOrCommentShowsTheAlertAndWritesNothing(string name, string comment)
        {
            Play play = new Play().Start("OpeningScene");
            Assert.False(Play.Shown("AlertText"));
            // Either empty field must stop the done press: the scene stays, no player is saved and
            // the store file is never created.
            play.Do("type nameInputFieldText " + name, "type commentInputFieldText " + comment, "press PushUserNameDoneButton", "wait 1.5");
            Assert.True(Play.Shown("AlertText"));
            Assert.Equal("OpeningScene", play.Scene);
            Assert.False(play.Saved("playerData"));
            Assert.False(File.Exists(play.Store));
        }

        [Fact]
        public void TheOpeningScrollsForAMinuteBeforeTheSignUpDialogAndSkipSpeedsItUp()
        {
            Play play = new Play().Start("OpeningScene");
            // At 59 seconds the dialog's x scale is still 0. By 61 it is 1, and the text has
            // scrolled to 1400, compared to one decimal place.
            play.Do("wait 59");
            Assert.Equal(0f, Play.Find("PlayerSettingDialog").transform.localScale.x);
            play.Do("wait 2");
            Assert.Equal(1f, Play.Find("PlayerSettingDialog").transform.localScale.x);
            Assert.Equal(1400f, Play.Find("OpeningText").transform.localPosition.y, 1);

            // Holding skip brings up the dialog within 4 seconds, and releasing it must restore a
            // time scale of 1.
            play = new Play().Start("OpeningScene").Do("press PushSkip", "wait 4");
            Assert.Equal(1f, Play.Find("PlayerSettingDialog").transform.localScale.x);
            play.Do("press ReleaseSkip");
            Assert.Equal(1f, UnityEngine.Time.timeScale);
        }
    }
}
