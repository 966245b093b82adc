using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Friends leaderboard panel. Entries are built from FacebookManager.instance.FriendScores in pages
/// of 35 as the list is scrolled.
/// </summary>
public class LeaderboardUI : MonoBehaviour
{
    //Animation speed
    private static readonly float animationTime = 0.3f;


    //UI references
    [Header("UI")]
    public RectTransform masterRectTransform;
    public CanvasGroup leaderboardCanvas;
    public CanvasGroup blackScrim;
    public RectTransform leaderboardMenu;
    public Scrollbar leaderboardScrollbar;
    public Button backButton;
    public Text loadingScores;

    //Leaderboard entries
    public LeaderboardEntryPrefab entryPrefab;
    public Transform leaderboardEntryParent;
    private List<LeaderboardEntryPrefab> entries;

    //Scroll stuff
    private int currentMax;
    private List<FacebookManager.FBUserScore> friendScores;


    /// <summary>
    /// Functions which perform task upon creation of this object instance.
    /// </summary>
    private void Awake()
    {
        //Setting up
        entries = new List<LeaderboardEntryPrefab>();
    }


    // Use this for initialization
    void Start ()
    {
        //Setup default positions
        SetupMenuStartPositions();
    }


    /// <summary>
    /// Functions which are called every time this object is enabled.
    /// </summary>
    public void OnEnable()
    {
        //Listening to the onFriendScore state
        FacebookManager.FB_FriendScore += OnFriendScores;
        // Subscribed on enable and removed on disable, so a disabled panel never reacts to these
        // static events.
        FacebookManager.FB_BatchProfilePictures += OnProfilePictures;
    }


    /// <summary>
    /// Functions which are called every time this object is disabled.
    /// </summary>
    public void OnDisable()
    {
        //Stopping listening to the onFriendScore state
        FacebookManager.FB_FriendScore -= OnFriendScores;
        FacebookManager.FB_BatchProfilePictures -= OnProfilePictures;
    }


    /// <summary>
    /// Callback Method for when the Facebook manager retrieves the scores from the friends list.
    /// </summary>
    /// <param name="e">The arg.</param>
    private void OnFriendScores(FacebookManager.FacebookEventArgs e)
    {
        //Setting up this panel
        Setup();
    }


    /// <summary>
    /// Callback Method for when the Facebook manager retrieves the profile pictures of the friends list.
    /// </summary>
    /// <param name="e">The arg.</param>
    private void OnProfilePictures(FacebookManager.FacebookEventArgs e)
    {
        //Trying to update pictures after
        for (int i = 0; i < entries.Count; i++)
        {
            //Breaking out if there is a mismatch error
            if (i < FacebookManager.instance.FriendScores.Count && entries[i].displayName.text == FacebookManager.instance.FriendScores[i].name)
            {
                //Overwriting the leaderboard entry prefab with the appropriate picture
                entries[i].profilePic.sprite = FacebookManager.instance.FriendScores[i].picture;
            }
            else
            {
                // Entries are matched to FriendScores by index and name. One mismatch means the
                // list changed since the entries were spawned, so the whole list is rebuilt
                // instead of patching pictures.
                Setup();
                return;
            }
        }
    }


    /// <summary>
    /// Functions which sets up the menu to be off the canvas in their respective directions.
    /// </summary>
    private void SetupMenuStartPositions()
    {
        //Hiding the master panel
        leaderboardCanvas.alpha = 0;
        leaderboardCanvas.interactable = false;
        leaderboardCanvas.blocksRaycasts = false;

        //Setting up the alpha of the black scrim
        blackScrim.alpha = 0;
        blackScrim.interactable = false;
        blackScrim.blocksRaycasts = false;

        //Hiding the leaderboard menu
        leaderboardMenu.localPosition = new Vector3(0, -masterRectTransform.sizeDelta.y, 0);

        //Back button
        backButton.GetComponent<RectTransform>().localPosition = new Vector3(-600 - masterRectTransform.sizeDelta.x / 2f, -masterRectTransform.sizeDelta.y / 2f, 0);
    }


