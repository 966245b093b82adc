using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The "Main" scene: the start screen and the run. Objects are made in the
/// script execution order the game needs: cameras (CameraMovement.Awake places Camera.main), the
/// beat and colour managers, the player (its Start builds the character rig, which Coin.Setup reads),
/// the obstacle manager (its Start clones the sheets), then the UI canvas (StartScreen.Start runs
/// after all of them). The persistent managers, PersistentUI (score, coins, level bar), BundleUI
/// and BundleBannerUI come from the first scene.
/// </summary>
public static class MainScene
{
    public static void Build()
    {
        CameraMovement cameras = Common.Stage(true);

        Player player = Common.Player<Player>(cameras.transform);

        Common.Obstacles(Sheets(), FriendPrefab());

        Canvas canvas = Builder.Canvas("Main Canvas", cameras.canvasCamera);
        Transform canvasTransform = canvas.transform;
        LeaderboardUI leaderboard = Leaderboard(canvasTransform);
        SettingsUI settings = Settings(canvasTransform);
        StartScreen start = Common.StartScreen(canvasTransform, player, leaderboard, settings);
        Common.GameOver(canvasTransform, player, start);
        Common.Prize(canvasTransform);
        Common.CoinAnimation(canvasTransform);
        Common.Pointer(canvasTransform);
    }

    // ------------------------------------------------------------------------------------------
    // Obstacle sheets
    // ------------------------------------------------------------------------------------------

