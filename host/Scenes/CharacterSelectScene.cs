using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// The "CharacterSelect" scene: the character platforms (one rotating platform a
/// character group, 4 units apart, the selected one at y = -1 before the zoomed-out camera), the
/// drag area and arrows that browse them, the play/buy button, the skin, accessory and music tabs
/// with their popups (theme buttons and item toggles are prefabs CharacterSelect clones), the
/// new-item markers, the purchase popup, the rental ad button, and the prize popup. The shop,
/// bundle popup and prize wheel persist from the first scene.
/// </summary>
public static class CharacterSelectScene
{
    public static void Build()
    {
        CameraMovement cameras = Common.Stage(true);

        CharacterPlatformHolder holder = Platforms();

        Canvas canvas = Builder.Canvas("Character Select Canvas", cameras.canvasCamera);
        Transform canvasTransform = canvas.transform;
        CharacterSelect select = Builder.Add<CharacterSelect>(canvas.gameObject);
        select.masterCanvas = (RectTransform)canvasTransform;
        select.platformHolder = holder;
        select.canvasCamera = cameras.canvasCamera;
        select.zoomedOutCam = Common.Cam("Zoomed Out Camera", null, new Vector3(0f, 0.5f, -7f), new Vector3(8f, 0f, 0f), 50f, false);
        select.zoomedInCam = Common.Cam("Zoomed In Camera", null, new Vector3(0f, 0f, -4.5f), new Vector3(5f, 0f, 0f), 45f, false);

        Controls(select, holder, canvasTransform);
        Tabs(select, canvasTransform);
        Popups(select, canvasTransform);
        Purchase(canvasTransform);
        Common.Prize(canvasTransform);
        Common.CoinAnimation(canvasTransform);
        Common.Pointer(canvasTransform);
    }

    /// <summary>
    /// "Character Platforms" (CharacterPlatformHolder) with the platform prefab (characters on a
    /// circle of radius 2, the first facing the camera), the coil between groups, and the "New"
    /// marker shown over new characters.
    /// </summary>
    static CharacterPlatformHolder Platforms()
    {
        CharacterPlatformHolder holder = Builder.Add<CharacterPlatformHolder>("Character Platforms");
        holder.selectedPlatformPosition = Vector3.zero;
        holder.platformDistance = 4f;

        GameObject platform = Builder.Prefab("Character Platform");
        Builder.Add<MeshRenderer>(platform);
        CharacterRotatingPlatform rotating = Builder.Add<CharacterRotatingPlatform>(platform);
        rotating.radius = 2f;
        rotating.startingLocalCenter = new Vector3(0f, 0.2f, 0f);
        rotating.offsetAngle = 270f;
        GameObject marker = Builder.Prefab("New Character Marker");
        Builder.Add<SpriteRenderer>(marker);
        rotating.newIndicatorPrefab = marker;
        holder.basePlatformPrefab = rotating;

        holder.platformCoilPrefab = Builder.Prefab("Platform Coil");
        Builder.Add<MeshRenderer>(holder.platformCoilPrefab);
        return holder;
    }

