// Builds the game's scene in code from the real classes, as the engine would load it: everything
// is made under an inactive root, wired, then activated. Art and sound are blank placeholders.
using System;
using System.Linq;
using System.Reflection;
using IxlaTorGame.Tools.Shop;
using IxlaTorGame.Tools.Shop.View;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Name given to the root object that Build returns.
    /// </summary>
    public const string Root = "Scene";

    public static GameObject Build()
    {
        var root = new GameObject(Root);
        // While the root is inactive, the added components are not awakened. The fields wired
        // below are therefore in place before Awake and OnEnable run at the final SetActive(true).
        root.SetActive(false);

        Make<GameStatus>("GameStatus", root);

        GameObject camera = Make<Camera>("Camera", root, new Vector3(2, 2, -10));
        camera.GetComponent<Camera>().orthographicSize = 8;
        // Half the view width: an orthographic size of 8 is the half-height, multiplied by the
        // aspect ratio. At 1920x1080 this is 8 × 1.78 ≈ 14.2, so the two borders sit at the screen
        // edges.
        float halfWidth = 8f * Screen.width / Screen.height;
        camera.AddComponent<CameraControl>();
        camera.AddComponent<ShakeCamera>();
        camera.AddComponent<ScreenShotUtil>().captureCamera = camera.GetComponent<Camera>();
        Make<LeftBorder>("LeftBorder", camera, new Vector3(-halfWidth, 0, 0));
        Make<RightBorder>("RightBorder", camera, new Vector3(halfWidth, 0, 0));
        GameObject background = Make<LocalAutoMove>("Background", camera, new Vector3(0, 0, 10));
        background.GetComponent<LocalAutoMove>().speed = -3;
        background.GetComponent<LocalAutoMove>().initOffset = 4 * halfWidth;
        Make<DisplayControl>("DisplayControl", root).GetComponent<DisplayControl>().BGIMG = background;

        // The player starts at (0, 1, 0), one unit above the opening road that MapControl lays.
        GameObject player = Make<PlayerControl>("Player", root, new Vector3(0, 1, 0));
        player.AddComponent<JumpControl>();
        player.AddComponent<NewPlayerCollider>();
        // A kinematic Rigidbody lets the trigger collider raise trigger events without physics
        // moving the player.
        player.AddComponent<Rigidbody>().isKinematic = true;
        player.AddComponent<BoxCollider>().isTrigger = true;
        Skin("model", player, false);
        GameObject upper = Make<UpCollider>("up", player, new Vector3(0, 0.25f, 0));
        // The upper box is 0.9 × 0.5 × 0.9, raised 0.25 above the player's origin.
        BoxCollider upperBox = upper.AddComponent<BoxCollider>();
        upperBox.size = new Vector3(0.9f, 0.5f, 0.9f);

        Make<PointsGenerator>("PointsGenerator", root);
        Make<MapControl>("MapControl", root);
        GameObject prefabs = Make<Transform>("Prefabs", root);
        // Templates live under an inactive holder. Copies made from them start inactive until
        // ObjectLoader activates them.
        prefabs.SetActive(false);
        ObjectLoader loader = Make<ObjectLoader>("ObjectLoader", root).GetComponent<ObjectLoader>();
        loader.floorPrefab = Make<BoxCollider>("floor", prefabs);
        loader.wallPrefab = Make<BoxCollider>("wall", prefabs);
        loader.goldPrefab = Make<Transform>("gold", prefabs);
        // The collider must be the gold template's first child: GetGold re-enables GetChild(0)'s
        // BoxCollider. The coin Animator is therefore added after it.
        BoxCollider coin = Make<BoxCollider>("gold", loader.goldPrefab).GetComponent<BoxCollider>();
        coin.isTrigger = true;
        coin.size = new Vector3(0.6f, 0.6f, 0.6f);
        Make<Animator>("coin", loader.goldPrefab);

        MusicControl music = Make<MusicControl>("MusicControl", root).GetComponent<MusicControl>();
        // Each unset AudioClip field receives a blank clip named after that field.
        Fill(music);

        // The shop, UI and scenery are all built before the root is activated, so they awaken
        // together with the objects above.
        BuildShop(root);
        BuildUI(root);
        BuildScenery(root);

        root.SetActive(true);
        return root;
    }

    private static void BuildShop(GameObject root)
    {
        GameObject shopObject = Make<Shop>("Shop", root);
        Shop shop = shopObject.GetComponent<Shop>();
        GameObject skins = Make<Transform>("Skins", shopObject);
        // Skins holds the shop's skin models inactive, so they stay out of view.
        skins.SetActive(false);
        // Each skin gets one ShopItem with a display name, a price text and an unlock type. The
        // price is left empty for skins that are not bought with money.
        Item(Skin("pig", skins, false), "Pig", "", ItemUnlockType.Default);
        Item(Skin("snail", skins, true), "Snail", "", ItemUnlockType.Lottery);
        Item(Skin("pig2", skins, false), "Golden pig", "$0.99", ItemUnlockType.Money);

        GameObject canvas = Make<Canvas>("ShopUI", root);
        GameObject lottery = Make<LTLotteryPanel>("LotteryPanel", canvas);
        // The lottery panel starts hidden. Its canvas and particle children are set before Fill
        // runs.
        lottery.SetActive(false);
        LTLotteryPanel lotteryPanel = lottery.GetComponent<LTLotteryPanel>();
        lotteryPanel.m_Canvas = canvas.GetComponent<Canvas>();
        Make<ParticleSystem>("m_ParticleLottery", lottery).SetActive(false);
        Make<ParticleSystem>("m_ParticleNew", lottery).SetActive(false);
        Fill(lotteryPanel);
        shop.m_LotteryPanel = lotteryPanel;
        GameObject purchase = Make<PurchasePanel>("PurchasePanel", canvas);
        purchase.SetActive(false);
        shop.m_PurchasePanel = purchase.GetComponent<PurchasePanel>();
        // The purchase panel gets the shop canvas before Fill fills its remaining fields.
        shop.m_PurchasePanel.m_Canvas = canvas.GetComponent<Canvas>();
        Fill(shop.m_PurchasePanel);
    }

    private static void BuildUI(GameObject root)
    {
        GameObject canvas = Make<Canvas>("UI", root);
        UIControl ui = canvas.AddComponent<UIControl>();
        ui.loadPanel = Make<LoadPanel>("LoadPanel", canvas);
        ui.helpPanel = Panel<HelpPanel>("HelpPanel", canvas, "Exit", "OnExit");
        ui.menuPanel = Panel<MenuPanel>("MenuPanel", canvas, "Exit", "OnExit");
        // The paid menu has no no-ads button.
        ui.paidMenuPanel = Panel<MenuPanel>("PaidMenuPanel", canvas, "Exit", "OnExit");
        // Only the paid menu's chTap and enTap images are set here. The paid menu is also hidden
        // separately below.
        ui.paidMenuPanel.GetComponent<MenuPanel>().chTap = Make<Image>("chTap", ui.paidMenuPanel).GetComponent<Image>();
        ui.paidMenuPanel.GetComponent<MenuPanel>().enTap = Make<Image>("enTap", ui.paidMenuPanel).GetComponent<Image>();

        // GamePanel is made with Make, not Panel, so it has no Animator or exit event.
        ui.gamePanel = Make<GamePanel>("GamePanel", canvas);
        Make<Image>("TouchArea", ui.gamePanel);
        Make<Button>("PauseButton", ui.gamePanel);
        // The Score object carries a Text for ScoreControl to write into.
        Make<Text>("Score", ui.gamePanel).AddComponent<ScoreControl>();

        ui.overPanel = Panel<OverPanel>("OverPanel", canvas, "Exit", "OnExit");
        // The Animator here is the one that Panel added.
        Animator overAnimator = ui.overPanel.GetComponent<Animator>();
        overAnimator.AddEvent("Entry", 0.1f, "UpdateEnterState");
        overAnimator.AddEvent("EnterState=1", 0.1f, "UpdateTopScore");
        OverPanel over = ui.overPanel.GetComponent<OverPanel>();
        // OverPanel gets a model-position child that holds a placeholder "model" child.
        over.mModelPosition = Make<Transform>("mModelPosition", ui.overPanel);
        Make<Transform>("model", over.mModelPosition);

        ui.pausePanel = Panel<PausePanel>("PausePanel", canvas, "Exit", "ResumeGame");
        ui.setPanel = Make<SetPanel>("SetPanel", canvas);
        SetPanel set = ui.setPanel.GetComponent<SetPanel>();
        Fill(set);
        // Fill must run first: missionNum and colliderSet exist only after it creates them.
        set.missionNum.text = "0";
        set.colliderSet.isOn = true;

        ui.giftPanel = Panel<GiftPanel>("GiftPanel", canvas, "Exit", "OnExit");
        ui.giftPanel.GetComponent<Animator>().AddEvent("Open", 0.5f, "PlayParticle", "BoxDisappered", "PlayMusic", "ShowAddGold", "UpdateGold", "OnOpenEnd");
        ui.lotteryPanel = Panel<CharactorPanel>("CharactorPanel", canvas, "Exit", "OnExit");
        ui.lotteryPanel.GetComponent<Animator>().AddEvent("Open", 0.5f, "OnExit");
        ui.debugUI = Make<DebugUI>("DebugUI", canvas).GetComponent<DebugUI>();

        // Fill covers every MonoBehaviour in each panel, including inactive children. Only then is
        // the panel hidden, so each panel starts out of view.
        foreach (GameObject panel in new[] { ui.helpPanel, ui.menuPanel, ui.gamePanel, ui.overPanel, ui.pausePanel, ui.setPanel, ui.giftPanel, ui.lotteryPanel })
        {
            foreach (MonoBehaviour behaviour in panel.GetComponentsInChildren<MonoBehaviour>(true))
            {
                Fill(behaviour);
            }
            panel.SetActive(false);
        }
        ui.paidMenuPanel.SetActive(false);
        Fill(ui.debugUI);
        // Nest runs after Fill because the group and child objects it moves are the ones Fill
        // created, named after their fields.
        Nest(ui.overPanel, "mNewObj", "newRecordText");
        Nest(ui.overPanel, "mTryObj", "mTryName", "mTryPrice1", "mTryPrice2", "mTryImg1", "mTryImg2", "mBuyImg1", "mBuyImg2");
        Nest(ui.overPanel, "mLotteryObj", "mLotteryText", "mImg1", "mImg2");
        Nest(ui.overPanel, "mADObj", "mVideoText", "mVideoImg1", "mVideoImg2", "mVideoImg3", "mVideoImg4");
        Nest(ui.giftPanel, "addGold", "addGoldText");
    }

    private static void BuildScenery(GameObject root)
    {
        GameObject blocks = Make<Transform>("Blocks", root);
        // Two named materials shared by the blocks. The third block gets grass, and the others
        // stone.
        var stone = new Material { name = "stone" };
        var grass = new Material { name = "grass" };
        for (int i = 0; i < 3; i++)
        {
            GameObject block = Make<MeshFilter>("block" + i, blocks, new Vector3(i, 0, 0));
            block.GetComponent<MeshFilter>().sharedMesh = Quad();
            block.AddComponent<MeshRenderer>().material = i == 2 ? grass : stone;
        }
        // CombineChildren is added only after its three block children exist.
        blocks.AddComponent<CombineChildren>();

        GameObject title = Make<Text>("Title", root);
        title.GetComponent<Text>().text = "Tap to jump";
        title.AddComponent<OutlineEx>();
        Fill(Make<FileSaveTest>("FileSaveTest", root).GetComponent<FileSaveTest>());

        GameObject canvas = Make<Canvas>("BallTap", root);
        var start = Make<BallTap.UI.StartUI>("StartUI", canvas).GetComponent<BallTap.UI.StartUI>();
        var settings = Make<BallTap.UI.SettingsUI>("SettingsUI", canvas).GetComponent<BallTap.UI.SettingsUI>();
        var end = Make<BallTap.UI.EndUI>("EndUI", canvas).GetComponent<BallTap.UI.EndUI>();
        var round = Make<BallTap.UI.RoundUI>("RoundUI", canvas).GetComponent<BallTap.UI.RoundUI>();
        var pause = Make<BallTap.UI.PauseUI>("PauseUI", canvas).GetComponent<BallTap.UI.PauseUI>();
        start.m_SettingsUI = settings;
        end.m_StartUIPanel = start;
        // Every BallTap panel gets the shared canvas and filled fields. Only the start panel is
        // left active.
        foreach (GameUIPanel panel in new GameUIPanel[] { start, settings, end, round, pause })
        {
            panel.m_Canvas = canvas.GetComponent<Canvas>();
            Fill(panel);
            panel.gameObject.SetActive(panel == start);
        }
    }

    /// <summary>Moves the panel's children of those names into one of its groups.</summary>
    private static void Nest(GameObject panel, string group, params string[] children)
    {
        // FindChild searches direct children only, so each group and child name must name an
        // immediate child of the panel.
        Transform groupTransform = panel.transform.FindChild(group);
        foreach (string child in children)
        {
            panel.transform.FindChild(child).parent = groupTransform;
        }
    }

    /// <summary>A one-quad text or block mesh.</summary>
    public static Mesh Quad()
    {
        var mesh = new Mesh { name = "quad" };
        // A unit square in the xy plane, from two triangles (0,1,2) and (0,2,3) that share the
        // diagonal from corner 0 to corner 2.
        mesh.vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 0) };
        mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
        return mesh;
    }

    /// <summary>A skin model: Animation, PlayerMusic with its clips, a JumpParticle child, and a trail when asked.</summary>
    private static GameObject Skin(string name, GameObject parent, bool trail)
    {
        GameObject model = Make<Animation>(name, parent);
        // PlayerMusic's unset clips are filled with blank clips named after its fields.
        Fill(model.AddComponent<PlayerMusic>());
        Make<ParticleSystem>("JumpParticle", model);
        if (trail)
        {
            // Only skins built with trail set to true get a Trail child.
            Make<TrailRenderer>("Trail", model);
        }
        return model;
    }

    private static void Item(GameObject skin, string displayName, string price, ItemUnlockType type)
    {
        ShopItem item = skin.AddComponent<ShopItem>();
        item.m_DisplayName = displayName;
        item.m_Price = price;
        item.m_UnlockType = type;
    }

    /// <summary>A BasePanel-style panel with an Animator whose trigger ends in the given animation event.</summary>
    private static GameObject Panel<T>(string name, GameObject parent, string trigger, string animationEvent) where T : Component
    {
        // The Animator is added before the event and before T, so T finds it on the same object.
        GameObject panel = Make<Animator>(name, parent);
        panel.GetComponent<Animator>().AddEvent(trigger, 0.3f, animationEvent);
        panel.AddComponent<T>();
        return panel;
    }

    private static GameObject Make<T>(string name, GameObject parent) where T : Component
    {
        return Make<T>(name, parent, Vector3.zero);
    }

    private static GameObject Make<T>(string name, GameObject parent, Vector3 localPosition) where T : Component
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = localPosition;
        // A new GameObject already has a Transform, and a second one cannot be added. Passing
        // Transform therefore makes a plain object.
        if (typeof(T) != typeof(Transform))
        {
            go.AddComponent<T>();
        }
        return go;
    }

    /// <summary>
    /// Fills each unset public field of an engine type with a new child object carrying that
    /// type, named after the field, as the scene's own objects would be. Clips get a blank clip.
    /// </summary>
    private static void Fill(Component target)
    {
        // Only public instance fields are considered.
        foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type type = field.FieldType;
            // Fields already set, and fields whose type lies outside the engine's assembly, are
            // skipped. This covers strings, numbers and the game's own classes.
            if (field.GetValue(target) != null || type.Assembly != typeof(GameObject).Assembly)
            {
                continue;
            }
            if (type == typeof(AudioClip))
            {
                // For example, MusicControl.tapSound becomes a blank AudioClip named "tapSound".
                field.SetValue(target, new AudioClip { name = field.Name });
            }
            else if (type == typeof(GameObject))
            {
                field.SetValue(target, Make<Transform>(field.Name, target.gameObject));
            }
            else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                GameObject child = Make<Transform>(field.Name, target.gameObject);
                // A Transform field gets the new child's own Transform. Any other component type
                // is added to that child.
                field.SetValue(target, type == typeof(Transform) ? child.transform : child.AddComponent(type));
            }
        }
    }
}
