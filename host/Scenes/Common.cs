using System;
using System.Collections.Generic;
using Kino;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builders of the pieces several scenes hold (Main, Tutorial, Pinball, CharacterSelect, Credits).
/// Call them inside a Builder.Scene builder; each makes its own root objects, so the order of the calls
/// is the scene's script execution order. World units follow the game: one lane is 3 units
/// (ObstacleManager.LANE_HEIGHT), the player climbs at up to 3 × 2.25 units a second, steers within
/// ±xBound = 3.5, and the game cameras look along +z at the z = 0 play plane from about 15 units
/// (ColorManager.gameFog 13-18).
/// </summary>
public static class Common
{
    /// <summary>Half width of the lane the touch maps to (Player.xBound).</summary>
    public const float X_BOUND = 3.5f;

    // ------------------------------------------------------------------------------------------
    // Shared assets
    // ------------------------------------------------------------------------------------------

    /// <summary>
    /// The shared material assets that ColorManager tints and the obstacle prefabs render with
    /// (one set for the whole program, as project assets are; made again after Engine.Reset).
    /// </summary>
    public static class SharedMaterials
    {
        static Material obstacleMain, obstacleSecondary, obstacleTertiary, battery, darkBattery, background, circuit, coin, universalCoin, arrowOn, arrowOff, gateOn, gateOff, player;

        public static Material ObstacleMain { get { return Get(ref obstacleMain, "Obstacle Main", new Color(0.2f, 0.6f, 1f)); } }
        public static Material ObstacleSecondary { get { return Get(ref obstacleSecondary, "Obstacle Secondary", new Color(0.1f, 0.3f, 0.8f)); } }
        public static Material ObstacleTertiary { get { return Get(ref obstacleTertiary, "Obstacle Tertiary", new Color(0.9f, 0.9f, 1f)); } }
        public static Material Battery { get { return Get(ref battery, "Battery", new Color(0.19f, 0.78f, 0f)); } }
        public static Material DarkBattery { get { return Get(ref darkBattery, "Battery Dark", new Color(0.07f, 0.27f, 0f)); } }
        public static Material Background { get { return Get(ref background, "Background", new Color(0.05f, 0.05f, 0.15f)); } }
        public static Material Circuit { get { return Get(ref circuit, "Circuit", new Color(0.2f, 0.4f, 0.9f)); } }
        public static Material Coin { get { return Get(ref coin, "Coin Reward", Color.white); } }
        public static Material UniversalCoin { get { return Get(ref universalCoin, "Universal Coin", new Color(1f, 0.85f, 0.2f)); } }
        public static Material ArrowOn { get { return Get(ref arrowOn, "Portal Arrow On", Color.white); } }
        public static Material ArrowOff { get { return Get(ref arrowOff, "Portal Arrow Off", Color.gray); } }
        public static Material GateOn { get { return Get(ref gateOn, "Gate On", new Color(0.6f, 0.9f, 1f)); } }
        public static Material GateOff { get { return Get(ref gateOff, "Gate Off", new Color(0.2f, 0.2f, 0.3f)); } }
        public static Material Player { get { return Get(ref player, "Player Hitbox", Color.white); } }

        static Material Get(ref Material material, string name, Color color)
        {
            if (material == null)
            {
                material = Builder.Blank<Material>(name);
                material.color = color;
            }
            return material;
        }
    }

    // ------------------------------------------------------------------------------------------
    // Cameras
    // ------------------------------------------------------------------------------------------

    /// <summary>
    /// The objects every game scene opens with, in this order: the cameras (Cameras), "Rhythm Manager"
    /// (the beat clock of the current track) and "Color Manager" (Colors) tinting the background
    /// camera, and the main camera too when tintMainCamera. Returns the CameraMovement.
    /// </summary>
    public static CameraMovement Stage(bool tintMainCamera)
    {
        CameraMovement cameras = Cameras();
        Builder.Add<RhythmManager>("Rhythm Manager");
        Colors(tintMainCamera ? new[] { cameras.GetComponent<Camera>(), cameras.backgroundCamera } : new[] { cameras.backgroundCamera });
        return cameras;
    }