    /// <summary>
    /// "Platform Controls" (PlatformDrag's controls group): the full-screen "Platform Drag" area,
    /// the "Up Arrow" / "Down Arrow" (platformArrows 0 and 1) and "Previous Arrow" / "Next Arrow",
    /// each drifting with PlatformArrowAnimator; the character name, the "Play Button" (play or buy
    /// text, CharacterSelect.OnPlayButton), "Locked Back" and the "Rental Ad" button.
    /// </summary>
    static void Controls(CharacterSelect select, CharacterPlatformHolder holder, Transform canvasTransform)
    {
        CanvasGroup controls = Builder.Group("Platform Controls", canvasTransform);
        PlatformDrag drag = Builder.Add<PlatformDrag>(Builder.At(Builder.Image("Platform Drag", controls.transform), 0f, 0f, 1080f, 1200f).gameObject);
        drag.platformHolder = holder;
        drag.controlsGroup = controls;
        select.platformDrag = drag;

        select.platformArrows = new List<GameObject>
        {
            Arrow("Up Arrow", controls.transform, 0f, 560f, Vector3.up, holder.UpPlatform),
            Arrow("Down Arrow", controls.transform, 0f, -460f, Vector3.down, holder.DownPlatform),
        };
        Arrow("Previous Arrow", controls.transform, -440f, 50f, Vector3.left, holder.PreviousCharacter);
        Arrow("Next Arrow", controls.transform, 440f, 50f, Vector3.right, holder.NextCharacter);

        select.characterName = Builder.At(Builder.Text("Character Name", canvasTransform), 0f, 700f, 800f, 120f);

        Button play = Builder.At(Builder.Button("Play Button", canvasTransform, select.OnPlayButton), 0f, -700f, 300f, 300f);
        select.playButton = Builder.Movement(play.gameObject, new Vector2(0f, -600f));
        select.playText = Builder.LangText("Play Text", play.transform, "Play", "开始", "開始", "Jugar", "العب").gameObject;
        select.buyText = Builder.LangText("Buy Text", play.transform, "Buy", "购买", "購買", "Comprar", "اشتر").gameObject;

        select.backButton = Builder.At(Builder.Button("Locked Back", canvasTransform, select.LockedCharacterBack, "Back"), -400f, -850f, 200f, 120f);

        Button rental = Builder.At(Builder.Button("Rental Ad", canvasTransform, select.WatchRentalAd), 400f, 850f, 240f, 160f);
        select.rentalAdButton = rental.gameObject;
        select.adButtonText = Builder.LangText("Rental Ad Text", rental.transform, "Rent an item!", "租借物品！", "租借物品！", "¡Alquila un objeto!", "استأجر غرضا!").text;
    }

    static GameObject Arrow(string name, Transform parent, float x, float y, Vector3 direction, UnityAction onClick)
    {
        Button arrow = Builder.At(Builder.Button(name, parent), x, y, 120f, 120f);
        arrow.onClick.AddListener(onClick);
        PlatformArrowAnimator animator = Builder.Add<PlatformArrowAnimator>(arrow.gameObject);
        animator.direction = direction;
        animator.animationDistance = 20f;
        animator.timing = 0.6f;
        animator.easing = LeanTweenType.easeInOutSine;
        return arrow.gameObject;
    }

    /// <summary>
    /// The three tabs (OnTabSelected 0 music, 1 skins, 2 accessories) sliding in from the sides,
    /// and the NewItemsTracker with a "New" marker on each tab and on the play button.
    /// </summary>
    static void Tabs(CharacterSelect select, Transform canvasTransform)
    {
        select.musicTab = Tab("Music Tab", canvasTransform, 0, -420f, "Music");
        select.skinsTab = Tab("Skins Tab", canvasTransform, 1, -210f, "Skins");
        select.accessoriesTab = Tab("Accessories Tab", canvasTransform, 2, 0f, "Accessories");
        select.accessoriesButtonRect = select.accessoriesTab.rectTransform;

        NewItemsTracker tracker = Builder.Add<NewItemsTracker>(Builder.UI("New Items Tracker", canvasTransform));
        tracker.musicTab = NewMarker(select.musicTab.transform);
        tracker.skins = NewMarker(select.skinsTab.transform);
        tracker.accessories = NewMarker(select.accessoriesTab.transform);
        tracker.accessoriesTab = NewMarker(select.accessoriesTab.transform, "Customize New");
        tracker.characterSelectButton = NewMarker(select.playButton.transform);
        select.newItemsTracker = tracker;
    }

    static AnimatedUIMovement Tab(string name, Transform canvasTransform, int state, float y, string label)
    {
        Button tab = Builder.At(Builder.Button(name, canvasTransform, () => CharacterSelect.instance.OnTabSelected(state), label), 440f, y, 160f, 160f);
        return Builder.Movement(tab.gameObject, new Vector2(400f, 0f));
    }

