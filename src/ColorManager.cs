/*
 * Recolours the battery indicators, the character-themed obstacle materials and images, the
 * background, the fog colour and a circuit shader. It uses the battery level read from
 * PersistentUI and the current character's colours from CharacterManager. ChangeBatteryColors
 * paints the battery items and then calls ChangeThemedColors, which calls ChangeBackgroundColors,
 * so one call refreshes the whole scene. The themed and circuit steps scale colours by linear
 * factors of the level with a floor above zero. SetFog separately writes linear fog distances to
 * RenderSettings.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start and end distances for linear fog, handed as a pair to SetFog.
/// </summary>
public struct FogValues
{
    public float fogStartDistance;
    public float fogEndDistance;

    public FogValues(float _start, float _end)
    {
        fogStartDistance = _start;
        fogEndDistance = _end;
    }
}

public class ColorManager : MonoBehaviour
{
    /// <summary>
    /// Set by every Awake with no duplicate check, so the last ColorManager to wake becomes the
    /// instance.
    /// </summary>
    public static ColorManager instance;
    
    [Header("Battery")]
    [ColorUsage(true, true, 0f, 8f, 0.125f, 3f)]
    public Color postiveBattery;
    [ColorUsage(true, true, 0f, 8f, 0.125f, 3f)]
    public Color neutralBattery;
    [ColorUsage(true, true, 0f, 8f, 0.125f, 3f)]
    public Color negativeBattery;
    /// <summary>
    /// Static defaults that Awake overwrites with the three inspector colours, so reads before any
    /// Awake see these literals and later reads see the inspector values.
    /// </summary>
    public static Color highBatteryColor = new Color(0.1921569f, 0.7843137f, 0f);
    public static Color middleBatteryColor = new Color(0.9960784f, 0.7803922f, 0.01960784f);
    public static Color lowBatteryColor = new Color(0.9294118f, 0f, 0.007843138f);
    
    public Material[] batteryMaterials;
    /// <summary>
    /// These receive the battery colour scaled to 35% on both base and emission.
    /// </summary>
    public Material[] darkBatteryMaterials;
    public Text[] batteryTexts;
    /// <summary>
    /// Cameras whose clear colour follows the background; null entries are skipped.
    /// </summary>
    public Camera[] cameraBG;
    
    [Header("Character")]
    public Material[] obstacleMaterialsMain;
    public Material[] obstacleMaterialsSecondary;
    public Material[] obstacleMaterialsTertiary;
    public Image[] obstacleImagesMain;
    public Image[] obstacleImagesSecondary;
    public Image[] obstacleImagesTertiary;
    public Material[] backgroundMaterials;
    public Image[] backgroundImages;
    public Material circuitMaterial;
    
    /// <summary>
    /// Presets for gameplay and character selection that callers pass to SetFog.
    /// </summary>
    public FogValues gameFog = new FogValues(13, 18);
    public FogValues characterSelectFog = new FogValues(6, 10);
    public FogValues characterSelectZoomedFog;
    
    public Color[] rarityColors;
    
    void Awake()
    {
        instance = this;
        
        highBatteryColor = postiveBattery;
        middleBatteryColor = neutralBattery;
        lowBatteryColor = negativeBattery;
    }

    private void Start()
    {
        // Done in Start rather than Awake so that PersistentUI.instance and
        // CharacterManager.instance, set in other Awakes, are available for objects loaded with
        // the scene.
        ChangeBatteryColors();
    }

    public void ChangeBatteryColors()
    {
        ChangeBatteryColors(PersistentUI.instance.GetBatteryLevel());
    }

    /// <summary>
    /// Each state maps to one level: GreenBattery 1, YellowBattery 0.5, RedBattery 0.25. Any other state
    /// changes nothing.
    /// </summary>
    public void ChangeBatteryColors(BatteryState _color)
    {
        switch (_color)
        {
            case BatteryState.GreenBattery:
                ChangeBatteryColors(1);
                break;
            case BatteryState.YellowBattery:
                ChangeBatteryColors(0.5f);
                break;
            case BatteryState.RedBattery:
                ChangeBatteryColors(0.25f);
                break;
        }
    }
    
    public void ChangeBatteryColors(float forcedLevel)
    {
        // GetBatteryColor maps the level to a BatteryState and then to one inspector colour, so
        // the result steps between three colours rather than blending.
        Color targetColor = GetBatteryColor(forcedLevel);
        
        for (int i = 0; i < batteryMaterials.Length; i++)
        {
            batteryMaterials[i].color = targetColor;
            // Emission is set as well so the HDR glow matches the base colour.
            batteryMaterials[i].SetColor("_EmissionColor", targetColor);
        }
        
        for (int i = 0; i < darkBatteryMaterials.Length; i++)
        {
            // Colour times a float scales every channel including alpha, e.g. (1, 0.8, 0, 1)
            // becomes (0.35, 0.28, 0, 0.35).
            darkBatteryMaterials[i].color = targetColor * 0.35f;
            darkBatteryMaterials[i].SetColor("_EmissionColor", targetColor * 0.35f);
        }

        for (int i = 0; i < batteryTexts.Length; i++)
        {
            batteryTexts[i].color = targetColor;
        }

        // The themed and background steps read the level from PersistentUI, not forcedLevel, so
        // only the battery items here and the fill below follow a forced level.
        ChangeThemedColors();
        
        PersistentUI.instance.batteryFill.color = targetColor;
    }

    public void ChangeThemedColors()
    {
        // Factor 0.4 + 0.6 × level: level 1 gives the full colour, 0.5 gives 0.7 and 0 still
        // leaves 40%.
        Color targetColor = CharacterManager.instance.currentCharacterObject.mainColor * (0.4f + 0.6f * PersistentUI.instance.GetBatteryLevel());
        
        for (int i = 0; i < obstacleMaterialsMain.Length; i++)
        {
            obstacleMaterialsMain[i].SetColor("_Color", targetColor);
        }
        
        for (int i = 0; i < obstacleImagesMain.Length; i++)
        {
            // Only RGB is replaced; each image keeps its own alpha, so transparency and fades
            // survive recolouring.
            obstacleImagesMain[i].color = new Color(targetColor.r, targetColor.g, targetColor.b, obstacleImagesMain[i].color.a);
        }
        
        Color secondaryTargetColor = CharacterManager.instance.currentCharacterObject.secondaryColor * (0.4f + 0.6f * PersistentUI.instance.GetBatteryLevel());
        
        for (int i = 0; i < obstacleMaterialsSecondary.Length; i++)
        {
            obstacleMaterialsSecondary[i].SetColor("_Color", secondaryTargetColor);
        }
        
        for (int i = 0; i < obstacleImagesSecondary.Length; i++)
        {
            obstacleImagesSecondary[i].color = new Color(secondaryTargetColor.r, secondaryTargetColor.g, secondaryTargetColor.b, obstacleImagesSecondary[i].color.a);
        }
        
        Color tertiaryTargetColor = CharacterManager.instance.currentCharacterObject.tertiaryColor * (0.4f + 0.6f * PersistentUI.instance.GetBatteryLevel());
        
        for (int i = 0; i < obstacleMaterialsTertiary.Length; i++)
        {
            obstacleMaterialsTertiary[i].SetColor("_Color", tertiaryTargetColor);
        }
        
        for (int i = 0; i < obstacleImagesTertiary.Length; i++)
        {
            obstacleImagesTertiary[i].color = new Color(tertiaryTargetColor.r, tertiaryTargetColor.g, tertiaryTargetColor.b, obstacleImagesTertiary[i].color.a);
        }
        
        ChangeBackgroundColors();
    }

    public void ChangeBackgroundColors()
    {
        Color backgroundTargetColor = CharacterManager.instance.currentCharacterObject.backgroundColor;
        // No floor here: level 0.25 gives a quarter of backgroundColor, and level 0 gives black
        // fog and camera clear colour.
        backgroundTargetColor = backgroundTargetColor * PersistentUI.instance.GetBatteryLevel();

        RenderSettings.fogColor = backgroundTargetColor;
        for (int i = 0; i < cameraBG.Length; i++)
        {
            if (cameraBG[i] != null)
            {
                cameraBG[i].backgroundColor = backgroundTargetColor;
            }
        }

        // Mask uses 0.3 + 0.7 × level and pulse 0.55 + 0.45 × level on the character's own
        // colours, not the dimmed background; at level 0.5 the factors are 0.65 and 0.775.
        circuitMaterial.SetColor("_MaskColor", CharacterManager.instance.currentCharacterObject.circuitColor * (0.3f + 0.7f * PersistentUI.instance.GetBatteryLevel()));
        circuitMaterial.SetColor("_Color", CharacterManager.instance.currentCharacterObject.pulseColor * (0.55f + 0.45f * PersistentUI.instance.GetBatteryLevel()));
        
        for (int i = 0; i < backgroundMaterials.Length; i++)
        {
            // Applied to the already level-scaled colour, so the level counts twice: at 0.5, 0.5 ×
            // (0.2 + 0.4) = 0.3 of backgroundColor.
            backgroundMaterials[i].color = backgroundTargetColor * (0.2f + 0.8f * PersistentUI.instance.GetBatteryLevel());
        }

        Color backgroundImageColor = backgroundTargetColor * (0.2f + 0.8f * PersistentUI.instance.GetBatteryLevel());
        for (int i = 0; i < backgroundImages.Length; i++)
        {
            backgroundImages[i].color = new Color(backgroundImageColor.r, backgroundImageColor.g, backgroundImageColor.b, backgroundImages[i].color.a);
        }
    }

    public Color GetBatteryColor()
    {
        return GetBatteryColor(PersistentUI.instance.GetBatteryLevel());
    }

    public Color GetBatteryColorForState(BatteryState state)
    {
        switch (state)
        {
            case BatteryState.YellowBattery: return neutralBattery;
            case BatteryState.GreenBattery: return postiveBattery;
            case BatteryState.RedBattery: return negativeBattery;
            // Any state outside the three named cases yields white.
            default: return Color.white;
        }
    }
    
    public Color GetBatteryColor(float batteryLevel)
    {
        // The level thresholds live in BatteryLevel.GetBatteryState.
        BatteryState batteryState = BatteryLevel.GetBatteryState(batteryLevel);
        
        return GetBatteryColorForState(batteryState);
    }

    public void SetFog(FogValues _fogValues)
    {
        // Linear mode is set first because start and end distances only drive linear fog; the
        // other modes use density instead.
        RenderSettings.fogMode = FogMode.Linear;
        
        RenderSettings.fogStartDistance = _fogValues.fogStartDistance;
        RenderSettings.fogEndDistance = _fogValues.fogEndDistance;
    }
}