    /// <summary>
    /// "Main Camera" (tagged MainCamera) with CameraMovement, Kino glitches and its particle effects;
    /// the reference cameras (start, 3 game, 2 boost; their Camera components off, as view markers);
    /// the background camera on a background stage set 1000 units aside and the UI canvas camera set
    /// 1000 units the other way, so neither sees the play plane (a Renderer leaving the view of every
    /// enabled camera ends the run). Returns the CameraMovement; its fields hold every camera.
    /// </summary>
    static CameraMovement Cameras()
    {
        // Reference views: positions are offsets from the player's height (CameraMovement adds
        // the player's y), looking along +z at the play plane.
        GameObject positions = Builder.Obj("Camera Positions");
        Camera startCamera = Cam("Start Camera", positions.transform, new Vector3(0f, 1.5f, -8f), new Vector3(5f, 0f, 0f), 50f, false);
        Camera[] gameCameras =
        {
            Cam("Game Camera 0", positions.transform, new Vector3(0f, 3.5f, -15f), Vector3.zero, 60f, false),
            Cam("Game Camera 1", positions.transform, new Vector3(1.5f, 3.5f, -14f), new Vector3(0f, -5f, 0f), 62f, false),
            Cam("Game Camera 2", positions.transform, new Vector3(0f, 1.5f, -16f), new Vector3(-8f, 0f, 0f), 58f, false),
        };
        Camera[] boostCameras =
        {
            Cam("Boost Camera 0", positions.transform, new Vector3(0f, 6f, -20f), Vector3.zero, 70f, false),
            Cam("Boost Camera 1", positions.transform, new Vector3(-3f, 2f, -17f), new Vector3(0f, 10f, 0f), 65f, false),
        };

        GameObject mainObject = Builder.Obj("Main Camera");
        mainObject.tag = "MainCamera";
        mainObject.transform.position = gameCameras[0].transform.position;
        Camera main = Builder.Add<Camera>(mainObject);
        main.fieldOfView = gameCameras[0].fieldOfView;
        AnalogGlitch analog = Builder.Add<AnalogGlitch>(mainObject);
        DigitalGlitch digital = Builder.Add<DigitalGlitch>(mainObject);
        CameraMovement movement = Builder.Add<CameraMovement>(mainObject);

        movement.startCamera = startCamera;
        movement.gameCameras = gameCameras;
        movement.boostCameras = boostCameras;
        movement.analogEffect = analog;
        movement.digitalEffect = digital;

        // Effects ride on the main camera.
        movement.persistentParticleParent = Builder.Obj("Persistent Particles", mainObject.transform);
        movement.persistentParticleParent.transform.localPosition = new Vector3(0f, 0f, 10f);
        movement.portalEffect = Particles("Portal Effect", mainObject.transform, new Vector3(0f, 0f, 5f));
        movement.confettiEffect = Particles("Confetti", mainObject.transform, new Vector3(0f, 6f, 10f));
        movement.boostParticles = Particles("Boost Particles", mainObject.transform, new Vector3(0f, 0f, 8f));
        movement.coinParticles = Particles("Coin Particles", mainObject.transform, new Vector3(0f, -4f, 8f));
        movement.coinConversionParticles = Particles("Coin Conversion Particles", mainObject.transform, new Vector3(0f, 0f, 8f));
        movement.greenCoins = new[] { Builder.Obj("Green Coin", movement.coinConversionParticles.transform) };
        movement.yellowCoins = new[] { Builder.Obj("Yellow Coin", movement.coinConversionParticles.transform) };
        movement.redCoins = new[] { Builder.Obj("Red Coin", movement.coinConversionParticles.transform) };

        // Background stage, aside from the play plane; CameraTo keeps this camera's local y at 0.
        GameObject stage = Builder.Obj("Background Stage");
        stage.transform.position = new Vector3(1000f, 0f, 0f);
        movement.backgroundCamera = Cam("Background Camera", stage.transform, new Vector3(0f, 0f, -15f), Vector3.zero, 60f, true);
        GameObject backdrop = Builder.Obj("Circuit Backdrop", stage.transform);
        backdrop.transform.localPosition = new Vector3(0f, 0f, 20f);
        backdrop.transform.localScale = new Vector3(40f, 80f, 1f);
        Builder.Add<MeshRenderer>(backdrop).sharedMaterial = SharedMaterials.Circuit;

        // The UI canvases render through this camera (Screen Space - Camera).
        GameObject canvasCameraObject = Builder.Obj("Canvas Camera");
        canvasCameraObject.transform.position = new Vector3(-1000f, 0f, -10f);
        movement.canvasCamera = Builder.Add<Camera>(canvasCameraObject);
        movement.canvasCamera.fieldOfView = 60f;

        return movement;
    }

    /// <summary>A camera object; enabled=false makes it a view marker (a reference camera).</summary>
    public static Camera Cam(string name, Transform parent, Vector3 localPosition, Vector3 localEuler, float fieldOfView, bool enabled)
    {
        GameObject cameraObject = Builder.Obj(name, parent);
        cameraObject.transform.localPosition = localPosition;
        cameraObject.transform.localEulerAngles = localEuler;
        Camera camera = Builder.Add<Camera>(cameraObject);
        camera.fieldOfView = fieldOfView;
        camera.enabled = enabled;
        return camera;
    }

    /// <summary>A ParticleSystem (with its ParticleSystemRenderer) on a child object.</summary>
    public static ParticleSystem Particles(string name, Transform parent, Vector3 localPosition = default(Vector3), bool active = true)
    {
        GameObject particleObject = Builder.Obj(name, parent, active);
        particleObject.transform.localPosition = localPosition;
        ParticleSystem system = Builder.Add<ParticleSystem>(particleObject);
        if (particleObject.GetComponent<ParticleSystemRenderer>() == null)
        {
            Builder.Add<ParticleSystemRenderer>(particleObject);
        }
        return system;
    }

    // ------------------------------------------------------------------------------------------
    // Managers
    // ------------------------------------------------------------------------------------------

    /// <summary>
    /// "Color Manager" with the battery colours, the shared materials (SharedMaterials), the given background
    /// cameras it tints (null: none), the fogs and one rarity colour per RewardTier (Free..Premium).
    /// </summary>
    public static ColorManager Colors(Camera[] cameraBG)
    {
        ColorManager colors = Builder.Add<ColorManager>("Color Manager");
        colors.postiveBattery = new Color(0.1921569f, 0.7843137f, 0f);
        colors.neutralBattery = new Color(0.9960784f, 0.7803922f, 0.01960784f);
        colors.negativeBattery = new Color(0.9294118f, 0f, 0.007843138f);
        colors.batteryMaterials = new[] { SharedMaterials.Battery };
        colors.darkBatteryMaterials = new[] { SharedMaterials.DarkBattery };
        colors.cameraBG = cameraBG ?? colors.cameraBG;
        colors.obstacleMaterialsMain = new[] { SharedMaterials.ObstacleMain };
        colors.obstacleMaterialsSecondary = new[] { SharedMaterials.ObstacleSecondary };
        colors.obstacleMaterialsTertiary = new[] { SharedMaterials.ObstacleTertiary };
        colors.backgroundMaterials = new[] { SharedMaterials.Background };
        colors.circuitMaterial = SharedMaterials.Circuit;
        colors.gameFog = new FogValues(13f, 18f);
        colors.characterSelectFog = new FogValues(6f, 10f);
        colors.characterSelectZoomedFog = new FogValues(3f, 7f);
        colors.rarityColors = new[]
        {
            new Color(0.8f, 0.8f, 0.8f),   // Free
            new Color(0.6f, 0.9f, 0.6f),   // Common
            new Color(0.3f, 0.6f, 1f),     // Rare
            new Color(0.7f, 0.3f, 1f),     // Epic
            new Color(1f, 0.6f, 0.1f),     // Legendary
            new Color(1f, 0.85f, 0.2f),    // Premium
        };
        return colors;
    }

    // ------------------------------------------------------------------------------------------
    // UI
    // ------------------------------------------------------------------------------------------

    /// <summary>
    /// An OutlineAnimation (or OutlineTextAnimation) with two animations: 0 a soft pulse, 1 a strong
    /// looping pulse (StartScreen shows 1 on the first eligible button, 0 on the next).
    /// </summary>
    public static T Outline<T>(GameObject target) where T : OutlineAnimation
    {
        T outline = Builder.Add<T>(target);
        outline.outline = target.GetComponent<Graphic>();
        outline.animations = new List<OutlineAnimationValues>
        {
            new OutlineAnimationValues { duration = 0.6f, startScale = Vector3.one, endScale = Vector3.one * 1.05f, loop = true },
            new OutlineAnimationValues { duration = 0.4f, startScale = Vector3.one, endScale = Vector3.one * 1.15f, loop = true, zRotation = 0f },
        };
        return outline;
    }