    static Image NewMarker(Transform parent, string name = "New")
    {
        Image marker = Builder.At(Builder.Image(name, parent, false), 60f, 60f, 60f, 60f);
        Builder.Text(name + " Text", marker.transform, "!");
        return marker;
    }

    /// <summary>
    /// The customise popup (title, "Themes" ToggleGroup, the scrolled "Items" grid) and the track
    /// popup ("Tracks" ToggleGroup), both sliding up from below; the scrim with "Close Popup"
    /// (OnClosePopup); the theme list and the theme button and item toggle prefabs.
    /// </summary>
    static void Popups(CharacterSelect select, Transform canvasTransform)
    {
        select.customizeScrim = Builder.Image("Customize Scrim", canvasTransform, false).gameObject;
        select.generalPopupCloseButton = Builder.At(Builder.Button("Close Popup", select.customizeScrim.transform, select.OnClosePopup, "Close"), 400f, 300f, 140f, 140f);
        select.accessoriesCloseButton = (RectTransform)select.generalPopupCloseButton.transform;

        GameObject customize = Builder.At(Builder.Image("Customize Popup", canvasTransform), 0f, -560f, 1080f, 800f).gameObject;
        select.customizePopup = Builder.Movement(customize, new Vector2(0f, -1200f));
        LanguageText customizeTitle = Builder.At(Builder.LangText("Customize Title", customize.transform, "Customize", "自定义", "自訂", "Personalizar", "تخصيص"), 0f, 340f, 900f, 80f);
        select.themeSelectParent = Builder.At(Builder.Add<ToggleGroup>(Builder.UI("Themes", customize.transform)), 0f, 240f, 1000f, 120f).transform;
        ScrollRect scroll = Builder.At(Builder.Add<ScrollRect>(Builder.UI("Item Scroll", customize.transform)), 0f, -60f, 1000f, 480f);
        select.itemSelectScroll = scroll;
        select.itemSelectScrollBar = Builder.Add<Scrollbar>("Item Scroll Bar", scroll.transform);
        scroll.verticalScrollbar = select.itemSelectScrollBar;
        GameObject items = Builder.UI("Items", scroll.transform);
        Builder.Add<GridLayoutGroup>(items);
        select.itemSelectParent = Builder.Add<ToggleGroup>(items).transform;

        GameObject tracks = Builder.At(Builder.Image("Track Popup", canvasTransform), 0f, -560f, 1080f, 800f).gameObject;
        select.trackPopup = Builder.Movement(tracks, new Vector2(0f, -1200f));
        LanguageText trackTitle = Builder.At(Builder.LangText("Track Title", tracks.transform, "Music", "音乐", "音樂", "Música", "موسيقى"), 0f, 340f, 900f, 80f);
        select.trackSelectParent = Builder.At(Builder.Add<ToggleGroup>(Builder.UI("Tracks", tracks.transform)), 0f, -40f, 1000f, 600f).transform;

        // Indexed by CustomSelectState (Track, Skins, Accessory): skins and accessories share the customise popup.
        select.titleTexts = new List<LanguageText> { trackTitle, customizeTitle, customizeTitle };
        select.themes = new List<ThemeSelect>
        {
            Theme(RewardTheme.All, "All", "全部", "全部", "Todo", "الكل"),
            Theme(RewardTheme.Face, "Face", "脸部", "臉部", "Cara", "الوجه"),
            Theme(RewardTheme.Hats, "Hats", "帽子", "帽子", "Sombreros", "قبعات"),
            Theme(RewardTheme.Eyewear, "Eyewear", "眼镜", "眼鏡", "Gafas", "نظارات"),
            Theme(RewardTheme.Footwear, "Footwear", "鞋子", "鞋子", "Calzado", "أحذية"),
            Theme(RewardTheme.Halloween, "Halloween", "万圣节", "萬聖節", "Halloween", "الهالوين"),
        };
        select.themeSelectPrefab = ThemeButton();
        select.itemSelectPrefab = ItemToggle();
    }