    /// <summary>
    /// Setting up the leaderboard.
    /// </summary>
    private void Setup()
    {
        //Resetting variables
        currentMax = 0;
        // Clearing the list and destroying the children together keeps entries index-aligned with
        // FriendScores from rank 1.
        entries.Clear();

        //Killing all of the children
        leaderboardEntryParent.KillTheChildren();

        //Storing reference to user db
        friendScores = FacebookManager.instance.FriendScores;

        //Spawning new Ones
        if (friendScores.Count == 0)
        {
            // An empty list shows the loading text instead of entries; a later FB_FriendScore
            // event runs Setup again.
            loadingScores.gameObject.SetActive(true);
        }
        else
        {
            // The first page holds at most 35 entries. With 80 friends, 35 are spawned here,
            // SpawnMore adds 36 to 70, then 71 to 80.
            loadingScores.gameObject.SetActive(false);

            //Starting at the max
            int start = currentMax;

            //Updating max
            currentMax = Mathf.Min(friendScores.Count, 35);

            //Spawning new entries
            for (int i = start; i < currentMax; i++)
            {
                //Spawning prefabs
                LeaderboardEntryPrefab temp = Instantiate(entryPrefab, leaderboardEntryParent, false);

                //Setting up
                temp.Setup(i + 1, friendScores[i]);

                //Adding to bank
                entries.Add(temp);
            }
        }
    }


    /// <summary>
    /// Adjusts values to spawn more entries.
    /// </summary>
    public void SpawnMore()
    {
        //Only calculate if we aren't at the max, and the scroll bar is low enough
        if (currentMax < friendScores.Count && leaderboardScrollbar.value < .1f)
        {
            //Starting at the max
            int start = currentMax;

            //Updating max
            currentMax = Mathf.Min(friendScores.Count, currentMax + 35);

            //Spawning new entries
            for (int i = start; i < currentMax; i++)
            {
                //Spawning prefabs
                LeaderboardEntryPrefab temp = Instantiate(entryPrefab, leaderboardEntryParent, false);

                //Setting up
                temp.Setup(i + 1, friendScores[i]);

                //Adding to bank
                entries.Add(temp);
            }
        }
    }


    /// <summary>
    /// Functions which shows the leaderboard panel.
    /// </summary>
    public void Show()
    {
        //Hiding title
        LoadingManager.instance.HideTitleAnimation();

        //Setting up the panel
        Setup();

        //Displaying the master panel
        leaderboardCanvas.alpha = 1;
        // The master canvas appears at once, while the scrim and panels tween in over
        // animationTime seconds.
        leaderboardCanvas.interactable = true;
        leaderboardCanvas.blocksRaycasts = true;

        //Displaying the black panel
        LeanTween.alphaCanvas(blackScrim, 1, animationTime);
        // The scrim blocks raycasts so taps do not reach UI behind the leaderboard.
        blackScrim.interactable = true;
        blackScrim.blocksRaycasts = true;

        //Back Button
        LeanTween.moveLocalX(backButton.gameObject, -masterRectTransform.sizeDelta.x / 2f, animationTime);

        //Displaying the leaderboard menu
        LeanTween.moveLocalY(leaderboardMenu.gameObject, -40, animationTime);
    }


    /// <summary>
    /// Functions which hides the leaderboard panel.
    /// </summary>
    public void Hide()
    {
        //Showing title
        LoadingManager.instance.ShowTitleAnimation();

        //Back Button
        LeanTween.moveLocalX(backButton.gameObject, -600 - masterRectTransform.sizeDelta.x / 2f, animationTime);

        //Hiding the leaderboard menu
        LeanTween.moveLocalY(leaderboardMenu.gameObject, -masterRectTransform.sizeDelta.y, animationTime).setOnComplete(OnHidden);

        //Hiding the black scrim
        LeanTween.alphaCanvas(blackScrim, 0, animationTime);

        //Hiding the master panel
        leaderboardCanvas.interactable = false;
        // Input is cut off immediately so nothing can be pressed mid-tween. Alpha and the scrim's
        // raycast blocking are only cleared in OnHidden, once the panel has slid away.
        leaderboardCanvas.blocksRaycasts = false;
    }


    /// <summary>
    /// Callback for when the leaderboard hides itself.
    /// </summary>
    private void OnHidden()
    {
        //Making black scrim off
        blackScrim.interactable = false;
        blackScrim.blocksRaycasts = false;

        //Hiding main canvas
        leaderboardCanvas.alpha = 0;
    }
}