    /// <summary>
    /// "Tutorial Pointer" (TutorialPointer) under the canvas: the hand Image "Pointer" and the "Tap Dot"
    /// under "Pointer Parent", the object its tweens move.
    /// </summary>
    public static TutorialPointer Pointer(Transform canvas)
    {
        GameObject root = Builder.UI("Tutorial Pointer", canvas);
        GameObject pointerParent = Builder.UI("Pointer Parent", root.transform);
        Image pointer = Builder.Image("Pointer", pointerParent.transform);
        Builder.At(pointer, 0f, 0f, 120f, 160f);
        Image tapDot = Builder.Image("Tap Dot", pointerParent.transform);
        Builder.At(tapDot, 0f, 0f, 60f, 60f);
        TutorialPointer tutorialPointer = Builder.Add<TutorialPointer>(root);
        Builder.Set(tutorialPointer, "pointer", pointer);
        Builder.Set(tutorialPointer, "tapDot", tapDot);
        return tutorialPointer;
    }

    /// <summary>
    /// "Coin Collection" (CoinCollectionAnimation) under the canvas: flying coin Image prefab and the
    /// target it flies to (PersistentUI's universal coin counter when it exists, else a corner rect).
    /// </summary>
    public static CoinCollectionAnimation CoinAnimation(Transform canvas)
    {
        GameObject root = Builder.UI("Coin Collection", canvas);
        CoinCollectionAnimation animation = Builder.Add<CoinCollectionAnimation>(root);
        Image coinPrefab = Builder.Image("Flying Coin", Builder.Prefab("Flying Coin Holder", false, true).transform);
        ((RectTransform)coinPrefab.transform).sizeDelta = new Vector2(80f, 80f);
        animation.coinPrefab = coinPrefab;
        if (PersistentUI.instance != null && PersistentUI.instance.universalCurrency != null)
        {
            animation.target = PersistentUI.instance.universalCurrency.rectTransform;
        }
        else
        {
            animation.target = Builder.Rect("Coin Target", root.transform, new Vector2(-440f, 880f), new Vector2(80f, 80f));
        }
        animation.flightTime = 0.5f;
        return animation;
    }

    /// <summary>
    /// "Prize Popup" (PrizeManager, CanvasGroup hidden) under the canvas: the reward view (model and
    /// sprite parents, name bar, borders, duplicate/coin/plus movements, texts), three buttons "Prize
    /// Button 0..2" with outlines and texts, and the level panel (meter, level text, exp text).
    /// </summary>
    public static PrizeManager Prize(Transform canvas)
    {
        GameObject root = Builder.Rect("Prize Popup", canvas, Vector2.zero, Builder.ScreenSize).gameObject;
        CanvasGroup group = Builder.Add<CanvasGroup>(root);
        group.alpha = 0f;
        group.interactable = false;
        group.blocksRaycasts = false;

        PrizeManager prize = Builder.Add<PrizeManager>(root);
        prize.canvasGroup = group;

        GameObject model = Builder.Obj("Character Model Parent", root.transform);
        model.transform.localPosition = new Vector3(0f, 100f, -200f);
        model.transform.localScale = Vector3.one * 150f;
        prize.characterModelParent = model.transform;

        RectTransform spriteParent = Builder.Rect("Sprite Parent", root.transform, new Vector2(0f, 100f), new Vector2(800f, 800f));
        prize.spriteParent = spriteParent;
        prize.spriteIcon = Builder.At(Builder.Image("Sprite Icon", spriteParent), 0f, 0f, 400f, 400f);

        prize.rewardName = Builder.At(Builder.Text("Reward Name", root.transform, ""), 0f, 600f, 900f, 120f);
        prize.nameBar = Builder.Movement(Builder.At(Builder.Image("Name Bar", root.transform), 0f, 600f, 1080f, 160f).gameObject, new Vector2(-1200f, 0f));
        prize.leftBorder = Builder.Movement(Builder.At(Builder.Image("Left Border", root.transform), -500f, 100f, 40f, 900f).gameObject, new Vector2(-300f, 0f));
        prize.rightBorder = Builder.Movement(Builder.At(Builder.Image("Right Border", root.transform), 500f, 100f, 40f, 900f).gameObject, new Vector2(300f, 0f));

        GameObject extra = Builder.UI("Extra Text", root.transform);
        prize.extraTextParent = extra;
        prize.subText = Builder.At(Builder.Text("Sub Text", extra.transform, ""), 0f, -420f, 900f, 100f);
        prize.flavorText = Builder.At(Builder.Text("Flavor Text", extra.transform, ""), 0f, -520f, 900f, 100f);

        Image duplicate = Builder.At(Builder.Image("Duplicate", root.transform), 0f, -300f, 500f, 100f);
        Builder.Text("Duplicate Text", duplicate.transform, "Duplicate!");
        prize.duplicateText = Builder.Movement(duplicate.gameObject, new Vector2(0f, -1200f));
        prize.coin = Builder.Movement(Builder.At(Builder.Image("Duplicate Coin", root.transform), -100f, -380f, 80f, 80f).gameObject, new Vector2(0f, -1200f));
        Image plus = Builder.At(Builder.Image("Plus", root.transform), 60f, -380f, 200f, 80f);
        Builder.Text("Plus Text", plus.transform, "+");
        prize.plusText = Builder.Movement(plus.gameObject, new Vector2(0f, -1200f));

        prize.buttons = new List<Button>();
        prize.buttonAnimations = new List<OutlineAnimation>();
        prize.buttonTexts = new List<Text>();
        for (int i = 0; i < 3; i++)
        {
            float x = (i - 1) * 340f;
            Image outline = Builder.At(Builder.Image("Prize Button Outline " + i, root.transform), x, -720f, 320f, 140f);
            prize.buttonAnimations.Add(Outline<OutlineAnimation>(outline.gameObject));
            Button button = Builder.At(Builder.Button("Prize Button " + i, root.transform), x, -720f, 300f, 120f);
            prize.buttons.Add(button);
            prize.buttonTexts.Add(Builder.Text("Prize Button " + i + " Text", button.transform, ""));
        }
        prize.trackSprite = Builder.Blank<Sprite>("Track Icon");

        GameObject levelPanel = Builder.UI("Level Panel", root.transform, false);
        prize.levelPanel = levelPanel;
        prize.levelMeter = Builder.At(Builder.Image("Level Meter", levelPanel.transform), 0f, 800f, 700f, 40f);
        prize.levelText = Builder.LangText("Level Text", levelPanel.transform, "Level ", "等级 ", "等級 ", "Nivel ", "المستوى ");
        Builder.At(prize.levelText, -300f, 860f, 300f, 60f);
        prize.expPercentage = Builder.At(Builder.Text("Level Exp", levelPanel.transform, ""), 300f, 860f, 300f, 60f);

        prize.currentRewards = new List<RewardObject>();
        return prize;
    }

