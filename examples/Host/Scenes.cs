// The host's part: what the game's three scenes hold, and the prefabs the scripts instantiate.
using System.Collections.Generic;
using UnityEngine;
using static Build;

public static class Scenes
{
    /// <summary>
    /// Binds each scene name to the method that builds it, so a load by name such as "LoadingScene"
    /// runs the matching builder. Prefabs are registered here too, before any scene loads, because
    /// LevelSelect and ChaseScene load them through Resources while they build.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("LoadingScene", LoadingScene);
        Engine.RegisterScene("LevelSelect", LevelSelect);
        Engine.RegisterScene("ChaseScene", ChaseScene);
        AddPrefabs();
    }

    /// <summary>The first scene: the managers that live for the whole run.</summary>
    static void LoadingScene()
    {
        // The root is created inactive by Obj and stays asleep until Finish at the end of this
        // method, so every field assigned below is in place before any of these components wakes.
        GameObject sm = Obj("SceneManager");
        SceneManager sceneManager = sm.AddComponent<SceneManager>();
        sceneManager.UICamera = Comp<Camera>("UICamera", sm);
        // Sets the UI camera's orthographic size to 320; HudObjects gives the round's HUD camera
        // the same size.
        sceneManager.UICamera.orthographicSize = 320f;
        sceneManager.loadingPanel = Comp<UIPanel>("LoadingPanel", sm);
        // The slider is a child of the loading panel, not of the manager's root, so it is shown or
        // hidden together with that panel.
        sceneManager.loadingSlider = Comp<UISlider>("LoadingSlider", sceneManager.loadingPanel.gameObject);
        Label("lblLoading", sceneManager.loadingPanel.gameObject, "Loading...");

        GameObject loading = Obj("LoadingScript");
        // AddComponent returns the new LoadingScript, so its loadingScreen field is filled in the
        // same expression that creates the child screen object.
        loading.AddComponent<LoadingScript>().loadingScreen = Obj("LoadingScreen", loading);
        // Reads the script back with GetComponent to put the loading label under the screen object
        // that was just assigned.
        Label("lblLoadingScreen", loading.GetComponent<LoadingScript>().loadingScreen, "正在加载...");

        Obj("StoreItemLoader").AddComponent<StoreItemLoader>();
        Obj("StoreManager").AddComponent<StoreManager>();
        Obj("InventoryManager").AddComponent<InventoryManager>();
        GameObject sound = Obj("SoundManager");
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        // The music and effects sources sit on separate child objects, so each has its own
        // AudioSource component.
        soundManager.musicSource = Comp<AudioSource>("Music", sound);
        soundManager.effectsSource = Comp<AudioSource>("Effects", sound);
        GameObject pay = Obj("PaymentHelper");
        // The field name PayWaiBg is used as it stands; the wait background is a child of the
        // PaymentHelper object, with its label added on the next line.
        pay.AddComponent<PaymentHelper>().PayWaiBg = Obj("PayWaitBg", pay);
        Label("lblPayWait", pay.GetComponent<PaymentHelper>().PayWaiBg, "支付中...");
        GameObject ayx = Obj("AYXScrpite");
        ayx.AddComponent<AYXScrpite>().AXYInfoObj = Obj("AXYInfo", ayx);
        Obj("DataEyeIns").AddComponent<DataEyeIns>();
        Obj("DataLogSDK").AddComponent<DataLogSDK>();
        Obj("FetchSettings").AddComponent<FetchSettings>();
        Obj("LevelTaskHolder").AddComponent<LevelTaskHolder>();
        Obj("SafeCoroutineRunner").AddComponent<SafeCoroutineRunner>();
        // Wakes every root made above, each with the active state it was given, and empties the
        // pending list so the next scene starts with none.
        Finish();
    }

    /// <summary>The level-select screen: levels, stamina, shops, boss panel, gift shop, treasure box,
    /// skins, daily login calendar and settings.</summary>
    static void LevelSelect()
    {
        // Each root below waits for Finish at the end of this method, so cross references between
        // panels can be wired in any order.
        GameObject ui = Obj("LevelSelectPanel");
        LevelSelectPanel panel = ui.AddComponent<LevelSelectPanel>();
        panel.btnEndless = Obj("btnEndless", ui);
        // The boss panel is created before its opening button so the button's UIActive can point
        // at it, and it is a root with active false, so it is still hidden after Finish.
        GameObject bossPanelObj = Obj("BossPanel", null, false);
        panel.btnBoss = Obj("btnBoss", ui);
        // Gets or adds the NGUI event listener on the boss button before the UIActive is attached.
        UIEventListener.Get(panel.btnBoss);
        panel.btnBoss.AddComponent<UIActive>().activeObj = bossPanelObj;
        // IsState true makes this button show the boss panel; the close button built further down
        // uses false to hide it.
        panel.btnBoss.GetComponent<UIActive>().IsState = true;
        panel.btnTili = Obj("btnTili", ui);
        panel.btnZuanshi = Obj("btnZuanshi", ui);
        panel.lblTili = Label("lblTili", ui);
        panel.lblOffTime = Label("lblOffTime", ui);
        panel.lblZuanshi = Label("lblZuanshi", ui);
        panel.lblCoins = Label("lblCoins", ui);
        panel.objNormalTask = Obj("NormalTask", ui);
        panel.lblTaskContent = Label("lblTaskContent", panel.objNormalTask);
        panel.btnNormalClose = Obj("btnNormalClose", panel.objNormalTask);
        panel.btnNormalStart = Obj("btnNormalStart", panel.objNormalTask);
        GameObject taskItem = Obj("TaskItem", panel.objNormalTask);
        panel.TaskItemsSprite = Sprite("TaskItemsSprite", taskItem);
        panel.TaskItemNums = Label("TaskItemNums", taskItem);
        panel.objEndlessPanel = Obj("EndlessPanel", ui);
        panel.lblMaxScore = Label("lblMaxScore", panel.objEndlessPanel);
        panel.btnEndlessClose = Obj("btnEndlessClose", panel.objEndlessPanel);
        panel.btnEndlessStart = Obj("btnEndlessStart", panel.objEndlessPanel);
        // C# evaluates the ShopRow arguments before Shop runs, so each row exists as its own
        // pending root first and is moved under the shop panel inside Shop.
        panel.tilishop = Shop("TiliShop", ui, true,
            ShopRow("Tili5", InventoryManager.ComsumableType.Tili, 5, 10, CostType.CostType_ZuanShi, 0),
            ShopRow("Tili10", InventoryManager.ComsumableType.Tili, 10, 18, CostType.CostType_ZuanShi, 0));
        // This shop is created inactive, unlike the other two in this scene, so it stays hidden
        // after Finish.
        panel.coinsshop = Shop("CoinsShop", ui, false,
            ShopRow("Coins1000", InventoryManager.ComsumableType.Coins, 1000, 20, CostType.CostType_ZuanShi, 0));
        panel.zuanShiShop = Shop("ZuanShiShop", ui, true,
            ShopRow("ZuanShi100", InventoryManager.ComsumableType.Bucks, 100, 10, CostType.CostType_RMB, 505),
            ShopRow("ZuanShi300", InventoryManager.ComsumableType.Bucks, 300, 25, CostType.CostType_RMB, 506));

        // Builds a 10 by 10 grid of level buttons named Level_gate_level, from Level_0_0 to
        // Level_9_9.
        GameObject levels = Obj("Levels");
        for (int gate = 0; gate < 10; gate++)
        {
            for (int level = 0; level < 10; level++)
            {
                // The lambda below must capture these per-iteration copies; capturing gate and
                // level directly would share the loop variables, so every button would call
                // LevelSelect(10, 10, ...) once the loops end.
                int g = gate, l = level;
                LevelItem item = Button("Level_" + gate + "_" + level, levels).AddComponent<LevelItem>();
                item.gateIndex = gate;
                item.levelIndex = level;
                // The gate index is cast straight to the scene type, so gate 3 gets the
                // LevelSceneType whose value is 3.
                item.sceneType = (LevelSceneType)gate;
                // The click goes through the static LevelSelectPanel.Instance rather than the
                // local panel, so it works only once that instance has been set, which can happen
                // only after Finish wakes the scene.
                EventDelegate.Add(item.GetComponent<UIButton>().onClick, () => LevelSelectPanel.Instance.LevelSelect(g, l, (LevelSceneType)g));
            }
        }

        UIBossSelPanel boss = bossPanelObj.AddComponent<UIBossSelPanel>();
        boss.CurrBossName = Label("lblBossName", bossPanelObj);
        boss.BossSkillDes = Label("lblBossSkill", bossPanelObj);
        boss.Item1_spr = Sprite("BossDrop1", bossPanelObj);
        // Each drop count label is a child of its drop sprite, so hiding a sprite's object also
        // hides its count.
        boss.Item1_num = Label("BossDrop1Num", boss.Item1_spr.gameObject);
        boss.Item2_spr = Sprite("BossDrop2", bossPanelObj);
        boss.Item2_num = Label("BossDrop2Num", boss.Item2_spr.gameObject);
        boss.Item3_spr = Sprite("BossDrop3", bossPanelObj);
        boss.Item3_num = Label("BossDrop3Num", boss.Item3_spr.gameObject);
        boss.centChild = Comp<UICenterOnChild>("BossCarousel", bossPanelObj);
        // Adds seven carousel entries, Boss1 to Boss7, each able to centre itself when clicked.
        for (int i = 1; i <= 7; i++) Obj("Boss" + i, boss.centChild.gameObject).AddComponent<UICenterOnClick>();
        // GetChild(0) is the first child added above, Boss1, so the first boss starts as the last
        // selected one.
        boss.lastSelObj = boss.centChild.transform.GetChild(0).gameObject;
        boss.normalBtn = Button("btnBossStart", bossPanelObj, () => boss.OnClickBossStart());
        boss.supperBtn = Button("btnSuperBossStart", bossPanelObj, () => boss.OnClickSupperBossStart());
        // The close button lives inside the boss panel and targets that same panel with state
        // false, so clicking it hides the panel it sits in.
        Toggle("btnBossClose", bossPanelObj, bossPanelObj, false);

        GameObject settings = Obj("SettingBar");
        LevelSelSettingPanel setting = settings.AddComponent<LevelSelSettingPanel>();
        setting.MusicSpr = Sprite("MusicSpr", settings);
        setting.MusicText = Label("MusicText", settings);
        setting.SoundSpr = Sprite("SoundSpr", settings);
        setting.SoundText = Label("SoundText", settings);
        Button("btnMusic", settings, () => setting.MusicClick());
        Button("btnSound", settings, () => setting.SoundClick());
        Button("btnQuit", settings, () => setting.QuitClick());
        // The version label gets a VersionNo component on its own object, next to the UILabel that
        // shows the text.
        Label("lblVersion", settings).gameObject.AddComponent<VersionNo>();
        // SoundManager.instance is read while this scene is still being built, before Finish, so
        // it must already be set by the managers from LoadingScene; the background manager plays
        // through that shared music source.
        Comp<GameBGManager>("GameBGManager", settings).bgSource = SoundManager.instance.musicSource;

        GameObject gifts = Obj("GiftShop", null, false);
        UIGiftShop giftShop = gifts.AddComponent<UIGiftShop>();
        // Loads the GiftItem prefab that AddPrefabs registered under this path; the cast needs the
        // object that Resources returns to be a GameObject.
        giftShop.GiftItemPrafabs = (GameObject)Resources.Load("Prefabs/GiftItem", typeof(GameObject));
        giftShop.RootParent = Comp<UIGrid>("GiftGrid", gifts);
        // The close button ends with IsState false, so it hides the gift shop, while btnGiftShop
        // on the next line, placed on the level panel, shows it.
        Toggle("btnGiftShopClose", gifts, gifts, true).GetComponent<UIActive>().IsState = false;
        Toggle("btnGiftShop", ui, gifts, true);

        GameObject treasure = Obj("TreasurePanel", null, false);
        UITreasurePanel box = treasure.AddComponent<UITreasurePanel>();
        treasure.AddComponent<AudioSource>();
        box.BoxObj = Obj("Box", treasure);
        GameObject bg = Obj("bg", box.BoxObj);
        // Both tweens on the box background start disabled so they do not play when the scene
        // wakes.
        bg.AddComponent<TweenScale>().enabled = false;
        bg.AddComponent<TweenPosition>().enabled = false;
        box.OpenTreasBoxObj = Obj("Opening", treasure);
        // The result part starts hidden; its icon and count are children, so they appear together
        // when it is activated.
        box.TreasBoxResualtObj = Obj("Result", treasure, false);
        box.ItemSprite = Sprite("ResultIcon", box.TreasBoxResualtObj);
        box.ItemNums = Label("ResultNums", box.TreasBoxResualtObj);
        box.HideButtonObj = Toggle("btnTreasureHide", treasure, treasure, false);
        box.TreasureButton = Button("btnTreasureOpen", treasure, () => box.StarTreasureBox()).GetComponent<UIButton>();
        box.CloseThisObjBtn = Toggle("btnTreasureClose", treasure, treasure, false);
        box.StarBoxRandomClp = new AudioClip();
        box.BoxResultClp = new AudioClip();
        // The opening button sits on the level panel, outside the treasure panel, and calls
        // BeforeBoxInit on a component whose object is still inactive.
        Button("btnTreasure", ui, () => box.BeforeBoxInit());

        GameObject skins = Obj("SkinPanel", null, false);
        UISkinPanel skinPanel = skins.AddComponent<UISkinPanel>();
        string[] skinNames = { "经典皮肤", "漫游太空", "末日僵尸", "摔跤冠军", "黑衣忍者", "欢乐农夫", "城市警察" };
        for (int i = 0; i < 7; i++)
        {
            // Objects and ids run from 401 to 407, with i = 0 giving Skin401 and i = 6 giving
            // Skin407.
            GameObject card = Obj("Skin" + (401 + i), skins);
            UISkinItem skin = card.AddComponent<UISkinItem>();
            skin.SkinId = 401 + i;
            skin.ItemName = skinNames[i];
            skin.DropDestext = "BOSS关卡掉落";
            // The first skin costs 0 and the rest cost 100 + 50 * i, so i = 1 gives 150 and i = 6
            // gives 400.
            skin.SkinPrice = i == 0 ? 0 : 100 + 50 * i;
            skin.skinIdSprite = Sprite("SkinSprite", card);
            skin.selectSprite = Sprite("Selected", card, "selected");
            skin.currSkinNums = Label("Pieces", card);
            skin.totalSkinNums = Label("PiecesNeeded", card);
            skin.skinNameLabel = Label("SkinName", card);
            skin.DropDesLabel = Label("DropDes", card);
            // The inner Obj call runs first, so the price label is a child of a Price object under
            // the card, not of the card itself.
            skin.SkinPriceText = Label("PriceText", Obj("Price", card));
            skin.SkinSelectButton = Button("btnSkin" + (401 + i), card).GetComponent<UIButton>();
            Label("Label", skin.SkinSelectButton.gameObject);
        }
        Button("btnSkins", ui, () => skinPanel.ShowThisPanel());
        Button("btnSkinClose", skins, () => skinPanel.HiddenThis());

        // Builds the not-enough-money panel; ChaseScene calls the same helper, so each scene gets
        // its own copy.
        NoMoneyPanel();

        GameObject login = Obj("LoginTaskPanel");
        UILoginTaskPanel loginPanel = login.AddComponent<UILoginTaskPanel>();
        loginPanel.UILoginTaskObject = Obj("LoginCalendar", login);
        // Days are appended to taskDay in order, so index 0 of that list is Day1 and index 6 is
        // Day7.
        for (int i = 1; i <= 7; i++)
        {
            UITask_Day day = Comp<UITask_Day>("Day" + i, loginPanel.UILoginTaskObject);
            day.itemIcon = Sprite("DayIcon", day.gameObject);
            day.itemNums_label = Label("DayNums", day.gameObject);
            // The tick starts hidden with its sprite under it, and its scale tween is disabled so
            // it does not play on wake.
            day.TickObj = Obj("Tick", day.gameObject, false);
            Sprite("TickSprite", day.TickObj, "tick");
            day.TickObj.AddComponent<TweenScale>().enabled = false;
            loginPanel.taskDay.Add(day);
        }
        Button("btnLoginClose", loginPanel.UILoginTaskObject, () => loginPanel.CloseThisPanel());
        loginPanel.SigeInstance = Comp<SigeAnimationPanel>("SigeAnimation", login);
        Label("lblSigeAnimation", loginPanel.SigeInstance.gameObject, "欢迎！点击继续");
        // Wakes this scene's roots; those created with active false, such as the boss, gift,
        // treasure, skin and no-money panels, stay asleep.
        Finish();
    }

    static void NoMoneyPanel()
    {
        // A hidden root; its close button targets the panel itself with state false, so the button
        // hides the panel it sits in.
        GameObject noMoney = Obj("NoMoneyPanel", null, false);
        noMoney.AddComponent<UINoMoneyPanel>().textDeslab = Label("lblNoMoney", noMoney);
        Toggle("btnNoMoneyClose", noMoney, noMoney, false);
    }

    /// <summary>
    /// Builds one shop row as a root with no parent, so it is queued for Finish with active true
    /// and is placed under its panel only when Shop runs.
    /// </summary>
    static ShopItem ShopRow(string name, InventoryManager.ComsumableType type, int num, int cost, CostType costType, int proId)
    {
        ShopItem item = Comp<ShopItem>("Item" + name, null);
        item.type = type;
        item.num = num;
        item.costNum = cost;
        item.costType = costType;
        item.ProId = proId;
        // The buy button is a child of the row, so it moves with the row when Shop reparents it.
        item.btnBuy = Obj("btnBuy" + name, item.gameObject);
        return item;
    }

    static ShopPanel Shop(string name, GameObject parent, bool active, params ShopItem[] items)
    {
        // The panel is created after its rows, because the rows are the call's arguments and are
        // evaluated first.
        ShopPanel shop = Comp<ShopPanel>(name, parent, active);
        shop.btnClose = Obj("btn" + name + "Close", shop.gameObject);
        // Reparenting leaves each row's own pending entry in place, so Finish still activates the
        // row itself, but the row is visible only while its shop panel is active.
        foreach (ShopItem item in items) item.transform.parent = shop.transform;
        return shop;
    }

    /// <summary>The round: the truck, its HUD, weapon buttons, enemies, shops, dialogs and result panels.</summary>
    static void ChaseScene()
    {
        GameObject cam = Obj("MainCamera");
        // The MainCamera tag is the one Unity's Camera.main looks for.
        cam.tag = "MainCamera";
        Camera mainCamera = cam.AddComponent<Camera>();
        mainCamera.orthographicSize = 10f;
        // The same ShaderCameraMatrix is handed to the post effect manager below, so both work on
        // one component.
        ShaderCameraMatrix matrix = cam.AddComponent<ShaderCameraMatrix>();
        GameObject post = Obj("PostEffects");
        PostEffectManager effects = post.AddComponent<PostEffectManager>();
        effects.DofObject = Obj("DofCamera", post);
        effects.DofObject.AddComponent<Camera>();
        effects.DefaultCam = mainCamera;
        effects.shaderMatrix = matrix;

        RoadTileManager road = Obj("RoadTileManager").AddComponent<RoadTileManager>();
        GameObject tile = Obj("Tile1", road.gameObject);
        CustomTile custom = tile.AddComponent<CustomTile>();
        custom.m_mShape = tile.AddComponent<MegaShape>();
        MegaSpline spline = new MegaSpline();
        // The road tile's only spline gets five knots, set 10 apart by knotSpaceing, with the
        // variation range 0.2 to 0.8.
        for (int i = 0; i < 5; i++) spline.knots.Add(new MegaKnot());
        custom.m_mShape.splines.Add(spline);
        custom.m_loft = tile.AddComponent<MegaShapeLoft>();
        custom.knotSpaceing = 10f;
        custom.variation = new Vector2(0.2f, 0.8f);
        // The road manager gets exactly one tile, the one built above.
        road.tiles = new[] { custom };
        GameObject gc = Obj("GameController");
        GameController controller = gc.AddComponent<GameController>();
        controller.mainGameCamera = mainCamera;
        // The score label starts with the text "0", so show prints it from the first frame.
        controller.scoreLabel = Label("lblScore", gc, "0");
        Comp<LifetimeStatsTracker>("LifetimeStats", gc);
        Comp<RoundStatsTracker>("RoundStats", gc);
        Comp<SaveGame>("SaveGame", gc);
        Comp<CoinGoblin>("CoinGoblin", gc);
        Comp<MalletManagerFix>("MalletManager", gc);
        // The combo texture is created as a child of GameController and assigned in the same
        // expression that adds the combo manager.
        Comp<MYComboShowManager>("ComboShow", gc).comboTexture = Comp<UITexture>("ComboTexture", gc);
        LaunchBombs launcher = Comp<LaunchBombs>("LaunchBombs", gc);
        launcher.weaponInHand = Obj("WeaponInHand", launcher.gameObject);
        ElectricFence fence = Comp<ElectricFence>("ElectricFence", gc);
        fence.gameObject.AddComponent<AudioSource>();
        // The fence and the oil slick start hidden under their weapon objects, so they appear only
        // when activated.
        fence.fence = Obj("Fence", fence.gameObject, false);
        OilBarrel oil = Comp<OilBarrel>("OilBarrelWeapon", gc);
        oil.slick = Obj("Slick", oil.gameObject, false);
        CoinManager coins = Comp<CoinManager>("CoinManager", gc);
        GameDropItem drop = Comp<GameDropItem>("DropCoin", coins.gameObject);
        // The dropped coin template has a kinematic rigidbody and a box collider, so it can take
        // part in collisions without being moved by physics.
        drop.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        drop.gameObject.AddComponent<BoxCollider>();
        drop.mainObjRenderer = drop.gameObject.AddComponent<Renderer>();

        GameObject truckObj = Obj("Truck");
        truckObj.AddComponent<AudioSource>();
        Truck truck = truckObj.AddComponent<Truck>();
        truck.takesGrenadeDamage = true;
        truck.grenadeSpawnPoint = Obj("GrenadeSpawn", truckObj).transform;
        truck.tailGate = Obj("TailGate", truckObj).transform;
        truck.tailGate.gameObject.AddComponent<SmoothShake>();
        // Each effect is its own child object with a ParticleSystem and a ParticleHelper, made by
        // Particles below.
        truck.deathExplosion = Particles("DeathExplosion", truckObj);
        truck.repairParticles = Particles("RepairParticles", truckObj);
        truck.damageParticlesLeft = Particles("DamageLeft", truckObj);
        truck.damageParticlesRight = Particles("DamageRight", truckObj);
        truck.skybox = Comp<Renderer>("Skybox", truckObj);
        truck.truckCamera = Comp<Camera>("TruckCamera", truckObj);
        GameObject rig = Obj("CameraRig", truckObj);
        rig.AddComponent<SmoothShake2>();
        // The rig carries both SmoothShake2 and CameraShake, and only CameraShake is stored on the
        // truck.
        truck.cameraShake = rig.AddComponent<CameraShake>();

        GameObject enemies = Obj("EnemyManager");
        enemies.AddComponent<EnemyManager>();
        // Makes three enemies, Enemy1 to Enemy3, under the enemy manager.
        for (int i = 1; i <= 3; i++)
        {
            GameObject enemy = Obj("Enemy" + i, enemies);
            enemy.AddComponent<AudioSource>();
            enemy.AddComponent<Rigidbody>().isKinematic = true;
            AttackSoundHandler attack = enemy.AddComponent<AttackSoundHandler>();
            attack.myEnemyCharacter = enemy.AddComponent<EnemyCharacter>();
            // The idle sound plays through the one AudioSource added to the enemy a few lines
            // above.
            attack.idleAudioSource = enemy.GetComponent<AudioSource>();
            enemy.AddComponent<GrenadeUpgradeEventForwarder>();
        }

        GameObject grenades = Obj("GrenadeManager");
        GrenadeManager grenadeManager = grenades.AddComponent<GrenadeManager>();
        // The pool holds one inactive grenade each for TNTs, Nuke and Bucks, named Grenade_TNTs
        // and so on from the enum names; they stay inactive after Finish because they were created
        // with active false.
        foreach (GrenadeManager.GrenadeType type in new[] { GrenadeManager.GrenadeType.TNTs, GrenadeManager.GrenadeType.Nuke, GrenadeManager.GrenadeType.Bucks })
        {
            Grenade grenade = Comp<Grenade>("Grenade_" + type, grenades, false);
            grenade.grenadeType = type;
            grenadeManager.grenadePool.Add(grenade);
        }
        GameObject upgrades = Obj("GrenadeUpgradeManager");
        // Puts three GrenadeUpgrade components on one object, for TNTs, Molotov and Bombs, which
        // is a different set of types from the grenade pool above.
        foreach (GrenadeManager.GrenadeType type in new[] { GrenadeManager.GrenadeType.TNTs, GrenadeManager.GrenadeType.Molotov, GrenadeManager.GrenadeType.Bombs })
        {
            GrenadeUpgrade upgrade = upgrades.AddComponent<GrenadeUpgrade>();
            upgrade.grenadeType = type;
            upgrade.grenadeName = type.ToString();
            upgrade.grenadeDescription = type + " explodes on impact.";
            for (int level = 1; level <= 4; level++)
            {
                GrenadeUpgrade.UpgradeInfo info = new GrenadeUpgrade.UpgradeInfo();
                info.dialogDescription = "Level " + level + ": more damage";
                info.upgradePriceRubies = 10 * level;
                info.radiusMultiplier = 1f + 0.1f * level;
                // Writes the private fields Level1 to Level4 through reflection; level 3, for
                // example, gets the price 30, a radius multiplier of 1.3 and the text "Level 3:
                // more damage". Set throws ArgumentException if a field is missing, which stops
                // the scene build.
                Set(upgrade, "Level" + level, info);
            }
        }
        // The upgrade manager shares one object with the three upgrade components, and like them
        // it wakes only at Finish.
        upgrades.AddComponent<GrenadeUpgradeManager>();

        NoMoneyPanel();
        // HudObjects returns the Hud so it can be passed to WeaponButtons, and the controller is
        // passed to RoundPanels to receive the result panels.
        Hud hud = HudObjects();
        WeaponButtons(hud);
        RoundPanels(controller);
        // Must come last, because every root built by the helpers above is still asleep until this
        // call.
        Finish();
    }

    static ParticleHelper Particles(string name, GameObject parent)
    {
        // The ParticleSystem is added before the ParticleHelper, on the same child object.
        GameObject go = Obj(name, parent);
        go.AddComponent<ParticleSystem>();
        return go.AddComponent<ParticleHelper>();
    }

    static Hud HudObjects()
    {
        GameObject h = Obj("Hud");
        Hud hud = h.AddComponent<Hud>();
        hud.hudCamera = Comp<Camera>("HudCamera", h);
        hud.hudCamera.orthographicSize = 320f;
        hud.rubyWidget = Obj("RubyWidget", h);
        hud.coinsLabel = Label("lblHudCoins", h);
        // Both toolboxes start hidden, and the two preview buttons made by Preview also start
        // inactive.
        hud.rightToolbox = Obj("RightToolbox", h, false);
        hud.leftToolbox = Obj("LeftToolbox", h, false);
        hud.previewButtonRight = Preview("PreviewRight", h);
        hud.previewButtonLeft = Preview("PreviewLeft", h);
        hud.healthBar = Comp<UISlider>("HealthBar", h);
        // The game over label starts inactive and empty, so show lists it only once it has text
        // and the game has activated it.
        hud.gameOverLabel = Label("lblGameOver", h, "", false);
        hud.xpLabel = Label("lblXP", h);
        // The dead warning sprite is a sibling under the Hud, not a child of UIDeadManager's
        // object.
        Comp<UIDeadManager>("UIDeadManager", h).deadingSprite = Sprite("DeadWarning", h, "dead_warning");

        GameObject popup = Obj("CrateItemPopup", h);
        popup.AddComponent<AudioSource>();
        popup.AddComponent<BoxCollider>();
        CrateItemPopup crate = popup.AddComponent<CrateItemPopup>();
        crate.spriteVisuals = Obj("CrateVisuals", popup);
        crate.crateSprite = Comp<UITexture>("CrateSprite", crate.spriteVisuals);
        crate.numLabel = Label("CrateNum", crate.spriteVisuals);
        crate.scaleTween = crate.spriteVisuals.AddComponent<TweenScale>();
        crate.moveInTween = popup.AddComponent<TweenPosition>();
        // Two separate TweenPosition components on the popup, one for moving in and one for moving
        // out.
        crate.moveOutTween = popup.AddComponent<TweenPosition>();
        // A chained assignment that disables all three tweens so none plays when the HUD wakes.
        crate.scaleTween.enabled = crate.moveInTween.enabled = crate.moveOutTween.enabled = false;
        hud.crateItemPopup = crate;

        GameObject crateObj = Obj("PopupCrate");
        crateObj.AddComponent<PopupCrate>();
        // The crate's tweens start disabled, while Spin is left enabled.
        crateObj.AddComponent<TweenPosition>().enabled = false;
        crateObj.AddComponent<TweenScale>().enabled = false;
        crateObj.AddComponent<Spin>();
        return hud;
    }

    static WeaponPreviewButton Preview(string name, GameObject parent)
    {
        // Created inactive, so each preview button stays hidden after Finish until the HUD
        // activates it.
        WeaponPreviewButton preview = Comp<WeaponPreviewButton>(name, parent, false);
        preview.icon = Sprite("Icon", preview.gameObject);
        preview.label = Label("Label", preview.gameObject);
        return preview;
    }

    static void WeaponButtons(Hud hud)
    {
        GameObject bar = Obj("WeaponBar");
        // The buy panel is a hidden root, and every weapon button below keeps a reference to this
        // one panel as buySlideOut.
        GameObject buy = Obj("BuyWeaponPanel", null, false);
        BuyWeaponPanel buyPanel = buy.AddComponent<BuyWeaponPanel>();
        buyPanel.priceLabel = Label("lblBuyWeaponPrice", buy);
        buyPanel.countLabel = Label("lblBuyWeaponCount", buy);
        Button("btnBuyWeapon", buy, () => buyPanel.BuyClicked());
        Button("btnBuyWeaponClose", buy, () => buyPanel.CloseClicked());

        var buttons = new List<WeaponButton>();
        buttons.Add(Weapon<WeaponButtonAction>("btnWeaponTNTs", bar, GrenadeManager.GrenadeType.TNTs, InventoryManager.ComsumableType.TNTs, buyPanel));
        buttons.Add(Weapon<WeaponButtonAction>("btnWeaponMolotovs", bar, GrenadeManager.GrenadeType.Molotov, InventoryManager.ComsumableType.Molotovs, buyPanel));
        buttons.Add(Weapon<WeaponButtonAction>("btnWeaponBombs", bar, GrenadeManager.GrenadeType.Bombs, InventoryManager.ComsumableType.Bombs, buyPanel));
        buttons.Add(Weapon<NukeWeaponButtonAction>("btnWeaponNukes", bar, GrenadeManager.GrenadeType.Nuke, InventoryManager.ComsumableType.Nukes, buyPanel));
        buttons.Add(Weapon<RepairWeaponButtonAction>("btnWeaponRepair", bar, GrenadeManager.GrenadeType.RepairKit, InventoryManager.ComsumableType.RepairKits, buyPanel));
        buttons.Add(Weapon<OilBarrelButtonAction>("btnWeaponOil", bar, GrenadeManager.GrenadeType.OilBarrel, InventoryManager.ComsumableType.OilBarrel, buyPanel));
        buttons.Add(Weapon<FlameBaleButtonAction>("btnWeaponFlameBale", bar, GrenadeManager.GrenadeType.FlameBale, InventoryManager.ComsumableType.FlameBale, buyPanel));
        // The array keeps the order the buttons were added: TNTs, Molotovs, Bombs, Nukes, Repair,
        // Oil and FlameBale.
        Comp<PowerupManager>("PowerupManager", bar).weaponButtons = buttons.ToArray();
        Comp<PowerupActive>("PowerupNukes", bar).type = InventoryManager.ComsumableType.Nukes;
        Comp<PowerupActive>("PowerupRepairKits", bar).type = InventoryManager.ComsumableType.RepairKits;
        // A separate bombs button with lock, gem and new sprites, each of which starts with its
        // sprite name set.
        WeaponButtonNew bombs = Comp<WeaponButtonNew>("WeaponNewBombs", bar);
        bombs.grenadeType = GrenadeManager.GrenadeType.Bombs;
        bombs.consumableType = InventoryManager.ComsumableType.Bombs;
        Label("Count", bombs.gameObject);
        bombs.lockSprite = Sprite("Lock", bombs.gameObject, "lock");
        bombs.gemSprite = Sprite("Gem", bombs.gameObject, "gem");
        bombs.newSprite = Sprite("New", bombs.gameObject, "new");
        Obj("btnRepair", bar).AddComponent<RepairButton>();
    }

    /// <summary>A weapon button; the base action type means none.</summary>
    static WeaponButton Weapon<T>(string name, GameObject bar, GrenadeManager.GrenadeType grenade, InventoryManager.ComsumableType consumable, BuyWeaponPanel buy) where T : WeaponButtonAction
    {
        GameObject go = Obj(name, bar);
        // Passing the base WeaponButtonAction adds no action component, so TNTs, Molotovs and
        // Bombs get only a WeaponButton; the other types get their action component first, then
        // the WeaponButton.
        if (typeof(T) != typeof(WeaponButtonAction)) go.AddComponent<T>();
        WeaponButton button = go.AddComponent<WeaponButton>();
        button.grenadeType = grenade;
        button.consumableType = consumable;
        button.buySlideOut = buy;
        // The remaining count label is a child named Count under each button.
        button.numLeftLabel = Label("Count", go);
        return button;
    }

    static void RoundPanels(GameController controller)
    {
        GameObject menuObj = Obj("Menu");
        Menu menu = menuObj.AddComponent<Menu>();
        // The pause panel starts hidden, and its resume button is inside it, so the button can be
        // clicked only while the game is paused.
        menu.pausePanel = Obj("PausePanel", menuObj, false);
        Button("btnResume", menu.pausePanel, () => menu.UnPause());
        Button("btnPause", menuObj, () => menu.Pause());
        GameObject bossPause = Obj("BossPausePanel", menuObj, false);
        menu.bossPausePanel = bossPause.AddComponent<UIGamePause_BossPanel>();
        menu.bossPausePanel.BossSkillDes = Label("lblBossPauseSkill", bossPause);
        // IconSlot builds each drop slot inactive, with an Icon sprite and a Text label, the names
        // the boss panels read.
        menu.bossPausePanel.Item1 = IconSlot("PauseDrop1", bossPause);
        menu.bossPausePanel.Item2 = IconSlot("PauseDrop2", bossPause);
        menu.bossPausePanel.Item3 = IconSlot("PauseDrop3", bossPause);

        // A hidden root for the boss round's result, handed to the controller so the controller
        // can show it.
        GameObject bossResult = Obj("BossResultPanel", null, false);
        UIGameOver_BossPanel bossPanel = bossResult.AddComponent<UIGameOver_BossPanel>();
        bossPanel.Item1 = IconSlot("BossDrop1", bossResult);
        bossPanel.Item2 = IconSlot("BossDrop2", bossResult);
        bossPanel.Item3 = IconSlot("BossDrop3", bossResult);
        bossPanel.textObj = Label("lblBossResult", bossResult).gameObject;
        controller.bossResultPanel = bossPanel;

        GameObject rewardRoot = Obj("RewardRoot");
        Sprite("Background", rewardRoot);
        GameObject r = Obj("TaskRewardPanel", rewardRoot);
        UIGameTaskRewardPanel reward = r.AddComponent<UIGameTaskRewardPanel>();
        // The drop icon and count are children of the hidden DropObject, so they appear together
        // with it.
        reward.DropObject = Obj("DropObject", r, false);
        reward.iconSprite = Sprite("DropIcon", reward.DropObject);
        reward.numsLabel = Label("DropNums", reward.DropObject);
        reward.lblTaskContent = Label("lblNextTask", r, "", false);
        reward.TitleSprite = Sprite("Title", r);
        reward.WinObj = Obj("WinObj", r, false);
        reward.FailObj = Obj("FailObj", r, false);
        // These three buttons start inactive and are given no click action here.
        reward.showNextInfoButton = Button("btnNextInfo", r, null, false).GetComponent<UIButton>();
        reward.nextLevelButton = Button("btnNextLevel", r, null, false).GetComponent<UIButton>();
        reward.skipThisLevelButton = Button("btnSkipLevel", r, null, false).GetComponent<UIButton>();
        // The retry button is active itself but sits under the hidden FailObj, so it appears only
        // with the fail view.
        reward.RefarshLevelButton = Button("btnRetry", reward.FailObj).GetComponent<UIButton>();
        Button("btnReturnWin", reward.WinObj, () => reward.ReturnScenesSelect());
        Button("btnReturnFail", reward.FailObj, () => reward.ReturnScenesSelect());
        controller.taskRewardPanel = reward;
        // The return button on the boss result panel also calls the reward panel's
        // ReturnScenesSelect, so both result panels leave the round the same way.
        Button("btnBossReturn", bossResult, () => reward.ReturnScenesSelect());

        GameObject top = Obj("TopLayer");
        TopLayer topLayer = top.AddComponent<TopLayer>();
        // The in-round shops are built active, with their single rows created first and then moved
        // under them, as in LevelSelect.
        topLayer.shopZuanshi = Shop("RoundZuanShiShop", top, true,
            ShopRow("RoundZuanShi100", InventoryManager.ComsumableType.Bucks, 100, 10, CostType.CostType_RMB, 507));
        topLayer.shopJinBi = Shop("RoundCoinShop", top, true,
            ShopRow("RoundCoins1000", InventoryManager.ComsumableType.Coins, 1000, 20, CostType.CostType_ZuanShi, 0));
        Button("btnTopZuanshi", top, () => topLayer.OnClickZuanshi());
        Button("btnTopJinBi", top, () => topLayer.OnClickJinBi());

        GameObject tutorial = Obj("TutorialPanel");
        UITutorialPanel tut = tutorial.AddComponent<UITutorialPanel>();
        // The overlay and all four tutorial steps start hidden; the hand and background sprites
        // live under step 1.
        tut.OtherTutorialPanel = Obj("TutorialOverlay", tutorial, false);
        tut.Step0Obj = Obj("TutorialStep0", tutorial, false);
        tut.Step1Obj = Obj("TutorialStep1", tutorial, false);
        Sprite("Sprite", tut.Step1Obj, "hand");
        Sprite("Background", tut.Step1Obj, "tutorial_bg");
        tut.Step2Obj = Obj("TutorialStep2", tutorial, false);
        tut.Step3Obj = Obj("TutorialStep3", tutorial, false);
        GameObject select = Obj("WeaponSelectDialog");
        select.AddComponent<WeaponSelectDialog>().dragHint = Obj("DragHint", select, false);
        Obj("PowerSelectDialog").AddComponent<PowerSelectDialog>();

        // MakeDialog adds Title and Body labels and yes, no and ok buttons; for "ok" it makes the
        // button Dialog_ok, which sends OkClicked to the dialog's object, and sets the fields
        // okButton and okButtonLabel through reflection.
        MakeDialog<Dialog>("Dialog").isGenericDialog = true;
        // The level dialog gets the same base buttons and labels from MakeDialog, plus the parts
        // assigned below.
        WeaponLevelDialog weapon = MakeDialog<WeaponLevelDialog>("WeaponLevelDialog");
        GameObject w = weapon.gameObject;
        weapon.subTitle = Label("SubTitle", w);
        weapon.tryMeLabel = Label("TryMe", w);
        weapon.weaponIcon = Sprite("WeaponIcon", w);
        weapon.level1Desc = Label("Level1Desc", w);
        weapon.level2Desc = Label("Level2Desc", w);
        weapon.level3Desc = Label("Level3Desc", w);
        weapon.level4Desc = Label("Level4Desc", w);
        weapon.lvl1Group = Obj("Level1Group", w);
        weapon.lvl2Group = Obj("Level2Group", w);
        weapon.lvl3Group = Obj("Level3Group", w);
        weapon.lvl4Group = Obj("Level4Group", w);
        // Stars gives each level group as many star sprites as its level, so level 3 gets Star1,
        // Star2 and Star3.
        weapon.lvl1StarFilled = Stars(weapon.lvl1Group, 1);
        weapon.lvl2StarsFilled = Stars(weapon.lvl2Group, 2);
        weapon.lvl3StarsFilled = Stars(weapon.lvl3Group, 3);
        weapon.lvl4StarsFilled = Stars(weapon.lvl4Group, 4);
        // Every level group gets one Bar and one Bar2 sprite, with the same child names in each
        // group.
        weapon.lvl1Bar = Sprite("Bar", weapon.lvl1Group);
        weapon.lvl2Bar = Sprite("Bar", weapon.lvl2Group);
        weapon.lvl3Bar = Sprite("Bar", weapon.lvl3Group);
        weapon.lvl4Bar = Sprite("Bar", weapon.lvl4Group);
        weapon.lvl1Bar2 = Sprite("Bar2", weapon.lvl1Group);
        weapon.lvl2Bar2 = Sprite("Bar2", weapon.lvl2Group);
        weapon.lvl3Bar2 = Sprite("Bar2", weapon.lvl3Group);
        weapon.lvl4Bar2 = Sprite("Bar2", weapon.lvl4Group);
        weapon.levelUpParticles = Particles("LevelUpParticles", w);
        weapon.levelUpParticles2 = Particles("LevelUpParticles2", w);
        // Both share buttons start hidden.
        weapon.fbButton = Obj("btnShare", w, false);
        weapon.fbRubyButton = Obj("btnShareRuby", w, false);
        w.AddComponent<AudioSource>();

        GameObject quality = Obj("QualitySet");
        QualitySet qualitySet = quality.AddComponent<QualitySet>();
        qualitySet.Label = Label("lblQuality", quality);
        // Presets the blacklist string on QualitySet before it wakes.
        qualitySet.DefaultGPUBlacklist = "Adreno 200";
        // The quality button sends SetNext to the QualitySet object it belongs to.
        Message("btnQuality", quality, quality, "SetNext");

        GameObject settingObj = Obj("SettingPanel");
        SettingPanel setting = settingObj.AddComponent<SettingPanel>();
        setting.btnClose = Obj("btnSettingClose", settingObj);
        setting.btnMusic = Obj("btnSettingMusic", settingObj);
        setting.btnSoundEffect = Obj("btnSettingSound", settingObj);
        setting.spriteMusic = Sprite("SettingMusicSpr", settingObj);
        setting.spriteSoundEffect = Sprite("SettingSoundSpr", settingObj);
        setting.lblMusic = Label("SettingMusicText", settingObj);
        setting.lblSoundEffect = Label("SettingSoundText", settingObj);
        Button("btnSettings", menuObj, () => setting.Show());
        ToggleMusic music = Comp<ToggleMusic>("btnToggleMusic", menuObj);
        music.myType = ToggleMusic.ToggleType.Music;
        music.slash = Sprite("Slash", music.gameObject, "slash");
        ToggleMusic sounds = Comp<ToggleMusic>("btnToggleSounds", menuObj);
        sounds.myType = ToggleMusic.ToggleType.Sounds;
        sounds.slash = Sprite("Slash", sounds.gameObject, "slash");
        // Decoration is a child of QualitySet, carrying a Renderer and RemoveForLowQty.
        Obj("Decoration", quality).AddComponent<Renderer>().gameObject.AddComponent<RemoveForLowQty>();
        Obj("btnResetCoins", menuObj).AddComponent<ResetCoinsButton>();

        GameObject dev = Obj("SettingsManager");
        SettingsManager devSettings = dev.AddComponent<SettingsManager>();
        devSettings.settingsPanel = Comp<UIPanel>("DevLabels", dev);
        // Loads the DevLabel prefab registered by AddPrefabs and keeps its UILabel as the
        // template; a missing asset would make this cast and the GetComponent call fail.
        devSettings.labelPrefab = ((GameObject)Resources.Load("Prefabs/DevLabel", typeof(GameObject))).GetComponent<UILabel>();
        devSettings.settingsPanelTween = Comp<TweenPosition>("DevPanel", dev);
        devSettings.settingsPanelTween.enabled = false;
        // Only the tween's start position is set, at y = -640, and the tween stays disabled until
        // something enables it.
        devSettings.settingsPanelTween.from = new Vector3(0f, -640f, 0f);
        // DevTruckSpeed uses floats with a maximum of 50 and a default of 25; DevEnemyCount uses
        // whole numbers with a maximum of 20 and a default of 10.
        foreach (string name in new[] { "DevTruckSpeed", "DevEnemyCount" })
        {
            SliderWidget slider = Comp<SliderWidget>(name, devSettings.settingsPanelTween.gameObject);
            slider.settingName = name;
            slider.useFloats = name == "DevTruckSpeed";
            slider.maxValue = name == "DevTruckSpeed" ? 50f : 20f;
            slider.defaultValue = name == "DevTruckSpeed" ? 25f : 10f;
            // Each slider widget drives a UISlider on its own object.
            slider.slider = slider.gameObject.AddComponent<UISlider>();
        }
        Button("btnDevSettings", menuObj, () => devSettings.SettingsClicked());
        Button("btnDevApply", devSettings.settingsPanelTween.gameObject, () => devSettings.ApplySettings());
        Button("btnDevReset", devSettings.settingsPanelTween.gameObject, () => devSettings.ResetSettings());
        Obj("btnResetUpgrades", menuObj).AddComponent<ResetUpgradesButton>();
    }

    static UISprite[] Stars(GameObject group, int count)
    {
        UISprite[] stars = new UISprite[count];
        // Names start at Star1, not Star0, and every star uses the sprite name "star".
        for (int i = 0; i < count; i++) stars[i] = Sprite("Star" + (i + 1), group, "star");
        return stars;
    }

    /// <summary>The prefabs the scripts instantiate: a gift shop row and one truck model per map.</summary>
    static void AddPrefabs()
    {
        // Prefabs are made with new GameObject rather than Obj, so they never join the pending
        // roots, Finish never wakes them, and they stay inactive templates. Their children go
        // through Obj with a parent and are placed straight under them.
        GameObject gift = new GameObject("GiftItem");
        gift.SetActive(false);
        GifItem item = gift.AddComponent<GifItem>();
        item.PriceLab = Label("Price", gift);
        item.GiftIconSpri = Sprite("Icon", gift);
        item.GiftName = Label("Name", gift);
        item.ItemList = new List<UISprite>();
        for (int i = 1; i <= 3; i++)
        {
            // Each of the three item sprites gets its own Label child.
            UISprite slot = Sprite("Item" + i, gift);
            Label("Label", slot.gameObject);
            item.ItemList.Add(slot);
        }
        // The buy button sends ItemClick to the gift object, and a UIButton is added to the button
        // object that Message returns.
        item.thisBuyBtn = Message("btnBuyGift", gift, gift, "ItemClick").AddComponent<UIButton>();
        // Registered under the same path that LevelSelect loads for the gift shop.
        Resources.AddAsset("Prefabs/GiftItem", gift);

        GameObject devLabel = new GameObject("DevLabel");
        devLabel.SetActive(false);
        devLabel.AddComponent<UILabel>();
        Resources.AddAsset("Prefabs/DevLabel", devLabel);

        foreach (LevelSceneType map in System.Enum.GetValues(typeof(LevelSceneType)))
        {
            // Strips the LevelScene_ part of each enum name, so a value named LevelScene_X gives
            // the model truck_X, stored at TruckPrefabs/truck_X.
            string sceneName = map.ToString().Replace("LevelScene_", "");
            GameObject model = new GameObject("truck_" + sceneName);
            model.SetActive(false);
            model.AddComponent<Animation>();
            // The Renderer is added to the model and assigned to the TruckModelPrefab in one
            // expression.
            model.AddComponent<TruckModelPrefab>().truckRenderer = model.AddComponent<Renderer>();
            Resources.AddAsset("TruckPrefabs/truck_" + sceneName, model);
        }
    }
}