    /// <summary>
    /// The run's sheets. Lanes are 3 units apart; x runs across the ±4.5 wide view. Every
    /// beginner sheet opens with walls on both sides of its first lane and keeps the centre clear
    /// (coins there), so a first run held in the middle climbs until the first special; later
    /// pools put hazards in the middle. Sheets are mirrored at random in Main.
    /// </summary>
    public static Common.SheetLists Sheets()
    {
        Common.SheetLists lists = new Common.SheetLists();

        // Beginner
        ObstacleSheet walls = Common.Sheet("Beginner Walls", 9f);
        SideWalls(walls, 0f);
        Coins(walls, 0f, 1.5f, 4.5f, 7.5f);
        Wall(walls, -3f, 6f, 2.6f, 1f);
        lists.beginner.Add(walls);

        ObstacleSheet spinners = Common.Sheet("Beginner Spinners", 9f);
        SideWalls(spinners, 0f);
        Common.Block<Spinner>(spinners, -2.5f, 4.5f).spinRate = 2f;
        Common.Block<Field>(spinners, 3f, 7.5f).spinRate = 2f;
        Coins(spinners, 0f, 3f, 6f);
        lists.beginner.Add(spinners);

        ObstacleSheet bumpers = Common.Sheet("Beginner Bumpers", 9f);
        SideWalls(bumpers, 0f);
        Common.Block<BumperBlock>(bumpers, -3f, 4.5f);
        Common.Block<BumperBlock>(bumpers, 3f, 4.5f);
        Mole mole = Common.Block<Mole>(bumpers, -3f, 7.5f);
        mole.startRaised = true;
        mole.changeFrequency = 1f;
        Coins(bumpers, 0f, 2f, 4.5f, 7f);
        lists.beginner.Add(bumpers);

        // Easy
        ObstacleSheet lift = Common.Sheet("Easy Lift", 9f);
        SideWalls(lift, 0f);
        SideLift sideLift = Common.Block<SideLift>(lift, 0f, 6f);
        sideLift.startPosX = 0f;
        sideLift.startPosY = 6f;
        sideLift.limitPosX = 3f;
        sideLift.limitPosY = 6f;
        sideLift.moveDuration = 0.35f;
        Coins(lift, 0f, 1.5f, 3.5f);
        Coins(lift, 2.5f, 8.5f);
        lists.easy.Add(lift);

        ObstacleSheet crusher = Common.Sheet("Easy Thwomp", 6f);
        Thwomp thwomp = Common.Block<Thwomp>(crusher, 0f, 3f);
        thwomp.speed = 2.4f;
        thwomp.offset = 0f;
        Coins(crusher, 0f, 0f, 6f);
        Wall(crusher, 3f, 6f, 2.6f, 2f);
        lists.easy.Add(crusher);

        // Medium
        ObstacleSheet gates = Common.Sheet("Medium Gates", 9f);
        ElectricGate gate = Common.Block<ElectricGate>(gates, 0f, 3f);
        gate.onTime = 1.5f;
        gate.offTime = 1.5f;
        gate.startTime = 0f;
        SpinningElectricGate spinningGate = Common.Block<SpinningElectricGate>(gates, 0f, 9f);
        spinningGate.onTime = 2f;
        spinningGate.offTime = 1f;
        spinningGate.startTime = 0.5f;
        spinningGate.spinRate = 1.5f;
        Coins(gates, 3f, 1.5f, 4.5f, 7.5f);
        lists.medium.Add(gates);

        ObstacleSheet lines = Common.Sheet("Medium Lines", 9f);
        Lines slider = Common.Block<Lines>(lines, 0f, 2f);
        slider.maxChildPosX = 1.5f;
        slider.moveDuration = 0.6f;
        slider.delayDuration = 0.15f;
        Fan fan = Common.Block<Fan>(lines, 2f, 7f);
        fan.bladeCount = 3;
        fan.spinRate = 3f;
        fan.useCurveForRate = false;
        Wall(lines, -2.5f, 9f, 4f, 1f);
        Coins(lines, -2.5f, 5f, 7f);
        lists.medium.Add(lines);

        // Hard
        ObstacleSheet mix = Common.Sheet("Hard Mix", 9f);
        Thwomp fastThwomp = Common.Block<Thwomp>(mix, 0f, 0f);
        fastThwomp.speed = 3.2f;
        fastThwomp.offset = 0.4f;
        Common.Block<Spinner>(mix, 0f, 4.5f).spinRate = 3f;
        Wall(mix, -1.5f, 9f, 6f, 2f);
        Common.Block<BumperBlock>(mix, 3.2f, 9f);
        Coins(mix, 3f, 3f, 6f);
        lists.hard.Add(mix);

        // Expert
        ObstacleSheet gauntlet = Common.Sheet("Expert Gauntlet", 9f);
        SpinningElectricGate expertGate = Common.Block<SpinningElectricGate>(gauntlet, 0f, 0f);
        expertGate.onTime = 2f;
        expertGate.offTime = 0.75f;
        expertGate.spinRate = 2.5f;
        Fan expertFan = Common.Block<Fan>(gauntlet, 0f, 4.5f);
        expertFan.bladeCount = 4;
        expertFan.spinRate = 4f;
        expertFan.useCurveForRate = false;
        Thwomp expertThwomp = Common.Block<Thwomp>(gauntlet, 0f, 9f);
        expertThwomp.speed = 3.6f;
        Coins(gauntlet, -3.5f, 2f, 7f);
        lists.expert.Add(gauntlet);

        // Power-ups: one pickup in the middle, coins around it.
        ObstacleSheet shield = Common.Sheet("Power-up Shield", 6f);
        Common.Block<Shield>(shield, 0f, 1.5f);
        Coins(shield, -2f, 3f, 4.5f);
        Coins(shield, 2f, 3f, 4.5f);
        lists.powerup.Add(shield);

        ObstacleSheet magnet = Common.Sheet("Power-up Magnet", 6f);
        Common.Block<Magnet>(magnet, 0f, 1.5f);
        Coins(magnet, -3f, 3f, 4f, 5f, 6f);
        Coins(magnet, 3f, 3f, 4f, 5f, 6f);
        lists.powerup.Add(magnet);

        ObstacleSheet boost = Common.Sheet("Power-up Boost", 6f);
        Common.Block<Boost>(boost, 0f, 1.5f);
        Coins(boost, 0f, 4.5f);
        lists.powerup.Add(boost);

        // Portal: a lane-wide gate to another camera view.
        ObstacleSheet portal = Common.Sheet("Portal", 3f);
        Common.Block<Portal>(portal, 0f, 1.5f);
        Coins(portal, 0f, 0f, 3f);
        lists.portal.Add(portal);

        return lists;
    }

    /// <summary>Walls 2.6 wide at x = ±3 (covering 1.7 to 4.3 from the middle), leaving the middle open.</summary>
    static void SideWalls(ObstacleSheet sheet, float y)
    {
        Wall(sheet, -3f, y, 2.6f, 0f);
        Wall(sheet, 3f, y, 2.6f, 0f);
    }

    /// <summary>A wall bar of the given width, spinning about x at spinRate degrees a frame.</summary>
    static Wall Wall(ObstacleSheet sheet, float x, float y, float width, float spinRate)
    {
        Wall wall = Common.Block<Wall>(sheet, x, y, new Vector3(width, 0.5f, 1f));
        wall.spinRate = spinRate;
        return wall;
    }

    static void Coins(ObstacleSheet sheet, float x, params float[] heights)
    {
        foreach (float y in heights)
        {
            Common.Block<Coin>(sheet, x, y);
        }
    }

    // ------------------------------------------------------------------------------------------
    // Friend marker
    // ------------------------------------------------------------------------------------------

