using UnityEngine;
using B = Build;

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
        B.Add<CreditsController>("Credits Controller");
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
        GameObject sheet = B.Prefab("Credits Sheet");
        for (int i = 0; i < Lines.Length; i++)
        {
            GameObject chunk = B.Obj("Credits Chunk " + i, sheet.transform);
            chunk.transform.localPosition = new Vector3(i % 2 == 0 ? -1f : 1f, 6f + 9f * i, 0f);
            CreditsChunk credits = B.Add<CreditsChunk>(chunk);
            credits.rigidBody = B.Add<Rigidbody>(chunk);
            credits.rigidBody.useGravity = false;
            credits.capsuleCollider = B.Add<CapsuleCollider>(chunk);
            credits.capsuleCollider.radius = 0.6f;
            credits.capsuleCollider.height = 4f;
            credits.capsuleCollider.direction = 0;
            credits.colorAnimation = new Gradient();
            GameObject canvas = B.UI("Credits Text Canvas", chunk.transform);
            B.Add<Canvas>(canvas);
            canvas.transform.localScale = Vector3.one * 0.01f;
            credits.text = B.Text("Credits Text", canvas.transform, Lines[i]);
            if (i == 2 || i == 5)
            {
                GameObject portal = B.Obj("Credits Portal " + i, sheet.transform);
                portal.tag = "Portal";
                portal.transform.localPosition = new Vector3(0f, 10.5f + 9f * i, 0f);
                BoxCollider box = B.Add<BoxCollider>(portal);
                box.size = new Vector3(9f, 0.6f, 2f);
                box.isTrigger = true;
            }
        }
        return sheet;
    }
}
