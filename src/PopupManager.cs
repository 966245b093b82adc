/*
 * Shows one popup at a time from the PopupEventObject children of a persistent window, fading and
 * sliding it in and out with LeanTween. TriggerPopupOn picks the first child with the requested
 * type whose PlayerPrefs flag, keyed by the type's name, is not set, and a show-once request then
 * sets that flag so the popup never returns. On every load of the Main scene, after a delay, the
 * Facebook login and rate-us checks may request their popups. TriggerPopupOff clears the busy flag
 * so the next request can run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class PopupManager : MonoBehaviour {

    public static PopupManager instance;

    public CanvasGroup popupWindow;
    private PopupEventObject[] popupChildren;

    public bool showFacebookLogin = false;

    [Header("Testing")]
    public PopupEventObject.PopupEventTypes testEvent;
    private bool isPopupOn = false;

    [Header("Settings")]
    public float fadeInSpeed = 0.6f;
    public float fadeOutSpeed = 0.3f;
    public float moveSpeed = 0.3f;

    [Header("Unique Pop Ups")]
    public float delayUniquePopUps = 2.5f;
    public bool showRateUs = true;
    public int levelToRateUs = 10;


    private void Awake() {
        if (!instance) {
            instance = this;
            DontDestroyOnLoad(this);
            SceneManager.sceneLoaded += ResetTrackPopups;
        } else {
            Destroy(gameObject);
        }
    }

    void Start () {
        popupWindow.alpha = 0;
        // Inactive children are skipped by default here, so popups must be active at Start to be
        // collected; TriggerPopupOff then hides them all.
        popupChildren = popupWindow.GetComponentsInChildren<PopupEventObject>();
        TriggerPopupOff();
    }

    public void TriggerPopupOn(PopupEventObject.PopupEventTypes eventType, bool showOnce = false) {

        if (isPopupOn) {
            Debug.LogWarning("A popup is currently on.");
            return;
        }

        if (Player.instance.gameStarted) {
            Debug.LogWarning("Can't display any pop ups because the game has started.");
            return;
        }

        for (int i = 0; i < popupChildren.Length; i++) {

            // A repeatable request deletes the flag every pass, so the match check below always
            // reads 0 and the popup shows even if it was marked earlier.
            if (!showOnce) { PlayerPrefs.DeleteKey(eventType.ToString()); }

            // Only the first matching child is shown; the break stops further ones.
            if (popupChildren[i].eventType == eventType && (PlayerPrefs.GetInt(eventType.ToString()) == 0)) {

                popupChildren[i].gameObject.SetActive(true);
                PopupBehavior(true);
                
                if (showOnce) { PlayerPrefs.SetInt(eventType.ToString(), 1); }
                isPopupOn = true;
                break;

            } else if (i == popupChildren.Length-1 && popupWindow.alpha == 0) {

                if (PlayerPrefs.GetInt(eventType.ToString()) == 0) {
                    Debug.LogWarning("No object is inserted to the children in the Popup Window hierarachy.");
                }

                if (PlayerPrefs.GetInt(eventType.ToString()) == 1) {
                    Debug.LogWarning("The Popup is set to show once only.");
                }
                
            }
        }
    }

    public void TriggerPopupOff() {
        PopupBehavior(false);
        isPopupOn = false;
    }

    public void ResetPopupData() {

        for (int i = 0; i < popupChildren.Length; i++) {
            PlayerPrefs.DeleteKey(popupChildren[i].eventType.ToString());
        }

    }

    private void PopupBehavior(bool triggerOn) {

        if (triggerOn) {
            LeanTween.alphaCanvas(popupWindow, 1.0f, fadeInSpeed).setEase(LeanTweenType.easeInOutCirc);
            // Y 0 is the on-screen spot; hiding slides the window down to -2000.
            LeanTween.moveY(popupWindow.GetComponent<RectTransform>(), 0f, moveSpeed);
        }

        if (!triggerOn) {
            LeanTween.alphaCanvas(popupWindow, 0.0f, fadeOutSpeed).setEase(LeanTweenType.easeInOutCirc);
            LeanTween.moveY(popupWindow.GetComponent<RectTransform>(), -2000f, moveSpeed);


            // Children are switched off only after the fade-out time, so the popup stays visible
            // while it fades.
            LeanTween.delayedCall(fadeOutSpeed, () => {

                for (int i = 0; i < popupChildren.Length; i++) {
                    popupChildren[i].gameObject.SetActive(false);
                }

            });
        }

    }

    private void TrackUniquePopups() {

        // Both checks run in one delayed call; if the Facebook popup opens, the busy flag makes
        // the rate-us request return with a warning.
        LeanTween.delayedCall(delayUniquePopUps, () => {

            if (showFacebookLogin) {
                FacebookPopupBehavior();
            }

            if (showRateUs) {
                RateUsPopupBehavior();
            }
        });
         
    }

    private void ResetTrackPopups(Scene scene, LoadSceneMode loadSceneMode) {

        if (scene.name == "Main") {
            TrackUniquePopups();
        } 
    }

    private void FacebookPopupBehavior() {
        if (!FB.IsLoggedIn && (!Player.instance.gameStarted)) {
            TriggerPopupOn(PopupEventObject.PopupEventTypes.FacebookLogin, false);
        }
    }

    private void RateUsPopupBehavior() {
        // With the default of 10 this first asks at level 11, and as show-once it appears a single
        // time until ResetPopupData clears the flags.
        if (LevelManager.instance.GetCurrentLevel() > levelToRateUs && (!Player.instance.gameStarted)) {
            TriggerPopupOn(PopupEventObject.PopupEventTypes.RateUs, true);
        }
    }

}
