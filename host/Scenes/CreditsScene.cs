using UnityEngine;

/// <summary>
/// The "Credits" scene: a climb (CreditsPlayer) through the credits sheet, text blocks
/// (CreditsChunk) the player knocks aside, with two portals on the way; leaving the screen goes
/// back to Main.
/// </summary>
public static class CreditsScene
{
    public static void Build()
    {
        CameraMovement cameras = Common.Stage(false);
        Common.Player<CreditsPlayer>(cameras.transform);
        Common.Obstacles(new Common.SheetLists { credits = Sheet() });
        Builder.Add<CreditsController>("Credits Controller");
    }

    static readonly string[] Lines =
    {
        "BATTERY RUNNER",
        "A battery-themed climbing runner",
        "Game Design",
        "Programming",
        "Art and Animation",
        "Music and Sound",
        "Thanks for playing!",
    };

    /// <summary>The credits sheet prefab: one chunk per line, 9 units apart, and a portal after the third and the sixth.</summary>
    static GameObject Sheet()
    {
        GameObject sheet = Builder.Prefab("Credits Sheet");
        for (int i = 0; i < Lines.Length; i++)
        {
            GameObject chunk = Builder.Obj("Credits Chunk " + i, sheet.transform);
            chunk.transform.localPosition = new Vector3(i % 2 == 0 ? -1f : 1f, 6f + 9f * i, 0f);
            CreditsChunk credits = Builder.Add<CreditsChunk>(chunk);
            credits.rigidBody = Builder.Add<Rigidbody>(chunk);
            credits.rigidBody.useGravity = false;
            credits.capsuleCollider = Builder.Add<CapsuleCollider>(chunk);
            credits.capsuleCollider.radius = 0.6f;
            credits.capsuleCollider.height = 4f;
            credits.capsuleCollider.direction = 0;
            credits.colorAnimation = new Gradient();
            GameObject canvas = Builder.UI("Credits Text Canvas", chunk.transform);
            Builder.Add<Canvas>(canvas);
            canvas.transform.localScale = Vector3.one * 0.01f;
            credits.text = Builder.Text("Credits Text", canvas.transform, Lines[i]);
            if (i == 2 || i == 5)
            {
                GameObject portal = Builder.Obj("Credits Portal " + i, sheet.transform);
                portal.tag = "Portal";
                portal.transform.localPosition = new Vector3(0f, 10.5f + 9f * i, 0f);
                BoxCollider box = Builder.Add<BoxCollider>(portal);
                box.size = new Vector3(9f, 0.6f, 2f);
                box.isTrigger = true;
            }
        }
        return sheet;
    }
}