    /// <summary>
    /// The friend / high-score marker prefab (FriendReward): a lane-wide trigger with two bars, the
    /// friend's picture, name and score on the world space canvas; y 0.5 above the score's height.
    /// </summary>
    public static GameObject FriendPrefab()
    {
        GameObject marker = Builder.Prefab("Friend Marker", false, true);
        marker.transform.localPosition = new Vector3(0f, 0.5f, 0f);
        FriendReward friend = Builder.Add<FriendReward>(marker);
        friend.localCollider = Common.Box(marker, new Vector3(10f, 0.6f, 2f), true);
        friend.alphaFadeGroup = Builder.Add<CanvasGroup>(marker);
        friend.leftBar = Builder.At(Builder.Image("Left Bar", marker.transform), -3f, 0f, 3f, 0.15f);
        friend.rightBar = Builder.At(Builder.Image("Right Bar", marker.transform), 3f, 0f, 3f, 0.15f);
        friend.icon = Builder.At(Builder.Image("Friend Icon", marker.transform), 0f, 0.6f, 0.8f, 0.8f);
        friend.friendName = Builder.At(Builder.Text("Friend Name", marker.transform), 0f, -0.4f, 3f, 0.4f);
        friend.scoreText = Builder.At(Builder.Text("Friend Score", marker.transform), 0f, -0.8f, 3f, 0.4f);
        friend.friendRewardColor = new Color(1f, 0.85f, 0.2f);
        friend.localUserColor = new Color(0.3f, 0.9f, 1f);
        return marker;
    }

    // ------------------------------------------------------------------------------------------
    // Leaderboard and settings (opened from the start screen's more buttons)
    // ------------------------------------------------------------------------------------------

    /// <summary>
    /// "Leaderboard" (LeaderboardUI): its canvas group and scrim (hidden), the sliding menu with the
    /// scroll bar (→ SpawnMore), the entry parent and "Loading scores" text, the entry prefab, and
    /// the back button "Leaderboard Back" → Hide.
    /// </summary>
    public static LeaderboardUI Leaderboard(Transform canvas)
    {
        GameObject root = Builder.Rect("Leaderboard", canvas, Vector2.zero, Builder.ScreenSize).gameObject;
        LeaderboardUI board = Builder.Add<LeaderboardUI>(root);
        board.masterRectTransform = (RectTransform)canvas;
        board.blackScrim = Builder.Group("Leaderboard Scrim", root.transform, 0f);
        board.leaderboardCanvas = Builder.Group("Leaderboard Group", root.transform, 0f);
        board.leaderboardMenu = Builder.Rect("Leaderboard Menu", board.leaderboardCanvas.transform, new Vector2(0f, -1920f), new Vector2(1000f, 1700f));
        Builder.LangText("Leaderboard Title", board.leaderboardMenu, "Friends", "好友", "好友", "Amigos", "الأصدقاء");
        board.leaderboardScrollbar = Builder.At(Builder.Add<Scrollbar>("Leaderboard Scrollbar", board.leaderboardMenu), 470f, 0f, 40f, 1500f);
        board.leaderboardScrollbar.value = 1f;
        // Scrolling near the bottom spawns the next page of entries.
        board.leaderboardScrollbar.onValueChanged.AddListener(value => board.SpawnMore());
        board.leaderboardEntryParent = Builder.Rect("Leaderboard Entries", board.leaderboardMenu, Vector2.zero, new Vector2(1000f, 1500f));
        board.loadingScores = Builder.LangText("Loading Scores", board.leaderboardMenu, "Loading scores...", "正在加载分数...", "正在載入分數...", "Cargando puntuaciones...", "جار تحميل النتائج...").text;
        board.backButton = Builder.LangButton("Leaderboard Back", board.leaderboardCanvas.transform, board.Hide, Back);

        GameObject entry = Builder.Prefab("Leaderboard Entry", false, true);
        LeaderboardEntryPrefab entryPrefab = Builder.Add<LeaderboardEntryPrefab>(entry);
        entryPrefab.rank = Builder.Text("Rank", entry.transform);
        entryPrefab.profilePic = Builder.Image("Profile Picture", entry.transform);
        entryPrefab.youOutline = Builder.Image("You Outline", entry.transform, false);
        entryPrefab.displayName = Builder.Text("Display Name", entry.transform);
        entryPrefab.score = Builder.Text("Entry Score", entry.transform);
        board.entryPrefab = entryPrefab;
        return board;
    }