    static ThemeSelect Theme(RewardTheme theme, params string[] names)
    {
        return new ThemeSelect { theme = theme, themeName = Builder.PerLanguage(names), selected = Builder.Blank<Sprite>(names[0] + " On"), unselected = Builder.Blank<Sprite>(names[0] + " Off") };
    }

    /// <summary>The theme button prefab "Theme Button": a Toggle (→ OnValueChanged) with its icon and "New" marker.</summary>
    static ThemeButtonPrefab ThemeButton()
    {
        GameObject buttonObject = Builder.Prefab("Theme Button", false, true);
        ThemeButtonPrefab button = Builder.Add<ThemeButtonPrefab>(buttonObject);
        button.rectTransform = (RectTransform)buttonObject.transform;
        button.layoutElement = Builder.Add<LayoutElement>(buttonObject);
        button.layoutElement.preferredHeight = 120f;
        button.icon = Builder.Image("Theme Icon", buttonObject.transform);
        button.toggle = Builder.Add<Toggle>(buttonObject);
        button.toggle.targetGraphic = button.icon;
        button.toggle.onValueChanged.AddListener(Relay<ThemeButtonPrefab>(button, ThemeChanged));
        button.newIndicator = NewMarker(buttonObject.transform);
        return button;
    }

    /// <summary>
    /// The item toggle prefab "Item Toggle": a Toggle (→ OnValueChanged) with icon, rarity
    /// indicator (animated), "New" marker, selected/unselected frames and the "Locked" overlay,
    /// whose button opens the purchase popup (OnPurchase).
    /// </summary>
    static ItemTogglePrefab ItemToggle()
    {
        GameObject toggleObject = Builder.Prefab("Item Toggle", false, true);
        ItemTogglePrefab item = Builder.Add<ItemTogglePrefab>(toggleObject);
        item.rectTransform = (RectTransform)toggleObject.transform;
        item.selected = Builder.Image("Selected", toggleObject.transform);
        item.unselected = Builder.Image("Unselected", toggleObject.transform);
        item.icon = Builder.Image("Item Icon", toggleObject.transform);
        item.rarityIndicator = Builder.Image("Rarity", toggleObject.transform);
        item.rarityIndicatorAnimator = Builder.Add<Animator>(item.rarityIndicator.gameObject);
        item.newIndicator = NewMarker(toggleObject.transform);
        item.toggle = Builder.Add<Toggle>(toggleObject);
        item.toggle.targetGraphic = item.selected;
        item.toggle.onValueChanged.AddListener(Relay<ItemTogglePrefab>(item, ItemChanged));
        Button locked = Builder.Button("Locked", toggleObject.transform, null);
        locked.onClick.AddListener(item.OnPurchase);
        item.locked = locked.image;
        return item;
    }

    /// <summary>
    /// A toggle listener bound to a component of a prefab, as an inspector-wired event is: the
    /// delegate's target is the component, so each Instantiate copy calls its own (call is a
    /// static method, closed over the component).
    /// </summary>
    static UnityAction<bool> Relay<T>(T target, Action<T, bool> call) where T : Component
    {
        return (UnityAction<bool>)Delegate.CreateDelegate(typeof(UnityAction<bool>), target, call.Method);
    }

    static void ThemeChanged(ThemeButtonPrefab button, bool on)
    {
        button.OnValueChanged();
    }

    static void ItemChanged(ItemTogglePrefab item, bool on)
    {
        item.OnValueChanged();
    }

