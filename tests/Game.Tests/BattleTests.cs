using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Story battles fought to their end, commands, pause and surrender, and the rules the
    /// battle rests on.</summary>
    public class BattleTests
    {
        internal static MainManager Main => Play.Script<MainManager>();

        /// <summary>A saved game past the tutorial, at the battle select scene.</summary>
        internal static Play Ready(bool devMode = false)
        {
            Play play = new Play().NewGame();
            SystemModel system = play.Load<SystemModel>("SystemData");
            system.clearTutorialNo = 4;
            play.Save(system, "SystemData");
            PlayerPrefs.SetInt("DevMode", devMode ? 1 : 0);
            return play.Start("BattleSelectScene");
        }

        /// <summary>Starts the battle with the leader on autopilot and runs it until one side is wiped
        /// out (at most the given seconds).</summary>
        internal static Play Fight(Play play, int seconds = 180)
        {
            play.Do("press ChangeAutoMode", "press PushBattleStart", "wait 2", "click");
            for (int i = 0; i < seconds && !Main.isGameClear; i++) play.Do("wait 1");
            Assert.True(Main.isGameClear, "the battle did not end");
            return play.Do("wait 3");
        }

        [Fact]
        public void TheCoinsOfAWinDependOnTheKindOfBattle()
        {
            new Play().NewGame();
            Assert.Equal(100, GetCoin.CoinNum(5, 0, 1));
            Assert.Equal(70, GetCoin.CoinNum(8888, 0, 7));
            Assert.Equal(500, GetCoin.CoinNum(8888, 0, 60));
            Assert.Equal(50, GetCoin.CoinNum(9999, 2, 30));
            Assert.Equal(0, GetCoin.CoinNum(0, 0, 1));
        }

        [Fact]
        public void AWonStoryBattlePaysCoinsAndExperienceAndUnlocksTheNextChapter()
        {
            Play play = Ready(devMode: true).Do("press PushStory 2", "press PushSkipButton", "wait 1");
            Assert.Equal(("BattleScene", 2), (play.Scene, MainManager.StageNo));
            Fight(play);
            Assert.True(Play.Shown("winText"));
            Assert.Equal(500 + GetCoin.CoinNum(2, 0, 1), play.Coin);
            PlayerParamModel leader = play.Load<PlayerParamModel>("playerData");
            Assert.True(leader.level > 1 || leader.exp > 0);
            Assert.Equal("2", play.Load<SystemModel>("SystemData").clearStory);
            int left = GameObject.FindGameObjectsWithTag("Player").Count(g => g.GetComponent<Player2>() != null && !g.GetComponent<Player2>().isControl);
            Assert.Equal(left, play.Load<GetPlayerList>("getPlayerList").getPlayerList[0].num);
            Assert.Equal(left, play.Load<SelectedPlayerList>("selectedPlayerList").unit1SelectedPlayerList[0].num);
            play.Do("press PushBackButton");
            Assert.Equal("BattleSelectScene", play.Scene);
            Assert.True(Play.Find("StoryButton3") != null);
        }

        [Fact]
        public void SurrenderLosesAndGoesBackToTeamEdit()
        {
            Play play = Ready().Do("press PushStory 3", "press PushSkipButton", "wait 1", "press PushBattleStart", "wait 2");
            play.Do("press PushMenuButton");
            Assert.True(Play.Shown("MenuDialog"));
            play.Do("press PushKousanButton", "wait 3");
            Assert.True(Main.isGameClear);
            Assert.False(Play.Shown("winText"));
            Assert.Equal(0f, Play.Find("loseText").transform.localPosition.y);
            Assert.Contains("[ad] native ad plays", play.Printed);
            Assert.Equal("0", play.Load<SystemModel>("SystemData").clearStory);
            play.Do("press PushBackButton");
            Assert.Equal("TeamEditScene", play.Scene);
        }

        [Fact]
        public void CommandsTheJoystickSpeedPauseAndResume()
        {
            Play play = Ready().Do("press PushStory 2", "press PushSkipButton", "wait 1");
            play.Do("press PushMenuButton");
            Assert.False(Play.Shown("MenuDialog"));
            play.Do("press PushBattleStart", "wait 2");
            Vector3 from = Main.mainPlayerObject.transform.position;
            play.Do("stick 1 0", "wait 0.5", "stick 0 0");
            Vector3 to = Main.mainPlayerObject.transform.position;
            Assert.True(to.x > from.x + 0.5f, $"the leader went from {from} to {to}");
            play.Do("press PushBackCommand");
            Assert.Equal(2, Main.commandNo);
            play.Do("press PushFormationCommand");
            Assert.Equal(3, Main.commandNo);
            play.Do("press PushGoCommand");
            Assert.Equal(1, Main.commandNo);
            play.Do("press PushPlaySpeed");
            Assert.Equal(2f, Time.timeScale);
            play.Do("press PushMenuButton", "press PushPlaySpeed");
            Assert.Equal(0f, Time.timeScale);
            play.Do("press PushRestartButton");
            Assert.Equal(2f, Time.timeScale);
            play.Do("press PushPlaySpeed");
            Assert.Equal(1f, Time.timeScale);
        }
    
        internal static T[] Units<T>() where T : Component
            => Engine.live.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(u => u != null).ToArray();

        static Player2 Member => Units<Player2>().First(p => !p.isControl);

        [Fact]
        public void DamageIsAttackLessDefenceAtLeastOneWithTheTypeEdge()
        {
            Ready().Do("press PushStory 2", "press PushSkipButton", "wait 1");
            Player2 attacker = Member;
            Enemy enemy = Units<Enemy>().First(e => e.readerFlg == 0);
            enemy.life = 100;
            enemy.def = 20;
            attacker.atk = 10;
            attacker.charType = 1;
            enemy.charType = 1;
            enemy.hit(attacker.gameObject);
            Assert.Equal(92f, enemy.life);
            enemy.charType = 2;
            enemy.hit(attacker.gameObject);
            Assert.Equal(83f, enemy.life);
            attacker.atk = 1;
            enemy.hit(attacker.gameObject);
            Assert.Equal(82f, enemy.life);
        }

        [Fact]
        public void ALeadersDeathWeakensItsSide()
        {
            Play play = Ready().Do("press PushStory 3", "press PushSkipButton", "wait 1", "press PushBattleStart", "wait 2");
            Enemy soldier = Units<Enemy>().First(e => e.readerFlg == 0);
            soldier.atk = 30;
            soldier.def = 9;
            Enemy leader = Units<Enemy>().Single(e => e.readerFlg == 1);
            leader.life = 1;
            Player2 attacker = Member;
            attacker.atk = 1000;
            leader.hit(attacker.gameObject);
            play.Do("wait 0.1");
            Assert.Equal((20, 6), (soldier.atk, soldier.def));
            Assert.True(Play.Shown("EnemyReaderImage2"));
            Assert.Equal("Untagged", leader.tag);

            Player2 ours = Member;
            ours.atk = 12;
            Player2 myLeader = Main.mainPlayerObject.GetComponent<Player2>();
            myLeader.life = 1;
            myLeader.hit(soldier.gameObject);
            Assert.Equal(8, ours.atk);
            Assert.True(Play.Shown("PlayerStatusDownImage"));
        }

        [Fact]
        public void ADeadUnitStopsActingAndTheCameraGlidesToALivingOne()
        {
            Play play = Ready().Do("press PushStory 2", "press PushSkipButton", "press PushBattleStart", "wait 3");
            CameraManager camera = Play.Script<CameraManager>();
            Player2 followed = camera.target.GetComponent<Player2>();
            Enemy enemy = Units<Enemy>().First();
            enemy.atk = 100000;
            followed.hit(enemy.gameObject);
            // Mid-glide, the camera has left the dead unit; then it follows the nearest living one.
            play.Do("wait 0.1");
            Assert.False(followed.isTarget);
            Assert.NotEqual(followed.transform.position.x, camera.transform.position.x);
            play.Do("wait 0.5");
            Transform next = camera.target.transform;
            Assert.False(camera.target.GetComponent<Player2>().isDead);
            // Within a frame's walk: the unit moves on after the camera's LateUpdate.
            Assert.InRange(Vector3.Distance(new Vector3(next.position.x, next.position.y - 1, -10f), camera.transform.position), 0f, 0.2f);
        }

        [Fact]
        public void ALevelUpRaisesTheStatsAndKeepsTheExperiencePastTheLevel()
        {
            Play play = Ready();
            PlayerParamModel saved = play.Load<PlayerParamModel>("playerData");
            saved.exp = 10;
            play.Save(saved, "playerData");
            play.Do("press PushStory 2", "press PushSkipButton", "wait 1", "press PushBattleStart", "wait 2");
            // 140 experience for the leader, with 10 carried in: level 1 takes 100, and the bar's
            // step of 2.8 passes it at 102.4. The 50 past the level is kept.
            Main.mainPlayerObject.GetComponent<Player2>().getExPoint = 140;
            Player2 attacker = Member;
            attacker.atk = 100000;
            foreach (Enemy enemy in Units<Enemy>()) enemy.hit(attacker.gameObject);
            play.Do("wait 5");
            Assert.True(Play.Shown("winText"));
            PlayerParamModel leader = play.Load<PlayerParamModel>("playerData");
            Assert.Equal((2, 50), (leader.level, leader.exp));
            Assert.Equal((1050f, 23f, 12f, 31f, 2.5f), (leader.life, leader.atk, leader.def, leader.speed, leader.recoveryPoint));
            Assert.Contains("Lv：1→2", Play.Text("UpParamsText"));
        }
    
        [Fact]
        public void AFireBallStrikesTheFirstUnitOfTheOtherSideWithItsCastersAttack()
        {
            Play play = Ready().Do("press PushStory 2", "press PushSkipButton", "press PushBattleStart", "wait 2");
            Main.isGameClear = true;
            Player2 caster = Member;
            caster.atk = 50;
            caster.charType = 2;
            Enemy enemy = Units<Enemy>().First(e => e.readerFlg == 0);
            enemy.def = 0;
            enemy.charType = 3;
            enemy.life = 1000;
            // Away from the other units, so that nothing else is in the way.
            caster.transform.position = new Vector3(40f, 40f, 0f);
            enemy.transform.position = new Vector3(42f, 41f, 0f);

            FireBall Cast(bool isPlayer, Vector3 from)
            {
                GameObject ball = Object.Instantiate(caster.fireBallPrefab, from, Quaternion.identity);
                FireBall fireBall = ball.GetComponent<FireBall>();
                fireBall.tagetPoint = enemy.transform.position - new Vector3(0f, 0.2f, 0f);
                fireBall.targetObject = enemy.gameObject;
                fireBall.parentGameObject = caster.gameObject;
                fireBall.isPlayer = isPlayer;
                return fireBall;
            }

            // A shot of the enemy side flies through its own units.
            FireBall own = Cast(false, new Vector3(44f, 42f, 0f));
            play.Do("wait 1.5");
            Assert.False(own);
            Assert.Equal(1000f, enemy.life);
            FireBall shot = Cast(true, caster.transform.position);
            play.Do("wait 1.5");
            Assert.False(shot);
            Assert.Equal(940f, enemy.life);
        }
    }
}
