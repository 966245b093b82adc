using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The "Pinball" scene: the table with its plunger, closing wall, flippers, pump and
/// ball, the case parent the four daily cases are cloned into, the case prompt and the controls.
/// The table stands in the x-y plane (the ball launches along +y) and the ball is seated on the
/// plunger at y 5.5, above the y 5 where PullReleaseRoutine hands it back to the table (no clip
/// moves anything here, so the seat itself is above that line). The stand-in physics has no contact
/// response, so the ball does not use gravity: launched, it flies up the lane through the closing
/// wall's trigger and on; the player places it onto bumpers with `move Ball X Y Z` (each entry is one
/// hit). Cases sit at caseParent (0, 8): small prize bumpers at y 12, big ones at y 14.5 (the case
/// markers in Catalogue).
/// </summary>
public static class PinballScene
{
    static readonly Color[] CaseColors =
    {
        new Color(0.19f, 0.78f, 0f), new Color(1f, 0.78f, 0.02f), new Color(0.93f, 0f, 0.01f), new Color(0.6f, 0.2f, 1f),
    };

    public static void Build()
    {
        CameraMovement cameras = Common.Stage(true);

        GameObject table = Builder.Obj("Pinball Table");
        PinballCamera pinballCamera = Builder.Add<PinballCamera>(Builder.Obj("Pinball Cameras", table.transform));
        pinballCamera.fullPinballCamera = Common.Cam("Full Pinball Camera", pinballCamera.transform, new Vector3(0f, 8f, -26f), Vector3.zero, 60f, false);
        pinballCamera.startingPinballCamera = Common.Cam("Starting Pinball Camera", pinballCamera.transform, new Vector3(2f, 5f, -16f), Vector3.zero, 60f, false);
        pinballCamera.followingPinballCamera = Common.Cam("Following Pinball Camera", pinballCamera.transform, new Vector3(0f, 14f, -18f), Vector3.zero, 55f, false);
        cameras.transform.position = pinballCamera.startingPinballCamera.transform.position;

        GameObject controllerObject = Builder.Obj("Pinball Controller");
        PinballController controller = Builder.Add<PinballController>(controllerObject);
        controller.pinballCamera = pinballCamera;
        controller.caseParent = Builder.Obj("Case Parent", table.transform).transform;
        controller.caseParent.localPosition = new Vector3(0f, 8f, 0f);
        controller.caseMaterials = Materials("Case");
        controller.floorMaterials = Materials("Floor");
        controller.pumpMaterials = Materials("Pump");
        controller.caseMesh = Mesh(table, "Table Floor", new Vector3(0f, 9f, 1f), new Vector3(11f, 22f, 0.2f));
        controller.wallMesh = Mesh(table, "Table Walls", new Vector3(0f, 9f, 0f), new Vector3(11.5f, 22.5f, 1f));
        controller.smallBumper = Bumper("Small Bumper", 3);
        controller.bigBumper = Bumper("Big Bumper", 5);
        controller.forcedItemsTutorial = new List<RewardObject>
        {
            Catalogue.Accessories.Find(accessory => accessory.unlockId == "A_000001"), Catalogue.Skins.Find(skin => skin.unlockId == "S_000010"), Catalogue.Tracks.Find(track => track.unlockId == "T_000001"),
        };

        // The ball: a solid box 0.8 across with a body, tagged Player as the table's scripts check; child 0 is its shell.
        GameObject ball = Builder.Obj("Ball", table.transform);
        ball.tag = "Player";
        ball.transform.localPosition = new Vector3(4.5f, 5.5f, 0.13f);
        ball.transform.localScale = Vector3.one * 0.8f;
        Mesh(ball, "Ball Shell", Vector3.zero, Vector3.one);
        Rigidbody body = Builder.Add<Rigidbody>(ball);
        body.useGravity = false;
        Common.Box(ball, Vector3.one, false);
        Builder.Add<Ball>(ball);
        controller.ball = ball;
        pinballCamera.pinballFollowTarget = ball.transform;

        // The launch lane at x 4.5: plunger at its foot, the closing wall (open, aside) across it at y 9.
        GameObject plungerObject = Builder.Obj("Plunger", table.transform);
        plungerObject.transform.localPosition = new Vector3(4.5f, 5.5f, 0f);
        Mesh(plungerObject, "Plunger Head", Vector3.zero, new Vector3(0.9f, 0.4f, 0.9f));
        Common.Box(plungerObject, Vector3.one, false);
        Plunger plunger = Builder.Add<Plunger>(plungerObject);
        plunger.pinballCamera = pinballCamera;
        plunger.ball = body;
        plunger.entirePinballParent = table.transform;
        plunger.plungerAnimation = Builder.Add<Animator>(plungerObject);
        plunger.plungerAnimation.AddState("Plunger_Anim_Tension");
        plunger.plungerAnimation.AddState("Plunger_Anim_Release");
        plunger.pullPower = 1200f;
        plunger.maxPull = 1f;
        controller.plunger = plunger;

        GameObject wall = Builder.Obj("Closing Wall", table.transform);
        wall.transform.localPosition = new Vector3(5.5f, 9f, 0f);
        Mesh(wall, "Closing Wall Mesh", Vector3.zero, new Vector3(1.5f, 0.5f, 1f));
        Common.Box(wall, new Vector3(1.5f, 0.5f, 2f), true, new Vector3(-1f, 0f, 1f));
        ClosingWall closingWall = Builder.Add<ClosingWall>(wall);
        closingWall.targetPosition = new Vector3(4.5f, 9f, 0f);
        plunger.closingWall = closingWall;

        Paddle left = Flipper(table, "Left Flipper", -2f, 0);
        Paddle right = Flipper(table, "Right Flipper", 2f, 1);

        Canvas canvas = Builder.Canvas("Pinball Canvas", cameras.canvasCamera);
        PinballUI pinballUI = Builder.Add<PinballUI>(canvas.gameObject);
        controller.pinballUI = pinballUI;
        pinballUI.masterRectTransform = (RectTransform)canvas.transform;
        pinballUI.caseParent = controller.caseParent;

        // The pump beside the flippers: tapping it (pointer down, then up) squeezes it; extra balls follow.
        pinballUI.pump = Builder.Obj("Pump", table.transform);
        pinballUI.pump.transform.localPosition = new Vector3(-4f, 1.5f, 0f);
        pinballUI.pumpStartSca = Vector3.one;
        pinballUI.pumpEndSca = new Vector3(1.2f, 0.8f, 1.2f);
        pinballUI.pumpJoint = Builder.Obj("Pump Joint", pinballUI.pump.transform);
        pinballUI.pumpStartPos = new Vector3(0f, 1f, 0f);
        pinballUI.pumpEndPos = new Vector3(0f, 0.6f, 0f);
        pinballUI.pumpJoint.transform.localPosition = pinballUI.pumpStartPos;
        controller.pumpMesh = new List<MeshRenderer>
        {
            Mesh(pinballUI.pump, "Pump Body", Vector3.zero, Vector3.one), Mesh(pinballUI.pumpJoint, "Pump Handle", Vector3.zero, new Vector3(0.4f, 0.6f, 0.4f)),
        };

        // Hidden until a case is played; PinballUI fades it in and turns its raycasts on, so it is saved interactable.
        pinballUI.controlGroup = Builder.Group("Controls", canvas.transform, 0f);
        pinballUI.controlGroup.interactable = true;
        Transform controls = pinballUI.controlGroup.transform;
        Builder.At(Builder.Button("Left Flipper Button", controls, (UnityAction)left.PaddlePress + left.PaddleRelease), -270f, -800f, 540f, 320f);
        Builder.At(Builder.Button("Right Flipper Button", controls, (UnityAction)right.PaddlePress + right.PaddleRelease), 270f, -800f, 540f, 320f);
        Builder.At(Builder.Button("Pump Button", controls, (UnityAction)pinballUI.Pump + pinballUI.ReleasePump), -400f, -450f, 200f, 200f);
        plunger.pullButton = Builder.At(Builder.Image("Pull Button", controls), 400f, -450f, 200f, 300f);
        controller.handPullAnimation = Builder.At(Builder.Image("Hand Pull Hint", controls), 400f, -300f, 120f, 160f).gameObject;
        Builder.LangText("Pull Hint Text", controller.handPullAnimation.transform, "Pull down to launch", "向下拉发射", "向下拉發射", "Tira hacia abajo para lanzar", "اسحب للأسفل للإطلاق");
        controller.tapPumpAnimation = Builder.At(Builder.Image("Tap Pump Hint", controls, false), -400f, -300f, 120f, 160f).gameObject;
        Builder.LangText("Pump Hint Text", controller.tapPumpAnimation.transform, "Tap to pump", "点击打气", "點擊打氣", "Toca para bombear", "انقر للضخ");

        Prompt(pinballUI, canvas.transform);
        Common.Prize(canvas.transform);
        Common.CoinAnimation(canvas.transform);
        Common.Pointer(canvas.transform);
    }