    /// <summary>
    /// "Purchase Popup" (PurchasePopup): its scrim (off), and the popup group parked left of the
    /// screen (off): item name, icon, rarity, "Purchase Close"; the virtual part with one cost box
    /// per colour (indexed by BatteryState: green, yellow, red; owned, universal and cost texts)
    /// and "Purchase Button" (Purchase; "Get coins" or "Buy", shop icon); the premium part with its
    /// description and "Gentleman Purchase", an IAP button on this scene's PurchaseHandler.
    /// </summary>
    static void Purchase(Transform canvasTransform)
    {
        GameObject root = Builder.UI("Purchase Popup", canvasTransform);
        PurchasePopup popup = Builder.Add<PurchasePopup>(root);
        popup.masterCanvas = (RectTransform)canvasTransform;
        popup.purchaseScrim = Builder.Image("Purchase Scrim", root.transform, false).gameObject;
        popup.purchasePopupGroup = (RectTransform)Builder.UI("Purchase Popup Group", root.transform, false).transform;
        popup.purchasePopupGroup.localPosition = new Vector3(-1840f, 0f, 0f);
        Transform group = popup.purchasePopupGroup;

        popup.itemName = Builder.At(Builder.Text("Item Name", group), 0f, 400f, 800f, 100f);
        popup.icon = Builder.At(Builder.Image("Item Icon", group), 0f, 150f, 300f, 300f);
        popup.itemRarity = Builder.At(Builder.Text("Item Rarity", group), 0f, -40f, 600f, 80f);
        popup.closeButton = Builder.At(Builder.Button("Purchase Close", group, popup.Hide, "Close"), 400f, 450f, 120f, 120f);

        popup.virtualParent = Builder.UI("Virtual", group);
        string[] colours = { "Green", "Yellow", "Red" };
        popup.costBoxes = new GameObject[3];
        popup.ownedColorText = new Text[3];
        popup.ownedUniversalText = new Text[3];
        popup.costColorText = new Text[3];
        popup.universalElements = new List<PurchasePopup.UniversalElementList>();
        for (int i = 0; i < 3; i++)
        {
            GameObject box = Builder.At(Builder.Image(colours[i] + " Cost", popup.virtualParent.transform), (i - 1) * 320f, -150f, 300f, 120f).gameObject;
            popup.costBoxes[i] = box;
            popup.ownedColorText[i] = Builder.Text(colours[i] + " Owned", box.transform);
            popup.costColorText[i] = Builder.Text(colours[i] + " Price", box.transform);
            Image universalIcon = Builder.Image(colours[i] + " Universal Icon", box.transform);
            popup.ownedUniversalText[i] = Builder.Text(colours[i] + " Universal", box.transform);
            popup.universalElements.Add(new PurchasePopup.UniversalElementList { elementList = Builder.List(universalIcon.gameObject, popup.ownedUniversalText[i].gameObject) });
        }
        popup.purchaseButton = Builder.At(Builder.Button("Purchase Button", popup.virtualParent.transform, popup.Purchase), 0f, -350f, 500f, 160f);
        popup.purchaseButtonText = new List<LanguageText>
        {
            Builder.LangText("Get Coins Text", popup.purchaseButton.transform, "Get more coins", "获取更多金币", "獲取更多金幣", "Consigue monedas", "احصل على عملات"),
            Builder.LangText("Buy Text", popup.purchaseButton.transform, "Buy", "购买", "購買", "Comprar", "اشتر"),
        };
        popup.purchaseShopIcon = Builder.Image("Purchase Shop Icon", popup.purchaseButton.transform, false);

        popup.premiumParent = Builder.UI("Premium", group, false);
        popup.itemDescriptionText = Builder.At(Builder.Text("Item Description", popup.premiumParent.transform), 0f, -150f, 800f, 100f);
        Button gentleman = Builder.At(Builder.Button("Gentleman Purchase", popup.premiumParent.transform, null, "$2.99"), 0f, -350f, 500f, 160f);
        PurchaseHandler purchases = Builder.Add<PurchaseHandler>(gentleman.gameObject);
        purchases.gentleman = Catalogue.Gentleman;
        purchases.welcomeBundle = Catalogue.WelcomeBundle;
        gentleman.onClick.AddListener(purchases.OnPurchaseInitiated);
        popup.gentlemanButton = Builder.Add<IAPButton>(gentleman.gameObject);
        popup.gentlemanButton.productId = "gentleman";
        popup.gentlemanButton.onPurchaseComplete.AddListener(purchases.OnGentlemanPurchaseComplete);
        popup.gentlemanButton.onPurchaseFailed.AddListener(purchases.OnAnyPurchaseFailed);
    }
}