    /// <summary>
    /// "Game Over Screen" (GameOverScreen) under the canvas: "Continue Ad Group" (continue text,
    /// buttons "Watch Ad" → WatchContinueAd and "No Thanks" → DeclineContinueAd) and "Game Over
    /// Canvas" with the base group ("Restart" → Player.RestartGame, also the back button; "Invite"
    /// → FacebookButton), the pinball prompt ("Play Pinball" → StartScreen.PinballScreen) and the new
    /// high score outline text. Both groups start hidden.
    /// </summary>
    public static GameOverScreen GameOver(Transform canvas, Player player, StartScreen start)
    {
        GameObject root = Builder.UI("Game Over Screen", canvas);
        GameOverScreen screen = Builder.Add<GameOverScreen>(root);

        CanvasGroup continueGroup = Builder.Group("Continue Ad Group", root.transform, 0f);
        screen.continueAdGroup = continueGroup;
        screen.continueText = Builder.At(Builder.Text("Continue Text", continueGroup.transform, "Continue?"), 0f, 300f, 800f, 120f);
        Builder.At(Builder.Button("Watch Ad", continueGroup.transform, screen.WatchContinueAd, "Watch ad to revive"), 0f, 0f, 600f, 160f);
        Builder.At(Builder.Button("No Thanks", continueGroup.transform, screen.DeclineContinueAd, "No thanks"), 0f, -250f, 400f, 120f);

        CanvasGroup gameOverCanvas = Builder.Group("Game Over Canvas", root.transform, 0f);
        screen.gameOverCanvas = gameOverCanvas;

        CanvasGroup baseGroup = Builder.Group("Base Game Over Group", gameOverCanvas.transform, 0f);
        screen.baseGameOverGroup = baseGroup;
        Builder.At(Builder.Text("Game Over Title", baseGroup.transform, "GAME OVER"), 0f, 500f, 800f, 160f);
        screen.restartButton = Builder.At(Builder.Button("Restart", baseGroup.transform, player.RestartGame, "Play again"), 0f, -300f, 500f, 160f);
        Builder.At(Builder.Button("Invite", baseGroup.transform, screen.FacebookButton, "Invite friends"), 0f, -520f, 400f, 120f);

        CanvasGroup pinballGroup = Builder.Group("Pinball Prompt Group", gameOverCanvas.transform, 0f);
        screen.pinballPromptGroup = pinballGroup;
        Image pinballMask = Builder.At(Builder.Image("Pinball Mask", pinballGroup.transform), 0f, 0f, 400f, 400f);
        screen.pinballMask = pinballMask;
        Image pinballOutline = Builder.At(Builder.Image("Pinball Outline", pinballGroup.transform), 0f, 0f, 420f, 420f);
        screen.pinballAnimation = Outline<OutlineAnimation>(pinballOutline.gameObject);
        screen.pinballIcon = Builder.At(Builder.Image("Pinball Icon", pinballGroup.transform), 0f, 0f, 300f, 300f);
        Builder.At(Builder.Button("Play Pinball", pinballGroup.transform, start.PinballScreen, "Open a case!"), 0f, -260f, 500f, 120f);

        Text highScore = Builder.At(Builder.Text("New High Score Outline", gameOverCanvas.transform, "NEW HIGH SCORE!", false), 0f, 750f, 800f, 140f);
        screen.highScoreAnimation = Outline<OutlineTextAnimation>(highScore.gameObject);
        screen.highScoreText = Builder.At(Builder.Text("New High Score Text", gameOverCanvas.transform, "New best!", false), 0f, 650f, 600f, 100f).gameObject;

        screen.coinRewardMaterial = SharedMaterials.Coin;
        screen.universalCoinMaterial = SharedMaterials.UniversalCoin;
        return screen;
    }

