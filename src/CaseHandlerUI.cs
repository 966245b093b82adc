/*
 * Fills one case's menu card: a localised title, up to three cost slots and a row of prize icons.
 * Setup takes the CaseHandler, copies its cost into a fresh Currency and reads the current prize
 * list for the case's colour. Each cost slot takes the next nonzero currency in green, yellow, red
 * order. Prize slots show the reward icon with a rarity-coloured outline or a dimmed empty
 * outline. OpenShop opens the shop only when a ShopUI instance exists.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CaseHandlerUI : MonoBehaviour
{
    public Text title;
    public CaseHandler.CaseType type;
    public Button playButton;
    public GameObject shopButtonOverlay;
    public List<LanguageText> playButtonText;
    public OutlineAnimation playButtonAnimation;

    public Image[] currencyIcon;
    public Text[] currencyText;
    public Sprite[] coinSprites;

    public Image[] prizeIcons;
    public Image[] prizeOutlines;
    public CaseHandler caseHandler;

    public void Setup(CaseHandler _caseHandler)
    {
        int costSlotCount = 0;
        // A new Currency, so zeroing its fields below leaves the case's own cost untouched.
        Currency cost = new Currency(_caseHandler.cost.green, _caseHandler.cost.yellow, _caseHandler.cost.red, 0);

        caseHandler = _caseHandler;
        type = _caseHandler.type;

        switch (type)
        {
            case CaseHandler.CaseType.Green:
                title.text = LanguageController.instance.greenColorTitle[(int)LanguageController.language];

                break;
            case CaseHandler.CaseType.Yellow:
                title.text = LanguageController.instance.yellowColorTitle[(int)LanguageController.language];

                break;
            case CaseHandler.CaseType.Red:
                title.text = LanguageController.instance.redColorTitle[(int)LanguageController.language];

                break;
            case CaseHandler.CaseType.Multi:
                // Multi cases use their own per-language title list instead of a shared colour
                // title.
                title.text = _caseHandler.title[(int)LanguageController.language];

                break;
        }
        // Prefixes the title on each call, so running Setup twice on the same card stacks the
        // prefix.
        gameObject.name = title.text + " " + gameObject.name;

        // costSlotCount is the number of currencies with a nonzero cost, which is how many cost slots
        // are shown.
        if (cost.green > 0)
        {
            costSlotCount++;
        }
        if (cost.yellow > 0)
        {
            costSlotCount++;
        }
        if (cost.red > 0)
        {
            costSlotCount++;
        }

        for (int i = 0; i < currencyIcon.Length; i++)
        {
            if (i < costSlotCount)
            {
                currencyIcon[i].gameObject.SetActive(true);
                if (cost.green > 0)
                {
                    // Zeroing each currency once it is shown makes the next slot move on to the
                    // next nonzero currency; with green 0, yellow 3, red 5, slot 0 shows yellow x
                    // 3 and slot 1 shows red x 5.
                    currencyIcon[i].sprite = coinSprites[0];
                    currencyText[i].text = "x " + cost.green.ToString();
                    cost.green = 0;
                }
                else if (cost.yellow > 0)
                {
                    currencyIcon[i].sprite = coinSprites[1];
                    currencyText[i].text = "x " + cost.yellow.ToString();
                    cost.yellow = 0;
                }
                else if (cost.red > 0)
                {
                    currencyIcon[i].sprite = coinSprites[2];
                    currencyText[i].text = "x " + cost.red.ToString();
                    cost.red = 0;
                }
            }
            else
            {
                // Slots past the nonzero currency count only have their icon object hidden.
                currencyIcon[i].gameObject.SetActive(false);
            }
        }

        // This empty list is replaced by the switch whenever the type matches one of the four
        // cases.
        List<RewardObject> rewards = new List<RewardObject>();
        switch (type)
        {
            case CaseHandler.CaseType.Green:
                rewards = PinballCaseManager.instance.currentGreenPrizes;
                break;
            case CaseHandler.CaseType.Yellow:
                rewards = PinballCaseManager.instance.currentYellowPrizes;
                break;
            case CaseHandler.CaseType.Red:
                rewards = PinballCaseManager.instance.currentRedPrizes;
                break;
            case CaseHandler.CaseType.Multi:
                rewards = PinballCaseManager.instance.currentMultiPrizes;
                break;
        }

        for (int i = 0; i < prizeIcons.Length; i++)
        {
            // Icon slots beyond the prize count are left as they were.
            if (i < rewards.Count)
            {
                if (rewards[i] != null)
                {
                    prizeIcons[i].gameObject.SetActive(true);
                    prizeIcons[i].sprite = rewards[i].icon;
                    prizeOutlines[i].canvasRenderer.SetAlpha(1f);
                    // The outline fades to the rarity colour picked by the reward's tier over one
                    // second.
                    prizeOutlines[i].CrossFadeColor(ColorManager.instance.rarityColors[(int)rewards[i].tier], 1f, false, false);
                }
                else
                {
                    // An empty prize slot keeps a faint outline at quarter alpha with the icon
                    // hidden.
                    prizeOutlines[i].canvasRenderer.SetAlpha(0.25f);
                    prizeIcons[i].gameObject.SetActive(false);
                }
            }
        }
    }

    public void OpenShop()
    {
        if (ShopUI.instance)
        {
            ShopUI.instance.ShowShop();
        }
    }
}
