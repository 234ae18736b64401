using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Battles against other players' uploaded unit 3, with two save folders sharing one
    /// store file.</summary>
    public class FriendTests
    {
        /// <summary>A new game whose starter card then goes into unit 3 (uploaded).</summary>
        static Play PlayerWithUnitThree(string name, string store)
        {
            Play play = new Play(store: store).NewGame(name).Start("TeamEditScene");
            play.Do("press PushUnitButton 3", "tap TeamCard0", "press PushInTeam");
            return play;
        }

        [Fact]
        public void APlayerFightsAnotherPlayersUploadedUnitAndSharesTheWin()
        {
            Play bea = PlayerWithUnitThree("Bea", null);
            new Play(store: bea.Store).NewGame("Carl");
            Play alice = PlayerWithUnitThree("Alice", bea.Store);
            PlayerParamModel leader = alice.Load<PlayerParamModel>("playerData");
            leader.atk = 1000;
            leader.level = 15;
            alice.Save(leader, "playerData");

            alice.Start("BattleSelectScene").Do("press PushFrendBattleButton");
            Assert.Equal("Bea", Play.Find("FrendDataButton1").transform.Find("NameText").GetComponent<Text>().text);
            Assert.False(Play.Shown("FrendDataButton2"));
            Assert.True(Play.Find("ChangeButton").GetComponent<Button>().interactable);
            Assert.Equal(new[] { "Bea" }, alice.LoadList<FrendData>("frendDataList").Select(f => f.mainPlayer.charName));

            alice.Do("press PushSelectFrendButton 0");
            Assert.Equal("Bea", Play.Text("FreadBattleStartText"));
            alice.Do("press FrendBattleOKButton");
            Assert.Equal((9999, 0), (MainManager.StageNo, MainManager.frendNo));
            // Bea's leader keeps her 1000 HP: the skill of her level 1, not of Alice's level 15 (HP +10%).
            Assert.Equal(1000f, BattleTests.Units<Enemy>().Single(e => e.readerFlg == 1).maxLife);
            BattleTests.Fight(alice);
            Assert.Equal(550, alice.Coin);
            Assert.Equal("LOSE!! Lv.1 Bea", Play.Text("winTaijinFrendPlayerName"));
            alice.Do("press PushShare", "wait 0.5");
            Assert.Contains("[share] Beaさんに勝利したよ！", alice.Printed);
            Assert.Contains(Path.Combine(alice.Dir, "save", "gochaimage.png"), alice.Printed);
            Assert.True(Play.Shown("BackButton"));
        }

        [Fact]
        public void OfflineTheFriendListStaysEmptyAndOnlineItFillsBeforeTheFirstUpload()
        {
            Play bea = PlayerWithUnitThree("Bea", null);
            Play alice = new Play(store: bea.Store);
            alice.Host.Online = false;
            alice.NewGame("Alice").Start("BattleSelectScene").Do("press PushFrendBattleButton");
            Assert.False(Play.Shown("FrendDataButton1"));
            Assert.False(Play.Find("ChangeButton").GetComponent<Button>().interactable);
            Assert.False(alice.Saved("frendDataList"));

            // Alice's own row was never saved: she still gets the opponents.
            alice.Host.Online = true;
            alice.Do("press PushFrendBattleButton");
            Assert.False(alice.Saved("NCMBPlayerDataObjId"));
            Assert.True(Play.Shown("FrendDataButton1"));
        }
    }
}
