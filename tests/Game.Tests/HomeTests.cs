/*
 * Tests of exploring from home and tapping the TV for a reward video. Each test starts from a
 * finished new game with a fixed random seed, so the exploration roll lands on a known outcome.
 * The test then drives the host with typed commands and reads coins, saves, output and shown
 * objects back through Play.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Exploring from home and the TV's reward video.</summary>
    public class HomeTests
    {
        // Seeds of UnityEngine.Random that make the exploration's roll land on one outcome.
        const int MeatSeed = 12;
        const int Tv500Seed = 0;
        const int Tv300Seed = 4;

        static Play Home(int seed)
        {
            Play play = new Play().NewGame().Start("HomeScene");
            // The seed is set after the scene has started, so draws made during start come before
            // it and the exploration roll uses the chosen seed.
            UnityEngine.Random.seed = seed;
            return play;
        }

        [Fact]
        public void ExploringFindsMeatThatRaisesTheLeadersLifeAndASecondPressIsIgnored()
        {
            // The second press comes before any wait, so the single HomePlayer clone asserted next
            // shows that the repeated press started no second exploration.
            Play play = Home(MeatSeed).Do("press PushTankenButton", "press PushTankenButton");
            Assert.Single(Engine.live, g => g.name == "HomePlayer(Clone)");
            play.Do("wait 14");
            Assert.Equal(1005f, play.Load<PlayerParamModel>("playerData").life);
            Assert.Equal("1005", Play.Text("HpText"));
            Assert.Null(Play.Find("HomePlayer(Clone)"));
            Assert.Equal(500, play.Coin);
        }

        [Fact]
        public void TheTvsRewardVideoPaysItsCoinsOnce()
        {
            Play play = Home(Tv500Seed).Do("press PushTankenButton", "wait 8.5");
            Assert.True(Play.Shown("TV"));
            play.Do("press TapAdReward");
            Assert.Equal(0f, Time.timeScale);
            play.Do("wait 7");
            Assert.Contains("[ad] reward video closed", play.Printed);
            Assert.Equal(1000, play.Coin);
            Assert.Equal(1f, Time.timeScale);
            play.Do("press TapAdReward", "wait 7");
            Assert.Equal(1000, play.Coin);
        }

        [Fact]
        public void TappingTheTvOfflineGivesNothing()
        {
            Play play = Home(Tv300Seed).Do("press PushTankenButton", "wait 8.5");
            play.Host.Online = false;
            play.Do("press TapAdReward", "wait 7");
            Assert.DoesNotContain("[ad] reward video", play.Printed);
            Assert.Equal(500, play.Coin);
        }
    }
}