    /// <summary>
    /// "Start Screen" (StartScreen with its CanvasGroup) under the canvas: "Touch To Start" (a
    /// full-screen button → OnStartGame) and its text, "Customize" → CharacterSelectScreen, "Pinball"
    /// → PinballScreen with their outline animations, "More Buttons" (toggle) over "Settings" (→
    /// settings.ShowSettings), "Leaderboard", "Achievements", "Facebook" (→ StartScreen's methods),
    /// the wheel ad button "Wheel Spin Ad" → WatchCoinAd, and the coin reminder panel ("Coin
    /// Reminder" → ToggleCoinReminder) with one sprite per battery state. leaderboard and settings
    /// may be null (Tutorial).
    /// </summary>
    public static StartScreen StartScreen(Transform canvas, Player player, LeaderboardUI leaderboard = null, SettingsUI settings = null)
    {
        GameObject root = Builder.Rect("Start Screen", canvas, Vector2.zero, Builder.ScreenSize).gameObject;
        Builder.Add<CanvasGroup>(root);
        StartScreen screen = Builder.Add<StartScreen>(root);
        screen.player = player;
        screen.leaderboardMenu = leaderboard;

        Button touch = Builder.At(Builder.Button("Touch To Start", root.transform, screen.OnStartGame), 0f, 0f, 1080f, 1920f);
        screen.touchToStart = touch;
        screen.touchToStartText = Builder.At(Builder.LangText("Touch To Start Text", touch.transform, "Touch to start", "触摸开始", "觸摸開始", "Toca para empezar", "المس للبدء"), 0f, -500f, 800f, 120f).text;

        Image customizeOutline = Builder.At(Builder.Image("Customize Outline", root.transform), -350f, -750f, 240f, 240f);
        screen.customizeAnimation = Outline<OutlineAnimation>(customizeOutline.gameObject);
        screen.customizeButton = Builder.At(Builder.Button("Customize", root.transform, screen.CharacterSelectScreen, "Customize"), -350f, -750f, 220f, 220f);
        Image pinballOutline = Builder.At(Builder.Image("Pinball Outline", root.transform), 350f, -750f, 240f, 240f);
        screen.pinballAnimation = Outline<OutlineAnimation>(pinballOutline.gameObject);
        screen.pinballButton = Builder.At(Builder.Button("Pinball", root.transform, screen.PinballScreen, "Pinball"), 350f, -750f, 220f, 220f);

        Button toggle = Builder.At(Builder.Button("More Buttons", root.transform, screen.ToggleMoreButtons), 440f, 820f, 140f, 140f);
        screen.moreButtonsToggle = Builder.Movement(toggle.gameObject, new Vector2(0f, 0f));
        screen.moreButtonsToggle.hidden.localEulerAngles = Vector3.zero;
        screen.moreButtonsToggle.shown.localEulerAngles = new Vector3(0f, 0f, 90f);
        screen.moreButtons = new List<AnimatedUIMovement>();
        string[] names = { "Settings", "Leaderboard", "Achievements", "Facebook" };
        UnityAction[] actions =
        {
            settings != null ? settings.ShowSettings : (UnityAction)null,
            screen.LeaderboardButton,
            screen.AchievementsButton,
            screen.FacebookButton,
        };
        for (int i = 0; i < names.Length; i++)
        {
            Button button = Builder.At(Builder.Button(names[i], root.transform, actions[i], names[i]), 440f, 660f - i * 160f, 140f, 140f);
            screen.moreButtons.Add(Builder.Movement(button.gameObject, new Vector2(0f, 820f - (660f - i * 160f))));
        }

        Button wheel = Builder.At(Builder.Button("Wheel Spin Ad", root.transform, screen.WatchCoinAd), -400f, 500f, 200f, 200f);
        screen.wheelSpinAd = wheel.gameObject;
        // Both strings sit on one Text: StartScreen enables the LanguageText whose string shows.
        LanguageText spinText = Builder.LangText("Wheel Spin Text", wheel.transform, "Free spin!", "免费转盘!", "免費轉盤!", "¡Giro gratis!", "دورة مجانية!");
        screen.wheelSpinText = new List<LanguageText> { spinText, SecondString(spinText, "No ad available", "没有广告", "沒有廣告", "No hay anuncio", "لا يوجد إعلان") };

        Button reminder = Builder.At(Builder.Button("Coin Reminder", root.transform, screen.ToggleCoinReminder), 100f, 300f, 500f, 120f);
        screen.coinReminderPanel = (RectTransform)reminder.transform;
        screen.coinReminderIcon = Builder.At(Builder.Image("Coin Reminder Icon", reminder.transform), -200f, 0f, 80f, 80f);
        screen.coinReminderText = Builder.At(Builder.Text("Coin Reminder Text", reminder.transform, ""), 40f, 0f, 400f, 100f);
        GameObject strings = Builder.UI("Coin Reminder Strings", root.transform, false);
        screen.coinReminderString = new List<LanguageText>
        {
            Builder.LangText("Green Reminder", strings.transform, "% battery: green coins today", "% 电量：今天是绿色金币", "% 電量：今天是綠色金幣", "% de batería: monedas verdes hoy", "% بطارية: عملات خضراء اليوم"),
            Builder.LangText("Yellow Reminder", strings.transform, "% battery: yellow coins today", "% 电量：今天是黄色金币", "% 電量：今天是黃色金幣", "% de batería: monedas amarillas hoy", "% بطارية: عملات صفراء اليوم"),
            Builder.LangText("Red Reminder", strings.transform, "% battery: red coins today", "% 电量：今天是红色金币", "% 電量：今天是紅色金幣", "% de batería: monedas rojas hoy", "% بطارية: عملات حمراء اليوم"),
        };
        // Indexed by (int)BatteryState: GreenBattery, YellowBattery, RedBattery.
        screen.coinReminderSprites = new List<Sprite> { Builder.Blank<Sprite>("Green Coin"), Builder.Blank<Sprite>("Yellow Coin"), Builder.Blank<Sprite>("Red Coin") };
        return screen;
    }

    /// <summary>
    /// A second LanguageText (off) on the same Text as first: code that switches between two strings
    /// enables one of the pair, and its OnEnable writes its string.
    /// </summary>
    public static LanguageText SecondString(LanguageText first, params string[] texts)
    {
        LanguageText second = Builder.Add<LanguageText>(first.gameObject);
        second.languageText = Builder.PerLanguage(texts);
        second.text = first.text;
        second.enabled = false;
        return second;
    }

    // ------------------------------------------------------------------------------------------
    // Player
    // ------------------------------------------------------------------------------------------

    /// <summary>
    /// The player (T: Player, TutorialPlayer, CreditsPlayer) at the origin: Rigidbody without gravity
    /// (it moves by transform), a solid BoxCollider 0.8 (physicsCollider) and a trigger BoxCollider 1
    /// (triggerCollider), a MeshRenderer (its OnBecameInvisible ends the run), shield particles (off),
    /// magnet particles (off) holding the 7×7 "Magnet" trigger that pulls coins, revive particles,
    /// and a "Sharing" child whose sharingCam (off) rides on sharingParent (the main camera).
    /// Subclass fields (tutorial, ...) are left to the caller.
    /// </summary>
    public static T Player<T>(Transform sharingParent) where T : Player
    {
        GameObject playerObject = Builder.Obj("Player");
        playerObject.tag = "Player";
        playerObject.transform.position = Vector3.zero;

        Rigidbody body = Builder.Add<Rigidbody>(playerObject);
        body.useGravity = false;
        body.isKinematic = false;

        BoxCollider solid = Builder.Add<BoxCollider>(playerObject);
        solid.size = Vector3.one * 0.8f;
        BoxCollider trigger = Builder.Add<BoxCollider>(playerObject);
        trigger.size = Vector3.one;
        trigger.isTrigger = true;

        Builder.Add<MeshRenderer>(playerObject).sharedMaterial = SharedMaterials.Player;

        T player = Builder.Add<T>(playerObject);
        player.physicsCollider = solid;
        player.triggerCollider = trigger;
        player.xBound = X_BOUND;

        player.shieldParticles = Particles("Shield Particles", playerObject.transform, Vector3.zero, false);
        player.magnetParticles = Particles("Magnet Particles", playerObject.transform, Vector3.zero, false);
        player.magnetParticles.gameObject.tag = "Magnet";
        BoxCollider magnetField = Builder.Add<BoxCollider>(player.magnetParticles.gameObject);
        magnetField.size = new Vector3(7f, 7f, 2f);
        magnetField.isTrigger = true;
        player.reviveParticles = Particles("Revive Particles", playerObject.transform);

        GameObject sharingObject = Builder.Obj("Sharing", playerObject.transform);
        Sharing sharing = Builder.Add<Sharing>(sharingObject);
        sharing.sharingCam = Cam("Sharing Camera", sharingParent, Vector3.zero, Vector3.zero, 60f, false);
        Builder.Set(player, "sharing", sharing);
        return player;
    }

