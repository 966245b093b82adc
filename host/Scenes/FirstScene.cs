/*
 * Builds the start-up scene's persistent objects in code. It first creates one GameObject per
 * manager. It then creates one canvas per UI area, each filled by a private helper: loading
 * screen, prize wheel, popups, persistent HUD, shop with bundle popup, and studio splash. Build
 * fills the catalogue first and then hands its collections to the managers that read them.
 * FacebookManager and SocialManager are built early so the popup buttons can be wired to their
 * methods. Shop and BundlePopup share one PurchaseHandler: Pack lists each product with the store
 * and routes that button's IAP events to the handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Kino;

/// <summary>
/// The first scene (build index 0, loaded at app start): the splash (BelvovelSplash) and every persistent
/// manager. The roots are switched on in the order below, which is the script execution order the
/// game needs: SaveManager first; UnlocksManager before CharacterManager;
/// CharacterManager and ColorManager before PersistentUI, whose OnEnable tints the battery at once.
/// </summary>
public static class FirstScene
{
    /// <summary>
    /// Scene name kept as a constant string; note that it differs from the class name.
    /// </summary>
    public const string Name = "Splash";

    /// <summary>
    /// Creates the managers in the order listed, then calls the UI helpers. Those helpers need some
    /// of these managers (facebook, social) and read Catalogue, so they come last.
    /// </summary>
    public static void Build()
    {
        // Runs ahead of every Catalogue member read later in Build and in its helpers: Texts,
        // Characters, Groups, CoinSprites, the case lists, Gentleman and WelcomeBundle.
        Catalogue.Create();

        Builder.Add<SaveManager>("SaveManager");
        Builder.Add<AudioManager>("AudioManager");
        Builder.Add<AnalyticsManager>("AnalyticsManager");
        Builder.Add<AdsManager>("AdsManager");

        FacebookManager facebook = Builder.Add<FacebookManager>("FacebookManager");
        // FacebookManager gets its own Default User sprite from this call; SocialManager makes a
        // separate Blank call for its own.
        facebook.defaultUserSprite = Builder.Blank<Sprite>("Default User");
        facebook.facebookCanvas = Builder.Obj("Facebook Test", facebook.transform, false);
        facebook.pictureTest = Builder.Image("Picture Test", facebook.facebookCanvas.transform);
        facebook.scoreTest = Builder.Text("Score Test", facebook.facebookCanvas.transform);

        SocialManager social = Builder.Add<SocialManager>("SocialManager");
        social.defaultUserSprite = Builder.Blank<Sprite>("Default User");
        social.rateUsAndroidLink = "market://details?id=YOUR_ANDROID_PACKAGE_NAME";
        social.rateUsIOSLink = "itms-apps://itunes.apple.com/app/id0000000000";

        LanguageController language = Builder.Add<LanguageController>("LanguageController");
        // Hands the LanguageController to Catalogue.Texts, only after the controller exists.
        Catalogue.Texts(language);

        UnlocksManager unlocks = Builder.Add<UnlocksManager>("UnlocksManager");
        // Each list is a new List filled from the catalogue collection, so adding or removing
        // entries in the manager leaves Catalogue itself unchanged.
        unlocks.characters = new List<CharacterRewardObject>(Catalogue.Characters);
        unlocks.tracks = new List<TrackRewardObject>(Catalogue.Tracks);
        unlocks.skins = new List<SkinRewardObject>(Catalogue.Skins);
        unlocks.accessories = new List<AccessoryRewardObject>(Catalogue.Accessories);
        unlocks.bundles = new List<BundleObject>(Catalogue.Bundles);
        unlocks.coins = new List<CoinRewardObject>(Catalogue.Coins);

        CharacterManager characters = Builder.Add<CharacterManager>("CharacterManager");
        characters.characters = Catalogue.Groups;

        CurrencyManager currency = Builder.Add<CurrencyManager>("CurrencyManager");
        currency.coinSprites = Catalogue.CoinSprites;
        currency.currencyPrefab = Builder.Prefab("Currency", true, true);

        Builder.Add<LevelManager>("LevelManager");
        Builder.Add<RewardsManager>("RewardsManager");

        PinballCaseManager cases = Builder.Add<PinballCaseManager>("PinballCaseManager");
        cases.easyCases = Catalogue.EasyCases;
        cases.hardCases = Catalogue.HardCases;
        // Each PerLanguage and LangText call takes five strings in one fixed order: English,
        // Simplified Chinese, Traditional Chinese, Spanish, Arabic.
        cases.notificationTitle = Builder.PerLanguage("Daily prize", "每日奖励", "每日獎勵", "Premio diario", "الجائزة اليومية");
        cases.dailyRewardNotifcation = Builder.PerLanguage("Your daily prize wheel is charged!", "每日转盘已充满电！", "每日轉盤已充滿電！", "¡Tu ruleta diaria está cargada!", "عجلة الجوائز اليومية مشحونة!");

        // The helpers run in this order, so Persistent (the PersistentUI canvas) is created after
        // Common.Colors and all the managers above.
        Common.Colors(null);
        Loading();
        Wheel();
        Popups(facebook, social);
        Builder.Add<BackButtonHandler>("BackButtonHandler");
        Persistent();
        Shop();
        Splash();
    }

    /// <summary>
    /// Loading screen: a LoadingManager on its own canvas, holding three groups (battery fill with
    /// text, title, mini spinner) and a glitch camera.
    /// </summary>
    static void Loading()
    {
        Canvas canvas = Builder.Canvas("Loading Canvas");
        LoadingManager loading = Builder.Add<LoadingManager>(canvas.gameObject);
        Transform canvasTransform = canvas.transform;

        loading.loadingGroup = Builder.Group("Loading Group", canvasTransform, 0f);
        loading.loadingBG = Builder.Image("Loading Background", loading.loadingGroup.transform);
        loading.fillImage = Builder.Image("Battery Fill", loading.loadingGroup.transform);
        loading.loadingText = Builder.LangText("Loading Text", loading.loadingGroup.transform, "Loading", "加载中", "載入中", "Cargando", "جار التحميل");

        loading.titleGroup = Builder.Group("Title Group", canvasTransform, 0f);
        Builder.LangText("Title", loading.titleGroup.transform, "Battery Runner", "电池跑酷", "電池跑酷", "Battery Runner", "عداء البطارية");

        loading.miniLoadGroup = Builder.Group("Mini Load", canvasTransform, 0f);
        loading.miniLoadAnimator = Builder.Add<Animator>(Builder.Image("Spinner", loading.miniLoadGroup.transform).gameObject);

        // The glitch camera hangs under the loading canvas, and both glitch effects sit on that
        // same camera object.
        loading.glitchCamera = Builder.Add<Camera>(Builder.Obj("Glitch Camera", canvasTransform, false));
        // In Unity, a camera with a higher depth renders after cameras with a lower one, so this
        // camera draws after any camera below depth 4.
        loading.glitchCamera.depth = 4;
        loading.analogEffect = Builder.Add<AnalogGlitch>(loading.glitchCamera.gameObject);
        loading.digitalEffect = Builder.Add<DigitalGlitch>(loading.glitchCamera.gameObject);
        // Start and idle settings are kept as separate pairs. Every start value is at least its
        // idle counterpart: analog 0.6/0.3/0.2/0.5 against 0.05/0/0.02/0.05, and digital 0.4
        // against 0.02.
        loading.startAnalog = new AnalogGlitchValues(0.6f, 0.3f, 0.2f, 0.5f);
        loading.idleAnalog = new AnalogGlitchValues(0.05f, 0f, 0.02f, 0.05f);
        loading.startDigital = 0.4f;
        loading.idleDigital = 0.02f;
        // Bands of the title strip, as fractions of the screen height: tall phones, then 4:3 tablets.
        loading.glitchLongRect = new Rect(0f, 0.72f, 1f, 0.16f);
        // Both bands end at the same height: 0.72 + 0.16 = 0.88 and 0.68 + 0.2 = 0.88. The
        // short-screen band starts lower, so it is 0.04 taller.
        loading.glitchShortRect = new Rect(0f, 0.68f, 1f, 0.2f);
    }

    /// <summary>BonusManager with the prize wheel: six slots of 60°, the spin button.</summary>
    static void Wheel()
    {
        Canvas canvas = Builder.Canvas("Wheel Canvas");
        // Screen Space - Camera, as WheelMovement reads the wheel's screen point through
        // CameraMovement.canvasCamera: 10 units in front of that camera (Common.Cameras puts it at
        // (-1000, 0, -10) with a 60° view), scaled so that one canvas unit is one screen pixel.
        canvas.transform.position = new Vector3(-1000f, 0f, 0f);
        // Worked number: at 10 units, a 60° view is 2·10·tan(30°) ≈ 11.547 world units tall.
        // Divided by 1920, that gives ≈ 0.006014 world units per canvas unit, so a canvas 1920
        // units tall fills the view's height.
        canvas.transform.localScale = Vector3.one * (2f * 10f * Mathf.Tan(30f * Mathf.Deg2Rad) / 1920f);
        BonusManager bonus = Builder.Add<BonusManager>(canvas.gameObject);
        bonus.prizeWheelPanel = Builder.Group("Prize Wheel Panel", canvas.transform, 0f);
        Transform panel = bonus.prizeWheelPanel.transform;

        Image wheel = Builder.Image("Prize Wheel", panel);
        // WheelMovement sits on the wheel Image itself and also gets a reference to it.
        // BonusManager reaches the movement through wheelMovement.
        WheelMovement movement = Builder.Add<WheelMovement>(wheel.gameObject);
        movement.prizeWheel = wheel;
        movement.triangleBit = Builder.Image("Triangle", panel);
        movement.spinThreshold = 4f;
        movement.friction = 0.015f;
        bonus.wheelMovement = movement;

        bonus.wheelPrizes = new List<WheelItem>();
        for (int i = 0; i < 6; i++)
        {
            GameObject slot = Builder.UI("Wheel Item " + i, wheel.transform);
            // Slot i is turned by −60·i degrees about z: 0°, −60°, −120°, −180°, −240°, −300°. The
            // six slots therefore cover the full circle with no overlap.
            slot.transform.localEulerAngles = new Vector3(0f, 0f, -60f * i);
            // Each slot gets its own CanvasGroup in addition to the Highlight group created
            // beneath it.
            Builder.Add<CanvasGroup>(slot);
            WheelItem item = Builder.Add<WheelItem>(slot);
            item.highlightGroup = Builder.Group("Highlight", slot.transform, 0f);
            item.icon = Builder.Image("Icon", slot.transform);
            item.countText = Builder.Text("Wheel Count " + i, slot.transform, "x30");
            item.timerIcon = Builder.Image("Timer", slot.transform, false);
            // Items are appended in loop order, so wheelPrizes[i] is always the slot rotated by
            // −60·i degrees.
            bonus.wheelPrizes.Add(item);
        }

        // The spin button calls WheelMovement.SpinButton directly rather than going through
        // BonusManager.
        Button spin = Builder.Button("Spin Button", panel, movement.SpinButton);
        Builder.LangText("Spin Text", spin.transform, "Spin!", "旋转！", "旋轉！", "¡Girar!", "أدر!");
        bonus.spinButton = spin.gameObject;
    }

    /// <summary>PopupManager with its two popups (Facebook login, rate us) under the popup window.</summary>
    static void Popups(FacebookManager facebook, SocialManager social)
    {
        // PopupManager sits on its own canvas. Both popups are children of one shared window, so
        // moving or fading the window moves or fades whichever popup is shown.
        Canvas canvas = Builder.Canvas("Popup Canvas");
        PopupManager popups = Builder.Add<PopupManager>(canvas.gameObject);
        popups.showFacebookLogin = true;
        popups.popupWindow = Builder.Group("Popup Window", canvas.transform, 0f);
        // PopupManager only fades and moves the window (parked below the screen when hidden), so its
        // group stays interactable.
        popups.popupWindow.transform.localPosition = new Vector3(0f, -2000f, 0f);
        popups.popupWindow.interactable = true;
        popups.popupWindow.blocksRaycasts = true;
        Transform window = popups.popupWindow.transform;

        GameObject facebookPopup = Builder.UI("Facebook Popup", window);
        // The eventType tag is what links this child object to the Facebook-login event, separate
        // from its name.
        Builder.Add<PopupEventObject>(facebookPopup).eventType = PopupEventObject.PopupEventTypes.FacebookLogin;
        Builder.LangText("Facebook Popup Text", facebookPopup.transform, "Log in to race your friends!", "登录与好友比赛！", "登入與好友比賽！", "¡Inicia sesión y compite con tus amigos!", "سجل الدخول وتسابق مع أصدقائك!");
        // The cast to UnityAction turns the first method group into a delegate so the + operator
        // can combine it with the second. The combined delegate runs Login and then
        // TriggerPopupOff.
        Button login = Builder.Button("Facebook Login Button", facebookPopup.transform, (UnityAction)facebook.Login + popups.TriggerPopupOff);
        Builder.LangText("Login Text", login.transform, "Log in", "登录", "登入", "Iniciar sesión", "تسجيل الدخول");
        // This button only closes the popup; no Facebook call is attached.
        Button later = Builder.Button("Facebook Close Button", facebookPopup.transform, popups.TriggerPopupOff);
        Builder.LangText("Close Text", later.transform, "Not now", "以后再说", "以後再說", "Ahora no", "ليس الآن");

        GameObject rate = Builder.UI("Rate Us Popup", window);
        Builder.Add<PopupEventObject>(rate).eventType = PopupEventObject.PopupEventTypes.RateUs;
        Builder.LangText("Rate Us Text", rate.transform, "Enjoying the game? Rate us!", "喜欢这个游戏吗？给我们评分！", "喜歡這個遊戲嗎？給我們評分！", "¿Te gusta el juego? ¡Califícanos!", "هل تستمتع باللعبة؟ قيمنا!");
        // Same pattern as the login button: RateUs runs, then the popup closes.
        Button rateButton = Builder.Button("Rate Button", rate.transform, (UnityAction)social.RateUs + popups.TriggerPopupOff);
        Builder.LangText("Rate Text", rateButton.transform, "Rate", "评分", "評分", "Calificar", "قيم");
        Button rateLater = Builder.Button("Rate Close Button", rate.transform, popups.TriggerPopupOff);
        Builder.LangText("Later Text", rateLater.transform, "Later", "稍后", "稍後", "Más tarde", "لاحقا");
    }

    /// <summary>PersistentUI: score, coins, shop button, battery, level meter, and the bundle banner.</summary>
    static void Persistent()
    {
        // The persistent HUD canvas. PersistentUI sits on the canvas object itself, and every HUD
        // element below is a child of it.
        Canvas canvas = Builder.Canvas("Persistent Canvas");
        PersistentUI persistentUI = Builder.Add<PersistentUI>(canvas.gameObject);
        Transform canvasTransform = canvas.transform;

        GameObject score = Builder.UI("Score", canvasTransform);
        persistentUI.scoreText = Builder.Text("Score Text", score.transform, "0");
        // Only the Text component of the localised label is stored, not the object returned by
        // LangText.
        persistentUI.bestText = Builder.LangText("Best Text", score.transform, "Best", "最佳", "最佳", "Récord", "الأفضل").text;

        GameObject coins = Builder.UI("Coins", canvasTransform);
        // Each of the four currencies gets its own container under Coins, with the count text as
        // that container's child.
        persistentUI.greenCurrency = Builder.Text("Green Coins Text", Builder.UI("Green Coins", coins.transform).transform, "0");
        persistentUI.yellowCurrency = Builder.Text("Yellow Coins Text", Builder.UI("Yellow Coins", coins.transform).transform, "0");
        persistentUI.redCurrency = Builder.Text("Red Coins Text", Builder.UI("Red Coins", coins.transform).transform, "0");
        persistentUI.universalCurrency = Builder.Text("Universal Coins Text", Builder.UI("Universal Coins", coins.transform).transform, "0");
        // The shop button calls PersistentUI.ShopButton; it is not wired to ShopUI directly.
        persistentUI.shopButton = Builder.Button("Shop Button", canvasTransform, persistentUI.ShopButton).gameObject;

        persistentUI.batteryParent = Builder.UI("Battery", canvasTransform);
        persistentUI.batteryFill = Builder.Image("Battery Fill", persistentUI.batteryParent.transform);
        persistentUI.batterySlider = Builder.Add<Slider>(Builder.UI("Battery Cheat Slider", persistentUI.batteryParent.transform, false));

        // The panel is a Rect at (0, 700) sized 100×100, wrapped by Builder.Movement with the
        // vector (0, 500). The returned object is stored and then used as the parent for the meter
        // parts.
        persistentUI.levelMeterPanel = Builder.Movement(Builder.Rect("Level Meter Panel", canvasTransform, new Vector2(0f, 700f), new Vector2(100f, 100f)).gameObject, new Vector2(0f, 500f));
        Transform meter = persistentUI.levelMeterPanel.transform;
        persistentUI.levelMeter = Builder.Image("Level Meter", meter);
        persistentUI.levelledUpBar = Builder.Image("Levelled Up Bar", meter, false);
        persistentUI.levelText = Builder.LangText("Level Text", meter, "Level ", "等级 ", "等級 ", "Nivel ", " المستوى");
        persistentUI.expPercentage = Builder.Text("Exp Percentage", meter, "0/50", false);
        persistentUI.expParticle = Builder.Add<ParticleSystem>(Builder.Obj("Exp Particle", meter));
        persistentUI.expParticlePath = new RectTransform[4];
        for (int i = 0; i < 4; i++)
        {
            // The four path points are x = −300, −100, 100, 300; the first two sit at y = 0 and
            // the last two at y = −20, all relative to the meter.
            persistentUI.expParticlePath[i] = (RectTransform)Builder.UI("Exp Path " + i, meter).transform;
            persistentUI.expParticlePath[i].localPosition = new Vector3(-300f + 200f * i, i < 2 ? 0f : -20f, 0f);
        }
        // The panel's text and icon point at the same Text and Image that PersistentUI holds as
        // levelText and levelMeter; no second copy is made.
        persistentUI.levelMeterPanel.text = persistentUI.levelText.text;
        persistentUI.levelMeterPanel.icon = persistentUI.levelMeter;

        persistentUI.expScorePanel = Builder.Movement(Builder.Rect("Exp Score Panel", canvasTransform, new Vector2(0f, 500f), new Vector2(100f, 100f)).gameObject, new Vector2(-1200f, 0f));
        persistentUI.expScore = Builder.Text("Exp Score", persistentUI.expScorePanel.transform, "0");
        persistentUI.expScorePanel.text = persistentUI.expScore;
        // The Exp Score panel's icon is an Image added to the panel object itself, not a separate
        // child.
        persistentUI.expScorePanel.icon = Builder.Add<Image>(persistentUI.expScorePanel.gameObject);

        // The bundle banner is a child of the persistent canvas, so it persists with it.
        GameObject banner = Builder.UI("Bundle Banner", canvasTransform);
        BundleBannerUI bannerUI = Builder.Add<BundleBannerUI>(banner);
        // The banner button has a null label and passes false as its last argument. Tapping it
        // calls BundleBannerUI.OnBundleSelected.
        Button bannerButton = Builder.Button("Bundle Group", banner.transform, bannerUI.OnBundleSelected, null, false);
        bannerUI.bundleGroup = bannerButton.gameObject;
        bannerUI.icon = Builder.Image("Bundle Icon", bannerButton.transform);
        bannerUI.title = Builder.Text("Bundle Title", bannerButton.transform);
        bannerUI.time = Builder.Text("Bundle Time", bannerButton.transform);
        persistentUI.bannerUI = bannerUI;
    }

    /// <summary>
    /// The shop canvas (the parent ShopUI keeps across scenes): ShopUI with its IAP buttons, the
    /// PurchaseHandler they call, and BundleUI (which must exist in every scene).
    /// </summary>
    static void Shop()
    {
        Canvas canvas = Builder.Canvas("Shop Canvas");
        Transform canvasTransform = canvas.transform;
        // PurchaseHandler lives on a child of the shop canvas and is handed the Gentleman and
        // WelcomeBundle catalogue entries that ShopUI and the bundle popup's purchase refer to.
        PurchaseHandler purchases = Builder.Add<PurchaseHandler>(Builder.Obj("Purchase Handler", canvasTransform));
        purchases.gentleman = Catalogue.Gentleman;
        purchases.welcomeBundle = Catalogue.WelcomeBundle;

        GameObject shopObject = Builder.UI("Shop", canvasTransform);
        ShopUI shop = Builder.Add<ShopUI>(shopObject);
        // Unity canvases carry a RectTransform, so this cast of the canvas transform holds.
        shop.masterRectTransform = (RectTransform)canvasTransform;
        shop.gentleman = Catalogue.Gentleman;
        shop.blackScrim = Builder.Group("Shop Scrim", shopObject.transform, 0f);
        shop.shopCanvas = Builder.Group("Shop Group", shopObject.transform, 0f);
        shop.shopMenu = (RectTransform)Builder.UI("Shop Menu", shop.shopCanvas.transform).transform;
        Transform menu = shop.shopMenu;
        shop.menuAnimation = Builder.Add<GradientColor>(Builder.Image("Shop Gradient", menu).gameObject);
        Builder.LangText("Shop Title", menu, "Shop", "商店", "商店", "Tienda", "المتجر");
        shop.noConnectionPanel = Builder.UI("No Connection", menu, false);
        Builder.LangText("No Connection Text", shop.noConnectionPanel.transform, "No connection", "无网络连接", "無網路連線", "Sin conexión", "لا يوجد اتصال");
        shop.backButton = Builder.Button("Shop Back Button", menu, shop.HideShop);

        // Worked numbers for the four coin packs: 200/0.99 ≈ 202, 1200/4.99 ≈ 240, 2500/9.99 ≈ 250
        // and 6500/19.99 ≈ 325 coins per dollar.
        Pack(menu, purchases, "Coins Small", "coins_small", 0.99m, "200", purchases.OnCoinSmallPurchaseComplete);
        Pack(menu, purchases, "Coins Medium", "coins_medium", 4.99m, "1200", purchases.OnCoinMediumPurchaseComplete);
        Pack(menu, purchases, "Coins Large", "coins_large", 9.99m, "2500", purchases.OnCoinLargePurchaseComplete);
        Pack(menu, purchases, "Coins Jumbo", "coins_jumbo", 19.99m, "6500", purchases.OnCoinJumboPurchaseComplete);
        // A null label leaves the button's own label empty; the localised text is added as a child
        // just below.
        IAPButton exchange = Pack(menu, purchases, "Coin Exchange", "coin_exchange", 0.99m, null, purchases.OnCoinExchangePurchaseComplete);
        Builder.LangText("Coin Exchange Text", exchange.transform, "Exchange all coins for universal", "全部兑换为通用硬币", "全部兌換為通用硬幣", "Cambia todo por monedas universales", "استبدل كل العملات بعملات عالمية");
        IAPButton gentleman = Pack(menu, purchases, "Gentleman", "gentleman", 2.99m, null, purchases.OnGentlemanPurchaseComplete);
        // The gentleman button gets a CanvasGroup that ShopUI keeps as gentlemanButtonGroup,
        // alongside the two texts below.
        shop.gentlemanButtonGroup = Builder.Add<CanvasGroup>(gentleman.gameObject);
        shop.gentlemanText = Builder.LangText("Gentleman Text", gentleman.transform, "Gentleman: double coins", "绅士：双倍硬币", "紳士：雙倍硬幣", "Caballero: monedas dobles", "رجل نبيل: عملات مضاعفة").text;
        shop.gentlemanOwnedText = Builder.LangText("Gentleman Owned Text", gentleman.transform, "Owned", "已拥有", "已擁有", "Comprado", "مملوك").text;
        // The Owned text starts inactive, so only the Gentleman Text shows when the shop is built.
        shop.gentlemanOwnedText.gameObject.SetActive(false);

        // The bundle popup is built on the same shop canvas and uses the same PurchaseHandler.
        BundlePopup(canvasTransform, purchases);
    }

    /// <summary>
    /// An IAP button: the Button the player taps and the IAPButton whose events the scene wires to
    /// PurchaseHandler; the product is listed in the store with its price (the IAP catalogue).
    /// </summary>
    static IAPButton Pack(Transform parent, PurchaseHandler purchases, string name, string productId, decimal price, string label, Action<Product> onComplete)
    {
        // The product is listed with the store before its button exists, in US dollars, with the
        // decimal price passed in.
        Store.AddProduct(productId, price, "USD");
        // The tap itself calls OnPurchaseInitiated. Completion and failure arrive later through
        // the IAPButton events wired below.
        Button button = Builder.Button(name + " Button", parent, purchases.OnPurchaseInitiated, label);
        IAPButton iap = Builder.Add<IAPButton>(button.gameObject);
        iap.productId = productId;
        // The lambda adapts Action<Product> to the UnityAction<Product> listener that AddListener
        // expects; C# does not convert between these two delegate types implicitly.
        iap.onPurchaseComplete.AddListener(product => onComplete(product));
        // Every pack shares this one failure handler, while the completion handler differs per
        // product.
        iap.onPurchaseFailed.AddListener((product, reason) => purchases.OnAnyPurchaseFailed(product, reason));
        return iap;
    }

    /// <summary>BundleUI: the popup that previews a bundle, parked right of the screen under its scrim.</summary>
    static void BundlePopup(Transform canvas, PurchaseHandler purchases)
    {
        GameObject root = Builder.UI("Bundle UI", canvas);
        BundleUI bundle = Builder.Add<BundleUI>(root);
        // The cast holds because canvas is the Canvas transform passed in from Shop.
        bundle.masterCanvas = (RectTransform)canvas;
        bundle.scrim = Builder.Group("Bundle Scrim", root.transform, 0f);
        bundle.bundlePopup = (RectTransform)Builder.UI("Bundle Popup", bundle.scrim.transform).transform;
        // 1300 + 540 = 1840 units to the right of the scrim's origin.
        bundle.bundlePopup.localPosition = new Vector3(1300f + 540f, 0f, 0f);
        Transform popup = bundle.bundlePopup;

        bundle.banner = Builder.Image("Bundle Banner", popup);
        bundle.title = Builder.Text("Bundle Title", popup);
        bundle.timeLeft = Builder.Text("Bundle Time Left", popup);
        bundle.menuAnimation = Builder.Add<GradientColor>(Builder.Image("Bundle Gradient", popup).gameObject);
        bundle.closeButton = Builder.Button("Bundle Close Button", popup, bundle.Hide);

        GameObject spotlight = Builder.UI("Spotlight", popup);
        bundle.spotlightAnimation = Builder.Add<Animator>(spotlight);
        bundle.spotlightModelParent = Builder.Obj("Spotlight Model", spotlight.transform);
        bundle.spotlightSprite = Builder.Image("Spotlight Sprite", spotlight.transform, false);
        bundle.spotlightText = Builder.Text("Spotlight Text", spotlight.transform);

        bundle.rewardPieces = new List<BundleRewardPiece>();
        // Four reward slots are created, each holding an image and a text, appended to
        // rewardPieces in index order.
        for (int i = 0; i < 4; i++)
        {
            GameObject slot = Builder.UI("Reward Piece " + i, popup);
            BundleRewardPiece piece = Builder.Add<BundleRewardPiece>(slot);
            piece.image = Builder.Image("Reward Image", slot.transform);
            piece.text = Builder.Text("Reward Text", slot.transform);
            bundle.rewardPieces.Add(piece);
        }

        bundle.virtualPurchaseGroup = Builder.UI("Virtual Purchase", popup);
        // This in-game purchase button calls BundleUI.Purchase; only the welcome bundle below goes
        // through the IAP path and PurchaseHandler.
        bundle.virtualPurchaseButton = Builder.Button("Bundle Purchase Button", bundle.virtualPurchaseGroup.transform, bundle.Purchase);
        bundle.currentAmount = Builder.Text("Current Amount", bundle.virtualPurchaseButton.transform);
        bundle.purchaseAmount = Builder.Text("Purchase Amount", bundle.virtualPurchaseButton.transform);
        bundle.purchaseShop = Builder.Image("Purchase Shop", bundle.virtualPurchaseButton.transform, false);

        // Pack returns the IAPButton, and GetComponent finds the Button that Builder.Button
        // created on the same object.
        bundle.welcomeBundlePurchaseButton = Pack(popup, purchases, "Welcome Bundle", "welcome_bundle", 2.99m, "$2.99", purchases.OnWeclomeBundlePurchaseComplete).GetComponent<Button>();
        // The welcome bundle button starts inactive.
        bundle.welcomeBundlePurchaseButton.gameObject.SetActive(false);
    }

    /// <summary>The studio splash: publisher logo, eight backgrounds, four droplets, the full droplet, title and tag line.</summary>
    static void Splash()
    {
        // The studio splash canvas, with BelvovelSplash on the canvas object holding references to
        // every splash element.
        Canvas canvas = Builder.Canvas("Splash Canvas");
        BelvovelSplash splash = Builder.Add<BelvovelSplash>(canvas.gameObject);
        Transform canvasTransform = canvas.transform;

        splash.publisherSplash = Builder.Group("Publisher Splash", canvasTransform, 0f);
        Builder.Image("Publisher Logo", splash.publisherSplash.transform);

        splash.backgrounds = new GameObject[8];
        // Both loops run to the array's Length, so resizing the array is enough to change how many
        // images are created.
        for (int i = 0; i < splash.backgrounds.Length; i++)
        {
            splash.backgrounds[i] = Builder.Image("Background " + i, canvasTransform, false).gameObject;
        }
        splash.droplets = new GameObject[4];
        for (int i = 0; i < splash.droplets.Length; i++)
        {
            splash.droplets[i] = Builder.Image("Droplet " + i, canvasTransform, false).gameObject;
        }
        splash.fullDroplet = Builder.Image("Full Droplet", canvasTransform, false).gameObject;
        splash.title = Builder.Text("Studio Title", canvasTransform, "STUDIO", false).gameObject;
        splash.tagLine = Builder.Text("Studio Tag Line", canvasTransform, "games with a spark", false).gameObject;
        // Fade is created after every other splash element on this canvas, and it is passed no
        // false argument, unlike the earlier images.
        splash.fadeImage = Builder.Image("Fade", canvasTransform);
    }
}