    /// <summary>
    /// "Settings" (SettingsUI): canvas group and scrim (hidden), the sliding menu with the sound
    /// sliders ("SFX Slider" → AdjustSFX, "BGM Slider" → AdjustBGM), the main panel ("Facebook
    /// Toggle", "Restore Purchases", "Reset Save", "Language", "Credits", "Replay Tutorial") and the
    /// language panel (one button a language), and the back button "Settings Back" → HideSettings.
    /// </summary>
    public static SettingsUI Settings(Transform canvas)
    {
        GameObject root = Builder.Rect("Settings", canvas, Vector2.zero, Builder.ScreenSize).gameObject;
        SettingsUI settings = Builder.Add<SettingsUI>(root);
        settings.masterRectTransform = (RectTransform)canvas;
        settings.blackScrim = Builder.Group("Settings Scrim", root.transform, 0f);
        settings.settingsCanvas = Builder.Group("Settings Group", root.transform, 0f);
        settings.settingsMenu = Builder.Rect("Settings Menu", settings.settingsCanvas.transform, new Vector2(0f, -1920f), new Vector2(1000f, 1700f));
        Transform menu = settings.settingsMenu;
        Builder.LangText("Settings Title", menu, "Settings", "设置", "設定", "Ajustes", "الإعدادات");

        Builder.At(Builder.LangText("SFX Label", menu, "Sound", "音效", "音效", "Sonido", "الصوت"), 0f, 660f, 700f, 60f);
        settings.sfxSlider = Builder.At(Builder.Add<Slider>("SFX Slider", menu), 0f, 600f, 700f, 60f);
        settings.sfxSlider.onValueChanged.AddListener(value => settings.AdjustSFX());
        Builder.At(Builder.LangText("BGM Label", menu, "Music", "音乐", "音樂", "Música", "الموسيقى"), 0f, 540f, 700f, 60f);
        settings.bgmSlider = Builder.At(Builder.Add<Slider>("BGM Slider", menu), 0f, 480f, 700f, 60f);
        settings.bgmSlider.onValueChanged.AddListener(value => settings.AdjustBGM());

        settings.mainPanel = Builder.Movement(Builder.UI("Settings Main Panel", menu), new Vector2(-1200f, 0f));
        Transform main = settings.mainPanel.transform;
        settings.facebookButton = Builder.At(Builder.Button("Facebook Toggle", main, settings.FacebookToggle), 0f, 250f, 600f, 120f);
        // Login and logout strings share one Text; SettingsUI enables the one that shows.
        LanguageText login = Builder.LangText("Facebook Toggle Text", settings.facebookButton.transform, "Log in to Facebook", "登录 Facebook", "登入 Facebook", "Iniciar sesión en Facebook", "تسجيل الدخول إلى فيسبوك");
        settings.facebookText = new List<LanguageText> { login, Common.SecondString(login, "Log out of Facebook", "退出 Facebook", "登出 Facebook", "Cerrar sesión en Facebook", "تسجيل الخروج من فيسبوك") };
        settings.restorePurchasesButton = Builder.At(Builder.Button("Restore Purchases", main, null), 0f, 100f, 600f, 120f);
        settings.restorePurchasesButtonText = Builder.Text("Restore Purchases Text", settings.restorePurchasesButton.transform, "Restore purchases");
        Button reset = Builder.At(Builder.Button("Reset Save", main, settings.ResetSavePress), 0f, -50f, 600f, 120f);
        settings.resetSaveText = Builder.Text("Reset Save Text", reset.transform, "Reset Save");
        Builder.At(Builder.LangButton("Language", main, settings.Language, "Language", "语言", "語言", "Idioma", "اللغة"), 0f, -200f, 600f, 120f);
        Builder.At(Builder.LangButton("Credits", main, settings.Credits, "Credits", "制作人员", "製作人員", "Créditos", "الاعتمادات"), 0f, -350f, 600f, 120f);
        Builder.At(Builder.LangButton("Replay Tutorial", main, settings.Tutorial, "Tutorial", "教程", "教學", "Tutorial", "الدرس التعليمي"), 0f, -500f, 600f, 120f);

        settings.languagePanel = Builder.Movement(Builder.UI("Settings Language Panel", menu), new Vector2(1200f, 0f));
        string[] languages = { "English", "简体中文", "繁體中文", "Español", "العربية" };
        for (int i = 0; i < languages.Length; i++)
        {
            int language = i;
            Builder.At(Builder.Button("Language " + i, settings.languagePanel.transform, () => settings.ChangeLanguage(language), languages[i]), 0f, 300f - i * 150f, 600f, 120f);
        }

        settings.backButton = Builder.LangButton("Settings Back", settings.settingsCanvas.transform, settings.HideSettings, Back);
        settings.buttonOnSprite = Builder.Blank<Sprite>("Button On");
        settings.buttonOffSprite = Builder.Blank<Sprite>("Button Off");
        return settings;
    }

    static readonly string[] Back = { "Back", "返回", "返回", "Atrás", "رجوع" };
}
