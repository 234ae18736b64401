/*
 * Runs the shop scene, which has two tabs: a coin shop whose handlers credit purchased coins or
 * set the no-ad flag, and an item shop that spends coins on team slots and extra card capacity.
 * Coins live in PlayerPrefs under "coin", and the slot and card-limit state lives in the ES2
 * "SystemData" record; Start reads both to choose which buy, bought and locked buttons show. An
 * item purchase takes two steps: a Push...BuyButton handler records itemName and opens the confirm
 * dialog, then PushBuyComplateButton dispatches on itemName to a private method that checks the
 * balance, deducts, saves and refreshes the buttons. When the coin-purchase completion dialog is
 * closed, the stored receipt is sent with the item name and price through NCMBService.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using DG.Tweening;

public class ShopManager : MonoBehaviour
{
    // コイン周りのシーン制御用ゲームオブジェクト
    public GameObject CoinShopArea;
    public GameObject ItemShopArea;
    public GameObject CoinShopButton;
    public GameObject ItemShopButton;
    public GameObject SelectFrame;
    public GameObject BuyWindow;
    public GameObject Buy1000CoinText;
    public GameObject Buy1000CoinButon;
    public GameObject Buy5000CoinText;
    public GameObject Buy5000CoinButon;
    public GameObject Buy10000CoinText;
    public GameObject Buy10000CoinButon;
    public GameObject BuyNoAdText;
    public GameObject BuyNoAdButon;
    public GameObject BuyComplateDialog;
    public GameObject BuyComplateText;
    public GameObject NoAdBuyButton;
    public GameObject NoAdBuyedButton;

    public GameObject BuyItemConfirmDialog;
    public GameObject BuyItemConfirmText;
    public GameObject BuyItemComplateDialog;
    public GameObject BuyItemComplateText;
    public GameObject BuyItemComplateTitleText;

    public GameObject Slot4BuyButton;
    public GameObject Slot4BuyedButton;
    public GameObject Slot5BuyButton;
    public GameObject Slot5NoBuyButton;
    public GameObject Slot5BuyedButton;
    public GameObject CardAddBuyButton;
    public GameObject CardAddMaxButton;

    /// <summary>
    /// Set by each coin and no-ad purchase handler and read by CloseBuyComplateDialog, so they
    /// describe the latest purchase; they stay null if the dialog is closed before any purchase in
    /// this scene.
    /// </summary>
    private string KakinItemName;
    private string KakinItemPrice;

    // リストアボタン
    public GameObject RestoreButton;
    // ロード中表示
    public GameObject LoadImage;
    // 購入するアイテムの名前
    private string itemName;
    // デルコイン数
    public GameObject CoinNum;

    // Use this for initialization
    void Start()
    {
        SoundManager.Instance.PlayCardDelBGM();
        Debug.Log("noAdFlg:" + PlayerPrefs.GetInt("noAdFlg", 0));
        // A noAdFlg of 1 means the no-ad purchase was made, so the bought button replaces the buy
        // button.
        int buyed = PlayerPrefs.GetInt("noAdFlg", 0);
        if (buyed == 1)
        {
            NoAdBuyButton.SetActive(false);
            NoAdBuyedButton.SetActive(true);
        }

        var systemModel = ES2.Load<SystemModel>("SystemData");
        // Slot 5 can only be bought after slot 4: without slot 4 the locked Slot5NoBuyButton
        // shows, and the slot 5 check below overrides both cases once slot 5 is owned.
        if (systemModel.teamCardSlot4 == true)
        {
            Slot4BuyButton.SetActive(false);
            Slot4BuyedButton.SetActive(true);

            Slot5BuyButton.SetActive(true);
            Slot5BuyedButton.SetActive(false);
            Slot5NoBuyButton.SetActive(false);
        }
        else
        {
            Slot5BuyButton.SetActive(false);
            Slot5BuyedButton.SetActive(false);
            Slot5NoBuyButton.SetActive(true);
        }

        if (systemModel.teamCardSlot5 == true)
        {
            Slot5BuyButton.SetActive(false);
            Slot5BuyedButton.SetActive(true);
            Slot5NoBuyButton.SetActive(false);
        }

        // 60 is the card-limit cap; at or above it the max button replaces the buy button, e.g. 55
        // still shows the buy button and 60 shows the max button.
        if (systemModel.maxCardNum >= 60)
        {
            CardAddBuyButton.SetActive(false);
            CardAddMaxButton.SetActive(true);
        }
        else
        {
            CardAddBuyButton.SetActive(true);
            CardAddMaxButton.SetActive(false);
        }

        // The selection frame starts on the coin tab button, and the two tab handlers move it
        // between the tabs.
        SelectFrame.transform.position = CoinShopButton.transform.position;

        RestoreButton.SetActive(false);
        // A missing coin key is displayed as 100 here.
        var coin = PlayerPrefs.GetInt("coin", 100); // コイン
        CoinNum.GetComponent<Text>().text = coin.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            SceneManager.LoadScene("HomeScene");
        }
    }

    public void PushCoinShopButton() // コインショップボタンを押した時の処理
    {
        SoundManager.Instance.PlayButtonSE();
        CoinShopArea.SetActive(true);
        ItemShopArea.SetActive(false);
        SelectFrame.transform.position = CoinShopButton.transform.position;
    }

    public void PushItemShopButton() // アイテムショップボタンを押した時の処理
    {
        SoundManager.Instance.PlayButtonSE();
        CoinShopArea.SetActive(false);
        ItemShopArea.SetActive(true);
        SelectFrame.transform.position = ItemShopButton.transform.position;
    }

    /// <summary>
    /// Takes the Text that shows the price, adds 1000 coins, shows the completion dialog and stores
    /// the item name and price for the receipt sent on close; e.g. 250 stored coins become 1250.
    /// The 5000 and 10000 handlers follow the same steps.
    /// </summary>
    public void PushCoin1000Kakin(Text price) // デルコイン1000枚を購入した時の処理
    {
        Analytics.CustomEvent("課金 デルコイン1000枚");
        // Removes the loading overlay that PushIapButtonSE raises, without waiting for its 8
        // second timer.
        LoadImageOff();
        SoundManager.Instance.PlayButton2SE();
        BuyComplateDialog.SetActive(true);
        BuyComplateText.GetComponent<Text>().text = "デルコイン1000枚ゲットしました！";

        // A missing coin key counts as 0 here.
        var coin = PlayerPrefs.GetInt("coin", 0);
        coin = coin + 1000; // 1000コイン追加する 
        PlayerPrefs.SetInt("coin", coin);

        KakinItemName = "デルコイン1000枚";
        KakinItemPrice = price.text;

        CoinNum.GetComponent<Text>().text = coin.ToString();
    }

    public void PushCoin5000Kakin(Text price) // デルコイン5000枚を購入した時の処理
    {
        Analytics.CustomEvent("課金 デルコイン5000枚");
        LoadImageOff();
        SoundManager.Instance.PlayButton2SE();
        BuyComplateDialog.SetActive(true);
        BuyComplateText.GetComponent<Text>().text = "デルコイン5000枚ゲットしました！";

        var coin = PlayerPrefs.GetInt("coin", 0);
        coin = coin + 5000; // 5000コイン追加する
        PlayerPrefs.SetInt("coin", coin);

        KakinItemName = "デルコイン5000枚";
        KakinItemPrice = price.text;

        CoinNum.GetComponent<Text>().text = coin.ToString();
    }

    public void PushCoin10000Kakin(Text price) // デルコイン10000枚を購入した時の処理
    {
        Analytics.CustomEvent("課金 デルコイン10000枚");
        LoadImageOff();
        SoundManager.Instance.PlayButton2SE();
        BuyComplateDialog.SetActive(true);
        BuyComplateText.GetComponent<Text>().text = "デルコイン10000枚ゲットしました！";

        var coin = PlayerPrefs.GetInt("coin", 0);
        coin = coin + 10000; // 10000コイン追加する
        PlayerPrefs.SetInt("coin", coin);

        KakinItemName = "デルコイン10000枚";
        KakinItemPrice = price.text;

        CoinNum.GetComponent<Text>().text = coin.ToString();
    }

    public void PushNoAdKakin(Text price) // 広告除去ボタンを押した時の処理
    {
        Debug.Log("課金 広告除去");
        Analytics.CustomEvent("課金 広告除去");
        LoadImageOff();
        // The flag is written before the null check, so the no-ad state is saved even when no
        // completion dialog is assigned; the dialog text, the receipt fields and the button swap
        // are only set inside the check.
        PlayerPrefs.SetInt("noAdFlg", 1);
        SoundManager.Instance.PlayButton2SE();
        if (BuyComplateDialog != null)
        {
            Debug.Log("２１０");
            BuyComplateDialog.SetActive(true);
            BuyComplateText.GetComponent<Text>().text = "一部の広告が表示されなくなりました！";
            KakinItemName = "広告一部除去";
            KakinItemPrice = price.text;

            // Invoke calls the method by name, so the button swap runs one second later, and
            // renaming NoAdIapButtonControl breaks this call without a compile error.
            Invoke("NoAdIapButtonControl", 1.0f);
        }
        Debug.Log("２２０");
    }

    void NoAdIapButtonControl()
    {
        NoAdBuyButton.SetActive(false);
        NoAdBuyedButton.SetActive(true);
    }

    public void CloseBuyComplateDialog() // 購入ダイアログを非表示にする
    {
        SoundManager.Instance.PlayButtonSE();
        BuyComplateDialog.SetActive(false);

        // Sends the string stored under receipt, which is empty when none is stored, then clears
        // it so the next close does not send it again.
        var playerParamData = ES2.Load<PlayerParamModel>("playerData");

        string receipt = PlayerPrefs.GetString("receipt", string.Empty);

        new NCMBService().SaveReceipt(receipt, playerParamData.charName, KakinItemName, KakinItemPrice);
        PlayerPrefs.SetString("receipt", string.Empty);
    }

    public void PushIapButtonSE()
    {
        SoundManager.Instance.PlayButtonSE();
        LoadImageOn();

        // The overlay is removed after 8 seconds even if no purchase handler runs; a handler that
        // calls LoadImageOff sooner does not cancel this Invoke, so it still fires later.
        Invoke("LoadImageOff", 8.0f);
    }

    public void PushSlot4BuyButton() // スロット４購入ボタンを押した時の処理
    {
        SoundManager.Instance.PlayButtonSE();

        BuyItemConfirmDialog.SetActive(true);
        BuyItemConfirmText.GetComponent<Text>().text = "SLOT4をデルコイン\n10000枚で購入しますか？";

        // itemName carries the choice to PushBuyComplateButton, and the price in this text must
        // match the amount that PushSlot4BuyComplateButton checks (10000).
        itemName = "slot4";
    }

    public void PushSlot5BuyButton() // スロット５購入ボタンを押した時の処理
    {
        SoundManager.Instance.PlayButtonSE();

        BuyItemConfirmDialog.SetActive(true);
        BuyItemConfirmText.GetComponent<Text>().text = "SLOT5をデルコイン\n20000枚で購入しますか？";

        itemName = "slot5";
    }

    public void PushCardAddBuyButton() // カードの所持枚数追加購入ボタンを押した時の処理
    {
        SoundManager.Instance.PlayButtonSE();

        BuyItemConfirmDialog.SetActive(true);
        BuyItemConfirmText.GetComponent<Text>().text = "カードの所持枚数+5をデルコイン\n3000枚で購入しますか？";

        itemName = "cardAdd";
    }

    /// <summary>
    /// Any other itemName, including null when no buy button was pressed, does nothing and leaves
    /// the confirm dialog open.
    /// </summary>
    public void PushBuyComplateButton() // 購入確認ボタンを押した時の処理
    {
        if (itemName == "slot4")
        {
            Analytics.CustomEvent("アイテム購入 スロット4");
            PushSlot4BuyComplateButton(); // スロット4
        }
        else if (itemName == "slot5")
        {
            Analytics.CustomEvent("アイテム購入 スロット5");
            PushSlot5BuyComplateButton(); // スロット5
        }
        else if (itemName == "cardAdd")
        {
            Analytics.CustomEvent("アイテム購入 カード所持枚数+5");
            PushCardAddBuyComplateButton(); // カード所持枚数追加
        }
    }

    /// <summary>
    /// Each purchase method follows the same order: hide the confirm dialog, show the completion
    /// dialog, then with enough coins deduct, save coin, set the SystemData field and refresh the
    /// buttons; otherwise only the failure texts are set. E.g. 12000 coins leave 2000 after buying
    /// slot 4, while 9999 shows the failure and saves nothing.
    /// </summary>
    private void PushSlot4BuyComplateButton() 
    {
        SoundManager.Instance.PlayButton2SE();
        BuyItemConfirmDialog.SetActive(false);
        BuyItemComplateDialog.SetActive(true);

        var coin = PlayerPrefs.GetInt("coin", 0);
        if (coin >= 10000)
        {
            coin = coin - 10000;
            PlayerPrefs.SetInt("coin", coin);

            BuyItemComplateTitleText.GetComponent<Text>().text = "購入完了";
            BuyItemComplateText.GetComponent<Text>().text = "SLOT4を購入しました！";

            var systemModel = ES2.Load<SystemModel>("SystemData");
            systemModel.teamCardSlot4 = true;
            ES2.Save(systemModel, "SystemData");

            // Owning slot 4 unlocks the slot 5 buy button, matching what Start shows.
            Slot4BuyButton.SetActive(false);
            Slot4BuyedButton.SetActive(true);

            Slot5BuyButton.SetActive(true);
            Slot5BuyedButton.SetActive(false);
            Slot5NoBuyButton.SetActive(false);

            CoinNum.GetComponent<Text>().text = coin.ToString();
        }
        else
        {
            BuyItemComplateTitleText.GetComponent<Text>().text = "購入失敗";
            BuyItemComplateText.GetComponent<Text>().text = "デルコインが足りません！！";
        }
    }

    /// <summary>
    /// Same flow at a price of 20000 coins. Slot 5 can only be reached once its buy button was
    /// shown by Start or by a slot 4 purchase.
    /// </summary>
    private void PushSlot5BuyComplateButton()
    {
        SoundManager.Instance.PlayButton2SE();
        BuyItemConfirmDialog.SetActive(false);
        BuyItemComplateDialog.SetActive(true);

        var coin = PlayerPrefs.GetInt("coin", 0);
        if (coin >= 20000)
        {
            coin = coin - 20000;
            PlayerPrefs.SetInt("coin", coin);

            BuyItemComplateTitleText.GetComponent<Text>().text = "購入完了";
            BuyItemComplateText.GetComponent<Text>().text = "SLOT5を購入しました！";

            var systemModel = ES2.Load<SystemModel>("SystemData");
            systemModel.teamCardSlot5 = true;
            ES2.Save(systemModel, "SystemData");

            Slot5BuyButton.SetActive(false);
            Slot5BuyedButton.SetActive(true);
            Slot5NoBuyButton.SetActive(false);

            CoinNum.GetComponent<Text>().text = coin.ToString();
        }
        else
        {
            BuyItemComplateTitleText.GetComponent<Text>().text = "購入失敗";
            BuyItemComplateText.GetComponent<Text>().text = "デルコインが足りません！！";
        }
    }

    private void PushCardAddBuyComplateButton()
    {
        SoundManager.Instance.PlayButton2SE();
        BuyItemConfirmDialog.SetActive(false);
        BuyItemComplateDialog.SetActive(true);

        var coin = PlayerPrefs.GetInt("coin", 0);
        if (coin >= 3000)
        {
            coin -= 3000;
            PlayerPrefs.SetInt("coin", coin);

            BuyItemComplateTitleText.GetComponent<Text>().text = "購入完了";
            BuyItemComplateText.GetComponent<Text>().text = "カードの所持枚数+5を購入しました！";

            var systemModel = ES2.Load<SystemModel>("SystemData");
            // Each purchase adds 5, and the check after saving compares the result with the 60
            // cap, e.g. 55 becomes 60 and the max button replaces the buy button.
            systemModel.maxCardNum = systemModel.maxCardNum + 5;
            ES2.Save(systemModel, "SystemData");

            if(systemModel.maxCardNum >= 60)
            {
                CardAddBuyButton.SetActive(false);
                CardAddMaxButton.SetActive(true);
            }
            else
            {
                CardAddBuyButton.SetActive(true);
                CardAddMaxButton.SetActive(false);
            }

            CoinNum.GetComponent<Text>().text = coin.ToString();
        }
        else
        {
            BuyItemComplateTitleText.GetComponent<Text>().text = "購入失敗";
            BuyItemComplateText.GetComponent<Text>().text = "デルコインが足りません！！";
        }
    }

    public void CloseBuyItemConfirmDialog() // アイテム購入確認ダイアログを閉じる
    {
        SoundManager.Instance.PlayButtonSE();
        BuyItemConfirmDialog.SetActive(false);
    }

    public void CloseBuyItemComplateDialog() // アイテム購入完了ダイアログを閉じる
    {
        SoundManager.Instance.PlayButtonSE();
        BuyItemComplateDialog.SetActive(false);
    }

    // ロード画面をアクティブにする
    public void LoadImageOn()
    {
        Debug.Log("LoadImageOn");
        this.LoadImage.GetComponent<LoadImage>().MoveCenterLoadImage();
    }

    // ロード画面を非アクティブにする
    public void LoadImageOff()
    {
        Debug.Log("LoadImageOff");
        // This can run more than once for one purchase, since a purchase handler and the 8 second
        // Invoke both call it.
        this.LoadImage.GetComponent<LoadImage>().MoveAwayLoadImage();
    }
}
