/*
 * Tests of the shop scene. Coin-priced items go through the item shop dialog. In-app purchases are
 * sent as buy commands to the host, and AppStore.Store.paid decides whether the store completes
 * them. Shop finishes a new game and overwrites the coin count, and only then starts the shop, so
 * the scene reads the chosen amount.
 */
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Items for coins, in-app purchases through the store stand-in, the receipt upload.</summary>
    public class ShopTests
    {
        static Play Shop(int coins)
        {
            Play play = new Play().NewGame();
            PlayerPrefs.SetInt("coin", coins);
            return play.Start("ShopScene");
        }

        [Fact]
        public void SlotFourCostsTenThousandCoinsAndThenSlotFiveIsOffered()
        {
            // 10500 leaves 500 after the 10000-coin slot, and the slot 5 button is expected only
            // once slot 4 is owned.
            Play play = Shop(10500).Do("press PushItemShopButton");
            Assert.False(Play.Shown("Slot5BuyButton"));
            play.Do("press PushSlot4BuyButton", "press PushBuyComplateButton");
            Assert.Equal(500, play.Coin);
            Assert.True(play.Load<SystemModel>("SystemData").teamCardSlot4);
            Assert.Equal("購入完了", Play.Text("BuyItemComplateTitleText"));
            Assert.True(Play.Shown("Slot5BuyButton"));
            Assert.False(Play.Shown("Slot4BuyButton"));
        }

        [Fact]
        public void CardBoxSpaceAddsFiveForThreeThousand()
        {
            Play play = Shop(3000).Do("press PushItemShopButton", "press PushCardAddBuyButton", "press PushBuyComplateButton");
            Assert.Equal(0, play.Coin);
            Assert.Equal(35, play.Load<SystemModel>("SystemData").maxCardNum);
        }

        [Fact]
        public void TooFewCoinsFailThePurchase()
        {
            // 9999 is one coin short of the slot price, so the failed purchase must leave both the
            // coins and the slot unchanged.
            Play play = Shop(9999).Do("press PushItemShopButton", "press PushSlot4BuyButton", "press PushBuyComplateButton");
            Assert.Equal("購入失敗", Play.Text("BuyItemComplateTitleText"));
            Assert.Equal(9999, play.Coin);
            Assert.False(play.Load<SystemModel>("SystemData").teamCardSlot4);
        }

        [Fact]
        public void TheStoreRefusesAnUnpaidPurchase()
        {
            // Paid stays false from the Play constructor, so both buy commands are refused.
            // Pressing the purchase handler directly is refused by the host as well. Coins, the ad
            // flag and the dialog must stay as they were.
            Play play = Shop(500).Do("buy coin1000", "buy noad", "press PushCoin1000Kakin Buy1000CoinText");
            Assert.Contains("[store] coin1000: not paid, no purchase made", play.Printed);
            Assert.Contains("[host] only the app store calls ShopManager.PushCoin1000Kakin", play.Printed);
            Assert.Equal(500, play.Coin);
            Assert.Equal(0, PlayerPrefs.GetInt("noAdFlg", 0));
            Assert.False(Play.Shown("BuyComplateDialog"));
        }

        [Fact]
        public void APaidCoinPurchaseAddsTheCoinsAndUploadsTheReceipt()
        {
            Play play = Shop(500);
            AppStore.Store.paid = true;
            play.Do("buy coin1000");
            Assert.Equal(1500, play.Coin);
            Assert.True(Play.Shown("BuyComplateDialog"));
            // The receipt is read after the dialog is closed. Its receipt field is itself a JSON
            // string, so it is parsed a second time.
            play.Do("press CloseBuyComplateDialog");
            JsonNode receipt = JsonNode.Parse(File.ReadAllText(play.Store))["ReceiptData"][0];
            Assert.Equal(("Alice", "デルコイン1000枚", "¥120"), ((string)receipt["charName"], (string)receipt["itemName"], (string)receipt["itemPrice"]));
            Assert.Equal(play.Load<string>("NCMBPlayerDataObjId"), (string)receipt["playerId"]);
            Assert.Equal("coin1000", (string)JsonNode.Parse((string)receipt["receipt"])["product"]);
        }

        [Fact]
        public void PaidAdRemovalStopsTheMenusInterstitial()
        {
            Play play = Shop(500);
            AppStore.Store.paid = true;
            // After the wait, the output is cleared so that only the home restart's lines are
            // searched for the interstitial.
            play.Do("buy noad", "wait 1.5");
            Assert.Equal(1, PlayerPrefs.GetInt("noAdFlg", 0));
            Assert.True(Play.Shown("NoAdBuyedButton"));
            play.Out.GetStringBuilder().Clear();
            play.Start("HomeScene");
            Assert.DoesNotContain("[ad] interstitial shown", play.Printed);
        }

        [Fact]
        public void ARestoreWithNothingBoughtRestoresNothing()
        {
            Play play = Shop(500);
            AppStore.Store.paid = true;
            play.Do("buy restore");
            Assert.Contains("[store] restore: nothing to restore", play.Printed);
            Assert.Equal(0, PlayerPrefs.GetInt("noAdFlg", 0));
        }
    }
}