    // ------------------------------------------------------------------------------------------
    // Obstacles
    // ------------------------------------------------------------------------------------------

    /// <summary>The block types in ObstacleSheet's fixed order (templateList / blockPrefabs index).</summary>
    public static readonly Type[] BlockTypes =
    {
        typeof(Coin), typeof(Wall), typeof(Portal), typeof(SideLift), typeof(Thwomp), typeof(Field),
        typeof(Spinner), typeof(BumperBlock), typeof(ElectricGate), typeof(SpinningElectricGate), typeof(Mole),
        typeof(Lines), typeof(Boost), typeof(Shield), typeof(Magnet), typeof(TutorialBlocker), typeof(Fan),
    };

    /// <summary>The sheets an ObstacleManager holds; the scene's lists go in, unused ones stay empty.</summary>
    public class SheetLists
    {
        public ObstacleSheet tutorial;
        public GameObject credits;
        public List<ObstacleSheet> beginner = new List<ObstacleSheet>();
        public List<ObstacleSheet> easy = new List<ObstacleSheet>();
        public List<ObstacleSheet> medium = new List<ObstacleSheet>();
        public List<ObstacleSheet> hard = new List<ObstacleSheet>();
        public List<ObstacleSheet> expert = new List<ObstacleSheet>();
        public List<ObstacleSheet> powerup = new List<ObstacleSheet>();
        public List<ObstacleSheet> portal = new List<ObstacleSheet>();
    }

    /// <summary>
    /// "Obstacle Manager" (ObstacleManager at the origin) with the sheet prefab, the given sheets,
    /// a "World Space Canvas" root (friend markers go under it) and the friend marker prefab (may be
    /// null outside Main).
    /// </summary>
    public static ObstacleManager Obstacles(SheetLists sheets, GameObject friendPrefab = null)
    {
        GameObject managerObject = Builder.Obj("Obstacle Manager");
        ObstacleManager manager = Builder.Add<ObstacleManager>(managerObject);
        manager.obstacleSheetPrefab = SheetPrefab();
        GameObject worldCanvas = Builder.UI("World Space Canvas");
        Builder.Add<Canvas>(worldCanvas);
        manager.worldSpaceCanvas = worldCanvas;
        manager.friendPrefab = friendPrefab;
        Builder.Set(manager, "tutorialSheet", sheets.tutorial);
        Builder.Set(manager, "creditsSheet", sheets.credits);
        Builder.Set(manager, "beginnerSheets", sheets.beginner);
        Builder.Set(manager, "easySheets", sheets.easy);
        Builder.Set(manager, "mediumSheets", sheets.medium);
        Builder.Set(manager, "hardSheets", sheets.hard);
        Builder.Set(manager, "expertSheets", sheets.expert);
        Builder.Set(manager, "powerupSheets", sheets.powerup);
        Builder.Set(manager, "portalSheets", sheets.portal);
        return manager;
    }

    /// <summary>
    /// The obstacle sheet prefab: an ObstacleSheet whose blockPrefabs are the 17 block prefabs
    /// (BlockPrefabs), with an empty template list; ObstacleManager clones it and fills it per sheet.
    /// </summary>
    public static GameObject SheetPrefab()
    {
        GameObject prefab = Builder.Prefab("Obstacle Sheet");
        ObstacleSheet sheet = Builder.Add<ObstacleSheet>(prefab);
        sheet.blockPrefabs = BlockPrefabs();
        sheet.templateList = EmptyTemplates();
        return prefab;
    }

    /// <summary>
    /// A template sheet (a prefab with an ObstacleSheet whose templateList has the 17 lists) of the
    /// given height; add its blocks with Block.
    /// </summary>
    public static ObstacleSheet Sheet(string name, float height)
    {
        GameObject sheetObject = Builder.Prefab(name);
        ObstacleSheet sheet = Builder.Add<ObstacleSheet>(sheetObject);
        sheet.height = height;
        sheet.templateList = EmptyTemplates();
        sheet.blockPrefabs = new List<ObstacleBlock>();
        return sheet;
    }

    /// <summary>
    /// Adds a template block of type T to the sheet at a local position (x across the lane, y up
    /// from the sheet's base) and with a local scale; set the type's fields on the result.
    /// </summary>
    public static T Block<T>(ObstacleSheet sheet, float x, float y, Vector3? scale = null) where T : ObstacleBlock
    {
        int index = Array.IndexOf(BlockTypes, typeof(T));
        if (index < 0)
        {
            throw new ArgumentException(typeof(T).Name + " is not a sheet block type");
        }
        GameObject blockObject = Builder.Obj(typeof(T).Name + " " + sheet.templateList[index].obstacleBlocks.Count, sheet.transform);
        blockObject.transform.localPosition = new Vector3(x, y, 0f);
        blockObject.transform.localScale = scale ?? Vector3.one;
        T block = Builder.Add<T>(blockObject);
        sheet.templateList[index].obstacleBlocks.Add(block);
        return block;
    }

    static List<ObstacleList> EmptyTemplates()
    {
        List<ObstacleList> lists = new List<ObstacleList>();
        for (int i = 0; i < BlockTypes.Length; i++)
        {
            lists.Add(new ObstacleList());
        }
        return lists;
    }

