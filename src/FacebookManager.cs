/*
 * Wraps the Facebook Unity SDK for login, score posting, friend leaderboards and profile pictures,
 * and reports outcomes through static events that UI code subscribes to. A persistent singleton
 * initialises the SDK in Awake, and a successful init logs in automatically when the save file's
 * flag is set. Login asks for read permissions and then publish permissions before firing FB_Login
 * and fetching friend scores. Graph score responses are parsed with JsonUtility into FBUserScore
 * entries kept in FriendScores and PersonalScore, reconciling the saved high score with the remote
 * one so the larger wins. Pictures are cached on those entries, and a coroutine counts batched
 * downloads before firing one event.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections;

public class FacebookManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; later copies destroy their GameObject.
    /// </summary>
    public static FacebookManager instance;
    
    /// <summary>
    /// Sprite that every new FBUserScore starts with and that a failed download falls back to.
    /// </summary>
    public Sprite defaultUserSprite;
    
    #region APP_ID
    
    private const string APP_ID = "YOUR_FACEBOOK_APP_ID";
    
    #endregion

    #region APP_REQUEST 

    //https://developers.facebook.com/docs/unity/reference/current/FB.AppRequest/
    
    #endregion
    
    #region SCORES

    //https://developers.facebook.com/docs/graph-api/reference/v4.0/user/scores/

    private const string POST_SCORE_PLAYER = "/me/scores";
    /// <summary>
    /// The personal paths are identical and differ only by HTTP method; the app-level path feeds
    /// FriendCallback.
    /// </summary>
    private const string GET_SCORE_PLAYER = "/me/scores";
    private const string DELETE_SCORE_PLAYER = "/me/scores";
    private const string GET_SCORE_FRIENDS = "/" + APP_ID + "/scores";
    private const string DELETE_SCORE_ALL = "/" + APP_ID + "/scores";
    
    #endregion
    
    #region PROFILE_PICTURE
    
    //https://developers.facebook.com/docs/graph-api/reference/user/picture/
    
    #endregion
    
    #region TEST
    
    public GameObject facebookCanvas;
    /// <summary>
    /// Test UI filled by the TEST region's PersonalTest chain.
    /// </summary>
    public Image pictureTest;
    public Text scoreTest;
    
    #endregion
    
    #region EVENTS

    /// <summary>
    /// Static events whose Trigger methods null-check before invoking; every argument object they
    /// build has success set to true.
    /// </summary>
    public static event FacebookEvent FB_Login;
    public static event FacebookEvent FB_LoginCancelled;
    public static event FacebookEvent FB_Logout;
    public static event FacebookEvent FB_PersonalScore;
    public static event FacebookEvent FB_FriendScore;
    public static event FacebookEvent FB_ProfilePicture;
    
    /// <summary>
    /// Fires once all pictures in a batch have loaded or failed, carrying the whole FriendScores
    /// list rather than just the batch.
    /// </summary>
    public static event FacebookEvent FB_BatchProfilePictures;
    
    private static void TriggerLogin()
    {
        if (FB_Login != null)
            FB_Login();
    }

    private static void TriggerLoginCancelled()
    {
        if (FB_LoginCancelled != null)
            FB_LoginCancelled();
    }

    private static void TriggerLogout()
    {
        if (FB_Logout != null)
            FB_Logout();
    }

    private static void TriggerPersonalScore(FBUserScore _score)
    {
        if (FB_PersonalScore != null)
            FB_PersonalScore(new FacebookEventArgs(true, _personal: _score));
    }

    private static void TriggerFriendScore(List<FBUserScore> _scores)
    {
        if (FB_FriendScore != null)
            FB_FriendScore(new FacebookEventArgs(true, _friends: _scores));
    }

    private static void TriggerProfilePicture(Sprite _picture)
    {
        if (FB_ProfilePicture != null)
            FB_ProfilePicture(new FacebookEventArgs(true, _picture: _picture));
    }

    private static void TriggerBatchProfilePictures(List<FBUserScore> _scores)
    {
        if (FB_BatchProfilePictures != null)
            FB_BatchProfilePictures(new FacebookEventArgs(true, _friends: _scores));
    }

    #endregion
    
    #region PROPERTIES
    
    /// <summary>
    /// Null until a fetch finds the player's own score; PostHighScore treats null as having no
    /// score yet.
    /// </summary>
    public FBUserScore PersonalScore { get; private set; }
    /// <summary>
    /// After each friend fetch this is sorted highest score first, with scores of zero or less
    /// removed.
    /// </summary>
    public List<FBUserScore> FriendScores { get; private set; }

    public bool IsLoggedIn { get => FB.IsLoggedIn; private set => IsLoggedIn = value; }

    /// <summary>
    /// Reads the permissions on the current access token, so it is only meaningful while logged in.
    /// </summary>
    public bool HasFriendsPerm { get => AccessToken.CurrentAccessToken.Permissions.Contains("user_friends"); private set => HasFriendsPerm = value; }

    public bool HasPublishPerm
    {
        get => AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions");
        private set => HasPublishPerm = value;
    }

    #endregion

    /// <summary>
    /// Incremented by each batched picture callback, success or failure, and polled by
    /// BatchedProfilePictures.
    /// </summary>
    private int batchProfilePicturesCounter;
    
    #region INIT

    private void Awake()
    {
        if (instance)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(this.gameObject);
        
        // Created before Init so that callbacks from auto-login have a list to fill.
        FriendScores = new List<FBUserScore>();

        Init();
    }

    #endregion

    #region TEST

    public void ShowFacebook()
    {
        facebookCanvas.SetActive(true);
    }

    public void HideFacebook()
    {
        facebookCanvas.SetActive(false);
    }
    
    public void LoginTest()
    {
        // One-shot handler: TestLogin unsubscribes itself on the first login and posts the saved
        // high score.
        FB_Login += TestLogin;
        
        Login();
    }

    void TestLogin(FacebookEventArgs args)
    {
        FB_Login -= TestLogin;
        
        PostScore(SaveManager.instance.saveData.player_highScore);
    }

    public void PersonalTest()
    {
        FB_PersonalScore += TestScore;
        
        GetPersonalScore();
    }

    void TestScore(FacebookEventArgs args)
    {
        // Chains to a picture request for the returned id, using another self-removing handler.
        FB_PersonalScore -= TestScore;
        
        scoreTest.text = "Name: " + args.personalScore.name + " Score: " + args.personalScore.score;
        
        FB_ProfilePicture += TestPicture;
        
        GetProfilePicture(args.personalScore.id);
    }

    void TestPicture(FacebookEventArgs args)
    {
        FB_ProfilePicture -= TestPicture;

        pictureTest.sprite = args.picture;
    }
    
    #endregion

    #region INITIALIZATION

    public void Init()
    {
        // Guarded because Login also calls Init when the SDK is not yet initialised.
        if (!FB.IsInitialized)
            FB.Init(InitCallback, HideCallback);
    }

    void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();

            // The saved flag is set by a successful login and cleared by Logout.
            if (SaveManager.instance.saveData.facebookAutoLogin == true) Login();
        }
        else
        {
            Debug.LogWarning("Facebook failed to initialize.");
        }
    }

    void HideCallback(bool isGameShown)
    {
        // The SDK passes false when the game is hidden; only a return to the game reactivates the
        // app.
        if (isGameShown == false)
            return;
        
        FB.ActivateApp();
    }
    
    #endregion
    
    #region LOGIN/OUT
    
    /// <summary>
    /// Read and publish permissions are requested in two separate login calls, read first.
    /// </summary>
    private static readonly List<string> readPerms = new List<string>() {"public_profile", "user_friends"};
    private static readonly List<string> publishPerms = new List<string>() {"publish_actions"};

    public void Login()
    {
        // Logged-out with the SDK ready opens the read login. Uninitialised only calls Init, so a
        // login follows solely through auto-login in InitCallback. Already logged in skips the
        // dialogs and acts like a finished login.
        if(FB.IsInitialized && !FB.IsLoggedIn)
            FB.LogInWithReadPermissions(readPerms, LoginCallback);
        else if (!FB.IsInitialized)
        {
            Init();
        }
        else
        {
            SaveManager.instance.saveData.facebookAutoLogin = true;
            
            TriggerLogin();
            GetFriendScores();
        }
    }

    void LoginCallback(ILoginResult result)
    {
        if (result.Cancelled == false)
        {
            // Publish permissions are requested only after the read login succeeds; an error logs
            // and fires no event.
            if (result.Error == null)
                FB.LogInWithPublishPermissions(publishPerms, PublishCallback);
            else
                Debug.LogError("Error logging in: " + result.Error);
        }
        else
        {
            TriggerLoginCancelled();
        }
    }
    
    void PublishCallback(ILoginResult result)
    {
        if (result.Cancelled == false)
        {
            if (result.Error == null)
            {
                AnalyticsManager.instance.SocialPlatformLogin("Facebook");

                // A successful publish login enables auto-login for later sessions.
                SaveManager.instance.saveData.facebookAutoLogin = true;
                
                TriggerLogin();
                GetFriendScores();
            }
            else
                Debug.LogError("Error logging in: " + result.Error);
        }
        else
        {
            TriggerLoginCancelled();
        }
    }

    public void Logout()
    {
        if (FB.IsInitialized && FB.IsLoggedIn)
        {
            SaveManager.instance.saveData.facebookAutoLogin = false;
            
            FB.LogOut();
            // FB.LogOut takes no callback, so the coroutine polls each frame until the SDK reports
            // logged out before firing FB_Logout.
            StartCoroutine(LogoutSuccess());
        }
    }

    IEnumerator LogoutSuccess() {
        yield return new WaitUntil(() => { return !FB.IsLoggedIn; });
        
        AnalyticsManager.instance.SocialPlatformLogout("Facebook");

        TriggerLogout();
    }
    #endregion
    
    #region POST SCORE
    
    public void PostScore(int _score)
    {
        // Posts without comparing to any stored score; DefaultCallback only logs errors and
        // triggers no refresh.
        if (FB.IsInitialized && FB.IsLoggedIn && HasPublishPerm)
        {
            Dictionary<string, string> formData = new Dictionary<string, string>()
            {
                {"score", _score.ToString()}
            };
            
            FB.API(POST_SCORE_PLAYER, HttpMethod.POST, DefaultCallback, formData);
        }
    }

    public void PostHighScore(int _score)
    {
        if (FB.IsInitialized && FB.IsLoggedIn && HasPublishPerm)
        {
            //Only post new high scores
            if (PersonalScore == null || _score > PersonalScore.score)
            {
                // Example: with PersonalScore at 120, posting 100 does nothing, while 150 posts
                // and on success refetches friend scores.
                Dictionary<string, string> formData = new Dictionary<string, string>()
                {
                    {"score", _score.ToString()}
                };

                FB.API(POST_SCORE_PLAYER, HttpMethod.POST, PersonalDefaultCallback, formData);
            }
        }
    }

    public void PostDefaultScore(int _score)
    {
        // Same request as PostHighScore without the comparison; used when the server holds no
        // score for the player.
        if (FB.IsInitialized && FB.IsLoggedIn && HasPublishPerm)
        {
            Dictionary<string, string> formData = new Dictionary<string, string>()
            {
                {"score", _score.ToString()}
            };

            FB.API(POST_SCORE_PLAYER, HttpMethod.POST, PersonalDefaultCallback, formData);
        }
    }
    
    #endregion
    
    #region GET SCORES

    public void GetPersonalScore()
    {
        if (FB.IsInitialized && FB.IsLoggedIn)
        {
            FB.API(GET_SCORE_PLAYER, HttpMethod.GET, PersonalCallback);
        }
    }

    public void GetFriendScores()
    {
        if (FB.IsInitialized && FB.IsLoggedIn)
        {
            // The app-level path returns the player's and friends' scores, handled by
            // FriendCallback.
            FB.API(GET_SCORE_FRIENDS, HttpMethod.GET, FriendCallback);
        }
    }

    #endregion

    #region DEFAULT CALLBACKS

    void PersonalCallback(IGraphResult result)
    {
        if (result.Error == null)
        {
            var friendData = JsonUtility.FromJson<FBRootScores>(result.RawResult);

            // An empty data list means no score is on the server, so the saved high score is
            // posted as the starting value.
            if (friendData.data != null && friendData.data.Count > 0 && friendData.data[0] != null)
            {
                PersonalScore = new FBUserScore(friendData.data[0]);
                
                // The larger score wins on both sides: saved 300 against remote 250 posts 300,
                // while saved 200 against remote 250 overwrites the save with 250.
                if (SaveManager.instance.saveData.player_highScore > PersonalScore.score)
                {
                    PostHighScore(SaveManager.instance.saveData.player_highScore);
                    // Set locally at once so the event carries the new value before the post
                    // completes.
                    PersonalScore.score = SaveManager.instance.saveData.player_highScore;
                }
                else
                {
                    SaveManager.instance.saveData.player_highScore = PersonalScore.score;
                }
                
                TriggerPersonalScore(PersonalScore);
            }
            else
            {
                PostDefaultScore(SaveManager.instance.saveData.player_highScore);
            }
        }
        else
        {
            Debug.LogError("Error getting user score: " + result.Error);
        }
    }

    void FriendCallback(IGraphResult result)
    {
        if (result.Error == null)
        {
            var friendData = JsonUtility.FromJson<FBRootScores>(result.RawResult);

            // The first fetch builds the list from scratch; later fetches merge by user id, which
            // keeps the pictures cached on existing entries.
            if (FriendScores.Count == 0)
            {
                bool foundSelf = false;
                
                for (int i = 0; i < friendData.data.Count; i++)                            
                {                                                                          
                    FriendScores.Add(new FBUserScore(friendData.data[i]));

                    // The player's entry is matched by the token's user id and stored as a
                    // separate FBUserScore from the copy added to the list.
                    if (PersonalScore == null && friendData.data[i].user.id == AccessToken.CurrentAccessToken.UserId)
                    {
                        PersonalScore = new FBUserScore(friendData.data[i]);

                        if (SaveManager.instance.saveData.player_highScore > friendData.data[i].score)
                        {
                            PostHighScore(SaveManager.instance.saveData.player_highScore);
                            // Updates both the personal copy and the list entry just added, which
                            // is the last element.
                            PersonalScore.score = FriendScores[FriendScores.Count - 1].score = SaveManager.instance.saveData.player_highScore;
                        }
                        else
                        {
                            SaveManager.instance.saveData.player_highScore = friendData.data[i].score;
                        }

                        foundSelf = true;
                    }
                }

                // When the player has no entry, the saved score is posted, and its success
                // callback triggers a new fetch that takes the merge path.
                if (!foundSelf)
                {
                    PostDefaultScore(SaveManager.instance.saveData.player_highScore);
                }
            }
            else
            {
                for (int i = 0; i < friendData.data.Count; i++)
                {
                    bool alreadyListed = false;
                    int listedIndex = -1;
                    // Linear search by id, so a merge costs response size times list size.
                    for (int j = 0; j < FriendScores.Count; j++)
                    {
                        if (friendData.data[i].user.id == FriendScores[j].id)
                        {
                            alreadyListed = true;
                            listedIndex = j;
                            break;
                        }
                    }

                    if (alreadyListed && listedIndex != -1)
                    {
                        // Existing entries are updated in place; the list is re-sorted after the
                        // merge.
                        FriendScores[listedIndex].score = friendData.data[i].score;
                        if(PersonalScore != null && FriendScores[listedIndex].id == PersonalScore.id)
                        {
                            if (SaveManager.instance.saveData.player_highScore > friendData.data[i].score)
                            {
                                PostHighScore(SaveManager.instance.saveData.player_highScore);
                                PersonalScore.score = FriendScores[listedIndex].score = SaveManager.instance.saveData.player_highScore;
                            }
                            else
                            {
                                SaveManager.instance.saveData.player_highScore = PersonalScore.score = friendData.data[i].score;
                            }
                        }
                    }
                    else
                    {
                        // Players first seen during a merge set PersonalScore without reconciling
                        // against the save.
                        if (PersonalScore == null && friendData.data[i].user.id == AccessToken.CurrentAccessToken.UserId)
                        {
                            PersonalScore = new FBUserScore(friendData.data[i]);
                        }
                        
                        FriendScores.Add(new FBUserScore(friendData.data[i]));
                    }
                }
            }
            // Ties on score are ordered by name, also descending.
            FriendScores = FriendScores.OrderByDescending(data => data.score).ThenByDescending(data => data.name).ToList();

            // Iterating backwards keeps the indices valid while removing, e.g. sorted scores 50,
            // 20, 0 become 50, 20.
            for (int i = FriendScores.Count - 1; i >= 0; i--)
            {
                if (FriendScores[i].score <= 0)
                {
                    FriendScores.RemoveAt(i);
                }
            }
            
            TriggerFriendScore(FriendScores);
        }
        else
        {
            Debug.LogError("Error getting user/friend scores: " + result.Error);
        }
    }

    void PersonalDefaultCallback(IGraphResult result)
    {
        if (result.Error == null)
        {
            // A successful post refreshes FriendScores, which re-runs reconciliation and fires
            // FB_FriendScore.
            GetFriendScores();
        }
        else
        {
            Debug.LogError("Error posting user score: " + result.Error);
        }
    }

    void DefaultCallback(IGraphResult result)
    {
        if (result.Error == null)
        {
        }
        else
        {
            Debug.LogError("Error posting score: " + result.Error);
        }
    }
    #endregion
    
    #region GET PROFILE PICTURE
    
    public void GetProfilePicture(string id = "me", int size = 512, bool isBatch = false)
    {
        bool hasData = false;
        int index = -1;

        for (int i = 0; i < FriendScores.Count; i++)
        {
            // The id "me" also matches the local user's entry through the token id; only a
            // downloaded picture counts as cached, not the default sprite.
            if (FriendScores[i].id == id || (id == "me" && FriendScores[i].id == AccessToken.CurrentAccessToken.UserId))
            {
                if (FriendScores[i].picture != null && !FriendScores[i].usingDefaultSprite)
                {
                    hasData = true;
                    index = i;
                    break;
                }
                
            }
        }

        if (hasData && index != -1)
        {
            // A cache hit fires FB_ProfilePicture immediately with no request.
            TriggerProfilePicture(FriendScores[index].picture);
        }
        else
        {
            // Requests a square picture, e.g. size 512 gives width=512&height=512.
            FB.API(id + "/picture?width=" + size + "&height=" + size, HttpMethod.GET, delegate(IGraphResult result)
            {
                if (result.Error == null)
                {
                    // Clamp keeps sampling at the sprite's edges from wrapping to the opposite
                    // side.
                    result.Texture.wrapMode = TextureWrapMode.Clamp;
                    result.Texture.Apply();
                    Sprite pictureSprite = Sprite.Create(result.Texture, new Rect(0, 0, result.Texture.width, result.Texture.height), new Vector2(0.5f, 0.5f));

                    for (int i = 0; i < FriendScores.Count; i++)
                    {
                        // The sprite is stored only on an entry whose id equals the requested id
                        // exactly.
                        if (FriendScores[i].id == id)
                        {
                            FriendScores[i].picture = pictureSprite;
                            FriendScores[i].usingDefaultSprite = false;

                            break;
                        }
                    }

                    // Batch requests add to the counter instead of firing an event per picture.
                    if(isBatch)
                        batchProfilePicturesCounter++;
                    else
                        TriggerProfilePicture(pictureSprite);
                }
                else
                {
                    // On failure the entry keeps the default sprite flag, so a later populate call
                    // retries it.
                    for (int i = 0; i < FriendScores.Count; i++)
                    {
                        if (FriendScores[i].id == id)
                        {
                            FriendScores[i].picture = defaultUserSprite;
                            FriendScores[i].usingDefaultSprite = true;

                            break;
                        }
                    }
                    
                    // Failures count too, so one failed download does not stall the batch.
                    if(isBatch)
                        batchProfilePicturesCounter++;
                    
                    Debug.LogError("Error getting user profile picture: " + result.Error);
                }
            });
        }
    }

    /// <summary>
    /// Targets only entries without a real picture. The non-batch path fires FB_ProfilePicture per
    /// finished download; the batch path waits for all of them and fires FB_BatchProfilePictures
    /// once.
    /// </summary>
    public void PopulateProfilePictures(int size = 512, bool batch = false)
    {
        if(batch)
        {
            List<FBUserScore> batchedScores = new List<FBUserScore>();

            for (int i = 0; i < FriendScores.Count; i++)
            {
                if (FriendScores[i].usingDefaultSprite || FriendScores[i].picture == null)
                    batchedScores.Add(FriendScores[i]);
            }

            if(batchedScores.Count > 0)
                StartCoroutine(BatchedProfilePictures(batchedScores, size));
        }
        else 
        {
            for (int i = 0; i < FriendScores.Count; i++)
            {
                if ((FriendScores[i].usingDefaultSprite || FriendScores[i].picture == null))
                    GetProfilePicture(FriendScores[i].id, size);
            }
        }
    }

    IEnumerator BatchedProfilePictures(List<FBUserScore> batch, int size = 512)
    {
        // Reset before the requests are sent; their callbacks arrive on later frames, and the loop
        // below polls once per frame until the count matches.
        batchProfilePicturesCounter = 0;
        
        for (int i = 0; i < batch.Count; i++)
        {
            GetProfilePicture(batch[i].id, size, true);
        }

        while (batchProfilePicturesCounter < batch.Count)
        {
            yield return null;
        }
        
        TriggerBatchProfilePictures(FriendScores);
    }

    #endregion

    public void SendAppRequest()
    {
        // Sends an app request message with at most 10 recipients; the result is only logged.
        FB.AppRequest("Check this game out!", null, null, null, 10, string.Empty, null, RequestCallback);
    }

    void RequestCallback(IAppRequestResult result)
    {
        Debug.Log(result.RawResult);
    }

    /// <summary>
    /// The null default lets login and logout events fire with no payload.
    /// </summary>
    public delegate void FacebookEvent(FacebookEventArgs result = null);

    /// <summary>
    /// One argument type serves all events; only the field matching the event is set and the rest
    /// stay null.
    /// </summary>
    public class FacebookEventArgs
    {
        public FBUserScore personalScore;
        public List<FBUserScore> friendScores;
        public Sprite picture;

        public bool success = true;

        public FacebookEventArgs(bool _success = true, FBUserScore _personal = null, List<FBUserScore> _friends = null, Sprite _picture = null)
        {
            success = _success;
            personalScore = _personal;
            friendScores = _friends;
            picture = _picture;
        }
    }

    #region SCORE CLASSES

    /// <summary>
    /// These serializable classes mirror the Graph scores JSON so that JsonUtility can fill them,
    /// which requires the field names to match the JSON keys.
    /// </summary>
    [System.Serializable]
    public class FBUser
    {
        public string name;
        public string id;
    }

    [System.Serializable]
    public class FBScore
    {
        public int score;
        public FBUser user;
    }

    [System.Serializable]
    public class FBRootScores
    {
        public List<FBScore> data;
    }

    [System.Serializable]
    public class FBRootPostScore
    {
        public bool success;
    }
    
    /// <summary>
    /// Runtime entry built from a parsed score, with picture state added; its constructor reads the
    /// manager singleton, so that must exist first.
    /// </summary>
    public class FBUserScore
    {
        public string name;
        public string id;
        public bool isLocalUser;
        public int score;
        public Sprite picture;
        public bool usingDefaultSprite;

        public FBUserScore(FBScore _data)
        {
            name = _data.user.name;
            id = _data.user.id;
            
            // isLocalUser is only set here, at construction.
            if (instance.IsLoggedIn && id == AccessToken.CurrentAccessToken.UserId)
                isLocalUser = true;
            
            score = _data.score;
            
            // Starts flagged as using the default sprite, so picture population treats it as
            // missing.
            picture = instance.defaultUserSprite;
            usingDefaultSprite = true;
        }
    }
    #endregion
}
