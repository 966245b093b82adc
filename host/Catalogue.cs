/*
 * Builds the game's reward data in memory and keeps it in static fields: blank coin sprites, then
 * tracks, accessories, characters with their rig prefabs and default skins, more skins, character
 * groups, bundles, coin rewards and daily case templates. The order inside Create matters, because
 * each helper reads what came before it. CharacterPrefab loops over Accessories, Character calls
 * Skin, which appends to Skins, and Coin indexes CoinSprites. Every prefab here is made with
 * keep=true, so it sits under the holder kept across scene loads. Calling Create again replaces
 * every list with new objects, while the earlier prefabs stay under that holder. Texts fills a
 * LanguageController's strings and fonts on its own.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's reward data in its plainest working form, as the project's asset files would hold it:
/// characters with their default track, skin and accessory, more tracks, skins and accessories
/// (with "None" and the premium "Gentleman"), bundles, coin rewards, the daily cases and the texts
/// of every language (English, Chinese Simplified, Chinese Traditional, Spanish, Arabic).
/// Create() makes a fresh set; the first scene calls it, and the other scenes read the same set
/// through the persistent managers or these fields.
/// </summary>
public static class Catalogue
{
    /// <summary>
    /// Filled by Character itself as each character is made, so the list order is the call order:
    /// Volt, Battery Girl, Battery Man, Battery Bot.
    /// </summary>
    public static List<CharacterRewardObject> Characters;
    public static List<TrackRewardObject> Tracks;
    public static List<SkinRewardObject> Skins;
    public static List<AccessoryRewardObject> Accessories;
    public static List<BundleObject> Bundles;
    public static List<CoinRewardObject> Coins;
    public static List<CharacterGroup> Groups;
    public static AccessoryRewardObject Gentleman;
    public static BundleObject WelcomeBundle;
    /// <summary>Coin sprites by colour: green, yellow, red, universal (CurrencyManager.coinSprites).</summary>
    public static Sprite[] CoinSprites;
    /// <summary>Daily case templates: three easy ones and the multi case (PinballCaseManager).</summary>
    public static List<CaseHandler> EasyCases, HardCases;

    public static void Create()
    {
        // Must be set before the Coin calls below, which pick their icon from this array by index.
        CoinSprites = new Sprite[]
        {
            Builder.Blank<Sprite>("Green Coin"), Builder.Blank<Sprite>("Yellow Coin"),
            Builder.Blank<Sprite>("Red Coin"), Builder.Blank<Sprite>("Universal Coin")
        };

        // Tracks
        TrackRewardObject mainTheme = Track("T_000000", RewardTier.Free, new Currency(), BGMType.Main_Theme, BGMType.Shielded_Main_Theme, 128,
            "Main Theme", "主题曲", "主題曲", "Tema principal", "اللحن الرئيسي");
        // Track turns the single bpm into five tempos, so 100 here becomes 100, 104, 108, 112 and
        // 116.
        TrackRewardObject electro = Track("T_000001", RewardTier.Common, new Currency(150, 0, 0, 0), BGMType.Electro_Hiphop, BGMType.Shielded_Electro_Hiphop, 100,
            "Electro Hip-Hop", "电子嘻哈", "電子嘻哈", "Electro Hip-Hop", "إلكترو هيب هوب");
        // Only these two tracks exist, and every character's default track is taken from them
        // below.
        Tracks = Builder.List(mainTheme, electro);

        // Accessories (before the characters: every character rig holds a positioner per part)
        AccessoryRewardObject none = Accessory("A_000000", RewardTier.Free, new Currency(), RewardTheme.All, false, "None", "无", "無", "Ninguno", "لا شيء");
        AccessoryRewardObject shades = Accessory("A_000001", RewardTier.Common, new Currency(150, 0, 0, 0), RewardTheme.Eyewear, true,
            "Shades", "墨镜", "墨鏡", "Gafas de sol", "نظارات شمسية");
        AccessoryRewardObject sneakers = Accessory("A_000002", RewardTier.Common, new Currency(0, 150, 0, 0), RewardTheme.Footwear, true,
            "Sneakers", "运动鞋", "運動鞋", "Zapatillas", "حذاء رياضي");
        AccessoryRewardObject topHat = Accessory("A_000003", RewardTier.Rare, new Currency(0, 300, 0, 0), RewardTheme.Hats, true,
            "Top Hat", "高顶礼帽", "高頂禮帽", "Sombrero de copa", "قبعة عالية");
        AccessoryRewardObject crown = Accessory("A_000004", RewardTier.Epic, new Currency(0, 0, 300, 0), RewardTheme.Hats, true,
            "Crown", "王冠", "王冠", "Corona", "تاج");
        AccessoryRewardObject halo = Accessory("A_000005", RewardTier.Legendary, new Currency(0, 0, 0, 900), RewardTheme.Hats, true,
            "Halo", "光环", "光環", "Aureola", "هالة");
        // Premium: sold only through the shop's IAP button; worn, it doubles the coins collected (Coin.cs).
        Gentleman = Accessory("A_000006", RewardTier.Premium, new Currency(), RewardTheme.Face, true,
            "Gentleman", "绅士", "紳士", "Caballero", "رجل نبيل");
        // Must be assigned before the first Character call, since CharacterPrefab walks this list.
        // Six of these accessories are visual with one part each, so every character rig gets six
        // AccessoryPositioners.
        Accessories = Builder.List(none, shades, sneakers, topHat, crown, halo, Gentleman);

        // Characters, each with its free default skin
        Characters = new List<CharacterRewardObject>();
        // Must exist before the first Character call, because Character makes the default skin
        // through Skin, which adds to this list.
        Skins = new List<SkinRewardObject>();
        // The id "C_000000" gives the default skin id "S_000000" (Substring(2) drops "C_"), and
        // that skin asset is named "Volt Classic".
        CharacterRewardObject volt = Character("C_000000", RewardTier.Free, new Currency(), new Color(0.2f, 0.8f, 1f), new Color(0.1f, 0.4f, 0.9f), new Color(1f, 0.9f, 0.2f), new Color(0.05f, 0.1f, 0.25f),
            "Volt", "伏特", "伏特", "Volt", "فولت");
        CharacterRewardObject girl = Character("C_000001", RewardTier.Rare, new Currency(0, 300, 0, 0), new Color(1f, 0.4f, 0.7f), new Color(0.7f, 0.2f, 0.9f), new Color(1f, 1f, 1f), new Color(0.2f, 0.05f, 0.2f),
            "Battery Girl", "电池女孩", "電池女孩", "Chica Batería", "فتاة البطارية");
        CharacterRewardObject man = Character("C_000002", RewardTier.Epic, new Currency(0, 0, 300, 0), new Color(0.3f, 1f, 0.3f), new Color(0.1f, 0.6f, 0.1f), new Color(1f, 0.5f, 0f), new Color(0.02f, 0.15f, 0.05f),
            "Battery Man", "电池侠", "電池俠", "Hombre Batería", "رجل البطارية");
        CharacterRewardObject bot = Character("C_000003", RewardTier.Legendary, new Currency(0, 0, 0, 1200), new Color(1f, 0.8f, 0.1f), new Color(0.9f, 0.3f, 0.1f), new Color(0.2f, 0.9f, 1f), new Color(0.2f, 0.1f, 0f),
            "Battery Bot", "电池机器人", "電池機器人", "Robot Batería", "روبوت البطارية");
        // Runs after all four characters are in the list, so each one starts with the main theme
        // and the "None" accessory.
        foreach (CharacterRewardObject character in Characters)
        {
            character.defaultTrack = mainTheme;
            character.defaultAccessory = none;
        }
        // Overrides the loop's value, so it has to come after it; Battery Girl alone defaults to
        // Electro Hip-Hop.
        girl.defaultTrack = electro;

        // More skins
        Skin("S_000010", volt, RewardTier.Common, new Currency(150, 0, 0, 0), RewardTheme.All, "Gold", "黄金", "黃金", "Oro", "ذهبي");
        // Skin adds itself to Skins, so the returned value is kept only where a later bundle needs
        // it, as with diamond.
        Skin("S_000011", girl, RewardTier.Rare, new Currency(0, 300, 0, 0), RewardTheme.All, "Chrome", "铬金属", "鉻金屬", "Cromo", "كروم");
        Skin("S_000012", volt, RewardTier.Epic, new Currency(0, 0, 300, 0), RewardTheme.Halloween, "Pumpkin", "南瓜", "南瓜", "Calabaza", "يقطين");
        // Held for the Legend bundle, which lists it by reference.
        SkinRewardObject diamond = Skin("S_000013", volt, RewardTier.Legendary, new Currency(0, 0, 0, 900), RewardTheme.All, "Diamond", "钻石", "鑽石", "Diamante", "ماسي");

        // Groups hold the same character assets as Characters, not copies.
        Groups = new List<CharacterGroup>
        {
            new CharacterGroup { label = "Classic", charList = Builder.List(volt, girl, man) },
            new CharacterGroup { label = "Special", charList = Builder.List(bot) },
        };

        // Bundles: bundles[0] is the premium welcome bundle of the first week
        WelcomeBundle = Bundle("B_1", true, new Currency(), new Currency(0, 0, 0, 500), Builder.List<RewardObject>(girl, Skins.Find(skin => skin.unlockId == "S_000011"), shades),
            "Welcome Bundle", "新手礼包", "新手禮包", "Paquete de bienvenida", "حزمة الترحيب");
        // Each bundle's item list holds the same reward assets made above.
        BundleObject royal = Bundle("B_2", false, new Currency(0, 0, 0, 1200), new Currency(0, 0, 0, 100), Builder.List<RewardObject>(crown, topHat, electro),
            "Royal Bundle", "皇家礼包", "皇家禮包", "Paquete real", "الحزمة الملكية");
        BundleObject legend = Bundle("B_3", false, new Currency(0, 0, 0, 3000), new Currency(0, 0, 0, 200), Builder.List<RewardObject>(bot, diamond, halo),
            "Legend Bundle", "传奇礼包", "傳奇禮包", "Paquete leyenda", "حزمة الأسطورة");
        // The list order sets the bundle indices, with the welcome bundle first.
        Bundles = Builder.List(WelcomeBundle, royal, legend);

        // Coin picks each icon from CoinSprites: BatteryState.None takes index 3, the universal
        // sprite.
        Coins = new List<CoinRewardObject>
        {
            Coin("COIN_GREEN", BatteryState.GreenBattery, 100), Coin("COIN_YELLOW", BatteryState.YellowBattery, 100),
            Coin("COIN_RED", BatteryState.RedBattery, 50), Coin("COIN_UNIVERSAL", BatteryState.None, 100),
        };

        // Daily cases: three easy layouts (3 prizes: 2 small bumpers, 1 big) and one multi case (6 prizes: 4 small, 2 big)
        EasyCases = new List<CaseHandler>
        {
            Case("Easy Case A", new Currency(100, 0, 0, 0), 2, 1, "Case A", "宝箱 A", "寶箱 A", "Caja A", "الصندوق أ"),
            Case("Easy Case B", new Currency(100, 0, 0, 0), 2, 1, "Case B", "宝箱 B", "寶箱 B", "Caja B", "الصندوق ب"),
            Case("Easy Case C", new Currency(100, 0, 0, 0), 2, 1, "Case C", "宝箱 C", "寶箱 C", "Caja C", "الصندوق ج"),
        };
        // One multi case, built with four small and two big prize markers.
        HardCases = new List<CaseHandler>
        {
            Case("Multi Case", new Currency(0, 0, 0, 300), 4, 2, "Multi Case", "多彩宝箱", "多彩寶箱", "Caja múltiple", "صندوق متعدد"),
        };
        // The multi case prefab holds its type (GenerateNewCases sets the easy cases' types, not this one's).
        HardCases[0].type = CaseHandler.CaseType.Multi;
    }

    /// <summary>
    /// Fills the fields every reward shares. names[0] is the English name and also names the icon
    /// sprite, so names must not be empty. RewardTheme.All gives the list [All], and any other
    /// theme gives [All, theme], so every reward carries All.
    /// </summary>
    static void Reward(RewardObject reward, string id, RewardTier tier, Currency cost, RewardTheme theme, string[] names)
    {
        reward.unlockId = id;
        reward.tier = tier;
        reward.cost = cost;
        reward.rewardName = Builder.PerLanguage(names);
        reward.icon = Builder.Blank<Sprite>(names[0] + " Icon");
        reward.themes = theme == RewardTheme.All ? Builder.List(RewardTheme.All) : Builder.List(RewardTheme.All, theme);
    }

    /// <summary>
    /// The asset takes the English name; tracks always get the theme All.
    /// </summary>
    static TrackRewardObject Track(string id, RewardTier tier, Currency cost, BGMType bgm, BGMType shieldBgm, float bpm, params string[] names)
    {
        TrackRewardObject track = Builder.Asset<TrackRewardObject>(names[0]);
        Reward(track, id, tier, cost, RewardTheme.All, names);
        track.bgmType = bgm;
        track.shieldBgmType = shieldBgm;
        // One tempo per revive step (RhythmManager.ChangeTempoByIndex).
        track.bpm = new float[] { bpm, bpm + 4, bpm + 8, bpm + 12, bpm + 16 };
        // The bpm array always has five entries, whatever the tier or cost.
        return track;
    }

    /// <summary>
    /// Only a visual accessory gets a part. That part is a kept prefab holding a MeshRenderer, and
    /// the character rigs later copy it into their positioners.
    /// </summary>
    static AccessoryRewardObject Accessory(string id, RewardTier tier, Currency cost, RewardTheme theme, bool visual, params string[] names)
    {
        AccessoryRewardObject accessory = Builder.Asset<AccessoryRewardObject>(names[0]);
        Reward(accessory, id, tier, cost, theme, names);
        accessory.parts = new List<AccessoryPart>();
        if (visual)
        {
            // keep=true puts the visual under the persistent holder, so it outlives a scene load
            // like the persistent managers that may hold it.
            GameObject part = Builder.Prefab(names[0] + " Visual", true);
            Builder.Add<MeshRenderer>(part);
            accessory.parts.Add(new AccessoryPart { visual = part });
        }
        return accessory;
    }

    /// <summary>
    /// The circuit colour reuses the secondary colour, and the pulse colour reuses the main colour.
    /// </summary>
    static CharacterRewardObject Character(string id, RewardTier tier, Currency cost, Color main, Color secondary, Color tertiary, Color background, params string[] names)
    {
        CharacterRewardObject character = Builder.Asset<CharacterRewardObject>(names[0]);
        Reward(character, id, tier, cost, RewardTheme.All, names);
        character.mainColor = main;
        character.secondaryColor = secondary;
        character.tertiaryColor = tertiary;
        character.backgroundColor = background;
        character.circuitColor = secondary;
        character.pulseColor = main;
        // Building the prefab here needs Accessories to be set already (see CharacterPrefab).
        character.characterPrefab = CharacterPrefab(names[0]);
        // The character is added before its default skin is made. The skin records the character
        // in its own character field.
        Characters.Add(character);
        // The free default skin, named after its character's id.
        character.defaultSkin = Skin("S_" + id.Substring(2), character, RewardTier.Free, new Currency(), RewardTheme.All,
            "Classic", "经典", "經典", "Clásico", "كلاسيكي");
        return character;
    }

    /// <summary>
    /// A character model: CharacterRig on the root, the model with its renderer, animator and
    /// PlayerAnimation, a trail, and one AccessoryPositioner per accessory part.
    /// </summary>
    static GameObject CharacterPrefab(string name)
    {
        // The root lives under the kept, inactive holder, so its components never run. Instantiate
        // gives active copies.
        GameObject root = Builder.Prefab(name, true);
        // The object tree is root → Parent → Model, and the trail hangs directly under root,
        // beside Parent.
        GameObject parent = Builder.Obj("Parent", root.transform);
        GameObject model = Builder.Obj("Model", parent.transform);
        MeshRenderer body = Builder.Add<MeshRenderer>(model);
        Animator animator = Builder.Add<Animator>(model);
        PlayerAnimation animation = Builder.Add<PlayerAnimation>(model);
        // Three idle animations are set, with no other PlayerAnimation field set here beyond
        // Builder's serialized defaults.
        animation.numIdleAnims = 3;
        // The TrailRenderer sits on its own child object, and the rig's trail list holds that
        // single renderer.
        TrailRenderer trail = Builder.Add<TrailRenderer>(Builder.Obj("Trail", root.transform));

        CharacterRig rig = Builder.Add<CharacterRig>(root);
        rig.parent = parent;
        rig.model = model;
        rig.meshRenderer = new List<Renderer> { body };
        rig.animator = animator;
        rig.playerAnimation = animation;
        rig.trail = new List<TrailRenderer> { trail };
        // One positioner per part of each accessory, in Accessories order. An accessory with no
        // parts, such as "None", adds none.
        rig.accessoryPositioners = new List<AccessoryPositioner>();
        foreach (AccessoryRewardObject accessory in Accessories)
        {
            foreach (AccessoryPart part in accessory.parts)
            {
                // Named after the accessory's English name and parented under Model, so it moves
                // with the animated model.
                AccessoryPositioner positioner = Builder.Add<AccessoryPositioner>(Builder.Obj(accessory.rewardName[0] + " Position", model.transform));
                // A new AccessoryPart copying only the visual reference, so the positioner does
                // not share the accessory's own part object.
                positioner.accessory = new AccessoryPart { visual = part.visual };
                rig.accessoryPositioners.Add(positioner);
            }
        }
        return root;
    }

    /// <summary>
    /// The skin asset is named "&lt;character's English name&gt; &lt;skin name&gt;", for example
    /// "Volt Gold". Its materials and prefabs take that same name.
    /// </summary>
    static SkinRewardObject Skin(string id, CharacterRewardObject character, RewardTier tier, Currency cost, RewardTheme theme, params string[] names)
    {
        SkinRewardObject skin = Builder.Asset<SkinRewardObject>(character.rewardName[0] + " " + names[0]);
        Reward(skin, id, tier, cost, theme, names);
        skin.character = character;
        skin.skinMat = Builder.Blank<Material>(skin.name);
        skin.deathMat = Builder.Blank<Material>(skin.name + " Death");
        // An empty array, not null, so a skin has no extra character particles.
        skin.particles = new CharacterParticle[0];
        // The lose particles and trail live on kept prefabs of their own, one pair per skin.
        skin.loseParticles = Builder.Add<ParticleSystem>(Builder.Prefab(skin.name + " Lose Particles", true));
        skin.trailRenderer = new List<TrailRenderer> { Builder.Add<TrailRenderer>(Builder.Prefab(skin.name + " Trail", true)) };
        // Every skin gets the same bank axis, (0, 0.1, 0).
        skin.bankAxis = new Vector3(0f, 0.1f, 0f);
        Skins.Add(skin);
        return skin;
    }

    /// <summary>
    /// cost and the coins Currency go into separate fields (cost and currency). items goes into the
    /// bundle by reference, not copied.
    /// </summary>
    static BundleObject Bundle(string id, bool premium, Currency cost, Currency coins, List<RewardObject> items, params string[] names)
    {
        BundleObject bundle = Builder.Asset<BundleObject>(names[0]);
        bundle.unlockId = id;
        bundle.isPremium = premium;
        bundle.cost = cost;
        bundle.currency = coins;
        bundle.bundle = items;
        bundle.bundleName = Builder.PerLanguage(names);
        bundle.banner = Builder.Blank<Sprite>(names[0] + " Banner");
        return bundle;
    }

    /// <summary>
    /// Coin rewards get no themes and always have the tier Common.
    /// </summary>
    static CoinRewardObject Coin(string id, BatteryState color, int amount)
    {
        CoinRewardObject coin = Builder.Asset<CoinRewardObject>(id);
        coin.unlockId = id;
        coin.color = color;
        coin.amount = amount;
        coin.tier = RewardTier.Common;
        // PerLanguage with one string repeats it, so all five languages show the same text, such
        // as "100 coins".
        coin.rewardName = Builder.PerLanguage(amount + " coins");
        // BatteryState.None maps to index 3. Any other colour uses its enum value as the index
        // into CoinSprites.
        coin.icon = CoinSprites[color == BatteryState.None ? 3 : (int)color];
        return coin;
    }

    /// <summary>
    /// A case template (kept prefab): the obstacle parent the bumpers spawn into, a fake obstacle
    /// group shown before the case is built, and the marker transforms of the prize bumpers.
    /// </summary>
    static CaseHandler Case(string name, Currency cost, int small, int big, params string[] titles)
    {
        // The case root is a kept prefab, and the case's obstacle parents and prize markers are
        // all its direct children.
        GameObject root = Builder.Prefab(name, true);
        CaseHandler handler = Builder.Add<CaseHandler>(root);
        handler.title = Builder.PerLanguage(titles);
        handler.cost = cost;
        handler.obstacleParent = Builder.Obj("Obstacles", root.transform).transform;
        handler.fakeObstacleParent = Builder.Obj("Fake Obstacles", root.transform).transform;
        handler.smallPrizeBumpers = new List<Transform>();
        handler.bigPrizeBumpers = new List<Transform>();
        for (int i = 0; i < small; i++)
        {
            Transform marker = Builder.Obj("Small Prize " + i, root.transform).transform;
            // This spreads the small markers evenly from x=-1.5 to 1.5 at height 4. With small=2,
            // x is -1.5 and 1.5. With small=4 the divisor is 3, giving -1.5, -0.5, 0.5 and 1.5.
            // Mathf.Max stops a zero divisor when small is 1, which puts that one marker at -1.5.
            marker.localPosition = new Vector3(-1.5f + 3f * i / Mathf.Max(1, small - 1), 4f, 0f);
            handler.smallPrizeBumpers.Add(marker);
        }
        for (int i = 0; i < big; i++)
        {
            Transform marker = Builder.Obj("Big Prize " + i, root.transform).transform;
            // One big marker sits centred at x=0; with two, they sit at -1 and 1. Both are at
            // height 6.5 and scaled by 1.5.
            marker.localPosition = new Vector3(big == 1 ? 0f : -1f + 2f * i, 6.5f, 0f);
            marker.localScale = Vector3.one * 1.5f;
            handler.bigPrizeBumpers.Add(marker);
        }
        return handler;
    }

    /// <summary>LanguageController's texts: one entry per Language, in enum order.</summary>
    public static void Texts(LanguageController languageController)
    {
        // Each field gets a five-entry list, one string per Language.
        languageController.continueString = Builder.PerLanguage("Continue", "继续", "繼續", "Continuar", "استمر");
        languageController.equipString = Builder.PerLanguage("Equip", "装备", "裝備", "Equipar", "جهز");
        languageController.levelString = Builder.PerLanguage("Level", "等级", "等級", "Nivel", "المستوى");
        languageController.failedString = Builder.PerLanguage("Failed", "失败", "失敗", "Falló", "فشل");
        // Six entries, listed Free, Common, Rare, Epic, Legendary, Premium, each holding five
        // language strings.
        languageController.rarity = new List<StringList>
        {
            new StringList { strings = Builder.PerLanguage("Free", "免费", "免費", "Gratis", "مجاني") },
            new StringList { strings = Builder.PerLanguage("Common", "普通", "普通", "Común", "عادي") },
            new StringList { strings = Builder.PerLanguage("Rare", "稀有", "稀有", "Raro", "نادر") },
            new StringList { strings = Builder.PerLanguage("Epic", "史诗", "史詩", "Épico", "ملحمي") },
            new StringList { strings = Builder.PerLanguage("Legendary", "传奇", "傳奇", "Legendario", "أسطوري") },
            new StringList { strings = Builder.PerLanguage("Premium", "高级", "高級", "Premium", "مميز") },
        };
        languageController.greenColorTitle = Builder.PerLanguage("Green Coins", "绿色硬币", "綠色硬幣", "Monedas verdes", "عملات خضراء");
        languageController.yellowColorTitle = Builder.PerLanguage("Yellow Coins", "黄色硬币", "黃色硬幣", "Monedas amarillas", "عملات صفراء");
        languageController.redColorTitle = Builder.PerLanguage("Red Coins", "红色硬币", "紅色硬幣", "Monedas rojas", "عملات حمراء");
        languageController.universalColorTitle = Builder.PerLanguage("Universal Coins", "通用硬币", "通用硬幣", "Monedas universales", "عملات عالمية");
        languageController.greenCurrencyString = Builder.PerLanguage("Collected while your battery is high.", "电量高时收集。", "電量高時收集。", "Se recogen con la batería alta.", "تجمع عندما تكون البطارية مرتفعة.");
        languageController.yellowCurrencyString = Builder.PerLanguage("Collected while your battery is half full.", "电量一半时收集。", "電量一半時收集。", "Se recogen con la batería a medias.", "تجمع عندما تكون البطارية نصف ممتلئة.");
        languageController.redCurrencyString = Builder.PerLanguage("Collected while your battery is low.", "电量低时收集。", "電量低時收集。", "Se recogen con la batería baja.", "تجمع عندما تكون البطارية منخفضة.");
        languageController.universalCurrencyString = Builder.PerLanguage("Spend them in place of any colour.", "可代替任何颜色使用。", "可代替任何顏色使用。", "Sirven en lugar de cualquier color.", "تستخدم بدلا من أي لون.");
        languageController.gentlemanString = Builder.PerLanguage("Double coins forever!", "永久双倍硬币！", "永久雙倍硬幣！", "¡Monedas dobles para siempre!", "عملات مضاعفة إلى الأبد!");
        languageController.rentalString = Builder.PerLanguage("Rental", "租借", "租借", "Alquiler", "إيجار");
        languageController.rentalFlavorString = Builder.PerLanguage("Yours until you close the game.", "关闭游戏前归你所有。", "關閉遊戲前歸你所有。", "Tuyo hasta que cierres el juego.", "لك حتى تغلق اللعبة.");
        languageController.highScoreString = Builder.PerLanguage("High Score", "最高分", "最高分", "Récord", "أعلى نتيجة");
        languageController.shareString = Builder.PerLanguage("Beat my score!", "来挑战我的分数！", "來挑戰我的分數！", "¡Supera mi récord!", "تغلب على نتيجتي!");
        languageController.dayString = Builder.PerLanguage("Days", "天", "天", "Días", "أيام");
        // Five fonts, one per language slot. The English and Spanish slots get two separate blank
        // Font objects that share the name "Latin Font".
        languageController.languageFonts = new List<Font>
        {
            Builder.Blank<Font>("Latin Font"), Builder.Blank<Font>("Chinese Simplified Font"), Builder.Blank<Font>("Chinese Traditional Font"),
            Builder.Blank<Font>("Latin Font"), Builder.Blank<Font>("Arabic Font"),
        };
    }
}
