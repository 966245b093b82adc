/*
 * Keeps a small pool of obstacle sheets stacked above the player and refills each one from a
 * layout template picked by scene, player progress and a recurring "special" slot. Awake gathers
 * the candidate templates for the scene, and Start places the first sheets. In the Main scene,
 * Update moves the lowest sheet to the top once the player passes it. GetNextSheet is where
 * currentSpawnHeight, endOfLowestSheet and sheetsSpawned advance, so a sheet must be positioned at
 * currentSpawnHeight before GetNextSheet is called. It also places friend or high-score markers at
 * heights scaled from score values and rebuilds them on Facebook events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ObstacleManager : MonoBehaviour
{
    public static ObstacleManager instance;

    public GameObject obstacleSheetPrefab;
    public GameObject worldSpaceCanvas;

    /// <summary>
    /// Cast to SpecialObstacles in GetNextSheet: PowerUp takes powerup sheets in order, and any
    /// other value takes a random portal sheet.
    /// </summary>
    public int specialIndex;
    /// <summary>
    /// Walks through the shuffled powerupSheets and wraps back to 0 after the last one.
    /// </summary>
    private int powerupIndex;

    public const float LANE_HEIGHT = 3f;
    public const float START_SPAWN_HEIGHT = 6f;
    public const int SHEET_COUNT = 3;
    /// <summary>
    /// Static rather than const because Start overwrites it from the battery state. Every
    /// SPECIAL_FREQUENCY-th sheet is special, so with 6 the counts 6, 12 and 18 are specials.
    /// </summary>
    public static int SPECIAL_FREQUENCY = 6;
    public List<ObstacleSheet> sheetControllers;

    [HideInInspector] public int sheetsSpawned = 0;

    [HideInInspector] public float currentSpawnHeight; // Height to top of the current spawning ObstacleSheet

    /// <summary>
    /// World y of the lowest sheet's top plus one lane gap, recomputed in GetNextSheet; Update
    /// recycles a sheet when the player reaches it.
    /// </summary>
    private float endOfLowestSheet;

    [SerializeField] private ObstacleSheet tutorialSheet;
    [SerializeField] private GameObject creditsSheet;
    [SerializeField] private List<ObstacleSheet> beginnerSheets;
    [SerializeField] private List<ObstacleSheet> easySheets;
    [SerializeField] private List<ObstacleSheet> mediumSheets;
    [SerializeField] private List<ObstacleSheet> hardSheets;
    [SerializeField] private List<ObstacleSheet> expertSheets;
    [SerializeField] private List<ObstacleSheet> powerupSheets;
    [SerializeField] private List<ObstacleSheet> portalSheets;

    public List<ObstacleSheet> allSheets;

    /// <summary>
    /// Static, so the cached scores outlive this component and are reused by later instances.
    /// </summary>
    private static List<FacebookManager.FBUserScore> friendScores;
    public GameObject friendPrefab;

    private GameObject friendParent;

    private void Awake()
    {
        instance = GetComponent<ObstacleManager>();

        sheetControllers = new List<ObstacleSheet>();
        // Tutorial gets only the tutorial template, Credits gets nothing, and every other scene
        // gets every tier in order from beginner to portal.
        allSheets = new List<ObstacleSheet>();
        if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            allSheets.Add(tutorialSheet);
        }
        else if (SceneManager.GetActiveScene().name != "Credits")
        {
            for (int i = 0; i < beginnerSheets.Count; i++)
            {
                allSheets.Add(beginnerSheets[i]);
            }
            for (int i = 0; i < easySheets.Count; i++)
            {
                allSheets.Add(easySheets[i]);
            }
            for (int i = 0; i < mediumSheets.Count; i++)
            {
                allSheets.Add(mediumSheets[i]);
            }
            for (int i = 0; i < hardSheets.Count; i++)
            {
                allSheets.Add(hardSheets[i]);
            }
            for (int i = 0; i < expertSheets.Count; i++)
            {
                allSheets.Add(expertSheets[i]);
            }
            for (int i = 0; i < powerupSheets.Count; i++)
            {
                allSheets.Add(powerupSheets[i]);
            }
            for (int i = 0; i < portalSheets.Count; i++)
            {
                allSheets.Add(portalSheets[i]);
            }
        }
    }

    private void Start()
    {
        currentSpawnHeight = START_SPAWN_HEIGHT;
        // Reshuffled on each Start so the powerup order changes between runs; powerupIndex then
        // cycles through this order.
        Shuffle(powerupSheets);
        // Green gives 7, yellow 6 and red 5, so specials come more often at lower battery; any
        // other state keeps the previous static value.
        switch (PersistentUI.instance.GetBatteryState())
        {
            case BatteryState.GreenBattery:
                SPECIAL_FREQUENCY = 7;
                break;
            case BatteryState.YellowBattery:
                SPECIAL_FREQUENCY = 6;
                break;
            case BatteryState.RedBattery:
                SPECIAL_FREQUENCY = 5;
                break;
        }

        if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            for (int i = 0; i < 1; i++)
            {
                GameObject sheetObject = Instantiate(obstacleSheetPrefab);
                sheetObject.transform.SetParent(transform, false);

                ObstacleSheet controller = sheetObject.GetComponent<ObstacleSheet>();
                sheetControllers.Add(controller);
                controller.name = controller.name + " " + i;
                // The sheet's base sits at the height before GetNextSheet raises it. Starting at 6
                // with a template of height 10, the next sheet goes at 6 + 10 + 3 = 19.
                sheetObject.transform.position = Vector3.up * currentSpawnHeight;

                ObstacleSheet nextSheet = GetNextSheet();
                // The pooled sheet copies the chosen template's layout and height before Setup
                // builds it, so the templates themselves are never instantiated.
                controller.templateList = nextSheet.templateList;
                controller.height = nextSheet.height;
                controller.Setup();
            }
        }
        else if (SceneManager.GetActiveScene().name == "Credits")
        {
            // Credits uses one standalone object, so sheetControllers stays empty and no recycling
            // happens.
            GameObject creditsObject = Instantiate(creditsSheet);
            creditsObject.transform.SetParent(transform, false);
            creditsObject.transform.position = Vector3.up * currentSpawnHeight;
        }
        else
        {
            for (int i = 0; i < SHEET_COUNT; i++)
            {
                GameObject sheetObject = Instantiate(obstacleSheetPrefab);
                sheetObject.transform.SetParent(transform, false);

                ObstacleSheet controller = sheetObject.GetComponent<ObstacleSheet>();
                sheetControllers.Add(controller);
                controller.name = controller.name + " " + i;
                sheetObject.transform.position = Vector3.up * currentSpawnHeight;

                ObstacleSheet nextSheet = GetNextSheet();
                controller.templateList = nextSheet.templateList;
                controller.height = nextSheet.height;
                controller.Setup();
            }
        }

        // Friend and high-score markers exist only in the Main scene.
        if (SceneManager.GetActiveScene().name == "Main")
        {
            friendParent = new GameObject("Friends Parent");
            friendParent.transform.parent = worldSpaceCanvas.gameObject.transform;

            friendScores = FacebookManager.instance.FriendScores;

            FacebookManager.instance.PopulateProfilePictures(256, true);

            SetupFriendInfo();
        }
    }

    /// <summary>
    /// Reuses the same pool from one lane above _height; with 0 the first sheet starts at 3.
    /// sheetsSpawned is not reset, so the special cadence carries on.
    /// </summary>
    public void Restart(float _height = 0)
    {
        currentSpawnHeight = _height + LANE_HEIGHT;
        for (int i = 0; i < sheetControllers.Count; i++)
        {
            sheetControllers[i].Reset();
            sheetControllers[i].transform.position = Vector3.up * currentSpawnHeight;

            ObstacleSheet nextSheet = GetNextSheet();
            sheetControllers[i].templateList = nextSheet.templateList;
            sheetControllers[i].height = nextSheet.height;
            sheetControllers[i].Setup();
        }
    }

    private void OnEnable()
    {
        // A new score list and a finished profile-picture batch both rebuild the markers through
        // the same handler.
        FacebookManager.FB_FriendScore += OnFriendScores;
        FacebookManager.FB_Logout += OnFacebookLogout;
        FacebookManager.FB_BatchProfilePictures += OnFriendScores;
    }

    private void OnDisable()
    {
        FacebookManager.FB_FriendScore -= OnFriendScores;
        FacebookManager.FB_Logout -= OnFacebookLogout;
        FacebookManager.FB_BatchProfilePictures -= OnFriendScores;
    }

    /// <summary>
    /// Replaces the cached scores, requests pictures again and clears friendParent's children, then
    /// SetupFriendInfo spawns markers again under friendParent.
    /// </summary>
    private void OnFriendScores(FacebookManager.FacebookEventArgs e)
    {
        friendScores = e.friendScores;
        FacebookManager.instance.PopulateProfilePictures(256, true);
        friendParent.transform.KillTheChildren();
        SetupFriendInfo();
    }

    private void OnFacebookLogout(FacebookManager.FacebookEventArgs e)
    {
        friendParent.transform.KillTheChildren();
    }

    private void Update()
    {
        if (SceneManager.GetActiveScene().name == "Main")
        {
            if (!Player.instance.gameOver)
            {
                // At most one sheet is recycled per frame, even when the player passes the
                // threshold by more than one sheet.
                if (Player.instance.gameObject.transform.position.y >= endOfLowestSheet)
                {
                    // Rotating the list keeps index 0 as the lowest sheet and the last index as
                    // the top one, which GetNextSheet relies on for endOfLowestSheet.
                    ObstacleSheet nextSheet = sheetControllers[0];
                    sheetControllers.RemoveAt(0);
                    sheetControllers.Add(nextSheet);
                    nextSheet.Reset();
                    nextSheet.transform.position = Vector3.up * currentSpawnHeight;
                    ObstacleSheet sheet = GetNextSheet();
                    nextSheet.templateList = sheet.templateList;
                    nextSheet.height = sheet.height;
                    nextSheet.Setup();
                }
            }
        }
    }

    /// <summary>
    /// Picks the template for the next placement and advances the spawn height, the recycle
    /// threshold and, outside a boost, the spawn counter.
    /// </summary>
    public ObstacleSheet GetNextSheet()
    {
        List<ObstacleSheet> possibleSheets = new List<ObstacleSheet>();
        ObstacleSheet sheetToSpawn = null;
        if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            sheetToSpawn = tutorialSheet;
        }
        else if (SceneManager.GetActiveScene().name != "Credits")
        {
            // The sheetsSpawned > 0 check stops the very first sheet from being special, because 0
            // % n is 0.
            if (sheetsSpawned % SPECIAL_FREQUENCY == 0 && sheetsSpawned > 0)
            {
                switch ((SpecialObstacles) specialIndex)
                {
                    case SpecialObstacles.PowerUp:
                        sheetToSpawn = powerupSheets[powerupIndex];
                        powerupIndex++;
                        if (powerupIndex >= powerupSheets.Count)
                        {
                            powerupIndex = 0;
                        }
                        break;
                    case SpecialObstacles.Portal:
                    default:
                        // The integer Random.Range excludes its upper bound, so every portal index
                        // can come up.
                        sheetToSpawn = portalSheets[Random.Range(0, portalSheets.Count)];
                        break;
                }
            }
            else
            {
                // The slot just before each special holds only expert sheets once five specials
                // are passed; with a frequency of 6 these are counts 5, 11 and 17.
                if (sheetsSpawned % SPECIAL_FREQUENCY == SPECIAL_FREQUENCY - 1 && Player.instance.specialsPassed >= 5)
                {
                    possibleSheets.AddRange(expertSheets);
                }
                else
                {
                    // Tiers unlock by specialsPassed: 0 gives beginner; 1 adds easy; 2 adds
                    // medium; 3 or more drops beginner and uses easy, medium and hard.
                    if (Player.instance.specialsPassed < 3)
                    {
                        possibleSheets.AddRange(beginnerSheets);
                    }
                    if (Player.instance.specialsPassed >= 1)
                    {
                        possibleSheets.AddRange(easySheets);
                    }
                    if (Player.instance.specialsPassed >= 2)
                    {
                        possibleSheets.AddRange(mediumSheets);
                    }
                    if (Player.instance.specialsPassed >= 3)
                    {
                        possibleSheets.AddRange(hardSheets);
                    }
                }
                // The lists chosen above must not all be empty, because an empty pool has no index
                // to pick.
                sheetToSpawn = possibleSheets[Random.Range(0, possibleSheets.Count)];
            }
        }

        // Each placement adds one lane gap above the chosen template's height.
        currentSpawnHeight += sheetToSpawn.height + LANE_HEIGHT;
        endOfLowestSheet = sheetControllers[0].transform.position.y + sheetControllers[0].height + LANE_HEIGHT;
        // While boosting the counter is frozen, so sheets placed during a boost don't move the
        // special cadence forward.
        if (!Boost.isBoosting)
        {
            sheetsSpawned++;
        }
        return sheetToSpawn;
    }

    /// <summary>
    /// Fisher–Yates shuffle in place: r falls in [i, count-1], and lists of zero or one item are
    /// left as they are.
    /// </summary>
    public void Shuffle<T>(IList<T> sheets)
    {
        int count = sheets.Count;
        int last = count - 1;
        for (int i = 0; i < last; ++i)
        {
            int r = Random.Range(i, count);
            T tmp = sheets[i];
            sheets[i] = sheets[r];
            sheets[r] = tmp;
        }
    }

    void SetupFriendInfo()
    {
        // When logged in, the local user's marker comes first, then one marker per distinct score
        // value. When several entries share a score, only the first one in list order gets a
        // marker.
        if (FacebookManager.instance.IsLoggedIn && friendScores != null)
        {
            List<int> scores = new List<int>();
            for (int j = 0; j < friendScores.Count; j++)
            {
                if (friendScores[j].isLocalUser)
                {
                    SpawnFriendPrefab(friendScores[j]);
                    scores.Add(friendScores[j].score);
                    // Only the first local-user entry is used.
                    break;
                }
            }

            for (int k = 0; k < friendScores.Count; k++)
            {
                if (!scores.Contains(friendScores[k].score))
                {
                    SpawnFriendPrefab(friendScores[k]);
                    scores.Add(friendScores[k].score);
                }
            }
        }
        else
        {
            // When logged out or without scores, a single marker shows the saved high score under
            // a localized label, and only when it is above 0.
            int highScore = SaveManager.instance.saveData.player_highScore;
            if (highScore > 0)
            {
                FacebookManager.FBUser user = new FacebookManager.FBUser { name = LanguageController.instance.highScoreString[(int)LanguageController.language] };
                FacebookManager.FBScore score = new FacebookManager.FBScore { user = user, score = highScore };
                FacebookManager.FBUserScore userScore = new FacebookManager.FBUserScore(score);
                SpawnFriendPrefab(userScore);
            }
        }
    }

    void SpawnFriendPrefab(FacebookManager.FBUserScore friendScore)
    {
        int scoreValue = friendScore.score;
        // Each score point is one lane high, plus the prefab's own y offset; a score of 10 puts
        // the marker at 30 plus that offset. Passing true when re-parenting to friendParent keeps
        // this world position.
        GameObject friendObj = Instantiate(friendPrefab, new Vector3(0, scoreValue * LANE_HEIGHT + friendPrefab.transform.localPosition.y, friendPrefab.transform.localPosition.z), Quaternion.identity, transform);
        friendObj.transform.SetParent(friendParent.transform, true);
        FriendReward friendReward = friendObj.GetComponent<FriendReward>();
        friendReward.Setup(friendScore);
    }
}