    /// <summary>
    /// The case prompt: scrim, the menu sliding up from below with the case cards (multi case first),
    /// the time to the next cases and the back button (→ BackToGame, also the phone's back button).
    /// </summary>
    static void Prompt(PinballUI pinballUI, Transform canvas)
    {
        pinballUI.pinballPrompt = Builder.Group("Pinball Prompt", canvas, 0f);
        Transform prompt = pinballUI.pinballPrompt.transform;
        pinballUI.promptScrim = Builder.Image("Prompt Scrim", prompt).gameObject;
        pinballUI.promptMenu = Builder.Rect("Prompt Menu", prompt, new Vector2(0f, -1920f), new Vector2(1000f, 1700f));
        Builder.At(Builder.LangText("Prompt Title", pinballUI.promptMenu, "Daily Cases", "每日宝箱", "每日寶箱", "Cajas diarias", "الصناديق اليومية"), 0f, 760f, 800f, 120f);
        pinballUI.caseUIParent = Builder.Rect("Case Cards", pinballUI.promptMenu, Vector2.zero, new Vector2(1000f, 1300f));
        pinballUI.caseTimerText = Builder.At(Builder.LangText("Case Timer", pinballUI.promptMenu, "New cases in", "新宝箱倒计时", "新寶箱倒數", "Nuevas cajas en", "صناديق جديدة خلال"), 0f, -700f, 800f, 120f);
        pinballUI.backButton = Builder.At(Builder.Button("Pinball Back", prompt, pinballUI.BackToGame, "Back"), -400f, 860f, 200f, 120f);
        pinballUI.caseSmallPrefab = Card("Case Card", 3);
        pinballUI.caseLargePrefab = Card("Multi Case Card", 6);
    }

