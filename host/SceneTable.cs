/*
 * Builds each scene that the engine asks for by name. Build returns false for a name it doesn't
 * know, and true once the build is done. Every build starts with Common, which empties the name,
 * button and store-only tables. It then makes the objects the scripts look up, adds the manager
 * script and wires its fields. Order matters: objects made with Obj or Ui before Wire are the ones
 * that same-named fields receive. OnClick, StoreCalls and changes to wired fields come after Wire
 * because they read the filled fields. Objects made under a prefab stay out of the name table, so
 * only scene objects are shared by name.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// Builds each scene the scripts load as the Unity scene would hold it: the managers, the
    /// objects they find by name or tag, the inspector fields, and the prefabs.
    /// </summary>
    static class SceneTable
    {
        /// <summary>
        /// Player units sit on layer 8 and enemy units on layer 9; through Mask, each side's
        /// layerMask selects the other side's layer.
        /// </summary>
        const int PlayerLayer = 8;
        const int EnemyLayer = 9;

        internal static bool Build(string scene)
        {
            switch (scene)
            {
                // The title needs only the common objects and its manager; no fields are wired.
                case "TitleScene": Common(); Script<TitleManager>("TitleManager"); return true;
                case "OpeningScene": Opening(); return true;
                case "HomeScene": Home(); return true;
                case "SettingsScene": Settings(); return true;
                // Help2Area and Help3Area start inactive; the other help fields are shown.
                case "HelpScene": Common(); Wire(Script<HelpManager>("HelpManager"), "Help2Area", "Help3Area"); return true;
                case "CollaborationScene":
                case "TeamSkillScene":
                case "AbountScene":
                // These four scene names share one build, each running CollaboManager over the
                // common objects.
                case "EndRollScene": Common(); Script<CollaboManager>("CollaboManager"); return true;
                case "GachaScene": Gacha(); return true;
                case "ZukanScene": Zukan(); return true;
                case "TeamEditScene": TeamEdit(); return true;
                case "ShopScene": Shop(); return true;
                case "BattleSelectScene": BattleSelect(); return true;
                case "StoryScene": Story(); return true;
                case "BattleScene": Battle(); return true;
            }
            // An unknown name builds nothing, and the caller learns it from the false.
            return false;
        }

        static void Opening()
        {
            Common();
            OpeningManager opening = Script<OpeningManager>("OpeningManager");
            Wire(opening, "AlertText");
            // The dialog is scaled to zero only after Wire, since it exists once Wire has made it
            // for the field of that name.
            opening.PlayerSettingDialog.transform.localScale = new Vector3(0f, 0f, 0f);
        }

        static void Home()
        {
            Common();
            // ViewAreaPanel is made under Canvas. The scene objects after it are made before
            // HomeManager is wired, so same-named fields receive them with their positions and
            // components: homePosition at (2, 1), charPosition at (-1, -1), coinPos at (-2, 4).
            GameObject canvas = Obj("Canvas");
            Obj("ViewAreaPanel", canvas);
            Ui("MessageArea");
            Add<ParticleSystem>(Obj("bombParticle"));
            Obj("homePosition", x: 2f, y: 1f);
            Obj("charPosition", x: -1f, y: -1f);
            Obj("spriteParent");
            Obj("coinPos", x: -2f, y: 4f);
            // TV starts hidden. Registering it below as the button for TapAdReward makes Press
            // refuse that method while TV is inactive or not interactable.
            Ui("TV", active: false);
            Add<AdfurikunMovieRewardUtility>(Obj("AdfurikunMovieRewardUtility"));

            HomeManager home = Script<HomeManager>("HomeManager");
            // Prefabs stay out of the name table, so Wire never hands them to a field. HomePlayer
            // carries an animator, a sprite renderer and the HomePlayer script.
            GameObject player = Prefab("HomePlayer");
            Add<Animator>(player);
            Add<SpriteRenderer>(player);
            Add<HomePlayer>(player);
            home.player = player;
            home.enemy = Prefab("Enemy");
            Add<Animator>(home.enemy);
            Add<SpriteRenderer>(home.enemy);
            home.taru = Prefab("Taru");
            home.niku = Prefab("Niku");
            home.bomb = Prefab("Bomb");
            home.coinPrefab = Prefab("Coin");
            Add<Image>(home.coinPrefab);
            home.hpUpText = Prefab("HpUpText");
            Add<Text>(home.hpUpText).text = "HP+5";
            home.tipsBorad = Prefab("TipsBoard");
            // TipsText is made under the prefab, so it stays out of the name table.
            Ui("TipsText", home.tipsBorad);
            home.tv = named["TV"];
            OnClick(home.tv, "HomeManager.TapAdReward");
            // TutrialImage, TutrialImage2 and TapText start hidden.
            Wire(home, "TutrialImage", "TutrialImage2", "TapText");
            // Menu runs after the home fields are wired, so its MenuManager gets the objects Wire
            // already made for any field of the same name.
            Menu();
            AdRewardManager reward = Script<AdRewardManager>("AdRewardManager");
            // The reward manager shares HomeManager's coin prefab rather than getting its own.
            reward.coinPrefab = home.coinPrefab;
            Wire(reward);
        }

        static void Settings()
        {
            Common();
            Menu();
            // PlayerDataDialog starts hidden. It holds two input fields, each using a sibling text
            // object, named after the field plus "Text", as its text component.
            GameObject dialog = Ui("PlayerDataDialog", active: false);
            foreach (string field in new[] { "NameInputField", "CommentInputField" })
                Add<InputField>(Obj(field, dialog)).textComponent = Ui(field + "Text", dialog).GetComponent<Text>();
            Ui("DevText", text: "開発モード");
            // AllResetDialog and AlertText start inactive; DevText above is already made, so a
            // field of that name keeps its preset text.
            Wire(Script<SettingsScene>("SettingsScene"), "AllResetDialog", "AlertText");
        }

        static void Gacha()
        {
            Common();
            Menu();
            GachaManager gacha = Script<GachaManager>("GachaManager");
            // ShareController sits on the same object as GachaManager.
            Add<ShareController>(gacha.gameObject);
            gacha.CharTypeSprites = Sprites(3);
            gacha.handleSprites = Sprites(3);
            gacha.CardPositions = new GameObject[10];
            // Ten positions form two rows of five: x = i % 5 - 2 runs from -2 to 2, the first five
            // take y 1 and the rest y -1. For example, i = 7 gives CardPosition8 at (0, -1).
            for (int i = 0; i < 10; i++) gacha.CardPositions[i] = Obj("CardPosition" + (i + 1), x: i % 5 - 2f, y: i < 5 ? 1f : -1f);
            gacha.GachaRenzokuCardPrefab = RenzokuCard();
            Wire(gacha, "TutrialImage", "teamEditButton", "reStartButton", "shareButton", "MessageArea", "MergePanel",
                "MergeParticle", "MergeParticle2", "ShopDellDialog", "ShopSlotDialog", "MaxCardNumDialog", "AlertShareDialog");
            // This runs after Wire, which makes the object. Press refuses the free draw until
            // something sets the button interactable again.
            gacha.freeGachaButton.GetComponent<Button>().interactable = false;
            // These are registered after Wire, which fills these button fields.
            OnClick(gacha.startButton, "GachaManager.PushGachaStart");
            OnClick(gacha.renzokuGachaButton, "GachaManager.PushRenzokuGachaStart");
            OnClick(gacha.freeGachaButton, "GachaManager.PushFreeGachaStart");
        }

        /// <summary>The batch draw's card: its parts are found by name under "GachaRenzokuCard".</summary>
        static GameObject RenzokuCard()
        {
            // The prefab root carries the Canvas, and a child of the same name holds the card
            // parts.
            GameObject root = Prefab("GachaRenzokuCard");
            Add<Canvas>(root);
            GameObject card = Obj("GachaRenzokuCard", root);
            GameObject frame = Ui("CardImage", card);
            // CardImage carries the tag and the script; the script's parentObj and canvas both
            // point to the root.
            frame.tag = "GachaRenzokuCard";
            RenzokuGachaCard script = Add<RenzokuGachaCard>(frame);
            script.parentObj = root;
            script.canvas = root;
            foreach (string part in new[] { "CharImage", "NameText", "DetailText", "StarText", "CharTypeImage", "StatusText1", "StatusText2" })
                Ui(part, card);
            GameObject status = Obj("Status", card);
            // Each pair gives a row name and the stem of its two value texts: the
            // "RecoveryPointText" row holds "RecoveryTextVal" and "NewRecoveryTextVal".
            string[,] values = { { "LifeText", "Life" }, { "AtkText", "Atk" }, { "DefText", "Def" }, { "SpeedText", "Speed" }, { "DelayText", "Delay" },
                { "AtkRangeText", "AtkRange" }, { "HormingText", "Horming" }, { "RecoveryPointText", "Recovery" }, { "NumText", "Num" }, { "BornCountText", "Born" } };
            for (int i = 0; i < values.GetLength(0); i++)
            {
                GameObject row = Ui(values[i, 0], status);
                Ui(values[i, 1] + "TextVal", row);
                Ui("New" + values[i, 1] + "TextVal", row);
            }
            return root;
        }

        static void Zukan()
        {
            Common();
            Menu();
            ZukanManager zukan = Script<ZukanManager>("ZukanManager");
            zukan.ZukanNodePrefab = Prefab("ZukanNode");
            // Of the node's parts, only FrameImage starts active.
            foreach (string part in new[] { "CharImage", "NameText", "DetailText", "StarText", "CharTypeImage", "NoText", "FrameImage" })
                Ui(part, zukan.ZukanNodePrefab, part == "FrameImage");
            // The node parts live under the prefab, so Wire makes fresh scene objects for any
            // same-named ZukanManager fields.
            Wire(zukan);
        }

        static void TeamEdit()
        {
            Common();
            Menu();
            GameObject cardArea = Obj("CardArea");
            Ui("FrameImage", cardArea);
            foreach (string effect in new[] { "EasySelectIn", "EasySelectOut", "EasySelectOut2" })
            {
                // Each effect object sits at x 300 in CardArea and holds a button named after it
                // plus "Button"; only the EasySelectIn button gets EasyTeamEditInButton.
                GameObject button = Ui(effect + "Button", Obj(effect, cardArea, x: 300f));
                if (effect == "EasySelectIn") Add<EasyTeamEditInButton>(button);
            }
            GameObject content = Obj("Content");
            // Content is entered under a second name as well, so a field named ScrollContent
            // receives this same object.
            named["ScrollContent"] = content;
            Obj("SelectCharPosition", x: -300f, y: 0f);

            TeamEditManager edit = Script<TeamEditManager>("TeamEditManager");
            // A row of the card list: four card slots, each with its parts, BgImage first.
            edit.CardNodePrefab = Prefab("CardNode");
            for (int i = 0; i < 4; i++)
            {
                // The four slots, TeamCard0 to TeamCard3, start inactive and are tagged
                // SelectCard.
                GameObject slot = Obj("TeamCard" + i, edit.CardNodePrefab, false, "SelectCard");
                Add<TeamCard>(slot);
                CardParts(slot);
            }
            edit.TeamCardPrefab = Prefab("SelectedTeamCard");
            Add<SelectedTeamCard>(edit.TeamCardPrefab);
            CardParts(edit.TeamCardPrefab);
            // The selection mark prefab is tagged SelectCardFrame.
            edit.SelectCardMarkPrefab = Prefab("SelectCardMark", "SelectCardFrame");
            // All the listed fields start inactive.
            Wire(edit, "TeamSlot4Area", "TeamSlot5Area", "TutrialImage", "TutrialImage2", "MessageArea", "MessageArea2", "MessageArea3",
                "RemoveDialog", "AddCardSlotDialog", "PanelObject", "SinulateDialog", "TutrialBattleButton", "TutrialSelectInButton", "RemoveCommentDialog");
        }

        static void CardParts(GameObject card)
        {
            // BatsuImage is the only part that starts hidden.
            foreach (string part in new[] { "BgImage", "CharImage", "NameText", "StarText", "BatsuImage", "NumText", "CharTypeImage" })
                Ui(part, card, part != "BatsuImage");
        }

        static void Shop()
        {
            Common();
            Menu();
            ShopManager shop = Script<ShopManager>("ShopManager");
            IAPRestoreButton restore = Script<IAPRestoreButton>("IAPRestoreButton");
            // The price texts are made before Wire, so the shop's Buy…Text fields receive these
            // objects with their prices already set.
            Ui("Buy1000CoinText", text: "¥120");
            Ui("Buy5000CoinText", text: "¥480");
            Ui("Buy10000CoinText", text: "¥960");
            Ui("BuyNoAdText", text: "¥360");
            // All the listed areas, dialogs and buttons start inactive.
            Wire(shop, "ItemShopArea", "BuyComplateDialog", "NoAdBuyedButton", "BuyItemConfirmDialog", "BuyItemComplateDialog",
                "Slot4BuyedButton", "Slot5BuyedButton", "Slot5BuyButton", "CardAddMaxButton");
            // What the app store calls after a paid purchase of each product, with its price.
            StoreCalls("coin1000", "ShopManager.PushCoin1000Kakin", () => shop.PushCoin1000Kakin(shop.Buy1000CoinText.GetComponent<Text>()));
            // Each handler reads its price field when the store calls it, after Wire has filled
            // that field.
            StoreCalls("coin5000", "ShopManager.PushCoin5000Kakin", () => shop.PushCoin5000Kakin(shop.Buy5000CoinText.GetComponent<Text>()));
            StoreCalls("coin10000", "ShopManager.PushCoin10000Kakin", () => shop.PushCoin10000Kakin(shop.Buy10000CoinText.GetComponent<Text>()));
            StoreCalls("noad", "ShopManager.PushNoAdKakin", () => shop.PushNoAdKakin(shop.BuyNoAdText.GetComponent<Text>()));
            // The restore product calls the restore button's own method instead of a ShopManager
            // one.
            StoreCalls("restore", "IAPRestoreButton.PushNoAdKakin", restore.PushNoAdKakin);
        }

        static void BattleSelect()
        {
            Common();
            Menu();
            BattleSelectManager select = Script<BattleSelectManager>("BattleSelectManager");
            // The five friend panels and the confirm panel: named children, each SelectChar with a
            // frame holding the card image.
            for (int i = 1; i <= 5; i++)
            {
                // Each friend panel, FrendDataButton1 to FrendDataButton5, starts hidden.
                GameObject panel = Ui("FrendDataButton" + i, active: false);
                foreach (string part in new[] { "BgImage", "NameText", "LevelText", "BattlePointText", "CommentText" }) Ui(part, panel);
                SelectChars(panel);
            }
            SelectChars(Ui("FrendBattleArea", active: false));
            // StoryButton1 to StoryButton22 start hidden, while Unit3CharSlot1 to Unit3CharSlot5
            // are shown.
            select.StoryButtons = Many("StoryButton", 22, null, false);
            select.unit3CharSlots = Many("Unit3CharSlot", 5);
            Wire(select, "PanelObject", "FrendsSelectArea", "endressBattleArea");
            // This is registered after Wire, which makes ChangeButton.
            OnClick(select.ChangeButton, "BattleSelectManager.FrendReloadButton");
        }

        static void SelectChars(GameObject panel)
        {
            // Makes SelectChar1 to SelectChar5, each with Frame holding CharImage. Because these
            // are scene objects, the name table keeps the last one made for repeated names such as
            // Frame and CharImage.
            for (int i = 1; i <= 5; i++) Ui("CharImage", Ui("Frame", Ui("SelectChar" + i, panel)));
        }

        static void Story()
        {
            Common();
            // Twenty-one objects, Stage2 to Stage22, all tagged Stage.
            for (int i = 2; i <= 22; i++) Obj("Stage" + i, tag: "Stage");
            foreach (string actor in new[] { "Player1", "Aran" })
            {
                // Aran stands above at y 1, and Player1 below at y -1.
                GameObject go = Obj(actor, y: actor == "Aran" ? 1f : -1f);
                Add<Animator>(go);
                Add<StoryPlayer>(go);
            }
            StoryManager story = Script<StoryManager>("StoryManager");
            story.stageNo = 2;
            // Set reaches this field directly because Wire fills only public fields.
            Set(story, "uiText", Ui("StoryText").GetComponent<Text>());
            Wire(story);
        }

        /// <summary>
        /// Layer 8 gives mask 256, and layer 9 gives mask 512.
        /// </summary>
        static LayerMask Mask(int layer) => new LayerMask { mask = 1 << layer };

        /// <summary>A battle unit: body, collider at its feet, animator and sprite on its side's layer.</summary>
        static GameObject Unit(string name, GameObject parent, string tag, int layer, float radius, RigidbodyType2D body = RigidbodyType2D.Dynamic)
        {
            // Without a parent the unit is a prefab; with one it is a scene object under that
            // parent and registered by name.
            GameObject unit = parent == null ? Prefab(name, tag) : Obj(name, parent, tag: tag);
            unit.layer = layer;
            Add<Rigidbody2D>(unit).bodyType = body;
            CircleCollider2D collider = Add<CircleCollider2D>(unit);
            collider.radius = radius;
            // The offset moves the circle down by its radius so its top meets the unit's origin. A
            // radius of 0.2 puts the center at y -0.2, and the circle spans -0.4 to 0.
            collider.offset = new Vector2(0f, -radius);
            Add<Animator>(unit);
            Add<SpriteRenderer>(unit);
            return unit;
        }

        static void Battle()
        {
            Common();
            GameObject sprites = Obj("Sprites");
            Add<BattleSEManager>(Obj("BattleSEManager"));
            // These buttons are made before Wire, so any same-named MainManager fields receive
            // them.
            foreach (string name in new[] { "ShareButton", "ReMemberButton", "AutoButton", "PlaySpeedButton", "BackButton" }) Ui(name);
            OnClick(named["ReMemberButton"], "MainManager.PushReMemberButton");
            GameObject coinGetArea = Ui("CoinGetArea", active: false);
            Add<AdfurikunMovieRewardUtility>(Obj("AdfurikunMovieRewardUtility"));
            Add<AdfurikunMovieInterstitialUtility>(Obj("AdfurikunMovieInterstitialUtility"));
            Add<AdfurikunMovieNativeAdViewUtility>(Obj("AdfurikunMovieNativeAdViewUtility"));
            Wire(Script<AdMovieNativeManager>("AdMovieNativeManager"));
            // The reward manager is switched to battle mode; its fields are not wired here.
            Script<AdRewardManager>("AdRewardManager").isBattle = true;

            // A kinematic trigger of radius 0.15, shared as the fire ball prefab by the leader,
            // team members, enemies and boss.
            GameObject fireBall = Prefab("FireBall");
            Add<FireBall>(fireBall);
            Add<SpriteRenderer>(fireBall);
            Add<Rigidbody2D>(fireBall).bodyType = RigidbodyType2D.Kinematic;
            CircleCollider2D ballCollider = Add<CircleCollider2D>(fireBall);
            ballCollider.radius = 0.15f;
            ballCollider.isTrigger = true;

            // The leader is a scene object under Sprites at y -1.5 with a LeaderPostion child, and
            // it is the only unit with isControl set.
            GameObject leader = Unit("MainPlayer", sprites, "Player", PlayerLayer, 0.2f);
            leader.transform.localPosition = new Vector3(0f, -1.5f, 0f);
            Obj("LeaderPostion", leader, tag: "LeaderPostion");
            Player2 leaderUnit = Add<Player2>(leader);
            leaderUnit.isControl = true;
            leaderUnit.layerMask = Mask(EnemyLayer);
            leaderUnit.fireBallPrefab = fireBall;

            // Team members, enemies and the boss are prefabs, since they are made without a
            // parent.
            GameObject member = Unit("TeamMember", null, "Player", PlayerLayer, 0.2f);
            Player2 memberUnit = Add<Player2>(member);
            memberUnit.layerMask = Mask(EnemyLayer);
            memberUnit.fireBallPrefab = fireBall;

            // Big units have static bodies, a 0.48 radius and a Shadow child.
            GameObject bigMember = Unit("BigMember", null, "Player", PlayerLayer, 0.48f, RigidbodyType2D.Static);
            Obj("Shadow", bigMember);
            BigPlayer bigUnit = Add<BigPlayer>(bigMember);
            bigUnit.layerMask = Mask(EnemyLayer);
            // The chained assignment puts one two-sprite array into all six egg fields.
            bigUnit.egg = bigUnit.hamuEgg = bigUnit.usagiEgg = bigUnit.goriraEgg = bigUnit.kumaEgg = bigUnit.dragonEgg = Sprites(2);

            GameObject enemyMember = Unit("EnemyMember", null, "Enemy", EnemyLayer, 0.2f);
            Enemy enemyUnit = Add<Enemy>(enemyMember);
            enemyUnit.layerMask = Mask(PlayerLayer);
            enemyUnit.fireBallPrefab = fireBall;

            GameObject bigEnemyMember = Unit("BigEnemy", null, "Enemy", EnemyLayer, 0.48f, RigidbodyType2D.Static);
            Obj("Shadow", bigEnemyMember);
            BigEnemy bigEnemy = Add<BigEnemy>(bigEnemyMember);
            bigEnemy.layerMask = Mask(PlayerLayer);
            bigEnemy.egg = bigEnemy.hamuEgg = bigEnemy.usagiEgg = bigEnemy.goriraEgg = bigEnemy.kumaEgg = bigEnemy.dragonEgg = Sprites(2);

            GameObject boss = Unit("Boss", null, "Enemy", EnemyLayer, 0.6f);
            BossEnemy bossUnit = Add<BossEnemy>(boss);
            bossUnit.layerMask = Mask(PlayerLayer);
            bossUnit.fireBallPrefab = fireBall;
            // The boss's HP gauge starts hidden, with the green bar inside it; the boss also holds
            // the enemy prefabs.
            bossUnit.hpGage = Obj("HpGage", boss, false);
            bossUnit.hpGageGreen = Obj("HpGageGreen", bossUnit.hpGage);
            bossUnit.enemyMemberPrefab = enemyMember;
            bossUnit.enemyBigMemberPrefab = bigEnemyMember;

            GameObject manager = Obj("MainManager", tag: "MainManager");
            MainManager main = Add<MainManager>(manager);
            Add<ShareController>(manager);
            main.mainPlayerObject = leader;
            main.teamMemberPrefab = member;
            main.teamBigMemberPrefab = bigMember;
            main.enemyMemberPrefab = enemyMember;
            main.enemyBigMemberPrefab = bigEnemyMember;
            main.enemyBossMemberPrefab = boss;
            main.deadImagePrefab = Prefab("DeadImage");
            Add<Image>(main.deadImagePrefab);
            main.SpritesTransform = sprites.transform;
            main.coinGetArea = coinGetArea;
            main.maps = new GameObject[6];
            // Map1 to Map6 start hidden.
            for (int i = 0; i < 6; i++) main.maps[i] = Obj("Map" + (i + 1), active: false);
            main.IconAuto = Sprites(2);
            main.IconBaisoku = Sprites(2);
            // Both sprite arrays are empty.
            main.playerSprites = Sprites(0);
            main.enemySprites = Sprites(0);
            main.winTaijinCharImages = Many("WinTaijinCharImage", 5, null, false);
            main.winTaijinFrendCharImages = Many("WinTaijinFrendCharImage", 5, null, false);
            // Every listed field starts inactive. The line after resizes bgExpObj to 300 by 20,
            // which it can do only once Wire has made that object.
            Wire(main, "PanelObject", "tutrialCanvas", "buttonDetail0", "buttonDetail1", "buttonDetail2", "buttonDetail3", "buttonDetail4",
                "buttonDetail5", "MenuDialog", "winText", "winTaijinObj", "loseTaijinText", "levelUpText", "UpParamsText", "GachaKaihouText",
                "TeamSkillIcon", "SkillText", "EnemyReaderImage1", "EnemyReaderImage2", "PlayerReaderImage2", "PlayerStatusDownImage",
                "EnemyStatusDownImage", "PlayerAutoImage", "MovieInstBoard", "StartAreaBackButton", "skillNameText", "enemyReaderDeadDialog",
                "playerReaderDeadDialog", "MiniMapCanvas", "expBaseObj");
            ((RectTransform)main.bgExpObj.transform).sizeDelta = new Vector2(300f, 20f);

            // CameraManager goes on the Main Camera made by Common and receives the MainManager
            // object built above.
            CameraManager camera = Add<CameraManager>(named["Main Camera"]);
            camera.mainManager = manager;
        }
    }
}
