/*
 * Builds the game's whole object tree in code and keeps references to the pieces that Commands
 * drives and reads. Build resets Engine, then Make names the physics layers and creates the camera
 * and manager objects. Make then calls MakeWorld, MakePrefabs and MakeCanvas in that order, and
 * each wires fields on GManager, PlayScene and the panel components it creates. Prefab templates
 * sit under an inactive Prefabs node, so they stay inert after the root is activated. Small static
 * helpers create every child with a RectTransform and attach text, images and persistent click
 * listeners by method name.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

// Builds the game's scene in code, as the Unity scene would hold it: every object under one inactive
// root, every field and button wired, then the root activated so all Awakes run before any Start.
public class Scene
{
    /// <summary>
    /// Layer indices shared by Make, the walls and the ball and block prefabs.
    /// </summary>
    public const int LayerBall = 8, LayerWall = 9, LayerBlock = 10, LayerBottom = 11, LayerBallAdd = 12;

    /// <summary>
    /// Handles kept for Commands, which aims through Camera, reads GM, Player, Board and PlayScene
    /// for its status text, and drives Slider and SliderGun.
    /// </summary>
    public GameObject Root;
    public Camera Camera;
    public GManager GM;
    public PlayerInfo Player;
    public Board Board;
    public PlayScene PlayScene;
    public SoundManager Sound;
    public CameraScaler CameraScaler;
    public Slider Slider;
    public SliderGun SliderGun;
    public GameObject MenuRoot;

    /// <summary>
    /// Parent of every prefab template. It is deactivated before anything is added, so templates
    /// stay inactive and are skipped by searches for active children of Root.
    /// </summary>
    Transform m_Prefabs;
    UIManager m_UIManager;
    Leaderboard m_Leaderboard;
    /// <summary>
    /// Ten digit sprites shared by every ScoreText built here.
    /// </summary>
    List<Sprite> m_Digits = new List<Sprite>();

    public static Scene Build()
    {
        Engine.Reset();
        Scene scene = new Scene();
        scene.Make();
        scene.Root.SetActive(true);
        return scene;
    }

    void Make()
    {
        // Layers 0 and 5 get their usual Unity names before the game layers, and BallAdd objects
        // are set not to collide with the Block layer.
        LayerMask.SetLayerName(0, "Default");
        LayerMask.SetLayerName(5, "UI");
        LayerMask.SetLayerName(LayerBall, "Ball");
        LayerMask.SetLayerName(LayerWall, "Wall");
        LayerMask.SetLayerName(LayerBlock, "Block");
        LayerMask.SetLayerName(LayerBottom, "Bottom");
        LayerMask.SetLayerName(LayerBallAdd, "BallAdd");
        Physics2D.IgnoreLayerCollision(LayerBallAdd, LayerBlock);
        Application.identifier = "com.rentavo.ballz.brick.breaker.free.puzzle";
        // Digit sprites are 0.2 by 0.3 units and are named by their digit, which Commands.Digits
        // relies on to read counts back.
        for (int i = 0; i < 10; i++)
            m_Digits.Add(new Sprite(i.ToString(), new Vector2(0.2f, 0.3f)));

        Root = new GameObject("Scene");
        Root.SetActive(false);
        m_Prefabs = Node("Prefabs", Root.transform).transform;
        m_Prefabs.gameObject.SetActive(false);

        GameObject cam = Node("Main Camera", Root.transform, 0, 0);
        cam.tag = "MainCamera";
        // The camera sits 10 units back from the z = 0 plane where Commands' aim and shoot take
        // their world points.
        cam.transform.position = new Vector3(0, 0, -10);
        Camera = cam.AddComponent<Camera>();
        Camera.orthographicSize = 9.6f;
        CameraScaler = cam.AddComponent<CameraScaler>();

        Transform managers = Node("Managers", Root.transform).transform;
        GameObject gm = Node("GManager", managers);
        // GManager and PlayerInfo share one object, and GM.playerInfo is assigned here directly.
        GM = gm.AddComponent<GManager>();
        Player = gm.AddComponent<PlayerInfo>();
        GM.playerInfo = Player;
        Board = Node("Board", managers).AddComponent<Board>();
        Board.boardHeight = 9;
        m_UIManager = Node("UIManager", managers).AddComponent<UIManager>();
        Node("FirebaseManager", managers).AddComponent<FirebaseManager>();
        GameObject admob = Node("AdmobController", managers);
        // The AdmobController's nativeAd is a NativeAdTest added to the same object.
        admob.AddComponent<AdmobController>().nativeAd = admob.AddComponent<NativeAdTest>();
        Node("Purchaser", managers).AddComponent<Stores.Purchaser>();
        m_Leaderboard = Node("Leaderboard", managers).AddComponent<Leaderboard>();
        MakeSound(managers);
        Node("UnityMainThreadDispatcher", managers).AddComponent<UnityMainThreadDispatcher>();
        Node("EventSystem", managers).AddComponent<UnityEngine.EventSystems.EventSystem>();
        MenuRoot = Node("FacebookMenus", managers);
        foreach (string menu in new[] { "AccessTokenMenu", "AppEvents", "AppLinks" })
            MenuRoot.AddComponent(typeof(GManager).Assembly.GetType("Facebook.Unity.Example." + menu));

        // These calls come after the managers because all three write GM fields, and MakeCanvas
        // also targets m_UIManager, m_Leaderboard and CameraScaler.
        MakeWorld();
        MakePrefabs();
        MakeCanvas();
    }

    void MakeSound(Transform parent)
    {
        GameObject go = Node("SoundManager", parent);
        Sound = go.AddComponent<SoundManager>();
        // Two AudioSources sit on the same object: the first becomes the sound source and the
        // second the music source.
        Sound.soundSource = go.AddComponent<AudioSource>();
        Sound.musicSource = go.AddComponent<AudioSource>();
        // Every clip here holds a single sample of one channel at 44100 Hz.
        Sound.musicSource.clip = AudioClip.Create("Music", 1, 1, 44100, false);
        Sound.spriteOn = new Sprite("IconOn", Vector2.one);
        Sound.spriteOff = new Sprite("IconOff", Vector2.one);
        Sound.sounds = new List<SoundModel>();
        // Adds one SoundModel per SoundName value, with strName and clip named after the enum
        // value, so every name in the enum has an entry.
        foreach (SoundName name in Enum.GetValues(typeof(SoundName)))
            Sound.sounds.Add(new SoundModel { strName = name.ToString(), soundName = name, clip = AudioClip.Create(name.ToString(), 1, 1, 44100, false) });
    }

    void MakeWorld()
    {
        Transform world = Node("World", Root.transform).transform;
        // Walls are centred on the given point with the given size. The side walls at x = ±5.81
        // span y from -9 to 5.5, the top wall spans x from -6 to 6 at y = 4.81, and the bottom
        // wall sits at y = -8 on its own layer.
        Wall(world, "Top", 0, 4.81f, 12, 1, LayerWall);
        Wall(world, "Left", -5.81f, -1.75f, 1, 14.5f, LayerWall);
        Wall(world, "Right", 5.81f, -1.75f, 1, 14.5f, LayerWall);
        Wall(world, "Bottom", 0, -8f, 12, 1, LayerBottom);

        // The ball anchor sits at y = -7.3, just above the bottom wall; its Dots child is where
        // Show counts aim dots.
        GameObject anchor = Node("BallAnchor", world, 0, -7.3f);
        GM.ballAnchor = anchor;
        GM.ballAnchorSR = anchor.AddComponent<SpriteRenderer>();
        GM.ballAnchorDots = Node("Dots", anchor.transform);
        GM.ballCountText = MakeScoreText("BallCount", world);
        GM.ballSprites = new List<Sprite>();
        // Adds one sprite per ball skin: skins from index 14 up are 0.44 units, the rest 0.295,
        // which equals the diameter of the ball collider's 0.1475 radius.
        for (int i = 0; i < GlobalConfig.MAX_BALL_SKIN; i++)
            GM.ballSprites.Add(new Sprite("Ball" + i, Vector2.one * (i >= 14 ? 0.44f : 0.295f)));
        GM.blockColors = new List<Color>();
        // Ten block colours fade from (0, 1, 0.5) at index 0 to (0.9, 0.1, 0.5) at index 9.
        for (int i = 0; i < 10; i++)
            GM.blockColors.Add(new Color(i / 10f, 1 - i / 10f, 0.5f));
    }

    void Wall(Transform parent, string name, float x, float y, float w, float h, int layer)
    {
        GameObject go = Node(name, parent, x, y);
        go.layer = layer;
        go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        go.AddComponent<RectangleDraw>();
    }

    ScoreText MakeScoreText(string name, Transform parent)
    {
        GameObject go = Node(name, parent);
        ScoreText text = go.AddComponent<ScoreText>();
        text.m_SpriteList = m_Digits.ToArray();
        // Three digit renderers, Digit0 to Digit2, become the text's characters.
        text.m_Characters = new SpriteRenderer[3];
        for (int i = 0; i < 3; i++)
            text.m_Characters[i] = Node("Digit" + i, go.transform).AddComponent<SpriteRenderer>();
        return text;
    }

    void MakePrefabs()
    {
        GM.ballPrefab = Ball("Ball", LayerBall).gameObject;
        GM.ballAddPrefab = Ball("BallAdd", LayerBallAdd).gameObject;
        GM.blockPrefabs = new List<GameObject>();
        // Sixteen block ids get one prefab each, added to blockPrefabs in this order. Ids 18 and
        // above get trigger colliders, and ids up to 10 get a count text, which Commands.Board
        // prints as id/count.
        foreach (int id in new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 18, 19, 20, 21, 24 })
        {
            GameObject go = Node("Block" + id, m_Prefabs);
            go.layer = LayerBlock;
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(1.12f, 1.12f);
            box.isTrigger = id >= 18;
            Block block = go.AddComponent<Block>();
            block.id = id;
            block.sprite = go.AddComponent<SpriteRenderer>();
            if (id <= 10)
                block.textCount = MakeScoreText("Count", go.transform);
            GM.blockPrefabs.Add(go);
        }
        GM.effectLightingPrefab = Effect("EffectLighting");
        GM.effectRemoveBottomLinePrefab = Effect("EffectRemoveBottomLine");
        GM.effectBallAdd = Effect("EffectBallAdd");
        GameObject score = MakeScoreText("EffectScoreAdd", m_Prefabs).gameObject;
        // The score effect is a ScoreText with an m_TimeDestroy of 0.6, against 1 for the effects
        // built by Effect.
        score.AddComponent<DestroyEffect>().m_TimeDestroy = 0.6f;
        GM.effectScoreAdd = score;
        GameObject diamond = Effect("EffectDiamondAdd");
        // The diamond effect reuses Effect's setup and adds an AddDiamondEffect that holds an
        // empty child Text.
        diamond.AddComponent<AddDiamondEffect>().text = Label(diamond.transform, "Text", "");
        GM.effectDiamondAdd = diamond;
        // The three break effects take indexes 0 to 2, and the four line effects below follow at 3
        // to 6, with IsV set for the two names that start with EffectV.
        GM.effectBreakPrefabs = new List<GameObject> { Effect("EffectBreakOrange"), Effect("EffectBreakBlue"), Effect("EffectBreakViolet") };
        foreach (string name in new[] { "EffectH", "EffectV", "EffectHRed", "EffectVRed" })
        {
            GameObject go = Node(name, m_Prefabs);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<EffectVH>().IsV = name.StartsWith("EffectV");
            GM.effectBreakPrefabs.Add(go);
        }
        GM.dotPrefab = Node("Dot", m_Prefabs);
        GM.dotPrefab.AddComponent<SpriteRenderer>();
    }

    Rigidbody2D Ball(string name, int layer)
    {
        // Ball and BallAdd share the body, the circle collider and the sprite renderer; the layer
        // decides which behaviour component gets them wired.
        GameObject go = Node(name, m_Prefabs);
        go.layer = layer;
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.radius = 0.1475f;
        SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
        // Any layer other than LayerBall gets BallAdd. The global:: prefix is needed because this
        // method is itself named Ball.
        if (layer == LayerBall)
        {
            global::Ball ball = go.AddComponent<global::Ball>();
            ball.rigidBody = body;
            ball.circleCollider = circle;
            ball.sprite = sprite;
        }
        else
        {
            BallAdd ball = go.AddComponent<BallAdd>();
            ball.rigidBody = body;
            ball.circleCollider = circle;
            ball.sprite = sprite;
        }
        return body;
    }

    GameObject Effect(string name)
    {
        GameObject go = Node(name, m_Prefabs);
        go.AddComponent<SpriteRenderer>();
        // Every plain effect template has a SpriteRenderer and a DestroyEffect with an
        // m_TimeDestroy of 1.
        go.AddComponent<DestroyEffect>().m_TimeDestroy = 1f;
        return go;
    }

    void MakeCanvas()
    {
        GameObject canvas = Node("PlayScene", Root.transform);
        PlayScene = canvas.AddComponent<PlayScene>();
        // The canvas scaler and single-entry Deco and Deco2 lists go to CameraScaler; Show reads
        // the first entry of each list.
        CameraScaler.m_Canvas = canvas.AddComponent<CanvasScaler>();
        CameraScaler.decos = new List<GameObject> { Node("Deco", canvas.transform) };
        CameraScaler.decos2 = new List<GameObject> { Node("Deco2", canvas.transform) };
        Dictionary<PopupName, Transform> panels = new Dictionary<PopupName, Transform>();
        // Creates one popup per PopupName value, each with a UIPopup and a Panel child that the
        // builders below fill; only the in-game and main-menu popups start active.
        foreach (PopupName name in Enum.GetValues(typeof(PopupName)))
        {
            GameObject popup = Node(name.ToString(), canvas.transform);
            popup.AddComponent<UIPopup>().m_PopUpName = name;
            popup.SetActive(name == PopupName.PopupIngame || name == PopupName.PopupMainMenu);
            panels[name] = Node("Panel", popup.transform).transform;
        }
        // The open-popup list starts with the same two active popups, reached through the parent
        // of each Panel.
        PlayScene.m_ListPopupOpening = new List<UIPopup>
        {
            panels[PopupName.PopupIngame].parent.GetComponent<UIPopup>(),
            panels[PopupName.PopupMainMenu].parent.GetComponent<UIPopup>()
        };
        PlayScene.panelLoading = Node("Loading", canvas.transform);
        Label(PlayScene.panelLoading.transform, "Text", "Loading...");

        // Most builders add the panel's own component and assign it to a PlayScene field, so they
        // run after PlayScene is set above.
        MakeIngame(panels[PopupName.PopupIngame]);
        MakeMainMenu(panels[PopupName.PopupMainMenu]);
        MakeShop(panels[PopupName.PopupShop]);
        MakeOffer(panels[PopupName.PopupOffer]);
        MakeResult(panels[PopupName.PopupResult]);
        MakeDailyGift(panels[PopupName.PopupDailyGift]);
        MakeHowToPlay(panels[PopupName.PopupHowToPlay]);

        PanelContinue cont = panels[PopupName.PopupContinue].gameObject.AddComponent<PanelContinue>();
        PlayScene.panelContinue = cont;
        Label(cont.transform, "Title", "Continue?");
        // Scene.Button wires each click by method name on the given component.
        Button(cont.transform, "Continue", "Continue (200)", cont, "OnContinue");
        cont.buttonAd = Button(cont.transform, "WatchAd", "Watch ad", cont, "OnContinueAd");
        Button(cont.transform, "Close", "Close", cont, "OnClose");

        PanelFailed failed = panels[PopupName.PopupFailed].gameObject.AddComponent<PanelFailed>();
        failed.textLevel = Label(failed.transform, "Level", "");
        Button(failed.transform, "Retry", "Retry", failed, "OnRetry");
        Button(failed.transform, "Close", "Close", failed, "OnClose");

        Transform setting = panels[PopupName.PopupSetting];
        // The sound, music and vibrate buttons each get an Icon child with an Image, which Show
        // lists under icons.
        foreach (ButtonName name in new[] { ButtonName.ButtonSound, ButtonName.ButtonMusic, ButtonName.ButtonVibrate })
            Node("Icon", UIButton(setting, name).transform).AddComponent<Image>();
        foreach (ButtonName name in new[] { ButtonName.ButtonRemoveAds, ButtonName.ButtonRestorePurchase, ButtonName.ButtonHowToPlay,
            ButtonName.ButtonRate, ButtonName.ButtonShare, ButtonName.ButtonMoreGame, ButtonName.ButtonClose })
            UIButton(setting, name);
        // Sign-in and sign-out call Leaderboard's LogInWOShow and OnLogOut by name.
        Button(setting, "SignIn", "Sign in", m_Leaderboard, "LogInWOShow");
        Button(setting, "SignOut", "Sign out", m_Leaderboard, "OnLogOut");
        foreach (ButtonName name in new[] { ButtonName.ButtonResume, ButtonName.ButtonRetry, ButtonName.ButtonRestart,
            ButtonName.ButtonMainMenu, ButtonName.ButtonSetting, ButtonName.ButtonClose })
            UIButton(panels[PopupName.PopupPause], name);
        Label(panels[PopupName.PopupQuit], "Title", "Quit the game?");
        UIButton(panels[PopupName.PopupQuit], ButtonName.ButtonQuit);
        // The quit popup has both a UIButton named ButtonQuit and an Exit button that calls
        // UIManager.ExitGame.
        Button(panels[PopupName.PopupQuit], "Exit", "Exit", m_UIManager, "ExitGame");
        UIButton(panels[PopupName.PopupQuit], ButtonName.ButtonClose);
        Label(panels[PopupName.PopupRateUs], "Title", "Rate us");
        foreach (ButtonName name in new[] { ButtonName.Button5Star, ButtonName.Button4Star, ButtonName.ButtonCloseRateUs })
            UIButton(panels[PopupName.PopupRateUs], name);
        Label(panels[PopupName.PopupWaiting], "Title", "Please wait...");
    }

    void MakeIngame(Transform panel)
    {
        // The score bar sits at y = 8.6 with three inactive stars; Show counts the active ones to
        // report stars.
        ScoreBar bar = Node("ScoreBar", panel, 0, 8.6f).AddComponent<ScoreBar>();
        bar.textScore = Label(bar.transform, "Score", "0");
        bar.progressImage = bar.gameObject.AddComponent<Image>();
        bar.progressImage.fillAmount = 0;
        bar.stars = new List<GameObject>();
        for (int i = 1; i <= 3; i++)
        {
            GameObject star = Node("Star" + i, bar.transform);
            star.SetActive(false);
            bar.stars.Add(star);
        }
        GM.scoreBar = bar;
        UILabel(panel, "Stage", LabelName.LabelStage);
        UILabel(panel, "Diamonds", LabelName.LabelAllDiamond);
        UIButton(panel, ButtonName.ButtonPause);
        UIButton(panel, ButtonName.ButtonShop);
        GM.buttonShopBall = UIButton(panel, ButtonName.ButtonShopBall).GetComponent<Button>();
        PlayScene.buttonOffer = UIButton(panel, ButtonName.ButtonOffer);
        UIButton(panel, ButtonName.ButtonReward).AddComponent<ButtonRewardDiamond>();

        // The bottom bar sits at y = -8.6 with three inactive bars, holding the boosters, the
        // slider and the speed controls.
        IngameBottomBar bottom = Node("BottomBar", panel, 0, -8.6f).AddComponent<IngameBottomBar>();
        bottom.buttonBars = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            GameObject barN = Node("Bar" + i, bottom.transform);
            barN.SetActive(false);
            bottom.buttonBars.Add(barN);
        }
        GM.ingameBottomBar = bottom;
        Transform bar0 = bottom.buttonBars[0].transform;
        GM.buttonBoosters = new List<ButtonBooster>();
        string[] boosters = { "Lighting", "AddBall", "RemoveLine", "FourRays", "Iron" };
        for (int i = 0; i < boosters.Length; i++)
        {
            GameObject go = Node("Booster" + boosters[i], bar0);
            ButtonBooster booster = go.AddComponent<ButtonBooster>();
            // Each booster's type is its array index cast to BOOST_TYPE, so Lighting gets value 0
            // and Iron value 4; the node names follow the array.
            booster.boostType = (BOOST_TYPE)i;
            booster.textCout = Label(go.transform, "Count", "");
            booster.textBuy = Label(go.transform, "Buy", "100");
            go.AddComponent<Button>().onClick.AddPersistentListener(booster, "OnClick");
            GM.buttonBoosters.Add(booster);
        }
        Button(bar0, "Undo", "Undo (200)", GM, "OnUndo");
        // Switch here and SwitchBack on the slider bar both call GM.OnSwitch.
        Button(bar0, "Switch", "Slider", GM, "OnSwitch");

        Transform bar1 = bottom.buttonBars[1].transform;
        GameObject slider = Node("Slider", bar1);
        Slider = slider.AddComponent<Slider>();
        // Slider and SliderGun share one object; GM.sliderGun gets the Slider itself, while
        // Commands.Slide drives both.
        SliderGun = slider.AddComponent<SliderGun>();
        GM.sliderGun = Slider;
        Button(bar1, "SwitchBack", "Touch", GM, "OnSwitch");

        Transform bar2 = bottom.buttonBars[2].transform;
        GameObject faster = Node("Faster", bar2);
        GM.buttonFaster = faster.AddComponent<ButtonFaster>();
        GM.buttonFaster.textSpeed = Label(faster.transform, "Speed", "x1");
        // The speed button's click calls ButtonFaster.OnClick, and its Speed text starts at x1.
        faster.AddComponent<Button>().onClick.AddPersistentListener(GM.buttonFaster, "OnClick");
        GM.spriteFaster = Node("SpriteFaster", bar2);
        Button(bar2, "BackBalls", "Back balls", GM, "OnBackBalls");

        GM.tutorial = Node("Tutorial", panel).AddComponent<Tutorial>();
        // The tutorial hand starts hidden and carries the skeleton animation; Show prints its
        // position only while it is active.
        GM.tutorial.m_Hand = Node("Hand", GM.tutorial.transform);
        GM.tutorial.m_Hand.SetActive(false);
        GM.tutorial.anim = GM.tutorial.m_Hand.AddComponent<SkeletonAnimation>();
        GM.startAnim = Node("StartAnim", panel).AddComponent<StartAnim>();
        // StartAnim is deactivated after its SkeletonGraphic is added.
        GM.startAnim.anim = GM.startAnim.gameObject.AddComponent<SkeletonGraphic>();
        GM.startAnim.gameObject.SetActive(false);
    }

    void MakeMainMenu(Transform panel)
    {
        PanelMainMenu menu = panel.gameObject.AddComponent<PanelMainMenu>();
        PlayScene.panelMainMenu = menu;
        // Node always creates a RectTransform, so this cast holds; Commands.Scroll moves this
        // content.
        menu.content = (RectTransform)Node("Content", panel).transform;
        // The anchor sits at x = -420 inside the content, and the vertical limits sit at y = -440
        // and y = 2420 on the panel.
        menu.anchor = Node("Anchor", menu.content, -420, 0);
        menu.anchorMinY = Node("AnchorMinY", panel, 0, -440);
        menu.anchorMaxY = Node("AnchorMaxY", panel, 0, 2420);
        // Level sprites come in locked, passed, current order; Show drops their shared first five
        // letters to print locked, passed or current.
        menu.buttonSprites = new List<Sprite> { new Sprite("LevelLocked", Vector2.one), new Sprite("LevelPassed", Vector2.one), new Sprite("LevelCurrent", Vector2.one) };
        UILabel(panel, "Stars", LabelName.LabelAllStar);
        foreach (ButtonName name in new[] { ButtonName.ButtonSetting, ButtonName.ButtonShop, ButtonName.ButtonLeaderboard,
            ButtonName.ButtonAchievement, ButtonName.ButtonStart, ButtonName.ButtonNextLevel, ButtonName.ButtonClassic, ButtonName.Button100Balls })
            UIButton(panel, name);

        // The level button template lives under Prefabs, so only active copies are listed by Show.
        GameObject prefab = Node("LevelButton", m_Prefabs);
        ButtonSelectLevel level = prefab.AddComponent<ButtonSelectLevel>();
        level.imageBG = prefab.AddComponent<Image>();
        level.textLevel = Label(prefab.transform, "Level", "");
        // Stars and arrows are three children each, named Star0 to Star2 and Arrow0 to Arrow2.
        level.stars = Children(prefab.transform, "Star", 3);
        level.narrows = Children(prefab.transform, "Arrow", 3);
        prefab.AddComponent<Button>().onClick.AddPersistentListener(level, "OnClick");
        menu.buttonSelectLevelPrefab = prefab;
    }

    void MakeShop(Transform panel)
    {
        PanelShop shop = panel.gameObject.AddComponent<PanelShop>();
        PlayScene.panelShop = shop;
        shop.spriteInUse = new Sprite("TabInUse", Vector2.one);
        shop.spriteNormal = new Sprite("TabNormal", Vector2.one);
        shop.countDiamond = UILabel(panel, "Diamonds", LabelName.LabelAllDiamond).gameObject;
        string[] tabs = { "Diamonds", "Balls", "Packs" };
        for (int i = 0; i < tabs.Length; i++)
        {
            // Each tab button passes its index to OnSelectTab, and its Image, added by Button,
            // goes into listImageTab, parallel to listTab.
            shop.listImageTab.Add(Button(panel, "Tab" + tabs[i], tabs[i], shop, "OnSelectTab", i).GetComponent<Image>());
            shop.listTab.Add(Node(tabs[i], panel));
        }
        for (int id = 1; id <= 8; id++)
        {
            // Ids 1 to 6 are diamond items under the Diamonds tab, and ids 7 and 8 are packs under
            // the Packs tab. IAP_VALUE is indexed by id - 1, so it needs at least eight entries
            // here and ten for MakeOffer.
            GameObject item = Node("Item" + id, shop.listTab[id <= 6 ? 0 : 2].transform);
            Label(item.transform, "Value", GlobalConfig.IAP_VALUE[id - 1] + " diamonds");
            Text price = Label(item.transform, "Price", "");
            if (id <= 6)
            {
                ShopDiamondItem diamond = item.AddComponent<ShopDiamondItem>();
                diamond.id = id;
                diamond.price = price;
                Button(item.transform, "Buy", "Buy", shop, "OnBuyDiamond", id);
            }
            else
            {
                ShopPackItem pack = item.AddComponent<ShopPackItem>();
                pack.id = id;
                pack.price = price;
                Button(item.transform, "Buy", "Buy", shop, "OnBuyPack", id);
            }
        }
        shop.ballTab = shop.listTab[1].AddComponent<ShopBallTab>();
        shop.ballTab.content = (RectTransform)Node("Content", shop.listTab[1].transform).transform;
        // The ball tab's anchor sits at x = -220 inside its content, under the Balls tab.
        shop.ballTab.anchor = Node("Anchor", shop.ballTab.content, -220, 0);
        GameObject prefab = Node("BallItem", m_Prefabs);
        ShopBallItem ball = prefab.AddComponent<ShopBallItem>();
        ball.ballImage = Node("Ball", prefab.transform).AddComponent<Image>();
        ball.sizeText = Label(prefab.transform, "Size", "");
        ball.price = Label(prefab.transform, "Price", "1000");
        // Buy, Watch and Use are real buttons whose GameObjects are stored, while InUse is a plain
        // node holding a label.
        ball.buttonBuy = Button(prefab.transform, "Buy", "Buy", ball, "OnBuy").gameObject;
        ball.buttonWatchAd = Button(prefab.transform, "Watch", "Watch", ball, "OnWatchAd").gameObject;
        ball.buttonUse = Button(prefab.transform, "Use", "Use", ball, "OnUse").gameObject;
        ball.buttonInUse = Node("InUse", prefab.transform);
        Label(ball.buttonInUse.transform, "Text", "In use");
        shop.ballTab.packBallPrefab = prefab;
        UIButton(panel, ButtonName.ButtonClose);
    }

    void MakeOffer(Transform panel)
    {
        PanelOffer offer = panel.gameObject.AddComponent<PanelOffer>();
        PlayScene.panelOffer = offer;
        offer.countDiamond = UILabel(panel, "Diamonds", LabelName.LabelAllDiamond).gameObject;
        offer.packs = new List<ShopOnetimeItem>();
        // Offers take ids 9 and 10, after the eight shop items, and buy through
        // PanelOffer.OnBuyPack.
        for (int id = 9; id <= 10; id++)
        {
            GameObject go = Node("Offer" + id, panel);
            ShopOnetimeItem item = go.AddComponent<ShopOnetimeItem>();
            item.id = id;
            Label(go.transform, "Value", GlobalConfig.IAP_VALUE[id - 1] + " diamonds");
            item.price = Label(go.transform, "Price", "");
            item.countDown = Label(go.transform, "CountDown", "");
            item.buttonBuy = Button(go.transform, "Buy", "Buy", offer, "OnBuyPack", id);
            offer.packs.Add(item);
        }
        UIButton(panel, ButtonName.ButtonClose);
    }

    void MakeResult(Transform panel)
    {
        PanelResult result = panel.gameObject.AddComponent<PanelResult>();
        PlayScene.panelResult = result;
        result.textLevel = Label(panel, "Level", "");
        result.stars = Children(panel, "Star", 3);
        result.imageRewardProgress = Node("RewardProgress", panel).AddComponent<Image>();
        result.diamond50 = Node("Diamond50", panel);
        result.diamond100 = Node("Diamond100", panel);
        result.buttonNext = Button(panel, "Next", "Next", result, "OnNext");
        result.buttonClose = Button(panel, "Close", "Close", result, "OnClose");
    }

    void MakeDailyGift(Transform panel)
    {
        PanelDailyGift gift = panel.gameObject.AddComponent<PanelDailyGift>();
        PlayScene.panelDailyGift = gift;
        string[] rewards = { "Lighting", "Add ball", "50 diamonds", "Four rays", "100 diamonds", "Iron + remove line", "150 diamonds" };
        for (int i = 0; i < 7; i++)
        {
            // Seven days are placed one unit apart, from x = -3 for day 1 to x = 3 for day 7, and
            // each day's CanvasGroup goes into gift.days.
            GameObject day = Node("Day" + (i + 1), panel, -3 + i, 0);
            Label(day.transform, "Reward", rewards[i]);
            gift.days.Add(day.AddComponent<CanvasGroup>());
        }
        gift.tick = Node("Tick", panel);
        Button(panel, "Get", "Get", gift, "OnGet");
    }

    void MakeHowToPlay(Transform panel)
    {
        PanelHowToplay how = panel.gameObject.AddComponent<PanelHowToplay>();
        how.pages = new List<GameObject>();
        // PanelHowToplay gets the three pages in order, plus a page counter and Back and Next
        // buttons.
        string[] pages = { "Drag to aim, release to shoot.", "Balls break the numbered bricks.", "Do not let a brick reach the bottom." };
        for (int i = 0; i < pages.Length; i++)
        {
            GameObject page = Node("Page" + (i + 1), panel);
            Label(page.transform, "Text", pages[i]);
            how.pages.Add(page);
        }
        how.textCount = Label(panel, "PageCount", "");
        how.buttonBack = Button(panel, "Back", "Back", how, "OnBack");
        how.buttonNext = Button(panel, "Next", "Next", how, "OnNext");
        UIButton(panel, ButtonName.ButtonClose);
    }

    static GameObject Node(string name, Transform parent, float x = 0, float y = 0)
    {
        // Every node gets a RectTransform, which lets callers cast transform to RectTransform.
        // Parenting keeps local values, and the local position is then set to (x, y, 0).
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static List<GameObject> Children(Transform parent, string name, int count)
    {
        List<GameObject> list = new List<GameObject>();
        // Children are named from name0 to name followed by count - 1.
        for (int i = 0; i < count; i++)
            list.Add(Node(name + i, parent));
        return list;
    }

    static Text Label(Transform parent, string name, string text)
    {
        Text label = Node(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Text UILabel(Transform parent, string name, LabelName labelName)
    {
        // The text starts empty, and the UILabel component records which LabelName value the label
        // shows.
        Text text = Label(parent, name, "");
        text.gameObject.AddComponent<UILabel>().m_LabelName = labelName;
        return text;
    }

    /// <summary>
    /// Builds a clickable button from an Image, a Label child holding the caption, and a persistent
    /// onClick listener that calls method by name on target, passing argument when one is given.
    /// Commands.Click can find such a button by its object name or by its caption.
    /// </summary>
    static Button Button(Transform parent, string name, string label, UnityEngine.Object target, string method, object argument = null)
    {
        GameObject go = Node(name, parent);
        go.AddComponent<Image>();
        Label(go.transform, "Label", label);
        Button button = go.AddComponent<Button>();
        button.onClick.AddPersistentListener(target, method, argument);
        return button;
    }

    static GameObject UIButton(Transform parent, ButtonName name)
    {
        // UIButtons get no Image and no text child, so Commands.Click finds them only by object
        // name, the ButtonName value as text, such as ButtonClose. Several panels have a
        // ButtonClose, so the trailing number of a click command picks among the active ones.
        GameObject go = Node(name.ToString(), parent);
        go.AddComponent<Button>();
        go.AddComponent<UIButton>().m_ButtonName = name;
        return go;
    }
}