    /// <summary>
    /// A case card prefab (CaseHandlerUI): title, up to three cost slots, the prize icons with their
    /// outlines, the play button with its "Need" and "Play" texts and outline, and the shop overlay.
    /// </summary>
    static CaseHandlerUI Card(string name, int prizes)
    {
        GameObject root = Builder.Prefab(name, false, true);
        ((RectTransform)root.transform).sizeDelta = new Vector2(900f, prizes > 3 ? 420f : 280f);
        CaseHandlerUI card = Builder.Add<CaseHandlerUI>(root);
        card.title = Builder.At(Builder.Text("Case Title", root.transform), 0f, 100f, 600f, 80f);
        card.coinSprites = new[] { Catalogue.CoinSprites[0], Catalogue.CoinSprites[1], Catalogue.CoinSprites[2] };
        card.currencyIcon = new Image[3];
        card.currencyText = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            card.currencyIcon[i] = Builder.At(Builder.Image("Cost Icon " + i, root.transform), -380f, 40f - 60f * i, 50f, 50f);
            card.currencyText[i] = Builder.At(Builder.Text("Cost Text " + i, card.currencyIcon[i].transform), 80f, 0f, 120f, 50f);
        }
        card.prizeIcons = new Image[prizes];
        card.prizeOutlines = new Image[prizes];
        for (int i = 0; i < prizes; i++)
        {
            float x = -200f + 130f * (i % 3), y = 20f - 130f * (i / 3);
            card.prizeOutlines[i] = Builder.At(Builder.Image("Prize Outline " + i, root.transform), x, y, 120f, 120f);
            card.prizeIcons[i] = Builder.At(Builder.Image("Prize Icon " + i, root.transform), x, y, 100f, 100f);
        }
        Image outline = Builder.At(Builder.Image("Play Outline", root.transform), 330f, 0f, 220f, 140f);
        card.playButtonAnimation = Common.Outline<OutlineAnimation>(outline.gameObject);
        card.playButton = Builder.At(Builder.Button("Play Button", root.transform), 330f, 0f, 200f, 120f);
        card.playButtonText = new List<LanguageText>
        {
            Builder.LangText("Need Text", card.playButton.transform, "Need", "还需", "還需", "Faltan", "تحتاج"),
            Builder.LangText("Play Text", card.playButton.transform, "Play", "开始", "開始", "Jugar", "العب"),
        };
        card.shopButtonOverlay = Builder.At(Builder.Button("Case Shop Button", root.transform, card.OpenShop, "Shop", false), 330f, -90f, 200f, 80f).gameObject;
        return card;
    }

    /// <summary>A bumper prefab: solid box 1, its mesh (a disc facing the player), hit and finish particles, prize icon and fill.</summary>
    static GameObject Bumper(string name, uint hits)
    {
        GameObject bumperObject = Builder.Prefab(name);
        Common.Box(bumperObject, Vector3.one, false);
        Bumper bumper = Builder.Add<Bumper>(bumperObject);
        bumper.mesh = Mesh(bumperObject, "Bumper Mesh", Vector3.zero, new Vector3(1f, 0.4f, 1f)).gameObject;
        bumper.mesh.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
        bumper.particles = Common.Particles("Hit Particles", bumperObject.transform);
        bumper.finishParticles = Common.Particles("Finish Particles", bumperObject.transform);
        bumper.maxTimesHit = hits;
        GameObject icon = Builder.UI("Prize Canvas", bumperObject.transform);
        icon.transform.localPosition = new Vector3(0f, 0f, -0.3f);
        icon.transform.localScale = Vector3.one * 0.01f;
        bumper.progressFill = Builder.At(Builder.Image("Progress Fill", icon.transform), 0f, 0f, 90f, 90f);
        bumper.prizeIcon = Builder.At(Builder.Image("Prize Icon", icon.transform), 0f, 0f, 60f, 60f);
        return bumperObject;
    }

    /// <summary>A flipper with its hinge (spring to rest −30°, pressed 30°) and a solid box.</summary>
    static Paddle Flipper(GameObject table, string name, float x, int key)
    {
        GameObject flipper = Builder.Obj(name, table.transform);
        flipper.transform.localPosition = new Vector3(x, 1f, 0f);
        Mesh(flipper, name + " Mesh", Vector3.zero, new Vector3(2.5f, 0.4f, 1f));
        Common.Box(flipper, new Vector3(2.5f, 0.4f, 1f), false);
        Builder.Add<HingeJoint>(flipper);
        Paddle paddle = Builder.Add<Paddle>(flipper);
        paddle.restPosition = x < 0f ? -30f : 30f;
        paddle.pressedPosition = -paddle.restPosition;
        paddle.flipperStrength = 10000f;
        paddle.flipperDamper = 150f;
        paddle.mouseKeyCode = key;
        return paddle;
    }

    static MeshRenderer Mesh(GameObject parent, string name, Vector3 localPosition, Vector3 localScale)
    {
        return Builder.Add<MeshRenderer>(Common.Child(parent, name, localPosition, localScale));
    }

    /// <summary>One material per CaseType (Green, Yellow, Red, Multi).</summary>
    static List<Material> Materials(string kind)
    {
        List<Material> list = new List<Material>();
        string[] names = Enum.GetNames(typeof(CaseHandler.CaseType));
        for (int i = 0; i < names.Length; i++)
        {
            Material material = Builder.Blank<Material>(kind + " " + names[i]);
            material.color = kind == "Floor" ? CaseColors[i] * 0.4f : CaseColors[i];
            list.Add(material);
        }
        return list;
    }
}
