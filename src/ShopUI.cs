/*
 * Drives the shop overlay as a singleton that persists across scenes. At start, the shop canvas
 * and a black scrim are invisible and non-interactive, and the menu sits one canvas height below
 * view. ShowShop raises OnShowShop, registers the back button, and greys out the gentleman item if
 * it is already unlocked. It then slides the menu up and fades the scrim in, and shows a
 * no-connection panel when the device reports no network. HideShop reverses the slide and fade,
 * and OnHidden, run when the slide ends, turns off the remaining interactivity.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopUI : MonoBehaviour
{
    public static ShopUI instance;
    private static readonly float animationTime = 0.3f;

    [Header("UI")]
    public RectTransform masterRectTransform;
    public CanvasGroup shopCanvas;
    public CanvasGroup blackScrim;
    public RectTransform shopMenu;
    public GameObject noConnectionPanel;

    public GradientColor menuAnimation;
    public Button backButton;

    public CanvasGroup gentlemanButtonGroup;
    public Text gentlemanText;
    public Text gentlemanOwnedText;

    [Header("Ref")]
    public AccessoryRewardObject gentleman;

    public static System.Action OnShowShop, OnHideShop;

    /// <summary>
    /// Only the first instance is kept, and its parent object persists across scene loads. Any
    /// later copy destroys its whole parent, so the shop and its siblings live and die together
    /// under that parent.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(transform.parent.gameObject);
        }
        else
        {
            Destroy(transform.parent.gameObject);
        }
    }

    void Start()
    {
        SetupMenuStartPositions();
    }

    void SetupMenuStartPositions()
    {
        shopCanvas.alpha = 0;
        shopCanvas.interactable = false;
        shopCanvas.blocksRaycasts = false;

        blackScrim.alpha = 0;
        blackScrim.interactable = false;
        blackScrim.blocksRaycasts = false;

        // Places the menu one full canvas height below centre; HideShop tweens back to this same
        // Y.
        shopMenu.localPosition = new Vector3(0, -masterRectTransform.sizeDelta.y, 0);
    }

    public void GentlemanOwned()
    {
        gentlemanButtonGroup.interactable = false;
        gentlemanText.gameObject.SetActive(false);
        gentlemanOwnedText.gameObject.SetActive(true);
        gentlemanButtonGroup.GetComponent<Image>().color = Color.grey;
    }

    public void ShowShop()
    {
        if (OnShowShop != null)
            OnShowShop();

        menuAnimation.enabled = true;
        BackButtonHandler.instance.SetButton(backButton);

        if (UnlocksManager.instance.CheckUnlocked(gentleman, false))
            GentlemanOwned();

        shopCanvas.alpha = 1;
        shopCanvas.interactable = true;
        shopCanvas.blocksRaycasts = true;

        // The scrim blocks raycasts at once, before its fade finishes, so taps behind the shop are
        // caught during the animation.
        LeanTween.alphaCanvas(blackScrim, 1, animationTime);
        blackScrim.interactable = true;
        blackScrim.blocksRaycasts = true;
        // Slides the menu to a local Y of -40 over animationTime (0.3 s).
        LeanTween.moveLocalY(shopMenu.gameObject, -40, animationTime);

        AnalyticsManager.instance.IAPStep("Shop Open");

        noConnectionPanel.SetActive(!CheckInternetAvailability());
    }

    public void HideShop()
    {
        if (OnHideShop != null)
            OnHideShop();

        menuAnimation.enabled = false;

        LeanTween.moveLocalY(shopMenu.gameObject, -masterRectTransform.sizeDelta.y, animationTime).setOnComplete(OnHidden);
        LeanTween.alphaCanvas(blackScrim, 0, animationTime);
        // Only the shop canvas's raycast blocking is dropped at once; its alpha and interactable
        // stay on until OnHidden runs after the slide.
        shopCanvas.blocksRaycasts = false;
    }

    void OnHidden()
    {
        blackScrim.interactable = false;
        blackScrim.blocksRaycasts = false;
        shopCanvas.alpha = 0;
        shopCanvas.interactable = false;

        // If the bundle screen is active, its spotlight model is shown again once the shop is
        // fully hidden.
        if (BundleUI.instance.gameObject.activeInHierarchy)
            BundleUI.instance.spotlightModelParent.SetActive(true);
    }

    /// <summary>
    /// Returns true only for carrier data or local network reachability; any other value gives
    /// false. Unity's reachability reports the connection type, not a confirmed route to a server.
    /// </summary>
    public bool CheckInternetAvailability()
    {
        bool state;
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                state = true;
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                state = true;
                break;
            default:
                state = false;
                break;

        }
        print("Internet: " + state);
        return state;
    }
}