    /// <summary>
    /// The 17 block prefabs in ObstacleSheet order, saved inactive so a pool's blocks stay off
    /// until a sheet's Setup uses them. Hazards carry solid colliders tagged "Obstacle" (on the part
    /// that hurts), pickups trigger colliders; Portal's trigger is tagged "Portal".
    /// </summary>
    public static List<ObstacleBlock> BlockPrefabs()
    {
        List<ObstacleBlock> prefabs = new List<ObstacleBlock>();

        // 0 Coin: a spinning coin, trigger.
        GameObject coin = BlockPrefab("Coin");
        Box(coin, new Vector3(0.7f, 0.7f, 0.7f), true);
        Render(coin, SharedMaterials.UniversalCoin);
        prefabs.Add(Builder.Add<Coin>(coin));

        // 1 Wall: a solid bar (scaled by the template).
        GameObject wall = BlockPrefab("Wall", "Obstacle");
        Box(wall, Vector3.one, false);
        Render(wall, SharedMaterials.ObstacleMain);
        prefabs.Add(Builder.Add<Wall>(wall));

        // 2 Portal: a lane-wide trigger tagged Portal with three arrows a side.
        GameObject portal = BlockPrefab("Portal", "Portal");
        Box(portal, new Vector3(9f, 0.6f, 2f), true);
        Portal portalBlock = Builder.Add<Portal>(portal);
        portalBlock.leftArrows = new MeshRenderer[3];
        portalBlock.rightArrows = new MeshRenderer[3];
        for (int i = 0; i < 3; i++)
        {
            portalBlock.leftArrows[i] = Render(Child(portal, "Left Arrow " + i, new Vector3(-3.5f + i * 0.6f, 0f, 0f), Vector3.one * 0.4f), SharedMaterials.ArrowOff);
            portalBlock.rightArrows[i] = Render(Child(portal, "Right Arrow " + i, new Vector3(3.5f - i * 0.6f, 0f, 0f), Vector3.one * 0.4f), SharedMaterials.ArrowOff);
        }
        portalBlock.offArrow = SharedMaterials.ArrowOff;
        portalBlock.onArrow = SharedMaterials.ArrowOn;
        prefabs.Add(portalBlock);

        // 3 Lift: a solid 3-wide block and, below it, the trigger that makes it slide when the player
        // comes near.
        GameObject lift = BlockPrefab("Lift", "Obstacle");
        Box(lift, new Vector3(3f, 0.6f, 1f), false);
        Box(lift, new Vector3(9f, 3f, 2f), true, new Vector3(0f, -2f, 0f));
        Render(lift, SharedMaterials.ObstacleMain);
        prefabs.Add(Builder.Add<SideLift>(lift));

        // 4 Thwomp: two solid 3-wide halves that close to ±1.5 and open to ±3.5.
        GameObject thwomp = BlockPrefab("Thwomp", "Obstacle");
        Thwomp thwompBlock = Builder.Add<Thwomp>(thwomp);
        thwompBlock.leftThwomp = Hazard(thwomp, "Left Thwomp", new Vector3(-1.5f, 0f, 0f), new Vector3(3f, 0.8f, 1f), SharedMaterials.ObstacleSecondary);
        thwompBlock.rightThwomp = Hazard(thwomp, "Right Thwomp", new Vector3(1.5f, 0f, 0f), new Vector3(3f, 0.8f, 1f), SharedMaterials.ObstacleSecondary);
        thwompBlock.closePositionX = 1.5f;
        thwompBlock.openPositionX = 3.5f;
        prefabs.Add(thwompBlock);

        // 5 Field: a solid 2×2 field that spins about y.
        GameObject field = BlockPrefab("Field", "Obstacle");
        Box(field, new Vector3(2f, 2f, 1f), false);
        Render(field, SharedMaterials.ObstacleTertiary);
        prefabs.Add(Builder.Add<Field>(field));

        // 6 Spinner: a solid 4-long bar that spins about z.
        GameObject spinner = BlockPrefab("Spinner", "Obstacle");
        Box(spinner, new Vector3(4f, 0.4f, 1f), false);
        Render(spinner, SharedMaterials.ObstacleMain);
        prefabs.Add(Builder.Add<Spinner>(spinner));

        // 7 Bumper: a solid 1.2 block with its hit particles as child 0.
        GameObject bumper = BlockPrefab("Bumper", "Obstacle");
        Particles("Bumper Particles", bumper.transform);
        Box(bumper, new Vector3(1.2f, 1.2f, 1f), false);
        Render(bumper, SharedMaterials.ObstacleSecondary);
        prefabs.Add(Builder.Add<BumperBlock>(bumper));

        // 8 Gate and 9 Spinning Gate: two solid posts and the current between them (solid,
        // switched on and off), four rings of two parts each.
        prefabs.Add(Gate<ElectricGate>("Gate"));
        prefabs.Add(Gate<SpinningElectricGate>("Spinning Gate"));

        // 10 Mole: the mole pops between z 0.4 (in the play plane) and z -0.8 (out of it).
        GameObject mole = BlockPrefab("Mole");
        Render(mole, SharedMaterials.ObstacleTertiary);
        Mole moleBlock = Builder.Add<Mole>(mole);
        moleBlock.mole = Hazard(mole, "Mole Body", new Vector3(0f, 0f, 0.4f), new Vector3(1.5f, 1.5f, 0.6f), SharedMaterials.ObstacleMain);
        moleBlock.changeFrequency = 1f;
        prefabs.Add(moleBlock);

        // 11 Lines: three solid 3-long lines that slide between x ±1.5 (children, read in Awake).
        GameObject lines = BlockPrefab("Lines");
        Lines linesBlock = Builder.Add<Lines>(lines);
        for (int i = 0; i < 3; i++)
        {
            Hazard(lines, "Line " + i, new Vector3(1.5f, i * 0.8f, 0f), new Vector3(3f, 0.3f, 1f), SharedMaterials.ObstacleMain);
        }
        linesBlock.maxChildPosX = 1.5f;
        linesBlock.moveDuration = 0.6f;
        linesBlock.delayDuration = 0.15f;
        prefabs.Add(linesBlock);

        // 12 Boost: trigger with three arrows.
        GameObject boost = BlockPrefab("Boost");
        Box(boost, new Vector3(1.5f, 1.5f, 1.5f), true);
        Boost boostBlock = Builder.Add<Boost>(boost);
        boostBlock.arrowSprites = new[] { Builder.Blank<Sprite>("Arrow Off"), Builder.Blank<Sprite>("Arrow On") };
        boostBlock.arrowRenderers = new SpriteRenderer[3];
        for (int i = 0; i < 3; i++)
        {
            boostBlock.arrowRenderers[i] = Builder.Add<SpriteRenderer>(Child(boost, "Arrow " + i, new Vector3(0f, -0.4f + i * 0.4f, 0f), Vector3.one * 0.5f));
        }
        prefabs.Add(boostBlock);

        // 13 Shield: trigger with its shield sprite.
        GameObject shield = BlockPrefab("Shield");
        Box(shield, new Vector3(1.5f, 1.5f, 1.5f), true);
        Shield shieldBlock = Builder.Add<Shield>(shield);
        shieldBlock.shield = Builder.Add<SpriteRenderer>(Child(shield, "Shield Sprite", Vector3.zero, Vector3.one));
        prefabs.Add(shieldBlock);

        // 14 Magnet: trigger with the magnet and spark sprites.
        GameObject magnet = BlockPrefab("Magnet");
        Box(magnet, new Vector3(1.5f, 1.5f, 1.5f), true);
        Magnet magnetBlock = Builder.Add<Magnet>(magnet);
        magnetBlock.magnet = Builder.Add<SpriteRenderer>(Child(magnet, "Magnet Sprite", Vector3.zero, Vector3.one));
        magnetBlock.electric = Builder.Add<SpriteRenderer>(Child(magnet, "Electric Sprite", Vector3.zero, Vector3.one));
        magnetBlock.magnetSprites = new[] { Builder.Blank<Sprite>("Magnet Idle"), Builder.Blank<Sprite>("Magnet Charged") };
        prefabs.Add(magnetBlock);

        // 15 Tutorial blocker: a solid 3-wide block and the trigger where the player stops.
        GameObject blocker = BlockPrefab("Tutorial Blocker", "Obstacle");
        Box(blocker, new Vector3(3f, 0.6f, 1f), false);
        Box(blocker, new Vector3(3f, 2.4f, 2f), true, new Vector3(0f, -1.6f, 0f));
        Render(blocker, SharedMaterials.ObstacleMain);
        prefabs.Add(Builder.Add<TutorialBlocker>(blocker));

        // 16 Fan: blades (a solid blade prefab) turn under "Blades".
        GameObject fan = BlockPrefab("Fan");
        Fan fanBlock = Builder.Add<Fan>(fan);
        fanBlock.bladesParent = Child(fan, "Blades", Vector3.zero, Vector3.one).transform;
        GameObject blade = Builder.Prefab("Fan Blade");
        blade.tag = "Obstacle";
        Box(blade, new Vector3(2.2f, 0.3f, 1f), false, new Vector3(1.1f, 0f, 0f));
        Render(blade, SharedMaterials.ObstacleSecondary);
        fanBlock.bladePrefab = blade;
        fanBlock.bladeList = new List<GameObject>();
        fanBlock.bladeCount = 1;
        fanBlock.useCurveForRate = false;
        fanBlock.spinMovement = new AnimationCurve();
        prefabs.Add(fanBlock);

        return prefabs;
    }

