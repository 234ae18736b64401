/*
 * Runs a card-draw screen with three kinds of draw: a paid single draw, a paid ten-card draw and a
 * free five-card draw allowed once a day. Each draw saves the drawn characters, then animates the
 * result. A single draw is fully computed and saved in PushGachaStart, and the coroutine chain
 * GachaStart, CardOut and CardMerge only animates it and fills in the result texts. Multi draws
 * run in RenzokuCardDel, which draws, merges and saves one card at a time. When a drawn card
 * shares an animator with an owned card, the two merge into one card with stepped-up, capped
 * stats; shared fields carry that result to the display code.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GachaManager : MonoBehaviour
{

    /// <summary>
    /// Its LoadImage script is asked to move its image to the centre just before PushShopButton
    /// switches scenes.
    /// </summary>
    public GameObject LoadImage;
    public GameObject MenuArea;
    /// <summary>
    /// Coin is both the parent and the start point of the coin tweens, CoinEnd is the point each
    /// coin flies to, and CoinNum's Text shows the balance.
    /// </summary>
    public GameObject Coin;
    public GameObject CoinPrefab;
    public GameObject CoinEnd;
    public GameObject CoinNum;
    /// <summary>
    /// Card is the single-draw card that CardOut and CardMerge move and scale; the objects after it
    /// receive the drawn card's frame, type icon, name, stars, detail and two status blocks, all
    /// filled in PushGachaStart.
    /// </summary>
    public GameObject Card;
    public GameObject CardImage;
    public GameObject CardTypeImage;
    public GameObject CardNameText;
    public GameObject CardStarText;
    public GameObject CardDetailText;
    public GameObject CardStatus1Text;
    public GameObject CardStatus2Text;
    public GameObject CharImage;
    /// <summary>
    /// MergeCard shows the owned card that a single draw merges into. PushGachaStart fills these
    /// texts with the owned values, and CardMerge later appends an arrow or a Max mark to them.
    /// </summary>
    public GameObject MergeCard;
    public GameObject MergeCardImage;
    public GameObject MergeCardTypeImage;
    public GameObject MergeCardNameText;
    public GameObject MergeCardStarText;
    public GameObject MergeCardDetailText;
    public GameObject MergeLife;
    public GameObject MergeAtk;
    public GameObject MergeDef;
    public GameObject MergeSpeed;
    public GameObject MergeDelay;
    public GameObject MergeAtkRange;
    public GameObject MergeHorming;
    public GameObject MergeRecoveryPoint;
    public GameObject MergeNum;
    public GameObject MergeBornCount;
    /// <summary>
    /// Right-hand texts that get a stat's new value in CardMerge, written only when that stat
    /// improved and otherwise left as the scene set them.
    /// </summary>
    public GameObject NewMergeLife;
    public GameObject NewMergeAtk;
    public GameObject NewMergeDef;
    public GameObject NewMergeSpeed;
    public GameObject NewMergeDelay;
    public GameObject NewMergeAtkRange;
    public GameObject NewMergeHorming;
    public GameObject NewMergeRecoveryPoint;
    public GameObject NewMergeNum;
    public GameObject NewMergeBornCount;
    public GameObject MergeNumObject;
    public GameObject MergeBornCountObject;
    public GameObject MergeCharImage;
    /// <summary>
    /// MergePanel's Image is faded to full alpha during a merge; the two particle objects are
    /// scaled up as the merge effect and hidden again afterwards.
    /// </summary>
    public GameObject MergePanel;
    public GameObject MergeParticle;
    public GameObject MergeParticle2;
    /// <summary>
    /// Set true in PushGachaStart when the drawn card's animator matches an owned card's; CardMerge
    /// reads it to choose between the plain reveal and the merge animation.
    /// </summary>
    private bool daburiFlg;
    /// <summary>
    /// The drawn card of a single draw, already merged and saved by PushGachaStart; CardMerge
    /// compares it with mergePlayerModel, and PushShareButton quotes its rarity and name.
    /// </summary>
    private PlayerParamModel newPlayerModel;
    /// <summary>
    /// The owned card matched by animator. In a single draw it keeps the old values for CardMerge's
    /// comparison, and RenzokuCardDel overwrites it for each card in a batch that merges.
    /// </summary>
    private PlayerParamModel mergePlayerModel;
    /// <summary>
    /// A max flag is set when its merged stat was clamped to the MaxParamModel limit, or when the
    /// stat does not apply to the card's charType. The display code then marks a stat that did not
    /// improve with a blue '(Max)'.
    /// </summary>
    private bool maxLifeFlg;
    private bool maxAtkFlg;
    private bool maxDefFlg;
    private bool maxSpeedFlg;
    private bool maxDelayFlg;
    private bool maxAtkRangeFlg;
    private bool maxNumFlg;
    private bool maxHormingFlg;
    private bool maxRecoveryPointFlg;
    private bool maxBornCountFlg;
    /// <summary>
    /// Type icons indexed by charType minus one, so charType 1, 2 and 3 use entries 0, 1 and 2; any
    /// other charType leaves the icon as it was.
    /// </summary>
    public Sprite[] CharTypeSprites;
    /// <summary>
    /// True while a draw is animating. Update turns a tap into PushSkip only while it is set, and
    /// the ends of CardMerge and RenzokuCardDel clear it.
    /// </summary>
    private bool gachaStart = false;
    /// <summary>
    /// Coins a single draw costs: Update disables the start button below this amount, and
    /// GachaStart subtracts it and spawns one coin tween per coin.
    /// </summary>
    private int GACHA_COIN_NUM = 10;
    public GameObject startButton;
    public GameObject reStartButton;
    public GameObject shareButton;
    public GameObject renzokuGachaButton;
    public GameObject freeGachaButton;
    public GameObject shopCoinButton;
    public GameObject shopSlotButton;
    public GameObject buttonBg;
    public GameObject handleObj;
    /// <summary>
    /// Frames cycled as indices 0, 1 and 2 by CardOut and RenzokuCardDel, so at least three sprites
    /// are needed.
    /// </summary>
    public Sprite[] handleSprites;
    /// <summary>
    /// Receives the rate lines built in Start.
    /// </summary>
    public GameObject KakuritsuText;
    public GameObject Lock4Image;
    public GameObject Lock5Image;
    /// <summary>
    /// Each multi-draw card is made from this prefab. RenzokuCardDel looks up its children by exact
    /// names such as GachaRenzokuCard/CardImage and Status/LifeText/LifeTextVal, so renaming a
    /// child breaks those lookups.
    /// </summary>
    public GameObject GachaRenzokuCardPrefab;
    public GameObject MainCanvas;
    public GameObject TutrialImage;
    public GameObject teamEditButton;
    public GameObject MessageArea;
    public GameObject ShopDellDialog;
    public GameObject ShopSlotDialog;
    public GameObject MaxCardNumDialog;
    public GameObject CardNumText;
    /// <summary>
    /// Set by both the free and the paid multi draw, so that PushShareButton searches the spawned
    /// multi-draw cards instead of quoting newPlayerModel.
    /// </summary>
    private bool isRenzokuGacha = false;
    public GameObject AlertShareDialog;

    /// <summary>
    /// Sets up the screen from saved data: shows the coin balance, picks the rate table to display
    /// from story progress, and locks the other draw and shop buttons while the tutorial is below
    /// step 2.
    /// </summary>
    void Start()
    {
        SoundManager.Instance.PlayCardDelBGM();
        // The coin balance defaults to 100 when the key was never written, and every coin read in
        // this class uses that same default, so a fresh save shows and spends from the same
        // starting amount.
        int coin = PlayerPrefs.GetInt("coin", 100);
        CoinNum.GetComponent<Text>().text = coin.ToString();

        // System data is loaded without an existence check. clearStory is kept as text and parsed
        // here, so a non-numeric value throws FormatException.
        SystemModel systemModel = ES2.Load<SystemModel>("SystemData");

        string[,] gachaNaka;
        // Three progress bands choose the table: below 9 uses nakami3, 9 to 14 uses nakami4, and
        // 15 or more uses nakami5. For example, clearStory "12" fails the first test and passes
        // the second. Each branch prints column 1 of rows 4 down to 0, one per line, each followed
        // by a percent sign.
        if (int.Parse(systemModel.clearStory) < 9)
        {
            gachaNaka = GachaChar.nakami3;
            KakuritsuText.GetComponent<Text>().text = gachaNaka[4, 1] + "%\n" + gachaNaka[3, 1] + "% \n" + gachaNaka[2, 1] + "% \n" +
	                    gachaNaka[1, 1] + "% \n" + gachaNaka[0, 1] + "% ";
        }
        else if (int.Parse(systemModel.clearStory) < 15)
        {
            gachaNaka = GachaChar.nakami4;
            KakuritsuText.GetComponent<Text>().text = gachaNaka[4, 1] + "%\n" + gachaNaka[3, 1] + "% \n" + gachaNaka[2, 1] + "% \n" +
                gachaNaka[1, 1] + "% \n" + gachaNaka[0, 1] + "% ";
        }
        else
        {
            gachaNaka = GachaChar.nakami5;
            KakuritsuText.GetComponent<Text>().text = gachaNaka[4, 1] + "%\n" + gachaNaka[3, 1] + "% \n" + gachaNaka[2, 1] + "% \n" +
              gachaNaka[1, 1] + "% \n" + gachaNaka[0, 1] + "% ";
        }

        // Below tutorial step 2 the free, multi and shop buttons are made non-interactable,
        // leaving the single draw. CardMerge raises the step to 2 once that first draw finishes.
        if (systemModel.clearTutorialNo < 2)
        {
            TutrialImage.SetActive(true);
            renzokuGachaButton.GetComponent<Button>().interactable = false;
            freeGachaButton.GetComponent<Button>().interactable = false;
            shopCoinButton.GetComponent<Button>().interactable = false;
            shopSlotButton.GetComponent<Button>().interactable = false;
            freeGachaButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            // The free draw is allowed once per local calendar day. The button is enabled only
            // when today's yyyy/MM/dd string differs from the one PushFreeGachaStart stored;
            // otherwise its interactable state stays as the scene set it.
            System.DateTime dt = System.DateTime.Now;
            string date = dt.ToString("yyyy/MM/dd");
            string lastFreeGacha = systemModel.lastFreeCardDelDate;
            if (lastFreeGacha != date)
            {
                freeGachaButton.GetComponent<Button>().interactable = true;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Escape loads the home scene at any moment, including mid-draw, without waiting for the
        // running coroutines.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            SceneManager.LoadScene("HomeScene");
        }

        // Buttons are checked against the live balance every frame, and Update only ever sets them
        // to false. For example, with 95 coins the single draw stays usable while the 100-coin
        // multi draw is turned off.
        int coin = PlayerPrefs.GetInt("coin", 100);
        if (coin < GACHA_COIN_NUM)
        {
            startButton.GetComponent<Button>().interactable = false;
        }
        if (coin < 100)
        {
            renzokuGachaButton.GetComponent<Button>().interactable = false;
        }

        // Outside a draw this return ignores taps, so only a running draw can be sped up.
        if (!gachaStart)
        {
            return;
        }

        // A tap on any frame during a draw calls PushSkip; repeated taps just set the same time
        // scale again.
        if (Input.GetMouseButtonDown(0))
        {
            PushSkip();
        }
    }

    /// <summary>
    /// Performs the whole single draw before any animation. It checks card capacity and coins,
    /// draws a card, records it in the collection index and fills the card UI. If a matching owned
    /// card exists, it merges the draw into it. Then it saves the card list and starts GachaStart.
    /// Because saving comes first, the result is kept even if the player leaves mid-animation.
    /// </summary>
    public void PushGachaStart()
    {
        SoundManager.Instance.PlayButtonSE();

        // When no card list has been saved yet, an empty list and holder are used so the very
        // first draw works.
        SystemModel systemData = ES2.Load<SystemModel>("SystemData");
        GetPlayerList playerList;
        List<PlayerParamModel> getPlayerList;
        if (ES2.Exists("getPlayerList"))
        {
            playerList = ES2.Load<GetPlayerList>("getPlayerList");
            getPlayerList = playerList.getPlayerList;
        }
        else
        {
            playerList = new GetPlayerList();
            getPlayerList = new List<PlayerParamModel>();
        }

        // Capacity uses a strict less-than: with maxCardNum 50, a list of 50 still draws and a
        // list of 51 shows the dialog. A merge removes one card and adds one, so it does not raise
        // the count.
        if (systemData.maxCardNum < playerList.getPlayerList.Count)
        {
            overMaxCardNum();
            return;
        }

        // The tutorial hint and every draw and shop button are hidden so that the revealed card is
        // not covered.
        TutrialImage.SetActive(false);
        startButton.SetActive(false);
        shopCoinButton.SetActive(false);
        shopSlotButton.SetActive(false);
        renzokuGachaButton.SetActive(false);
        freeGachaButton.SetActive(false);
        buttonBg.SetActive(false);

        // A single draw needs at least 10 coins. These are spent in GachaStart, not here.
        int coin = PlayerPrefs.GetInt("coin", 100);
        if (coin < GACHA_COIN_NUM)
        {
            return;
        }

        // From here the draw is committed: gachaStart lets Update turn taps into skips, and
        // GetChar's result becomes the shared newPlayerModel that the rest of this method edits in
        // place.
        gachaStart = true;
        MenuArea.SetActive(false);
        newPlayerModel = GachaChar.GetChar();

        //取得したキャラクターをlocalに保存
        List<string> charNo = new List<string>();
        // GetCharNo holds the uniquId strings of every character ever drawn. An id is appended
        // only if it is absent, so drawing one character many times leaves a single entry.
        if (ES2.Exists("GetCharNo"))
        {
            charNo = ES2.LoadList<string>("GetCharNo");
        }
        if (!charNo.Contains(newPlayerModel.uniquId.ToString()))
        {
            charNo.Add(newPlayerModel.uniquId.ToString());
            ES2.Save<string>(charNo, "GetCharNo");
        }

        // One star is added per rarity point; for example, rare 3 gives three stars and rare 0
        // gives an empty string.
        string star = string.Empty;
        for (int i = 0; i < newPlayerModel.rare; i++)
        {
            star += "★";
        }
        CardStarText.GetComponent<Text>().text = star;
        CardNameText.GetComponent<Text>().text = newPlayerModel.charName;
        CardDetailText.GetComponent<Text>().text = newPlayerModel.detail;
        // The first status block lists life, attack, defence and speed. The second lists delay,
        // attack range, homing, recovery and num.
        CardStatus1Text.GetComponent<Text>().text = "HP：" + newPlayerModel.life + "\n" +
                                "攻撃力：" + newPlayerModel.atk + "\n" +
                                "防御力：" + newPlayerModel.def + "\n" +
                                "移動速度：" + newPlayerModel.speed;
        // Only charType 3 gets the extra bornCount line appended to the first status block.
        if (newPlayerModel.charType == 3)
        {
            CardStatus1Text.GetComponent<Text>().text += "\n" + "孵化時間：" + newPlayerModel.bornCount;
        }
        CardStatus2Text.GetComponent<Text>().text = "攻撃間隔：" + newPlayerModel.delay + "\n" +
                                "攻撃範囲：" + newPlayerModel.atkRange + "\n" +
                                "魔法追尾：" + newPlayerModel.homing + "\n" +
                                "回復力：" + newPlayerModel.recoveryPoint + "\n" +
                                "人数：" + newPlayerModel.num;
        // The sheet path is spriteName up to its last underscore, and the sprite is then picked by
        // its full name. For example, "abc_2" loads every sprite under Sprites/abc and picks
        // abc_2. A name without an underscore makes LastIndexOf return -1, so Substring throws. If
        // no sprite matches, Find returns null and the image shows no sprite.
        Sprite[] imageArray = Resources.LoadAll<Sprite>("Sprites/" + newPlayerModel.spriteName.Substring(0, newPlayerModel.spriteName.LastIndexOf('_')));
        CharImage.GetComponent<Image>().sprite = System.Array.Find(imageArray, (sprite) => sprite.name.Equals(newPlayerModel.spriteName));

        // The frame is chosen by rarity: 1 to 4 map to card01 to card04, and every other value, 5
        // or out of range, uses card05.
        if (newPlayerModel.rare == 1)
        {
            CardImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/card01");
        }
        else if (newPlayerModel.rare == 2)
        {
            CardImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/card02");
        }
        else if (newPlayerModel.rare == 3)
        {
            CardImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/card03");
        }
        else if (newPlayerModel.rare == 4)
        {
            CardImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/card04");
        }
        else
        {
            CardImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/card05");
        }

        // The type icon is set only for charType 1 to 3, so any other value leaves whatever icon
        // the Image already had.
        if (newPlayerModel.charType == 1)
        {
            CardTypeImage.GetComponent<Image>().sprite = CharTypeSprites[0];
        }
        else if (newPlayerModel.charType == 2)
        {
            CardTypeImage.GetComponent<Image>().sprite = CharTypeSprites[1];
        }
        else if (newPlayerModel.charType == 3)
        {
            CardTypeImage.GetComponent<Image>().sprite = CharTypeSprites[2];
        }

        // Cards are matched by animator, not by uniquId, and the loop stops at the first match, so
        // at most one owned card is merged.
        foreach (PlayerParamModel param in getPlayerList)
        {
            if (param.animator == newPlayerModel.animator)
            {
                // The merge count carries on from the owned card; for example, an owned +2 card
                // makes the new card +3.
                newPlayerModel.MergeCount = param.MergeCount + 1;
                daburiFlg = true;
                mergePlayerModel = param;

                // The merge panel first shows the owned card's unchanged values; CardMerge appends
                // the arrows and new values to these same texts later.
                string mergeStar = string.Empty;
                for (int i = 0; i < mergePlayerModel.rare; i++)
                {
                    mergeStar += "★";
                }
                MergeCardStarText.GetComponent<Text>().text = mergeStar;
                MergeCardNameText.GetComponent<Text>().text = mergePlayerModel.charName;
                MergeCardDetailText.GetComponent<Text>().text = mergePlayerModel.detail;
                MergeLife.GetComponent<Text>().text = mergePlayerModel.life.ToString();
                MergeAtk.GetComponent<Text>().text = mergePlayerModel.atk.ToString();
                MergeDef.GetComponent<Text>().text = mergePlayerModel.def.ToString();
                MergeSpeed.GetComponent<Text>().text = mergePlayerModel.speed.ToString();
                MergeDelay.GetComponent<Text>().text = mergePlayerModel.delay.ToString();
                MergeAtkRange.GetComponent<Text>().text = mergePlayerModel.atkRange.ToString();
                MergeHorming.GetComponent<Text>().text = mergePlayerModel.homing.ToString();
                MergeRecoveryPoint.GetComponent<Text>().text = mergePlayerModel.recoveryPoint.ToString();
                MergeNum.GetComponent<Text>().text = mergePlayerModel.num.ToString();
                MergeBornCount.GetComponent<Text>().text = mergePlayerModel.bornCount.ToString();

                // The bornCount row of the merge panel is shown only for an owned charType 3 card.
                if (mergePlayerModel.charType == 3)
                {
                    MergeBornCountObject.SetActive(true);
                }
                else
                {
                    MergeBornCountObject.SetActive(false);
                }

                // The owned card's image uses the same sprite-sheet lookup as the drawn card,
                // keyed by its own spriteName.
                Sprite[] mergeImageArray = Resources.LoadAll<Sprite>("Sprites/" + mergePlayerModel.spriteName.Substring(0, mergePlayerModel.spriteName.LastIndexOf('_')));
                MergeCharImage.GetComponent<Image>().sprite = System.Array.Find(mergeImageArray, (sprite) => sprite.name.Equals(mergePlayerModel.spriteName));

                if (mergePlayerModel.rare == 1)
                {
                    MergeCardImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/card01");
                }
                else if (mergePlayerModel.rare == 2)
                {
                    MergeCardImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/card02");
                }
                else if (mergePlayerModel.rare == 3)
                {
                    MergeCardImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/card03");
                }
                else if (mergePlayerModel.rare == 4)
                {
                    MergeCardImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/card04");
                }
                else
                {
                    MergeCardImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/card05");
                }

                if (mergePlayerModel.charType == 1)
                {
                    MergeCardTypeImage.GetComponent<Image>().sprite = CharTypeSprites[0];
                }
                else if (mergePlayerModel.charType == 2)
                {
                    MergeCardTypeImage.GetComponent<Image>().sprite = CharTypeSprites[1];
                }
                else if (mergePlayerModel.charType == 3)
                {
                    MergeCardTypeImage.GetComponent<Image>().sprite = CharTypeSprites[2];
                }

                // Each stat starts from the better of the owned and drawn values, then improves by
                // a fixed step and is clamped to the limit for the drawn card's rare and charType.
                // For example, owned life 40 and drawn life 35 give 40 + 5 = 45. If 45 is over the
                // limit, life becomes the limit and maxLifeFlg is set.
                if (mergePlayerModel.life > newPlayerModel.life)
                {
                    newPlayerModel.life = mergePlayerModel.life;
                }
                newPlayerModel.life = newPlayerModel.life + 5;

                if (newPlayerModel.life > MaxParamModel.getMaxLife(newPlayerModel.rare, newPlayerModel.charType))
                {
                    newPlayerModel.life = MaxParamModel.getMaxLife(newPlayerModel.rare, newPlayerModel.charType);
                    maxLifeFlg = true;
                }

                // Attack and defence step up by 2, and speed by 1, with the same take-the-better,
                // then add, then clamp order.
                if (mergePlayerModel.atk > newPlayerModel.atk)
                {
                    newPlayerModel.atk = mergePlayerModel.atk;
                }
                newPlayerModel.atk = newPlayerModel.atk + 2;

                if (newPlayerModel.atk > MaxParamModel.getMaxAtk(newPlayerModel.rare, newPlayerModel.charType))
                {
                    newPlayerModel.atk = MaxParamModel.getMaxAtk(newPlayerModel.rare, newPlayerModel.charType);
                    maxAtkFlg = true;
                }

                if (mergePlayerModel.def > newPlayerModel.def)
                {
                    newPlayerModel.def = mergePlayerModel.def;
                }
                newPlayerModel.def = newPlayerModel.def + 2;

                if (newPlayerModel.def > MaxParamModel.getMaxDef(newPlayerModel.rare, newPlayerModel.charType))
                {
                    newPlayerModel.def = MaxParamModel.getMaxDef(newPlayerModel.rare, newPlayerModel.charType);
                    maxDefFlg = true;
                }

                if (mergePlayerModel.speed > newPlayerModel.speed)
                {
                    newPlayerModel.speed = mergePlayerModel.speed;
                }
                newPlayerModel.speed = newPlayerModel.speed + 1;

                if (newPlayerModel.speed > MaxParamModel.getMaxSpeed(newPlayerModel.rare, newPlayerModel.charType))
                {
                    newPlayerModel.speed = MaxParamModel.getMaxSpeed(newPlayerModel.rare, newPlayerModel.charType);
                    maxSpeedFlg = true;
                }

                // Delay runs the other way: lower is better. The smaller value is taken, reduced
                // by 1, and raised back to the getMaxDelay floor if it falls below. For example,
                // owned 10 and drawn 12 give 10 - 1 = 9.
                if (mergePlayerModel.delay < newPlayerModel.delay)
                {
                    newPlayerModel.delay = mergePlayerModel.delay;
                }
                newPlayerModel.delay = newPlayerModel.delay - 1;

                if (newPlayerModel.delay < MaxParamModel.getMaxDelay(newPlayerModel.rare, newPlayerModel.charType))
                {
                    newPlayerModel.delay = MaxParamModel.getMaxDelay(newPlayerModel.rare, newPlayerModel.charType);
                    maxDelayFlg = true;
                }

                // Attack range grows only for charType 2. For other types the drawn value is kept,
                // and the flag is set so that the display marks the stat Max rather than showing a
                // change.
                if (newPlayerModel.charType == 2)
                {
                    if (mergePlayerModel.atkRange > newPlayerModel.atkRange)
                    {
                        newPlayerModel.atkRange = mergePlayerModel.atkRange;
                    }
                    newPlayerModel.atkRange = newPlayerModel.atkRange + 1;

                    if (newPlayerModel.atkRange > MaxParamModel.getMaxAtkRange(newPlayerModel.rare))
                    {
                        newPlayerModel.atkRange = MaxParamModel.getMaxAtkRange(newPlayerModel.rare);
                        maxAtkRangeFlg = true;
                    }
                }
                else
                {
                    maxAtkRangeFlg = true;
                }

                // Homing follows the same charType 2 rule as attack range, with a limit that
                // depends only on rarity.
                if (newPlayerModel.charType == 2)
                {
                    if (mergePlayerModel.homing > newPlayerModel.homing)
                    {
                        newPlayerModel.homing = mergePlayerModel.homing;
                    }
                    newPlayerModel.homing = newPlayerModel.homing + 1;

                    if (newPlayerModel.homing > MaxParamModel.getMaxHorming(newPlayerModel.rare))
                    {
                        newPlayerModel.homing = MaxParamModel.getMaxHorming(newPlayerModel.rare);
                        maxHormingFlg = true;
                    }
                }
                else
                {
                    maxHormingFlg = true;
                }

                // Recovery grows by 1 for every type and is clamped by a limit that depends only
                // on rarity.
                if (mergePlayerModel.recoveryPoint > newPlayerModel.recoveryPoint)
                {
                    newPlayerModel.recoveryPoint = mergePlayerModel.recoveryPoint;
                }
                newPlayerModel.recoveryPoint = newPlayerModel.recoveryPoint + 1;

                if (newPlayerModel.recoveryPoint > MaxParamModel.getMaxRecoveryPoint(newPlayerModel.rare))
                {
                    newPlayerModel.recoveryPoint = MaxParamModel.getMaxRecoveryPoint(newPlayerModel.rare);
                    maxRecoveryPointFlg = true;
                }

                // Unlike the other stats, num adds the two cards together before clamping; for
                // example, owned 2 plus drawn 1 gives 3.
                newPlayerModel.num = newPlayerModel.num + mergePlayerModel.num;

                if (newPlayerModel.num > MaxParamModel.getMaxNum(newPlayerModel.rare, newPlayerModel.charType))
                {
                    newPlayerModel.num = MaxParamModel.getMaxNum(newPlayerModel.rare, newPlayerModel.charType);
                    maxNumFlg = true;
                }

                // For bornCount, lower is also better, and it only changes for charType 3. For
                // example, owned 9 and drawn 10 give 8, unless that is below getMaxBornCount.
                if (newPlayerModel.charType == 3)
                {
                    if (mergePlayerModel.bornCount < newPlayerModel.bornCount)
                    {
                        newPlayerModel.bornCount = mergePlayerModel.bornCount;
                    }
                    newPlayerModel.bornCount = newPlayerModel.bornCount - 1;

                    if (newPlayerModel.bornCount < MaxParamModel.getMaxBornCount(newPlayerModel.rare))
                    {
                        newPlayerModel.bornCount = MaxParamModel.getMaxBornCount(newPlayerModel.rare);
                        maxBornCountFlg = true;
                    }
                }
                else
                {
                    maxBornCountFlg = true;
                }
                //現在のキャラリストから削除して新しいキャラを追加
                playerList.getPlayerList.Remove(param);

                // Team lists are saved apart from the card list, so the merged stats, the merge
                // count and the uniquId are copied into the first card with the same animator in
                // unit1 and in unit2, and the result is saved.
                if (ES2.Exists("selectedPlayerList"))
                {
                    SelectedPlayerList selectedPlayerList = ES2.Load<SelectedPlayerList>("selectedPlayerList");
                    List<PlayerParamModel> selectedUnit1 = selectedPlayerList.unit1SelectedPlayerList;
                    foreach (PlayerParamModel model in selectedUnit1)
                    {
                        if (model.animator == newPlayerModel.animator)
                        {
                            model.atk = newPlayerModel.atk;
                            model.atkRange = newPlayerModel.atkRange;
                            model.bornCount = newPlayerModel.bornCount;
                            model.def = newPlayerModel.def;
                            model.delay = newPlayerModel.delay;
                            model.homing = newPlayerModel.homing;
                            model.life = newPlayerModel.life;
                            model.MergeCount = newPlayerModel.MergeCount;
                            model.num = newPlayerModel.num;
                            model.recoveryPoint = newPlayerModel.recoveryPoint;
                            model.speed = newPlayerModel.speed;
                            model.uniquId = newPlayerModel.uniquId;
                            break;
                        }
                    }
                    List<PlayerParamModel> selectedUnit2 = selectedPlayerList.unit2SelectedPlayerList;
                    foreach (PlayerParamModel model in selectedUnit2)
                    {
                        if (model.animator == newPlayerModel.animator)
                        {
                            model.atk = newPlayerModel.atk;
                            model.atkRange = newPlayerModel.atkRange;
                            model.bornCount = newPlayerModel.bornCount;
                            model.def = newPlayerModel.def;
                            model.delay = newPlayerModel.delay;
                            model.homing = newPlayerModel.homing;
                            model.life = newPlayerModel.life;
                            model.MergeCount = newPlayerModel.MergeCount;
                            model.num = newPlayerModel.num;
                            model.recoveryPoint = newPlayerModel.recoveryPoint;
                            model.speed = newPlayerModel.speed;
                            model.uniquId = newPlayerModel.uniquId;
                            break;
                        }
                    }
                    selectedPlayerList.unit1SelectedPlayerList = selectedUnit1;
                    selectedPlayerList.unit2SelectedPlayerList = selectedUnit2;
                    ES2.Save<SelectedPlayerList>(selectedPlayerList, "selectedPlayerList");
                }
                // This break must follow the Remove above: continuing a foreach over a List after
                // it has been changed throws InvalidOperationException.
                break;
            }
        }

        // The drawn card is appended whether or not it merged. When the list was loaded,
        // getPlayerList and playerList.getPlayerList are the same List, so both the earlier Remove
        // and this Add end up in the save.
        getPlayerList.Add(newPlayerModel);
        playerList.getPlayerList = getPlayerList;
        ES2.Save<GetPlayerList>(playerList, "getPlayerList");

        // The animation starts only after all saving is done; GachaStart then deducts the coins.
        StartCoroutine(GachaStart());
    }

    /// <summary>
    /// The cost of GACHA_COIN_NUM coins is saved at once, before the first yield, so leaving
    /// mid-animation still pays it; each coin of the animation then counts the display down by 1.
    /// </summary>
    private IEnumerator GachaStart()
    {
        int coin = PlayerPrefs.GetInt("coin", 100);
        PlayerPrefs.SetInt("coin", coin - GACHA_COIN_NUM);
        // The text counts down from the balance read before the deduction. With 100 coins, 90 is
        // stored at once while the text steps 99, 98 and so on down to 90.
        for (int i = 0; i < GACHA_COIN_NUM; i++)
        {
            // Each coin is parented to Coin without keeping its world position and then placed
            // back on Coin's world position. It then tweens to CoinEnd and afterwards up to world
            // y 2, 0.3 s for each move.
            GameObject obj = Instantiate(CoinPrefab, Coin.transform.position, Quaternion.identity);
            obj.transform.SetParent(Coin.transform, false);
            obj.transform.position = Coin.transform.position;
            var seq = DOTween.Sequence();
            seq.Append(obj.transform.DOMove(CoinEnd.transform.position, 0.3f, false));
            seq.Append(obj.transform.DOMoveY(2f, 0.3f, false));
            seq.Play();

            //Coinの枚数を減らす
            CoinNum.GetComponent<Text>().text = (coin - i - 1).ToString();

            // Coins launch 0.1 s apart in scaled time, so after a tap the ten launches pass almost
            // at once.
            yield return new WaitForSeconds(0.1f);

            SoundManager.Instance.PlayCoinSE();
        }

        // CardOut runs as a coroutine of its own, so the 0.5 s wait after it holds nothing back;
        // nothing waits on GachaStart.
        StartCoroutine(CardOut());

        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Shakes the handle and lowers the card in three steps, then brings the card to the front
    /// enlarged and centred, and hands over to CardMerge.
    /// </summary>
    private IEnumerator CardOut()
    {
        float moveY = 0.3f;
        // Each of three rounds plays six handle frames 0.05 s apart, indices 0, 1, 2, 0, 1, 2,
        // then moves the card to moveY. moveY goes 0.3, -0.7, -1.7, so the card drops one unit per
        // round.
        for (var x = 0; x < 3; x++)
        {
            int index = 0;
            for (var i = 0; i < 6; i++)
            {
                if (index == 3)
                {
                    index = 0;
                }

                SoundManager.Instance.PlayGachaHandleSE();
                handleObj.GetComponent<Image>().sprite = handleSprites[index];
                yield return new WaitForSeconds(0.05f);
                index++;
            }

            Card.transform.DOMoveY(moveY, 0.5f, false);
            yield return new WaitForSeconds(0.5f);
            moveY = moveY - 1;
        }

        // SetAsLastSibling draws the card above its siblings before it is turned upright, scaled
        // to 2.8 and moved to (0, 1.5), all over one second.
        Card.transform.SetAsLastSibling();
        var seq = DOTween.Sequence();
        seq.Append(Card.transform.DORotate(new Vector3(0, 0, 0), 1.0f));
        seq.Join(Card.transform.DOScale(new Vector3(2.8f, 2.8f, 1), 1.0f));
        seq.Join(Card.transform.DOMove(new Vector3(0, 1.5f, 0), 1.0f, false));
        seq.Play();

        // The 1.5 s wait lets the one-second reveal finish before the merge step begins.
        yield return new WaitForSeconds(1.5f);

        StartCoroutine(CardMerge());
        yield return null;
    }

    /// <summary>
    /// Finishes a single draw. Without a merge it only brings the menu back. With a merge it plays
    /// the merge animation, writes each stat's change or Max mark into the merge panel, and shows
    /// the merged card. Both paths then advance the tutorial or show the replay and share buttons,
    /// restore normal speed and clear gachaStart.
    /// </summary>
    private IEnumerator CardMerge()
    {
        if (!daburiFlg)
        {
            MenuArea.SetActive(true);
            yield return null;
        }
        else
        {
            // The drawn card slides right and shrinks to normal size while the panel fades in. One
            // frame later the owned card slides left, so the two motions almost fully overlap.
            MergePanel.SetActive(true);
            var seq = DOTween.Sequence();
            seq.Join(Card.transform.DOMove(new Vector3(2.0f, 0.0f, 0f), 1.0f, false));
            seq.Join(Card.transform.DOScale(new Vector3(1f, 1f, 1f), 1.0f));
            seq.Join(MergePanel.GetComponent<Image>().DOFade(1.0f, 1.0f));
            seq.Play();

            yield return null;

            seq = DOTween.Sequence();
            seq.Join(MergeCard.transform.DOMove(new Vector3(-2.0f, 0.0f, 0f), 1.0f, false));
            seq.Join(MergeCard.transform.DOScale(new Vector3(1f, 1f, 1f), 1.0f));
            seq.Play();

            yield return new WaitForSeconds(2.0f);

            // The two cards meet at the centre under the growing particle, then a second particle
            // expands. The waits let these effects play out before the numbers change.
            MergeParticle.SetActive(true);

            seq = DOTween.Sequence();
            seq.Join(Card.transform.DOMove(new Vector3(0, 0.0f, 0f), 1.0f));
            seq.Join(MergeCard.transform.DOMove(new Vector3(0, 0.0f, 0f), 1.0f));
            seq.Join(MergeParticle.transform.DOScale(new Vector3(8, 8, 8), 1.0f));
            seq.Play();

            SoundManager.Instance.PlayGouseiSE();

            yield return new WaitForSeconds(1.5f);
            MergeParticle2.SetActive(true);

            MergeParticle2.transform.DOScale(new Vector3(50, 50, 50), 2.0f);

            yield return new WaitForSeconds(3.0f);

            // mergePlayerModel still holds the owned values set in PushGachaStart, so a larger new
            // value means the stat improved, and the arrow and new value are shown. If the stat
            // did not improve but hit its limit, the old value turns blue and gets '(Max)';
            // otherwise the text stays as it was.
            if (mergePlayerModel.life < newPlayerModel.life)
            {
                mergePlayerModel.life = newPlayerModel.life;
                MergeLife.GetComponent<Text>().text += "→";
                NewMergeLife.GetComponent<Text>().text = mergePlayerModel.life.ToString();
            }
            else if (maxLifeFlg)
            {
                MergeLife.GetComponent<Text>().color = new Color(0.0f, 0.0f, 1.0f);
                MergeLife.GetComponent<Text>().text += "(Max)";
            }
            if (mergePlayerModel.atk < newPlayerModel.atk)
            {
                mergePlayerModel.atk = newPlayerModel.atk;
                MergeAtk.GetComponent<Text>().text += "→";
                NewMergeAtk.GetComponent<Text>().text = mergePlayerModel.atk.ToString();
            }
            else if (maxAtkFlg)
            {
                MergeAtk.GetComponent<Text>().color = new Color(0.0f, 0.0f, 1.0f);
                MergeAtk.GetComponent<Text>().text += "(Max)";
            }
            if (mergePlayerModel.def < newPlayerModel.def)
            {
                mergePlayerModel.def = newPlayerModel.def;
                MergeDef.GetComponent<Text>().text += "→";
                NewMergeDef.GetComponent<Text>().text = mergePlayerModel.def.ToString();
            }
            else if (maxDefFlg)
            {
                MergeDef.GetComponent<Text>().color = new Color(0.0f, 0.0f, 1.0f);
                MergeDef.GetComponent<Text>().text += "(Max)";
            }
            if (mergePlayerModel.speed < newPlayerModel.speed)
            {
                mergePlayerModel.speed = newPlayerModel.speed;
                MergeSpeed.GetComponent<Text>().text += "→";
                NewMergeSpeed.GetComponent<Text>().text = mergePlayerModel.speed.ToString();
            }
            else if (maxSpeedFlg)
            {
                MergeSpeed.GetComponent<Text>().color = new Color(0.0f, 0.0f, 1.0f);
                MergeSpeed.GetComponent<Text>().text += "(Max)";
            }
            // Delay and bornCount compare the other way, because a smaller value is the
            // improvement.
            if (mergePlayerModel.delay > newPlayerModel.delay)
            {
                mergePlayerModel.delay = newPlayerModel.delay;
                MergeDelay.GetComponent<Text>().text += "→";
                NewMergeDelay.GetComponent<Text>().text = mergePlayerModel.delay.ToString();
            }
            else if (maxDelayFlg)
            {
                MergeDelay.GetComponent<Text>().color = new Color(0.0f, 0.0f, 1.0f);
                MergeDelay.GetComponent<Text>().text += "(Max)";
            }
            // For types other than 2, atkRange kept its drawn value and its flag is set, so unless
            // the drawn value is larger than the owned one, the text shows '(Max)'.
            if (mergePlayerModel.atkRange < newPlayerModel.atkRange)
            {
                mergePlayerModel.atkRange = newPlayerModel.atkRange;
                MergeAtkRange.GetComponent<Text>().text += "→";
                NewMergeAtkRange.GetComponent<Text>().text = mergePlayerModel.atkRange.ToString();
            }
            else if (maxAtkRangeFlg)
            {
                MergeAtkRange.GetComponent<Text>().color = new Color(0.0f, 0.0f, 1.0f);
                MergeAtkRange.GetComponent<Text>().text += "(Max)";
            }
            if (mergePlayerModel.homing < newPlayerModel.homing)
            {
                mergePlayerModel.homing = newPlayerModel.homing;
                MergeHorming.GetComponent<Text>().text += "→";
                NewMergeHorming.GetComponent<Text>().text = mergePlayerModel.homing.ToString();
            }
            else if (maxHormingFlg)
            {
                MergeHorming.GetComponent<Text>().color = new Color(0.0f, 0.0f, 1.0f);
                MergeHorming.GetComponent<Text>().text += "(Max)";
            }
            if (mergePlayerModel.recoveryPoint < newPlayerModel.recoveryPoint)
            {
                mergePlayerModel.recoveryPoint = newPlayerModel.recoveryPoint;
                MergeRecoveryPoint.GetComponent<Text>().text += "→";
                NewMergeRecoveryPoint.GetComponent<Text>().text = mergePlayerModel.recoveryPoint.ToString();
            }
            else if (maxRecoveryPointFlg)
            {
                MergeRecoveryPoint.GetComponent<Text>().color = new Color(0.0f, 0.0f, 1.0f);
                MergeRecoveryPoint.GetComponent<Text>().text += "(Max)";
            }
            // num improves whenever the summed value beat the owned count; once num is clamped at
            // a limit the owned card already had, the Max branch applies.
            if (mergePlayerModel.num < newPlayerModel.num)
            {
                mergePlayerModel.num = newPlayerModel.num;
                MergeNum.GetComponent<Text>().text += "→";
                NewMergeNum.GetComponent<Text>().text = mergePlayerModel.num.ToString();
            }
            else if (maxNumFlg)
            {
                MergeNum.GetComponent<Text>().color = new Color(0.0f, 0.0f, 1.0f);
                MergeNum.GetComponent<Text>().text += "(Max)";
            }
            if (mergePlayerModel.bornCount > newPlayerModel.bornCount)
            {
                mergePlayerModel.bornCount = newPlayerModel.bornCount;
                MergeBornCount.GetComponent<Text>().text += "→";
                NewMergeBornCount.GetComponent<Text>().text = mergePlayerModel.bornCount.ToString();
            }
            else if (maxBornCountFlg)
            {
                MergeBornCount.GetComponent<Text>().color = new Color(0.0f, 0.0f, 1.0f);
                MergeBornCount.GetComponent<Text>().text += "(Max)";
            }

            // The merged card's title shows the merge count, for example name(+3).
            MergeCardNameText.GetComponent<Text>().text = newPlayerModel.charName + "(+" + newPlayerModel.MergeCount + ")";

            MergeParticle.SetActive(false);
            MergeParticle2.SetActive(false);

            // The merged card replaces both cards: the owned card grows and moves to the reveal
            // position while the drawn card is hidden.
            seq = DOTween.Sequence();
            seq.Join(MergeCard.transform.DOScale(new Vector3(2.8f, 2.8f, 1), 0.3f));
            seq.Join(MergeCard.transform.DOMove(new Vector3(0, 1.5f, 0f), 1.0f, false));
            seq.Play();
            Card.SetActive(false);
            yield return new WaitForSeconds(1.0f);
            MenuArea.SetActive(true);
        }

        // The first draw finished below tutorial step 2 raises the step to 2 and saves it. It
        // swaps the replay button for the team-edit button and shows the tutorial message after a
        // delay.
        SystemModel systemData = ES2.Load<SystemModel>("SystemData");
        if (systemData.clearTutorialNo < 2)
        {
            TutrialImage.SetActive(true);
            reStartButton.SetActive(false);
            teamEditButton.SetActive(true);
            systemData.clearTutorialNo = 2;
            ES2.Save<SystemModel>(systemData, "SystemData");
            StartCoroutine(TutrialMessage());
        }
        else
        {
            reStartButton.SetActive(true);
            shareButton.SetActive(true);
        }
        // Resetting timeScale undoes any PushSkip. Time.timeScale is global, so until this line
        // every scaled wait and tween in the scene runs fast.
        Time.timeScale = 1;
        gachaStart = false;
    }

    /// <summary>
    /// The 1.2 s delay lets the result settle before the tutorial image is moved to the front and
    /// the message appears.
    /// </summary>
    private IEnumerator TutrialMessage()
    {
        yield return new WaitForSeconds(1.2f);
        TutrialImage.transform.SetAsLastSibling();
        MessageArea.SetActive(true);
    }

    /// <summary>
    /// A tap sets the global time scale to 20, which speeds up all scaled waits and tweens. In this
    /// class, it is put back to 1 at the end of CardMerge and of RenzokuCardDel.
    /// </summary>
    public void PushSkip()
    {
        Time.timeScale = 20;
    }

    /// <summary>
    /// Starts the free multi draw of five cards without spending coins. It stores today's date so
    /// that Start leaves the button disabled for the rest of the day.
    /// </summary>
    public void PushFreeGachaStart()
    {
        isRenzokuGacha = true;
        SoundManager.Instance.PlayButtonSE();

        SystemModel systemData = ES2.Load<SystemModel>("SystemData");
        // The card list is loaded without an existence check. Capacity is checked once for the
        // whole batch, and each card that does not merge then adds one to the list.
        GetPlayerList playerList = ES2.Load<GetPlayerList>("getPlayerList");
        if (systemData.maxCardNum < playerList.getPlayerList.Count)
        {
            overMaxCardNum();
            return;
        }
        startButton.SetActive(false);
        renzokuGachaButton.SetActive(false);
        freeGachaButton.SetActive(false);
        shopCoinButton.SetActive(false);
        shopSlotButton.SetActive(false);
        buttonBg.SetActive(false);

        // StartCoroutine runs RenzokuCardDel up to its first wait before returning here, so the
        // date below is stored once the draw has already begun.
        StartCoroutine(RenzokuCardDel(false));

        System.DateTime dt = System.DateTime.Now;
        string date = dt.ToString("yyyy/MM/dd");
        systemData.lastFreeCardDelDate = date;
        ES2.Save<SystemModel>(systemData, "SystemData");
        // The button is also turned off at once, so it cannot be pressed again in this visit to
        // the screen.
        freeGachaButton.GetComponent<Button>().interactable = false;
    }

    /// <summary>
    /// Starts the paid ten-card draw, whose 100 coins are deducted inside RenzokuCardDel. With
    /// fewer than 100 coins it returns after the buttons are hidden; Update normally disables this
    /// button below 100 first.
    /// </summary>
    public void PushRenzokuGachaStart()
    {
        SoundManager.Instance.PlayButtonSE();
        isRenzokuGacha = true;

        SystemModel systemData = ES2.Load<SystemModel>("SystemData");
        GetPlayerList playerList = ES2.Load<GetPlayerList>("getPlayerList");
        if (systemData.maxCardNum < playerList.getPlayerList.Count)
        {
            overMaxCardNum();
            return;
        }
        startButton.SetActive(false);
        renzokuGachaButton.SetActive(false);
        freeGachaButton.SetActive(false);
        shopCoinButton.SetActive(false);
        shopSlotButton.SetActive(false);
        buttonBg.SetActive(false);

        int coin = PlayerPrefs.GetInt("coin", 100);
        if (coin < 100)
        {
            return;
        }

        StartCoroutine(RenzokuCardDel(true));
    }

    /// <summary>
    /// Screen anchors for the multi-draw cards. RenzokuCardDel uses entries 0 to 4 for the free
    /// draw and 0 to 9 for the paid one, so at least ten are needed.
    /// </summary>
    public GameObject[] CardPositions;
    /// <summary>
    /// Runs a multi draw. It charges 100 coins for the paid batch and plays the handle and merge
    /// effects once. Then it creates every card in one frame, drawing, merging and saving each card
    /// before the next. The card list is reloaded for each card, so a character drawn twice in one
    /// batch merges with its own earlier copy.
    /// </summary>
    private IEnumerator RenzokuCardDel(bool is10Renzoku)
    {
        gachaStart = true;
        MenuArea.SetActive(false);
        MergePanel.SetActive(true);

        // Only the paid batch flies one enlarged coin and deducts 100 at once. The new balance is
        // stored before the first wait, so leaving during the animation still pays.
        if (is10Renzoku)
        {
            //Coinを消費する
            GameObject obj = Instantiate(CoinPrefab, Coin.transform.position, Quaternion.identity);
            obj.transform.SetParent(Coin.transform, false);
            obj.transform.position = Coin.transform.position;
            var seq = DOTween.Sequence();
            seq.Join(obj.transform.DOScale(new Vector3(2.5f, 2.5f, 2.5f), 0.6f));
            seq.Append(obj.transform.DOMove(CoinEnd.transform.position, 0.6f, false));
            seq.Append(obj.transform.DOMoveY(2f, 0.3f, false));
            seq.Play();

            //Coinの枚数を減らす
            int coin = PlayerPrefs.GetInt("coin", 100);
            CoinNum.GetComponent<Text>().text = (coin - 100).ToString();
            PlayerPrefs.SetInt("coin", coin - 100);

            yield return new WaitForSeconds(1.3f);
            SoundManager.Instance.PlayCoinSE();
        }

        // The same handle shake as CardOut, three rounds of six frames, but no card moves and each
        // round ends with a 0.5 s wait.
        for (var x = 0; x < 3; x++)
        {
            int index = 0;
            for (var i = 0; i < 6; i++)
            {
                if (index == 3)
                {
                    index = 0;
                }

                SoundManager.Instance.PlayGachaHandleSE();
                handleObj.GetComponent<Image>().sprite = handleSprites[index];
                yield return new WaitForSeconds(0.05f);
                index++;
            }
            yield return new WaitForSeconds(0.5f);
        }

        // The merge-style effects play once for the whole batch, before any card exists.
        MergeParticle.SetActive(true);

        var seq2 = DOTween.Sequence();
        seq2.Join(MergeParticle.transform.DOScale(new Vector3(8, 8, 8), 1.0f));
        seq2.Join(MergePanel.GetComponent<Image>().DOFade(1.0f, 1.0f));
        seq2.Play();

        SoundManager.Instance.PlayGouseiSE();

        yield return new WaitForSeconds(1.5f);
        MergeParticle2.SetActive(true);

        MergeParticle2.transform.DOScale(new Vector3(50, 50, 50), 2.0f);

        yield return new WaitForSeconds(3.0f);


        // Five cards for the free draw, ten for the paid one.
        int kaisuu = 10;
        if (!is10Renzoku)
        {
            kaisuu = 5;
        }

        for (int i = 0; i < kaisuu; i++)
        {
            GameObject positionObj = CardPositions[i];
            float positionX = positionObj.transform.position.x;
            float positionY = positionObj.transform.position.y;
            //カードを生成
            //位置は現在の位置
            GameObject cardObject = Instantiate(GachaRenzokuCardPrefab, Vector3.zero, Quaternion.identity);
            // The card is parented to MainCanvas and placed at the world position of its anchor,
            // with z set to 0.
            cardObject.transform.SetParent(MainCanvas.transform, false);
            cardObject.transform.position = new Vector3(positionX, positionY, 0);

            // Children are found by exact prefab names. Transform.Find returns null for a missing
            // child, and reading gameObject from that null then throws.
            GameObject cardImage = cardObject.transform.Find("GachaRenzokuCard").gameObject;
            GameObject cardFrameImage = cardImage.transform.Find("CardImage").gameObject;
            GameObject charImage = cardImage.transform.Find("CharImage").gameObject;
            GameObject nameText = cardImage.transform.Find("NameText").gameObject;
            GameObject detailText = cardImage.transform.Find("DetailText").gameObject;
            GameObject starText = cardImage.transform.Find("StarText").gameObject;
            GameObject charTypeImage = cardImage.transform.Find("CharTypeImage").gameObject;
            GameObject statusText1 = cardImage.transform.Find("StatusText1").gameObject;
            GameObject statusText2 = cardImage.transform.Find("StatusText2").gameObject;

            GameObject statusObject = cardImage.transform.Find("Status").gameObject;
            GameObject lifeTextValObject = statusObject.transform.Find("LifeText").gameObject.transform.Find("LifeTextVal").gameObject;
            GameObject newLifeTextValObject = statusObject.transform.Find("LifeText").gameObject.transform.Find("NewLifeTextVal").gameObject;
            // Each status row has an old-value text and a new-value text, both cleared first so
            // that only values written below appear. The new-value texts stay empty unless the
            // stat improves in a merge.
            lifeTextValObject.GetComponent<Text>().text = string.Empty;
            newLifeTextValObject.GetComponent<Text>().text = string.Empty;
            GameObject atkTextValObject = statusObject.transform.Find("AtkText").gameObject.transform.Find("AtkTextVal").gameObject;
            GameObject newAtkTextValObject = statusObject.transform.Find("AtkText").gameObject.transform.Find("NewAtkTextVal").gameObject;
            atkTextValObject.GetComponent<Text>().text = string.Empty;
            newAtkTextValObject.GetComponent<Text>().text = string.Empty;
            GameObject defTextValObject = statusObject.transform.Find("DefText").gameObject.transform.Find("DefTextVal").gameObject;
            GameObject newDefTextValObject = statusObject.transform.Find("DefText").gameObject.transform.Find("NewDefTextVal").gameObject;
            defTextValObject.GetComponent<Text>().text = string.Empty;
            newDefTextValObject.GetComponent<Text>().text = string.Empty;
            GameObject speedTextValObject = statusObject.transform.Find("SpeedText").gameObject.transform.Find("SpeedTextVal").gameObject;
            GameObject newSpeedTextValObject = statusObject.transform.Find("SpeedText").gameObject.transform.Find("NewSpeedTextVal").gameObject;
            speedTextValObject.GetComponent<Text>().text = string.Empty;
            newSpeedTextValObject.GetComponent<Text>().text = string.Empty;
            GameObject delayTextValObject = statusObject.transform.Find("DelayText").gameObject.transform.Find("DelayTextVal").gameObject;
            GameObject newDelayTextValObject = statusObject.transform.Find("DelayText").gameObject.transform.Find("NewDelayTextVal").gameObject;
            delayTextValObject.GetComponent<Text>().text = string.Empty;
            newDelayTextValObject.GetComponent<Text>().text = string.Empty;
            GameObject atkRangeTextValObject = statusObject.transform.Find("AtkRangeText").gameObject.transform.Find("AtkRangeTextVal").gameObject;
            GameObject newAtkRangeTextValObject = statusObject.transform.Find("AtkRangeText").gameObject.transform.Find("NewAtkRangeTextVal").gameObject;
            atkRangeTextValObject.GetComponent<Text>().text = string.Empty;
            newAtkRangeTextValObject.GetComponent<Text>().text = string.Empty;
            GameObject hormingTextValObject = statusObject.transform.Find("HormingText").gameObject.transform.Find("HormingTextVal").gameObject;
            GameObject newHormingTextValObject = statusObject.transform.Find("HormingText").gameObject.transform.Find("NewHormingTextVal").gameObject;
            hormingTextValObject.GetComponent<Text>().text = string.Empty;
            newHormingTextValObject.GetComponent<Text>().text = string.Empty;
            GameObject recoveryPointTextValObject = statusObject.transform.Find("RecoveryPointText").gameObject.transform.Find("RecoveryTextVal").gameObject;
            GameObject newRecoveryPointTextValObject = statusObject.transform.Find("RecoveryPointText").gameObject.transform.Find("NewRecoveryTextVal").gameObject;
            recoveryPointTextValObject.GetComponent<Text>().text = string.Empty;
            newRecoveryPointTextValObject.GetComponent<Text>().text = string.Empty;
            GameObject numTextValObject = statusObject.transform.Find("NumText").gameObject.transform.Find("NumTextVal").gameObject;
            GameObject newNumTextValObject = statusObject.transform.Find("NumText").gameObject.transform.Find("NewNumTextVal").gameObject;
            numTextValObject.GetComponent<Text>().text = string.Empty;
            newNumTextValObject.GetComponent<Text>().text = string.Empty;
            GameObject bornCountTextValObject = statusObject.transform.Find("BornCountText").gameObject.transform.Find("BornTextVal").gameObject;
            GameObject newBornCountTextValObject = statusObject.transform.Find("BornCountText").gameObject.transform.Find("NewBornTextVal").gameObject;
            bornCountTextValObject.GetComponent<Text>().text = string.Empty;
            newBornCountTextValObject.GetComponent<Text>().text = string.Empty;

            // Each card gets its own GetChar result and its own collection-index update, just as a
            // single draw does.
            PlayerParamModel rNewPlayerModel = GachaChar.GetChar();
            //取得したキャラクターをlocalに保存
            List<string> charNo = new List<string>();
            if (ES2.Exists("GetCharNo"))
            {
                charNo = ES2.LoadList<string>("GetCharNo");
            }
            if (!charNo.Contains(rNewPlayerModel.uniquId.ToString()))
            {
                charNo.Add(rNewPlayerModel.uniquId.ToString());
                ES2.Save<string>(charNo, "GetCharNo");
            }

            string star = string.Empty;
            for (int x = 0; x < rNewPlayerModel.rare; x++)
            {
                star += "★";
            }

            // The sprite lookup has the same underscore rule as the single draw: a spriteName
            // without '_' makes Substring throw.
            Sprite[] imageArray = Resources.LoadAll<Sprite>("Sprites/" + rNewPlayerModel.spriteName.Substring(0, rNewPlayerModel.spriteName.LastIndexOf('_')));
            charImage.GetComponent<Image>().sprite = System.Array.Find(imageArray, (sprite) => sprite.name.Equals(rNewPlayerModel.spriteName));

            // The frame and type icon follow the same rarity and charType rules as the single
            // draw: values outside 1 to 4 use card05, and charType outside 1 to 3 leaves the icon
            // unchanged.
            if (rNewPlayerModel.rare == 1)
            {
                cardFrameImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/card01");
            }
            else if (rNewPlayerModel.rare == 2)
            {
                cardFrameImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/card02");
            }
            else if (rNewPlayerModel.rare == 3)
            {
                cardFrameImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/card03");
            }
            else if (rNewPlayerModel.rare == 4)
            {
                cardFrameImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/card04");
            }
            else
            {
                cardFrameImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/card05");
            }

            if (rNewPlayerModel.charType == 1)
            {
                charTypeImage.GetComponent<Image>().sprite = CharTypeSprites[0];
            }
            else if (rNewPlayerModel.charType == 2)
            {
                charTypeImage.GetComponent<Image>().sprite = CharTypeSprites[1];
            }
            else if (rNewPlayerModel.charType == 3)
            {
                charTypeImage.GetComponent<Image>().sprite = CharTypeSprites[2];
            }
            // The card first shows the drawn values. If it merges below, these texts are
            // overwritten with the owned card's values before the arrows are appended.
            starText.GetComponent<Text>().text = star;
            nameText.GetComponent<Text>().text = rNewPlayerModel.charName;
            detailText.GetComponent<Text>().text = rNewPlayerModel.detail;
            lifeTextValObject.GetComponent<Text>().text = rNewPlayerModel.life.ToString();
            atkTextValObject.GetComponent<Text>().text = rNewPlayerModel.atk.ToString();
            defTextValObject.GetComponent<Text>().text = rNewPlayerModel.def.ToString();
            speedTextValObject.GetComponent<Text>().text = rNewPlayerModel.speed.ToString();
            delayTextValObject.GetComponent<Text>().text = rNewPlayerModel.delay.ToString();
            atkRangeTextValObject.GetComponent<Text>().text = rNewPlayerModel.atkRange.ToString();
            hormingTextValObject.GetComponent<Text>().text = rNewPlayerModel.homing.ToString();
            recoveryPointTextValObject.GetComponent<Text>().text = rNewPlayerModel.recoveryPoint.ToString();
            numTextValObject.GetComponent<Text>().text = rNewPlayerModel.num.ToString();
            bornCountTextValObject.GetComponent<Text>().text = rNewPlayerModel.bornCount.ToString();

            // The bornCount row is shown only for charType 3.
            if (rNewPlayerModel.charType == 3)
            {
                statusObject.transform.Find("BornCountText").gameObject.SetActive(true);
            }
            else
            {
                statusObject.transform.Find("BornCountText").gameObject.SetActive(false);
            }

            //取得していたキャラーを取得
            GetPlayerList playerList;
            List<PlayerParamModel> getPlayerList;
            // The list is reloaded for every card so that the previous card's save is seen. Two
            // copies of one character in a batch therefore leave one card, with the second merging
            // into the first.
            if (ES2.Exists("getPlayerList"))
            {
                playerList = ES2.Load<GetPlayerList>("getPlayerList");
                getPlayerList = playerList.getPlayerList;
            }
            else
            {
                playerList = new GetPlayerList();
                getPlayerList = new List<PlayerParamModel>();
            }
            // The max flags are class fields shared with the single draw, so they are reset for
            // each card; without this, a flag from the previous card would mark this one Max.
            maxLifeFlg = false;
            maxAtkFlg = false;
            maxDefFlg = false;
            maxSpeedFlg = false;
            maxDelayFlg = false;
            maxAtkRangeFlg = false;
            maxNumFlg = false;
            maxHormingFlg = false;
            maxRecoveryPointFlg = false;
            maxBornCountFlg = false;

            bool mergeFlg = false;
            // The merge rules match PushGachaStart step for step: take the better value, add the
            // step and clamp. Only charType 2 grows atkRange and homing, only charType 3 lowers
            // bornCount, and num is summed.
            foreach (PlayerParamModel param in getPlayerList)
            {
                if (param.animator == rNewPlayerModel.animator)
                {
                    rNewPlayerModel.MergeCount = param.MergeCount + 1;
                    mergeFlg = true;
                    mergePlayerModel = param;

                    string mergeStar = string.Empty;
                    for (int mx = 0; mx < mergePlayerModel.rare; mx++)
                    {
                        mergeStar += "★";
                    }
                    starText.GetComponent<Text>().text = mergeStar;
                    nameText.GetComponent<Text>().text = mergePlayerModel.charName;
                    detailText.GetComponent<Text>().text = mergePlayerModel.detail;
                    lifeTextValObject.GetComponent<Text>().text = mergePlayerModel.life.ToString();
                    atkTextValObject.GetComponent<Text>().text = mergePlayerModel.atk.ToString();
                    defTextValObject.GetComponent<Text>().text = mergePlayerModel.def.ToString();
                    speedTextValObject.GetComponent<Text>().text = mergePlayerModel.speed.ToString();
                    delayTextValObject.GetComponent<Text>().text = mergePlayerModel.delay.ToString();
                    atkRangeTextValObject.GetComponent<Text>().text = mergePlayerModel.atkRange.ToString();
                    hormingTextValObject.GetComponent<Text>().text = mergePlayerModel.homing.ToString();
                    recoveryPointTextValObject.GetComponent<Text>().text = mergePlayerModel.recoveryPoint.ToString();
                    numTextValObject.GetComponent<Text>().text = mergePlayerModel.num.ToString();
                    bornCountTextValObject.GetComponent<Text>().text = mergePlayerModel.bornCount.ToString();

                    if (mergePlayerModel.life > rNewPlayerModel.life)
                    {
                        rNewPlayerModel.life = mergePlayerModel.life;
                    }
                    rNewPlayerModel.life = rNewPlayerModel.life + 5;

                    if (rNewPlayerModel.life > MaxParamModel.getMaxLife(rNewPlayerModel.rare, rNewPlayerModel.charType))
                    {
                        rNewPlayerModel.life = MaxParamModel.getMaxLife(rNewPlayerModel.rare, rNewPlayerModel.charType);
                        maxLifeFlg = true;
                    }

                    if (mergePlayerModel.atk > rNewPlayerModel.atk)
                    {
                        rNewPlayerModel.atk = mergePlayerModel.atk;
                    }
                    rNewPlayerModel.atk = rNewPlayerModel.atk + 2;

                    if (rNewPlayerModel.atk > MaxParamModel.getMaxAtk(rNewPlayerModel.rare, rNewPlayerModel.charType))
                    {
                        rNewPlayerModel.atk = MaxParamModel.getMaxAtk(rNewPlayerModel.rare, rNewPlayerModel.charType);
                        maxAtkFlg = true;
                    }

                    if (mergePlayerModel.def > rNewPlayerModel.def)
                    {
                        rNewPlayerModel.def = mergePlayerModel.def;
                    }
                    rNewPlayerModel.def = rNewPlayerModel.def + 2;

                    if (rNewPlayerModel.def > MaxParamModel.getMaxDef(rNewPlayerModel.rare, rNewPlayerModel.charType))
                    {
                        rNewPlayerModel.def = MaxParamModel.getMaxDef(rNewPlayerModel.rare, rNewPlayerModel.charType);
                        maxDefFlg = true;
                    }

                    if (mergePlayerModel.speed > rNewPlayerModel.speed)
                    {
                        rNewPlayerModel.speed = mergePlayerModel.speed;
                    }
                    rNewPlayerModel.speed = rNewPlayerModel.speed + 1;

                    if (rNewPlayerModel.speed > MaxParamModel.getMaxSpeed(rNewPlayerModel.rare, rNewPlayerModel.charType))
                    {
                        rNewPlayerModel.speed = MaxParamModel.getMaxSpeed(rNewPlayerModel.rare, rNewPlayerModel.charType);
                        maxSpeedFlg = true;
                    }

                    // As in the single draw, delay keeps the smaller value and steps down by 1
                    // until it reaches its floor.
                    if (mergePlayerModel.delay < rNewPlayerModel.delay)
                    {
                        rNewPlayerModel.delay = mergePlayerModel.delay;
                    }
                    rNewPlayerModel.delay = rNewPlayerModel.delay - 1;

                    if (rNewPlayerModel.delay < MaxParamModel.getMaxDelay(rNewPlayerModel.rare, rNewPlayerModel.charType))
                    {
                        rNewPlayerModel.delay = MaxParamModel.getMaxDelay(rNewPlayerModel.rare, rNewPlayerModel.charType);
                        maxDelayFlg = true;
                    }

                    if (rNewPlayerModel.charType == 2)
                    {
                        if (mergePlayerModel.atkRange > rNewPlayerModel.atkRange)
                        {
                            rNewPlayerModel.atkRange = mergePlayerModel.atkRange;
                        }
                        rNewPlayerModel.atkRange = rNewPlayerModel.atkRange + 1;

                        if (rNewPlayerModel.atkRange > MaxParamModel.getMaxAtkRange(rNewPlayerModel.rare))
                        {
                            rNewPlayerModel.atkRange = MaxParamModel.getMaxAtkRange(rNewPlayerModel.rare);
                            maxAtkRangeFlg = true;
                        }
                    }
                    else
                    {
                        maxAtkRangeFlg = true;
                    }

                    if (rNewPlayerModel.charType == 2)
                    {
                        if (mergePlayerModel.homing > rNewPlayerModel.homing)
                        {
                            rNewPlayerModel.homing = mergePlayerModel.homing;
                        }
                        rNewPlayerModel.homing = rNewPlayerModel.homing + 1;

                        if (rNewPlayerModel.homing > MaxParamModel.getMaxHorming(rNewPlayerModel.rare))
                        {
                            rNewPlayerModel.homing = MaxParamModel.getMaxHorming(rNewPlayerModel.rare);
                            maxHormingFlg = true;
                        }
                    }
                    else
                    {
                        maxHormingFlg = true;
                    }

                    if (mergePlayerModel.recoveryPoint > rNewPlayerModel.recoveryPoint)
                    {
                        rNewPlayerModel.recoveryPoint = mergePlayerModel.recoveryPoint;
                    }
                    rNewPlayerModel.recoveryPoint = rNewPlayerModel.recoveryPoint + 1;

                    if (rNewPlayerModel.recoveryPoint > MaxParamModel.getMaxRecoveryPoint(rNewPlayerModel.rare))
                    {
                        rNewPlayerModel.recoveryPoint = MaxParamModel.getMaxRecoveryPoint(rNewPlayerModel.rare);
                        maxRecoveryPointFlg = true;
                    }

                    // num adds the owned and drawn counts; for example, 3 + 1 gives 4 before the
                    // clamp.
                    rNewPlayerModel.num = rNewPlayerModel.num + mergePlayerModel.num;

                    if (rNewPlayerModel.num > MaxParamModel.getMaxNum(rNewPlayerModel.rare, rNewPlayerModel.charType))
                    {
                        rNewPlayerModel.num = MaxParamModel.getMaxNum(rNewPlayerModel.rare, rNewPlayerModel.charType);
                        maxNumFlg = true;
                    }

                    if (rNewPlayerModel.charType == 3)
                    {
                        if (mergePlayerModel.bornCount < rNewPlayerModel.bornCount)
                        {
                            rNewPlayerModel.bornCount = mergePlayerModel.bornCount;
                        }
                        rNewPlayerModel.bornCount = rNewPlayerModel.bornCount - 1;

                        if (rNewPlayerModel.bornCount < MaxParamModel.getMaxBornCount(rNewPlayerModel.rare))
                        {
                            rNewPlayerModel.bornCount = MaxParamModel.getMaxBornCount(rNewPlayerModel.rare);
                            maxBornCountFlg = true;
                        }
                    }
                    else
                    {
                        maxBornCountFlg = true;
                    }
                    //現在のキャラリストから削除して新しいキャラを追加
                    playerList.getPlayerList.Remove(param);

                    // Team lists are updated as in the single draw, once for each merging card in
                    // the batch, so a character merged twice is written twice.
                    if (ES2.Exists("selectedPlayerList"))
                    {
                        SelectedPlayerList selectedPlayerList = ES2.Load<SelectedPlayerList>("selectedPlayerList");
                        List<PlayerParamModel> selectedUnit1 = selectedPlayerList.unit1SelectedPlayerList;
                        foreach (PlayerParamModel model in selectedUnit1)
                        {
                            if (model.animator == rNewPlayerModel.animator)
                            {
                                model.atk = rNewPlayerModel.atk;
                                model.atkRange = rNewPlayerModel.atkRange;
                                model.bornCount = rNewPlayerModel.bornCount;
                                model.def = rNewPlayerModel.def;
                                model.delay = rNewPlayerModel.delay;
                                model.homing = rNewPlayerModel.homing;
                                model.life = rNewPlayerModel.life;
                                model.MergeCount = rNewPlayerModel.MergeCount;
                                model.num = rNewPlayerModel.num;
                                model.recoveryPoint = rNewPlayerModel.recoveryPoint;
                                model.speed = rNewPlayerModel.speed;
                                model.uniquId = rNewPlayerModel.uniquId;
                                break;
                            }
                        }
                        List<PlayerParamModel> selectedUnit2 = selectedPlayerList.unit2SelectedPlayerList;
                        foreach (PlayerParamModel model in selectedUnit2)
                        {
                            if (model.animator == rNewPlayerModel.animator)
                            {
                                model.atk = rNewPlayerModel.atk;
                                model.atkRange = rNewPlayerModel.atkRange;
                                model.bornCount = rNewPlayerModel.bornCount;
                                model.def = rNewPlayerModel.def;
                                model.delay = rNewPlayerModel.delay;
                                model.homing = rNewPlayerModel.homing;
                                model.life = rNewPlayerModel.life;
                                model.MergeCount = rNewPlayerModel.MergeCount;
                                model.num = rNewPlayerModel.num;
                                model.recoveryPoint = rNewPlayerModel.recoveryPoint;
                                model.speed = rNewPlayerModel.speed;
                                model.uniquId = rNewPlayerModel.uniquId;
                                break;
                            }
                        }
                        selectedPlayerList.unit1SelectedPlayerList = selectedUnit1;
                        selectedPlayerList.unit2SelectedPlayerList = selectedUnit2;
                        ES2.Save<SelectedPlayerList>(selectedPlayerList, "selectedPlayerList");
                    }
                    // Breaking right after the Remove keeps the foreach from moving on over the
                    // changed list.
                    break;
                }
            }

            //新しいキャラ
            getPlayerList.Add(rNewPlayerModel);
            // Saving happens per card, so the next card's reload reads this card back.
            playerList.getPlayerList = getPlayerList;
            ES2.Save<GetPlayerList>(playerList, "getPlayerList");

            // mergePlayerModel still holds the owned values here, and the same rules as CardMerge
            // apply: an arrow and the new value for an improved stat, a blue '(Max)' for a stat
            // that hit its limit.
            if (mergeFlg)
            {
                if (mergePlayerModel.life < rNewPlayerModel.life)
                {
                    mergePlayerModel.life = rNewPlayerModel.life;
                    lifeTextValObject.GetComponent<Text>().text += "→";
                    newLifeTextValObject.GetComponent<Text>().text = mergePlayerModel.life.ToString();
                }
                else if (maxLifeFlg)
                {
                    lifeTextValObject.GetComponent<Text>().color = new Color(0.0f, 0.0f, 1.0f);
                    lifeTextValObject.GetComponent<Text>().text += "(Max)";
                }
                if (mergePlayerModel.atk < rNewPlayerModel.atk)
                {
                    mergePlayerModel.atk = rNewPlayerModel.atk;
                    atkTextValObject.GetComponent<Text>().text += "→";
                    newAtkTextValObject.GetComponent<Text>().text = mergePlayerModel.atk.ToString();
                }
                else if (maxAtkFlg)
                {
                    atkTextValObject.GetComponent<Text>().color = new Color(0.0f, 0.0f, 1.0f);
                    atkTextValObject.GetComponent<Text>().text += "(Max)";
                }
                if (mergePlayerModel.def < rNewPlayerModel.def)
                {
                    mergePlayerModel.def = rNewPlayerModel.def;
                    defTextValObject.GetComponent<Text>().text += "→";
                    newDefTextValObject.GetComponent<Text>().text = mergePlayerModel.def.ToString();
                }
                else if (maxDefFlg)
                {
                    defTextValObject.GetComponent<Text>().color = new Color(0.0f, 0.0f, 1.0f);
                    defTextValObject.GetComponent<Text>().text += "(Max)";
                }
                if (mergePlayerModel.speed < rNewPlayerModel.speed)
                {
                    mergePlayerModel.speed = rNewPlayerModel.speed;
                    speedTextValObject.GetComponent<Text>().text += "→";
                    newSpeedTextValObject.GetComponent<Text>().text = mergePlayerModel.speed.ToString();
                }
                else if (maxSpeedFlg)
                {
                    speedTextValObject.GetComponent<Text>().color = new Color(0.0f, 0.0f, 1.0f);
                    speedTextValObject.GetComponent<Text>().text += "(Max)";
                }
                if (mergePlayerModel.delay > rNewPlayerModel.delay)
                {
                    mergePlayerModel.delay = rNewPlayerModel.delay;
                    delayTextValObject.GetComponent<Text>().text += "→";
                    newDelayTextValObject.GetComponent<Text>().text = mergePlayerModel.delay.ToString();
                }
                else if (maxDelayFlg)
                {
                    delayTextValObject.GetComponent<Text>().color = new Color(0.0f, 0.0f, 1.0f);
                    delayTextValObject.GetComponent<Text>().text += "(Max)";
                }
                if (mergePlayerModel.atkRange < rNewPlayerModel.atkRange)
                {
                    mergePlayerModel.atkRange = rNewPlayerModel.atkRange;
                    atkRangeTextValObject.GetComponent<Text>().text += "→";
                    newAtkRangeTextValObject.GetComponent<Text>().text = mergePlayerModel.atkRange.ToString();
                }
                else if (maxAtkRangeFlg)
                {
                    atkRangeTextValObject.GetComponent<Text>().color = new Color(0.0f, 0.0f, 1.0f);
                    atkRangeTextValObject.GetComponent<Text>().text += "(Max)";
                }
                if (mergePlayerModel.homing < rNewPlayerModel.homing)
                {
                    mergePlayerModel.homing = rNewPlayerModel.homing;
                    hormingTextValObject.GetComponent<Text>().text += "→";
                    newHormingTextValObject.GetComponent<Text>().text = mergePlayerModel.homing.ToString();
                }
                else if (maxHormingFlg)
                {
                    hormingTextValObject.GetComponent<Text>().color = new Color(0.0f, 0.0f, 1.0f);
                    hormingTextValObject.GetComponent<Text>().text += "(Max)";
                }
                if (mergePlayerModel.recoveryPoint < rNewPlayerModel.recoveryPoint)
                {
                    mergePlayerModel.recoveryPoint = rNewPlayerModel.recoveryPoint;
                    recoveryPointTextValObject.GetComponent<Text>().text += "→";
                    newRecoveryPointTextValObject.GetComponent<Text>().text = mergePlayerModel.recoveryPoint.ToString();
                }
                else if (maxRecoveryPointFlg)
                {
                    recoveryPointTextValObject.GetComponent<Text>().color = new Color(0.0f, 0.0f, 1.0f);
                    recoveryPointTextValObject.GetComponent<Text>().text += "(Max)";
                }
                if (mergePlayerModel.num < rNewPlayerModel.num)
                {
                    mergePlayerModel.num = rNewPlayerModel.num;
                    numTextValObject.GetComponent<Text>().text += "→";
                    newNumTextValObject.GetComponent<Text>().text = mergePlayerModel.num.ToString();
                }
                else if (maxNumFlg)
                {
                    numTextValObject.GetComponent<Text>().color = new Color(0.0f, 0.0f, 1.0f);
                    numTextValObject.GetComponent<Text>().text += "(Max)";
                }
                if (mergePlayerModel.bornCount > rNewPlayerModel.bornCount)
                {
                    mergePlayerModel.bornCount = rNewPlayerModel.bornCount;
                    bornCountTextValObject.GetComponent<Text>().text += "→";
                    newBornCountTextValObject.GetComponent<Text>().text = mergePlayerModel.bornCount.ToString();
                }
                else if (maxBornCountFlg)
                {
                    bornCountTextValObject.GetComponent<Text>().color = new Color(0.0f, 0.0f, 1.0f);
                    bornCountTextValObject.GetComponent<Text>().text += "(Max)";
                }
                // A merged card's title gets its merge count, for example name(+1) when the owned
                // card had MergeCount 0.
                nameText.GetComponent<Text>().text = rNewPlayerModel.charName + "(+" + rNewPlayerModel.MergeCount + ")";
            }

            // The card's RenzokuGachaCard keeps the drawn model so that PushShareButton can quote
            // its rarity and name.
            cardFrameImage.GetComponent<RenzokuGachaCard>().playerParam = rNewPlayerModel;
        }

        // The effects are hidden once all cards exist. The loop above never waits, so every card
        // appears in the same frame.
        MergeParticle.SetActive(false);
        MergeParticle2.SetActive(false);
        yield return new WaitForSeconds(1f);
        MenuArea.SetActive(true);
        reStartButton.SetActive(true);
        shareButton.SetActive(true);
        // Normal speed and the skip gate are restored here, as at the end of CardMerge.
        Time.timeScale = 1;
        gachaStart = false;
    }

    /// <summary>
    /// Each shop dialog opens and closes only by toggling its object active, with the button sound.
    /// </summary>
    public void PushDellShopButton()
    {
        SoundManager.Instance.PlayButtonSE();
        ShopDellDialog.SetActive(true);
    }

    public void PushDellShopBackButton()
    {
        SoundManager.Instance.PlayButtonSE();
        ShopDellDialog.SetActive(false);
    }

    public void PushSlotShopButton()
    {
        SoundManager.Instance.PlayButtonSE();
        ShopSlotDialog.SetActive(true);
    }

    public void PushSlotShopBackButton()
    {
        SoundManager.Instance.PlayButtonSE();
        ShopSlotDialog.SetActive(false);
    }

    /// <summary>
    /// Shows the capacity dialog with the current count over the limit; for example, 51 cards with
    /// a maximum of 50 reads 51枚/50枚. It reloads both keys itself instead of taking them from the
    /// caller.
    /// </summary>
    private void overMaxCardNum()
    {
        SystemModel systemData = ES2.Load<SystemModel>("SystemData");
        GetPlayerList playerList = ES2.Load<GetPlayerList>("getPlayerList");
        MaxCardNumDialog.SetActive(true);
        CardNumText.GetComponent<Text>().text = playerList.getPlayerList.Count + "枚/" + systemData.maxCardNum + "枚";
    }

    public void PushCloseMaxCardNumDialog()
    {
        SoundManager.Instance.PlayButtonSE();
        MaxCardNumDialog.SetActive(false);
    }

    /// <summary>
    /// Asks the loading image to move to the centre, then loads ShopScene.
    /// </summary>
    public void PushShopButton()
    {
        SoundManager.Instance.PlayButtonSE();
        this.LoadImage.GetComponent<LoadImage>().MoveCenterLoadImage();
        SceneManager.LoadScene("ShopScene");
    }

    /// <summary>
    /// Brings up the notice shown when a multi draw has no enlarged card to share.
    /// </summary>
    public void PushAlertShareDialog()
    {
        SoundManager.Instance.PlayButtonSE();
        AlertShareDialog.SetActive(true);
    }

    public void CloseAlertShareDialog()
    {
        SoundManager.Instance.PlayButtonSE();
        AlertShareDialog.SetActive(false);
    }

    /// <summary>
    /// Shares the drawn card's rarity and name through ShareController. After a multi draw it uses
    /// the first spawned card whose isKakudai is set, and shows the alert dialog when none is set.
    /// After a single draw it uses newPlayerModel.
    /// </summary>
    public void PushShareButton()
    {
        SoundManager.Instance.PlayButtonSE();

        if (isRenzokuGacha)
        {
            // Cards are found by the GachaRenzokuCard tag, so the prefab must carry that tag; the
            // first flagged card in the returned array is the one shared.
            GameObject[] gachaRenzokuCards = GameObject.FindGameObjectsWithTag("GachaRenzokuCard");
            for (int i = 0; i < gachaRenzokuCards.Length; i++)
            {
                if (gachaRenzokuCards[i].GetComponent<RenzokuGachaCard>().isKakudai)
                {
                    var text = "カードデルで「★" + gachaRenzokuCards[i].GetComponent<RenzokuGachaCard>().playerParam.rare + " " + gachaRenzokuCards[i].GetComponent<RenzokuGachaCard>().playerParam.charName + "」を" +
                               "ゲット！！";
                    this.GetComponent<ShareController>().Share(text, false);
                    return;
                }
            }
            // The alert is moved to the front so that it draws above the spawned cards.
            AlertShareDialog.transform.SetAsLastSibling();
            this.PushAlertShareDialog();
        }
        else
        {
            // The message is built from a fixed text with the star count as a number and the
            // character name inserted.
            var text = "カードデルで「★" + newPlayerModel.rare + " " + newPlayerModel.charName + "」を" +
                       "ゲット！！";
            this.GetComponent<ShareController>().Share(text, false);
        }
    }
}
