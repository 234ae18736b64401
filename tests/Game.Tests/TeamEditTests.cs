/*
 * Tests of the team edit scene, run on a new game whose saved card list TeamEdit extends before
 * the scene starts. TapCard finds the active card that shows a given id and taps it, with an
 * optional drag distance. Unit reads back the ids saved in unit 1, 2 or 3. The tests press the in,
 * out, sort, unit and remove buttons and check the saved lists and the team data uploaded to the
 * store file.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Editing units 1 to 3, sorting and dismissing cards.</summary>
    public class TeamEditTests
    {
        /// <summary>A new game that owns the starter and the roster's cards of these ids, in team edit.</summary>
        static Play TeamEdit(params int[] ids)
        {
            Play play = new Play().NewGame();
            GetPlayerList owned = play.Load<GetPlayerList>("getPlayerList");
            // Scans the rows of GachaChar's rare1 and rare2 tables. Column 0 of each row is the id
            // and column 1 a comma-separated record. Only rows whose id was asked for become
            // cards.
            foreach (string[,] table in new[] { GachaChar.rare1, GachaChar.rare2 })
                for (int row = 0; row < table.GetLength(0); row++)
                {
                    int id = int.Parse(table[row, 0]);
                    if (!ids.Contains(id)) continue;
                    string[] data = table[row, 1].Split(',');
                    // Stats are fixed, and num is id minus 1, so card 4 has 3 soldiers and card 5
                    // has 4, which the sort test relies on.
                    owned.getPlayerList.Add(new PlayerParamModel
                    {
                        uniquId = id, animator = data[0], charName = data[1], charType = int.Parse(data[2]), spriteName = data[4],
                        life = 100, atk = 5, def = 5, delay = 10, num = id - 1, rare = 1, removeComment = data[17],
                    });
                }
            // Saved before Start so that the team edit scene loads the extended list.
            play.Save(owned, "getPlayerList");
            return play.Start("TeamEditScene");
        }

        /// <summary>Taps the card of the list that shows the card with this id.</summary>
        static void TapCard(Play play, int id, float drag = 0f)
        {
            // Only active objects are searched. First throws if no active card shows the id.
            TeamCard card = Engine.live.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<TeamCard>()).First(c => c != null && c.CharId == id);
            play.Do("tap " + card.gameObject.name + " " + drag);
        }

        static int[] Unit(Play play, int no)
        {
            SelectedPlayerList units = play.Load<SelectedPlayerList>("selectedPlayerList");
            // Any number other than 1 or 2 reads unit 3.
            return (no == 1 ? units.unit1SelectedPlayerList : no == 2 ? units.unit2SelectedPlayerList : units.unit3SelectedPlayerList)
                .Select(p => p.uniquId).ToArray();
        }

        [Fact]
        public void ATappedCardGoesIntoUnitOne()
        {
            Play play = TeamEdit(4);
            TapCard(play, 4);
            Assert.Contains("剣士", Play.Text("StatusNameText"));
            play.Do("press PushInTeam");
            // The starter card 3 stays first and the tapped card follows it, so 2 of 3 slots are
            // in use.
            Assert.Equal(new[] { 3, 4 }, Unit(play, 1));
            Assert.Equal("Slot:2/3", Play.Text("SlotNumText"));
            Assert.Equal(4, play.Load<SystemModel>("SystemData").clearTutorialNo);
        }

        [Fact]
        public void SwitchingUnitsSavesTheStoryUnitOnly()
        {
            Play play = TeamEdit().Do("press PushUnitButton 2");
            Assert.Equal(2, play.Load<SelectedPlayerList>("selectedPlayerList").selectUnitNo);
            // Switching to unit 3 must not overwrite the saved choice of 2, while the label still
            // changes to the text checked below.
            play.Do("press PushUnitButton 3");
            Assert.Equal(2, play.Load<SelectedPlayerList>("selectedPlayerList").selectUnitNo);
            Assert.StartsWith("対人戦ユニット", Play.Text("SelectUnitNo"));
        }

        [Fact]
        public void ACardInUnitThreeIsUploadedForOtherPlayers()
        {
            Play play = TeamEdit();
            TapCard(play, 3);
            play.Do("press PushUnitButton 3", "press PushInTeam");
            Assert.Equal(new[] { 3 }, Unit(play, 3));
            JsonNode row = JsonNode.Parse(File.ReadAllText(play.Store))["PlayerDatas"][0];
            // teamData1 holds the card as a JSON string. teamData2 stays empty while unit 3 has
            // one card.
            Assert.Equal(3, JsonNode.Parse((string)row["teamData1"])["uniquId"].GetValue<int>());
            Assert.Equal("", (string)row["teamData2"]);

            play.Do("press PushAllOutTeam");
            Assert.Equal("", (string)JsonNode.Parse(File.ReadAllText(play.Store))["PlayerDatas"][0]["teamData1"]);
        }

        [Fact]
        public void OutAndAllOutRemoveCardsFromTheUnit()
        {
            Play play = TeamEdit(4);
            TapCard(play, 4);
            play.Do("press PushInTeam");
            TapCard(play, 3);
            play.Do("press PushOutTeam");
            Assert.Equal(new[] { 4 }, Unit(play, 1));
            play.Do("press PushAllOutTeam");
            Assert.Empty(Unit(play, 1));
            // All out empties only the unit being edited, so unit 2 keeps its starter.
            Assert.Equal(new[] { 3 }, Unit(play, 2));
        }

        [Fact]
        public void SortingSavesTheSortedList()
        {
            // The counts are 10 for the starter and 3 and 4 for the added cards, so ascending
            // order reads 3, 4, 10.
            Play play = TeamEdit(4, 5).Do("press PushSort 3");
            // The sort direction flips on every press: the first press at Start sorted down, so
            // this one sorts the soldier counts up.
            Assert.Equal(new[] { 3, 4, 10 }, play.Load<GetPlayerList>("getPlayerList").getPlayerList.Select(p => p.num));
        }

        [Fact]
        public void DismissingACardRemovesItEverywhereAndShowsItsFarewell()
        {
            Play play = TeamEdit(4);
            // The starter is also put into unit 3, so dismissing it must clear it from the card
            // list, from all three units and from the uploaded team data.
            TapCard(play, 3);
            play.Do("press PushUnitButton 3", "press PushInTeam", "press RemoveButton");
            Assert.True(Play.Shown("RemoveDialog"));
            play.Do("press DoRemoveButton", "wait 0.1");
            Assert.Equal(new[] { 4 }, play.Load<GetPlayerList>("getPlayerList").getPlayerList.Select(p => p.uniquId));
            Assert.Empty(Unit(play, 1));
            Assert.Empty(Unit(play, 2));
            Assert.Empty(Unit(play, 3));
            Assert.Equal("また会う日まで。。", Play.Text("RemoveCommnet"));
            Assert.Equal("", (string)JsonNode.Parse(File.ReadAllText(play.Store))["PlayerDatas"][0]["teamData1"]);
        }

        [Fact]
        public void AFourthCardWithoutSlotFourOrTheSameCardTwiceChangesNothing()
        {
            Play play = TeamEdit(4, 5, 6);
            foreach (int id in new[] { 4, 5 })
            {
                TapCard(play, id);
                play.Do("press PushInTeam");
            }
            // With the starter, cards 4 and 5 fill the three slots. A fourth card is refused while
            // slot 4 is not owned.
            Assert.Equal(new[] { 3, 4, 5 }, Unit(play, 1));
            TapCard(play, 6);
            play.Do("press PushInTeam");
            TapCard(play, 4);
            // In unit 2 the first In adds card 4. The second In, with the same card still
            // selected, must be ignored.
            play.Do("press PushUnitButton 2", "press PushInTeam", "press PushInTeam");
            Assert.Equal(new[] { 3, 4, 5 }, Unit(play, 1));
            Assert.Equal(new[] { 3, 4 }, Unit(play, 2));
        }

        [Fact]
        public void ADragIsNotATap()
        {
            Play play = TeamEdit(4);
            string status = Play.Text("StatusNameText");
            // A drag of 12 counts as a drag and leaves the status text unchanged, while a drag of
            // 9 counts as a tap.
            TapCard(play, 4, drag: 12f);
            Assert.Equal(status, Play.Text("StatusNameText"));
            TapCard(play, 4, drag: 9f);
            Assert.NotEqual(status, Play.Text("StatusNameText"));
        }
    }
}
