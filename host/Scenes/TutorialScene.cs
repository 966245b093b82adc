using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "Tutorial" scene: the battery intro pages (page one fills the battery to the phone's level,
/// page two shows the difficulty slider), then a guided climb up the one tutorial sheet: hold to
/// climb, steer past two walls, stop under the gate until it opens, fly through the portal; at
/// score 21 it loads Main. StartScreen is here only so Tutorial can start the game through it
/// (Tutorial.Awake switches it off, so it must wake first).
/// </summary>
public static class TutorialScene
{
    public static void Build()
    {
        CameraMovement cameras = Common.Stage(false);

        Canvas startCanvas = Builder.Canvas("Start Screen Canvas", cameras.canvasCamera);
        GameObject startObject = Builder.UI("Start Screen", startCanvas.transform);
        Builder.Add<CanvasGroup>(startObject);
        StartScreen startScreen = Builder.Add<StartScreen>(startObject);
        startScreen.touchToStartText = Builder.Text("Touch To Start", startObject.transform, "Touch to start");
        Builder.Fill(startScreen);

        TutorialPlayer player = Common.Player<TutorialPlayer>(cameras.transform);
        startScreen.player = player;
        // Respawn heights, in score steps: the start, before the walls, before the gate, past it, the portal.
        player.tutorialSafeSpots = new List<float> { 0f, 5f, 9f, 15f, 18f };
        player.tutorialAnimation = Builder.Add<Animator>(Builder.Obj("Tutorial Animation", player.transform));
        player.dragAnimation = Builder.Add<Animator>(Builder.Obj("Drag Animation", player.transform));
        player.dragHand = Builder.Add<Rigidbody>(Builder.Obj("Drag Hand", player.transform));
        player.dragHand.isKinematic = true;
        player.dragHand.useGravity = false;
        player.dragHand.transform.localPosition = new Vector3(0f, -1.5f, 0f);

        Common.Obstacles(new Common.SheetLists { tutorial = Sheet() });

        Tutorial tutorial = Intro(player, startScreen, cameras.canvasCamera);
        player.tutorial = tutorial;
    }

    /// <summary>
    /// The tutorial sheet, 70 units tall from y = 6 (ObstacleManager.START_SPAWN_HEIGHT): coins
    /// on the way, two walls to steer past (scores 6 and 8), the lane-wide gate at score 14 that
    /// slides away once the player stops under it, and the portal at score 19.
    /// </summary>
    static ObstacleSheet Sheet()
    {
        ObstacleSheet sheet = Common.Sheet("Tutorial Sheet", 70f);
        Common.Block<Coin>(sheet, 0f, 3f);
        Common.Block<Coin>(sheet, 0f, 6f);
        Common.Block<Wall>(sheet, -1.75f, 12f, new Vector3(3.5f, 0.5f, 1f));
        Common.Block<Coin>(sheet, 1.75f, 12f);
        Common.Block<Wall>(sheet, 1.75f, 18f, new Vector3(3.5f, 0.5f, 1f));
        Common.Block<Coin>(sheet, -1.75f, 18f);
        TutorialBlocker gate = Common.Block<TutorialBlocker>(sheet, 0f, 36f, new Vector3(2.5f, 1f, 1f));
        gate.blockingPosX = 0f;
        gate.completionPosX = 8f;
        gate.moveDuration = 0.5f;
        Common.Block<Coin>(sheet, 0f, 42f);
        Common.Block<Portal>(sheet, 0f, 51f);
        Common.Block<Coin>(sheet, 0f, 58f);
        return sheet;
    }

    /// <summary>The Tutorial component on its canvas: the intro panel's two pages and the four instruction panels.</summary>
    static Tutorial Intro(TutorialPlayer player, StartScreen startScreen, Camera canvasCamera)
    {
        Canvas canvas = Builder.Canvas("Tutorial Canvas", canvasCamera);
        Tutorial tutorial = Builder.Add<Tutorial>(canvas.gameObject);
        tutorial.startScreen = startScreen;
        tutorial.tutorialPlayer = player;
        Transform canvasTransform = canvas.transform;

        tutorial.instructionText = new[]
        {
            Instruction(canvasTransform, 0, "Hold anywhere to climb", "按住屏幕任意位置向上爬", "按住螢幕任意位置向上爬", "Mantén pulsado para subir", "اضغط باستمرار للصعود"),
            Instruction(canvasTransform, 1, "Slide your finger to dodge", "滑动手指躲避障碍", "滑動手指躲避障礙", "Desliza el dedo para esquivar", "حرك إصبعك للمراوغة"),
            Instruction(canvasTransform, 2, "Let go to stop under the gate", "松开手指停在闸门下", "放開手指停在閘門下", "Suelta para parar bajo la puerta", "ارفع إصبعك لتتوقف تحت البوابة"),
            Instruction(canvasTransform, 3, "Fly through the portal!", "飞过传送门！", "飛過傳送門！", "¡Vuela por el portal!", "طر عبر البوابة!"),
        };
        tutorial.obstacleTryAgainText = Builder.PerLanguage("Ouch! Slide to dodge the walls", "哎哟！滑动手指躲开墙壁", "哎喲！滑動手指躲開牆壁", "¡Ay! Desliza para esquivar los muros", "آخ! حرك إصبعك لتفادي الجدران");
        tutorial.stayInScreenTryAgainText = Builder.PerLanguage("Stay on the screen!", "不要离开屏幕！", "不要離開螢幕！", "¡No salgas de la pantalla!", "ابق على الشاشة!");

        tutorial.introPanel = Builder.Group("Intro Panel", canvasTransform);
        Transform intro = tutorial.introPanel.transform;

        tutorial.firstPage = Builder.Group("First Page", intro);
        Builder.At(Builder.LangText("First Page Text", tutorial.firstPage.transform,
            "Your battery runs on your phone's battery!", "你的电池靠手机的电量运行！", "你的電池靠手機的電量運行！",
            "¡Tu batería funciona con la batería de tu teléfono!", "بطاريتك تعمل ببطارية هاتفك!"), 0f, 500f, 900f, 200f);
        tutorial.batteryLevelText = Builder.At(Builder.LangText("Battery Level Text", tutorial.firstPage.transform,
            "Battery", "电量", "電量", "batería", "البطارية"), 0f, -350f, 700f, 120f);
        tutorial.pageOneContinueGroup = Builder.At(Builder.Group("Page One Continue", tutorial.firstPage.transform, 0f), 0f, -650f, 400f, 140f);
        Builder.LangButton("First Page Continue", tutorial.pageOneContinueGroup.transform, tutorial.FirstPageContinue, Continue);

        tutorial.secondPage = Builder.Group("Second Page", intro);
        Builder.At(Builder.LangText("Second Page Text", tutorial.secondPage.transform,
            "The lower your battery, the harder the climb and the rarer the coins!", "电量越低，攀爬越难，硬币越稀有！", "電量越低，攀爬越難，硬幣越稀有！",
            "¡Cuanta menos batería, más difícil la subida y más raras las monedas!", "كلما قلت البطارية، صعب الصعود وندرت العملات!"), 0f, 500f, 900f, 200f);
        tutorial.difficultySlider = Builder.At(Builder.Add<Slider>(Builder.UI("Difficulty Slider", tutorial.secondPage.transform)), 0f, 0f, 700f, 60f);
        Builder.At(Builder.LangText("Hard Label", tutorial.secondPage.transform, "Hard", "困难", "困難", "Difícil", "صعب"), -350f, -80f, 200f, 60f);
        Builder.At(Builder.LangText("Easy Label", tutorial.secondPage.transform, "Easy", "简单", "簡單", "Fácil", "سهل"), 350f, -80f, 200f, 60f);
        tutorial.pageTwoContinueGroup = Builder.At(Builder.Group("Page Two Continue", tutorial.secondPage.transform, 0f), 0f, -650f, 400f, 140f);
        Builder.LangButton("Second Page Continue", tutorial.pageTwoContinueGroup.transform, tutorial.SecondPageContinue, Continue);

        // PersistentUI's battery: large in the middle of page one, then small in the top right corner.
        tutorial.batteryLargeSca = new Vector3(2.5f, 2.5f, 1f);
        tutorial.batteryLargePos = new Vector3(0f, -100f, 0f);
        tutorial.batterySmallSca = Vector3.one;
        tutorial.batteryTargetSmallPos = new Vector3(440f, 900f, 0f);
        tutorial.batteryPivotSmallPos = new Vector3(1f, 1f, 0f);

        Common.CoinAnimation(canvasTransform);
        Common.Pointer(canvasTransform);
        return tutorial;
    }

    static WipeAnimation Instruction(Transform canvas, int index, params string[] texts)
    {
        GameObject panel = Builder.UI("Instruction " + index, canvas);
        Builder.At(Builder.Image("Instruction Background", panel.transform), 0f, 0f, 900f, 140f);
        panel.transform.localPosition = new Vector3(0f, 600f, 0f);
        WipeAnimation wipe = Builder.Add<WipeAnimation>(panel);
        wipe.text = Builder.LangText("Instruction Text " + index, panel.transform, texts).text;
        return wipe;
    }

    static readonly string[] Continue = { "Continue", "继续", "繼續", "Continuar", "استمر" };
}