    static T Gate<T>(string name) where T : ElectricGate
    {
        GameObject gate = BlockPrefab(name, "Obstacle");
        T block = Builder.Add<T>(gate);
        Hazard(gate, "Left Post", new Vector3(-2f, 0f, 0f), new Vector3(0.5f, 0.5f, 1f), SharedMaterials.ObstacleSecondary);
        Hazard(gate, "Right Post", new Vector3(2f, 0f, 0f), new Vector3(0.5f, 0.5f, 1f), SharedMaterials.ObstacleSecondary);
        block.electricCurrent = Hazard(gate, "Electric Current", Vector3.zero, new Vector3(3.5f, 0.25f, 1f), SharedMaterials.GateOn);
        block.onMaterial = SharedMaterials.GateOn;
        block.offMaterial = SharedMaterials.GateOff;
        block.ringParts = new RingSet[4];
        for (int i = 0; i < 4; i++)
        {
            block.ringParts[i] = new RingSet { parts = new MeshRenderer[2] };
            for (int p = 0; p < 2; p++)
            {
                float side = p == 0 ? -1f : 1f;
                block.ringParts[i].parts[p] = Render(Child(gate, "Ring " + i + "." + p, new Vector3(side * (0.5f + i * 0.4f), 0f, 0f), Vector3.one * 0.2f), SharedMaterials.GateOff);
            }
        }
        block.onTime = 1.5f;
        block.offTime = 1.5f;
        return block;
    }

    /// <summary>A block prefab object (saved inactive), optionally tagged.</summary>
    static GameObject BlockPrefab(string name, string tag = null)
    {
        GameObject prefab = Builder.Prefab(name);
        if (tag != null)
        {
            prefab.tag = tag;
        }
        prefab.SetActive(false);
        return prefab;
    }

    /// <summary>A child object at a local position and scale.</summary>
    public static GameObject Child(GameObject parent, string name, Vector3 localPosition, Vector3 localScale)
    {
        GameObject child = Builder.Obj(name, parent.transform);
        child.transform.localPosition = localPosition;
        child.transform.localScale = localScale;
        return child;
    }

    /// <summary>A child part that hurts: solid unit box collider scaled to size, tagged "Obstacle".</summary>
    static GameObject Hazard(GameObject parent, string name, Vector3 localPosition, Vector3 size, Material material)
    {
        GameObject hazard = Child(parent, name, localPosition, size);
        hazard.tag = "Obstacle";
        Box(hazard, Vector3.one, false);
        Render(hazard, material);
        return hazard;
    }

    /// <summary>Adds a BoxCollider of the given size (before scale) and centre.</summary>
    public static BoxCollider Box(GameObject gameObject, Vector3 size, bool trigger, Vector3 center = default(Vector3))
    {
        BoxCollider box = Builder.Add<BoxCollider>(gameObject);
        box.size = size;
        box.center = center;
        box.isTrigger = trigger;
        return box;
    }

    static MeshRenderer Render(GameObject gameObject, Material material)
    {
        MeshRenderer renderer = Builder.Add<MeshRenderer>(gameObject);
        renderer.sharedMaterial = material;
        return renderer;
    }
}
