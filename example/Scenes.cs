/*
 * Builds the game's two scenes in code. Register hands Engine one builder per scene index, and
 * each builder creates objects and fills their serialized fields by name through Make. Game works
 * in dependent order: it first makes the player and camera, the interface, mind map, managers,
 * world, outfits, the resident and his house, lookable items, triggers and the ending. Dialogue
 * then builds the phrase graph and links it into those objects, and the Zenject scene context
 * comes last with an installer holding the managers. Because fields are set by name, a renamed
 * field makes Set throw MissingFieldException while the scene is built.
 */
using System.Collections.Generic;
using AYellowpaper.SerializedCollections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Zenject;
using static Make;
using Option = DialoguePhrase.DialogueOption;

/// <summary>
/// The game's two scenes, built in code as the editor would hold them: scene 0 is the intro, scene 1 the game.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Index 0 is the scene Program starts with; the intro's loader is given targetScene 1, the
        // index of Game.
        Engine.Register(0, Intro);
        Engine.Register(1, Game);
    }

    public static void Intro()
    {
        GameObject music = Obj("Background music");
        Add<AudioSource>(music);
        Add<BackgroundMusic>(music, "musicClips", new[] { Clip("Theme", 120) }, "isMono", true);
        Add<IntroLoader>(Obj("Intro loader"), "duration", 3f, "targetScene", 1);
        Text("Title", UI("Canvas", null, 0, 0, 1920, 1080), "Someone is home");
    }

    public static void Game()
    {
        // Player, head and camera.
        GameObject player = Obj("Player", null, 0, 1, -2);
        // The player is on layer 2, while the ground mask and the interactor's obstacle mask are
        // both 1, a bitmask holding only layer 0, so the player's own object is outside both.
        player.layer = 2;
        Add<CharacterController>(player);
        Add<Rigidbody>(player);
        Transform head = Obj("Head", player.transform, 0, 0.6f).transform;
        GameObject cameraObject = Obj("Main Camera", head);
        // Tagged MainCamera so that Camera.main, which GameScreen reads, returns it.
        cameraObject.tag = "MainCamera";
        Camera camera = Add<Camera>(cameraObject);
        RunModule runModule = Add<RunModule>(player, "runMultiplier", 2f);
        // The Feet transform, 0.9 below the player's origin, is the only raycast point. With
        // raycastLength 0.12 the reach ends 1.02 below the origin, so from the start height y 1 it
        // ends at y -0.02, just under the ground's top at y 0.
        PlayerController controller = Add<PlayerController>(player, "moveSpeed", 4f, "mouseSensitivity", 0.1f, "jumpHeight", 1f,
            "gravity", 20f, "minCameraAngle", -80f, "maxCameraAngle", 80f, "raycastPoints", new[] { Obj("Feet", player.transform, 0, -0.9f).transform },
            "raycastLength", 0.12f, "runModule", runModule, "groundMask", (LayerMask)1, "cameraTransform", cameraObject.transform,
            "headBobFrequency", 10f, "headBobAmplitude", 0.05f, "headBobSmoothTime", 5f, "upPoint", head, "sitSpeed", 2f, "sitY", 0f,
            "sitSpeedMultiplier", 0.5f, "cam", camera, "minFov", 60f, "maxFov", 75f, "fovChangeSpeed", 60f, "maxFovSpeed", 8f);
        Add<FootStepGenerator>(player, "audioSource", Source("Footsteps", player.transform), "fallSource", Source("Landing", player.transform),
            "stepDelay", 0.4f, "sounds", new[] { Clip("Step", 0.3f) }, "fallSounds", new[] { Clip("Thud", 0.4f) }, "controller", controller);

        // Interface.
        RectTransform canvas = UI("Canvas", null, 0, 0, 1920, 1080);
        Add<Canvas>(canvas.gameObject);
        Add<EventSystem>(Obj("EventSystem"));
        RectTransform hud = UI("HUD", canvas);
        TMP_Text costumeLabel = Text("Costume label", hud, "");
        Add<UIShaker>(UI("Heartbeat", hud, 900, 500).gameObject);
        // The full-screen fade starts clear and with raycastTarget off, so it doesn't catch
        // clicks; the InputManager gets it as teleportBlack and GameScreen reports its alpha as
        // "fade".
        Image fade = Add<Image>(UI("Fade", canvas, 0, 0, 1920, 1080).gameObject, "color", Color.clear, "raycastTarget", false);
        AnimatedCanvasGroup subtitleGroup = Group("Subtitles", canvas, 0, -400);
        TMP_Text subtitleText = Text("Subtitle", subtitleGroup.transform, "");
        // One look indicator is shared by the window view and the resident view below.
        AnimatedCanvasGroup lookIndicator = Group("Look indicator", canvas, 0, 0, 40, 40);

        AnimatedCanvasGroup cluePanel = Group("Clue panel", canvas);
        TMP_Text clueName = Text("Clue name", cluePanel.transform, "", 0, 100);
        // Both reading buttons start with empty labels; their label texts go to ClueManager as
        // variant1 and variant2, and a click passes index 0 or 1 to SetOptionButton.
        Button reading1 = Button("Reading 1", cluePanel.transform, "");
        Button reading2 = Button("Reading 2", cluePanel.transform, "");
        RectTransform pressureIcon = UI("Pressure icon", hud, -900, 500, 40, 40);

        AnimatedCanvasGroup dialogueGroup = Group("Dialogue", canvas, 0, 0, 800, 600);
        RectTransform viewport = UI("Viewport", dialogueGroup.transform, 0, 100, 760, 360);
        RectTransform content = UI("Content", viewport);
        TMP_Text phraseText = Text("Dialogue log", content, "");
        ScrollRect scroll = Add<ScrollRect>(dialogueGroup.gameObject, "viewport", viewport, "content", content);
        RectTransform buttonsOrigin = UI("Answers", dialogueGroup.transform, 0, -200);
        AnimatedCanvasGroup timerGroup = Group("Answer timer", dialogueGroup.transform, 0, 280, 400, 20);
        Image timerImage = Add<Image>(UI("Timer fill", timerGroup.transform).gameObject);
        // Made with no parent and turned into a prefab for the dialogue answers; Make.Button gives
        // it an Image and a label child.
        Button optionPrefab = Engine.MakePrefab(Button("Option", null, ""));

        AnimatedCanvasGroup phoneGroup = Group("Phone timer", canvas, 800, 450, 200, 60);
        TMP_Text phoneText = Text("Phone countdown", phoneGroup.transform, "");

        AnimatedCanvasGroup endScreen = Group("End screen", canvas);
        TMP_Text resultText = Text("Result", endScreen.transform, "", 0, 100);
        Button restart = Button("Restart", endScreen.transform, "Restart");
        Button quit = Button("Quit", endScreen.transform, "Quit");

        // Mind map: points, connectors and pressure indicators inside a mask that opens.
        var parametrs = ScriptableObject.CreateInstance<UIParametrs>();
        // Every ClueType gets a colour and two named sprites. The colour is (v / 5, 1 - v / 5,
        // 0.5) for enum value v, so 0 gives (0, 1, 0.5) and 5 gives (1, 0, 0.5).
        foreach (ClueManager.ClueType type in System.Enum.GetValues<ClueManager.ClueType>())
        {
            parametrs.ClueColors[type] = new Color((int)type / 5f, 1 - (int)type / 5f, 0.5f);
            parametrs.CluePointSprites[type] = new Sprite { name = type + " point" };
            parametrs.DescriberSprites[type] = new Sprite { name = type + " card" };
        }

        GameObject mindMap = UI("Mind map", canvas, 0, 0, 1600, 900).gameObject;
        // The mask starts at 0 by 0 and clips with RectMask2D, so nothing inside shows at that
        // size. The opener gets openMaskScale equal to the mind map's 1600 by 900, and GameScreen
        // reports the mask's size as "mind map mask".
        RectTransform mask = UI("Mask", mindMap.transform, 0, 0, 0, 0);
        Add<RectMask2D>(mask.gameObject);
        ShapeMenuOpener opener = Add<ShapeMenuOpener>(mindMap, "openMaskScale", new Vector2(1600, 900), "mask", mask);
        GameObject noClues = Text("No clues", mask, "No clues yet").gameObject;
        // The describer is built at the scene root and turned into a prefab that every clue point
        // receives as describerPrefab.
        AnimatedCanvasGroup describerGroup = Group("Describer", null, 0, 0, 300, 200);
        Add<ClueDescriber>(describerGroup.gameObject, "nameText", Text("Describer name", describerGroup.transform, ""),
            "descriptionText", Text("Describer text", describerGroup.transform, "", 0, -40),
            "image", Add<Image>(UI("Describer image", describerGroup.transform).gameObject), "group", describerGroup);
        ClueDescriber describer = Engine.MakePrefab(describerGroup.GetComponent<ClueDescriber>());
        var points = new Dictionary<string, CluePoint>();
        string[] clues = { "Mailbox", "Letter", "Debt", "Photo", "Alone", "Pills" };
        for (int i = 0; i < clues.Length; i++)
        {
            // The points zigzag: x = -600 + i * 240 and y is 200 on odd i, so Mailbox sits at
            // (-600, 0), Letter at (-360, 200) and Pills at (600, 200).
            RectTransform point = UI("Point " + clues[i], mask, -600 + i * 240, i % 2 * 200, 60, 60);
            // Each point gets its own dictionary with the same four readings; Time and AllClues
            // have no text here.
            var descriptions = new SerializedDictionary<ClueManager.ClueType, string>
            {
                [ClueManager.ClueType.Money] = "Money is short.", [ClueManager.ClueType.Loneless] = "Nobody visits.",
                [ClueManager.ClueType.Medical] = "He is ill.", [ClueManager.ClueType.Nothing] = "It means nothing."
            };
            // requiredClue is the clue's name. Debt and Alone are also given to the dialogue
            // manager as moneyClue and lonelessClue, and Mailbox, Letter, Photo and Pills match
            // the item names set through itemName.
            points[clues[i]] = Add<CluePoint>(point.gameObject, "image", Add<Image>(point.gameObject), "requiredClue", clues[i],
                "text", Text(clues[i] + " label", point, clues[i]), "descriptions", descriptions,
                "descriptionPoint", UI("Card", point, 0, -100), "describerPrefab", describer);
            // Pointer enter and exit on the point are forwarded to the CluePoint's MouseEnter and
            // MouseExit.
            EventTrigger trigger = Add<EventTrigger>(point.gameObject);
            CluePoint cluePoint = points[clues[i]];
            trigger.onPointerEnter.AddListener(cluePoint.MouseEnter);
            trigger.onPointerExit.AddListener(cluePoint.MouseExit);
        }

        // There are three connectors, each a UILine child linking two points looked up by name; a
        // name missing from points would throw KeyNotFoundException.
        foreach ((string a, string b) in new[] { ("Mailbox", "Letter"), ("Letter", "Debt"), ("Photo", "Alone") })
        {
            GameObject connecter = UI(a + "-" + b, mask).gameObject;
            Add<MindMapConnecter>(connecter, "line", Add<UILine>(UI(a + "-" + b + " line", connecter.transform).gameObject),
                "point1", points[a], "point2", points[b]);
        }

        foreach (ClueManager.ClueType type in new[] { ClueManager.ClueType.Medical, ClueManager.ClueType.Loneless,
            ClueManager.ClueType.Money, ClueManager.ClueType.Time, ClueManager.ClueType.AllClues })
        {
            // There is one indicator per listed type, all placed at (700, -400) inside the mask.
            Add<PressureOptionIndicator>(Text("Pressure " + type, mask, "Pressure: " + type, 700, -400).gameObject, "targetType", type);
        }

        AudioSource mindMusic = Source("Mind music", mindMap.transform, 60);
        GameObject baseMusicObject = Source("Base music", null, 60).gameObject;
        // Mind music lives under the mind map, while the base music sits at the root wrapped in
        // EaseAudioSourse.
        MindMapManager mindMapManager = Add<MindMapManager>(mindMap, "menuOpener", opener, "mindMusic", mindMusic,
            "baseMusic", Add<EaseAudioSourse>(baseMusicObject), "noCluesObject", noClues);

        // Managers.
        GameObject managers = Obj("Managers");
        InputManager inputManager = Add<InputManager>(managers, "controller", controller, "runModule", runModule,
            "teleportTime", 0.5f, "teleportAnimationDuration", 0.5f, "teleportBlack", fade);
        // The interactor aims from the camera with distance 3.5 and view angle 60; its obstacle
        // mask of 1 leaves out the house blocker on layer 1.
        Interactor interactor = Add<Interactor>(managers, "cameraTransform", cameraObject.transform, "interactDistance", 3.5f,
            "viewAngle", 60f, "obstacleLayers", (LayerMask)1, "interactSource", Source("Interact", managers.transform),
            "cantInteractSource", Source("Cant interact", managers.transform));
        ClueManager clueManager = Add<ClueManager>(managers, "indicator", pressureIcon, "group", cluePanel, "nameText", clueName,
            "variant1", reading1.GetComponentsInChildren<TMP_Text>()[0], "variant2", reading2.GetComponentsInChildren<TMP_Text>()[0],
            "optionsToPressure", 2, "pressureSource", Source("Pressure", managers.transform, 1), "clueSource", Source("Clue", managers.transform, 0.5f),
            "pressureTime", 120, "pressureCount", 4);
        reading1.onClick.AddListener(() => clueManager.SetOptionButton(0));
        reading2.onClick.AddListener(() => clueManager.SetOptionButton(1));
        CameraMover cameraMover = Add<CameraMover>(managers);
        SubtitleManager subtitleManager = Add<SubtitleManager>(managers, "subtitles", subtitleText, "holdSubtitleDelay", 3f,
            "subtitleGroup", subtitleGroup);

        // World: ground, house walls and the blocker in the doorway.
        Box("Ground", null, new Vector3(0, -0.5f, 5), new Vector3(40, 1, 40));
        // The front walls at z 8 span x -6 to -1 and 1 to 6, leaving a gap 2 wide that the house
        // blocker fills exactly; the side walls at x -6 and 6 and the back wall at z 16 close the
        // house from z 8 to 16.
        Box("Front wall left", null, new Vector3(-3.5f, 1.5f, 8), new Vector3(5, 3, 0.3f));
        Box("Front wall right", null, new Vector3(3.5f, 1.5f, 8), new Vector3(5, 3, 0.3f));
        Box("Back wall", null, new Vector3(0, 1.5f, 16), new Vector3(12, 3, 0.3f));
        Box("West wall", null, new Vector3(-6, 1.5f, 12), new Vector3(0.3f, 3, 8));
        Box("East wall", null, new Vector3(6, 1.5f, 12), new Vector3(0.3f, 3, 8));
        // The blocker is on layer 1, outside the masks of 1 given to the player controller and the
        // interactor; HouseOpener receives it.
        BoxCollider houseBlocker = Box("House blocker", null, new Vector3(0, 1.5f, 8), new Vector3(2, 3, 0.3f), 1);
        // The gate at z -8 is 12 wide and goes to HouseOpener as outBlocker.
        GameObject gate = Box("Gate", null, new Vector3(0, 1, -8), new Vector3(12, 2, 0.3f)).gameObject;

        // Outfits.
        CostumManager costumManager = Add<CostumManager>(managers, "text", costumeLabel, "textPrefix", "Outfit: ");
        // CostumType is a non-public nested type, so the array is made with that element type and
        // each entry is built through Activator; a plain object array would not match the field's
        // type when Set assigns it.
        System.Type costumType = typeof(CostumManager).GetNestedType("CostumType", System.Reflection.BindingFlags.NonPublic);
        System.Array costumes = System.Array.CreateInstance(costumType, 2);
        costumes.SetValue(With(System.Activator.CreateInstance(costumType), "indicator", "own clothes"), 0);
        costumes.SetValue(With(System.Activator.CreateInstance(costumType), "indicator", "overalls"), 1);
        Set(costumManager, "costumes", costumes);
        // The racks and the recruiter differ in costume type, look subtitle and whether the outfit
        // is already worn.
        Outfit<CostumChanger>("Overalls rack", -3, -1, CostumeType.Base, "Overalls on a rack.", false);
        Outfit<CostumChanger>("Own clothes rack", -3, -3, CostumeType.Default, "Your own clothes.", true);
        RecruterCostumSetter recruiter = Outfit<RecruterCostumSetter>("Recruiter", 3, -1, CostumeType.Default, "The recruiter nods.", false);
        Set(recruiter, "lockedSubtitle", "Come back when you know what presses him.");
        Set(costumManager, "costumSetter", recruiter);

        // The resident, his door and his house.
        GameObject npc = Obj("Resident", null, 0, 1, 9.2f, 180);
        Transform npcIndicator = Obj("Resident indicator", npc.transform, 0, 0.6f).transform;
        // The starter and the manager share the resident's object, and Set links the starter to
        // that manager.
        DialogueStarter starter = Add<DialogueStarter>(npc, "interactIndicator", npcIndicator, "Ignore", true);
        DialogueManager dialogueManager = Add<DialogueManager>(npc);
        Set(starter, "manager", dialogueManager);
        GameObject doorPanel = Obj("Door panel", null, 1, 0, 8);
        // The door panel at x 1 is the door's rotatable part, with openAngle (0, -100, 0); the
        // door has one phrase for the Default costume and one for Base.
        EnterDoor door = Interactable<EnterDoor>("Door", null, 0, 1.2f, 7.8f, 0, "interactSource", Source("Knock", null),
            "moveSource", Source("Door creak", null, 1), "openDelay", 0.5f, "openTime", 1f, "openAngle", new Vector3(0, -100, 0),
            "rotatable", doorPanel.transform, "dialogueStarter", starter, "closeDelay", 20f, "disabledText", "Nobody opens to someone in overalls.",
            "phrases", new SerializedDictionary<CostumeType, string> { [CostumeType.Default] = "\"Go away, I told you!\"", [CostumeType.Base] = "\"Go away!\"" });

        PhoneTimer phoneTimer = Add<PhoneTimer>(phoneGroup.gameObject, "group", phoneGroup, "text", phoneText, "manager", dialogueManager, "delay", 10);
        // HouseOpener gets the door, blocker, player and resident, plus three points: Outside at
        // (0, 1, 5), Kitchen at (4, 1, 14) turned 270, and Catch point at (-2, 1, 11) turned 90.
        HouseOpener houseOpener = Add<HouseOpener>(managers, "door", door, "blocker", houseBlocker, "controller", controller,
            "outHomePosition", Point("Outside", null, 0, 1, 5), "npc", npc.transform, "npcKitchen", Point("Kitchen", null, 4, 1, 14, 270),
            "npcCatch", Point("Catch point", null, -2, 1, 11, 90), "dialogueManager", dialogueManager, "phoneTimer", phoneTimer,
            "catchSource", Source("Caught", managers.transform, 1), "outBlocker", gate);

        LookableItem pills = Item<LookableItem>("Pills", null, 3, 1, 12, "A box of heart pills.", ClueManager.ClueType.Medical,
            "Just vitamins.", ClueManager.ClueType.Nothing);
        // Selecting the pills calls the house opener's Anger.
        pills.onSelect.AddListener(houseOpener.Anger);
        Item<LookableItem>("Mailbox", null, 2.5f, 1, 4, "Red bills stick out.", ClueManager.ClueType.Money,
            "Only adverts.", ClueManager.ClueType.Nothing);
        LookableItem flyer = Item<LookableItem>("Flyer", null, -5, 1, 2, "A loan shark's flyer.", ClueManager.ClueType.Money,
            "A pizza menu.", ClueManager.ClueType.Nothing);
        // The flyer starts inactive; Dialogue gives it to the yard's DialogueTrigger as its
        // activatable object.
        flyer.gameObject.SetActive(false);

        // The window onto the living room, and the look at the resident that a dialogue opens.
        LookingHandler window = Interactable<LookingHandler>("Window", null, -3.5f, 1.5f, 7.7f, 0, "indicatorGroup", lookIndicator,
            "targetCameraPosition", Point("Window view", null, -3.5f, 1.6f, 7.5f), "imageRotateSpeed", 2f, "findRadius", 60f, "targets", new[]
            {
                Item<LookableItem>("Letter", null, -4, 1, 10, "A letter from the bank.", ClueManager.ClueType.Money,
                    "A letter from his son.", ClueManager.ClueType.Loneless),
                Item<LookableItem>("Photo", null, -3, 1.2f, 11, "A photo of his late wife.", ClueManager.ClueType.Loneless,
                    "A hospital photo.", ClueManager.ClueType.Medical),
                Item<SubtiitleLookable>("Cat", null, -2.5f, 0.5f, 10, "", ClueManager.ClueType.Nothing, "", ClueManager.ClueType.Nothing,
                    "subtitle", "The cat stares back at you.", "Ignore", true)
            });
        // Ignore is set on this view and on its ring target; OnExit below ties leaving the view to
        // starting the dialogue.
        LookingHandler residentView = Interactable<LookingHandler>("Resident view", null, 0, 6, 9.5f, 0, "indicatorGroup", lookIndicator,
            "targetCameraPosition", Point("Resident view point", null, 0, 1.6f, 8.3f), "imageRotateSpeed", 2f, "findRadius", 60f,
            "Ignore", true, "targets", new[] { Item<LookableItem>("Ring", null, 0.3f, 1.3f, 9.1f, "A wedding ring, worn thin.",
                ClueManager.ClueType.Loneless, "A pawned ring's receipt.", ClueManager.ClueType.Money, "Ignore", true) });
        // OnExit is a field read through Get, so the listener goes onto the same event object the
        // view holds.
        Get<UnityEngine.Events.UnityEvent>(residentView, "OnExit").AddListener(() => dialogueManager.StartDialogue());

        // Triggers.
        Add<SubtitleTrigger>(Box("Path trigger", null, new Vector3(0, 1, 3), new Vector3(4, 2, 1), 0, true).gameObject,
            "text", "A quiet house. Someone is home.");
        // The yard trigger is a 2-unit cube at (-5, 1, 4.5); Dialogue adds its DialogueTrigger.
        GameObject yardTrigger = Box("Yard trigger", null, new Vector3(-5, 1, 4.5f), new Vector3(2, 2, 2), 0, true).gameObject;

        // The ending.
        GameObject cutsceneCamera = Obj("Cutscene camera", null, 0, 5, -8);
        cutsceneCamera.tag = "MainCamera";
        Camera cutscene = Add<Camera>(cutsceneCamera);
        PlayableDirector director = Add<PlayableDirector>(Obj("Director"));
        // This local helper makes each timeline a new TimelineAsset with the given name and
        // fixedDuration 3.0, a double literal.
        TimelineAsset Timeline(string name) => With(ScriptableObject.CreateInstance<TimelineAsset>(), "name", name, "fixedDuration", 3.0);
        GameEnder gameEnder = Add<GameEnder>(managers, "typeText", resultText, "winText", "You helped him. He lets you help.",
            "loseText", "He called the police.", "cutScenCamera", cutscene, "group", endScreen,
            "disasbledObjects", new[] { hud.gameObject, dialogueGroup.gameObject }, "director", director, "win", Timeline("Win"), "lose", Timeline("Lose"),
            "winSource", Source("Win", managers.transform, 2), "loseSource", Source("Lose", managers.transform, 2));
        // When the director stops, GameEnder.ShowUI runs; the Restart and Quit buttons call
        // RestartGame and CloseGame.
        director.stopped += _ => gameEnder.ShowUI();
        restart.onClick.AddListener(gameEnder.RestartGame);
        quit.onClick.AddListener(gameEnder.CloseGame);
        // The cutscene camera also carries the MainCamera tag, but while it is inactive
        // Camera.main returns the player's camera.
        cutsceneCamera.SetActive(false);

        // Dialogue runs after the phone timer, house opener, yard trigger and flyer exist, since
        // it sets fields on them.
        Dialogue(dialogueManager, phoneTimer, houseOpener, yardTrigger, flyer.gameObject);
        Set(dialogueManager, "LookingHandler", residentView);
        // These are set after Dialogue has filled the open phrases. moneyClue and lonelessClue are
        // the Debt and Alone clue names, and the exit option closes the dialogue.
        With(dialogueManager, "door", door, "timerDuration", 5f, "dialogueGroup", dialogueGroup, "timerGroup", timerGroup,
            "playerTextColor", new Color(0.6f, 0.8f, 1f), "npcTextColor", Color.white, "npcAngryColor", new Color(1f, 0.2f, 0.2f),
            "systemTextColor", new Color(0.6f, 0.6f, 0.6f), "phraseText", phraseText, "scrollRect", scroll, "contentRect", content,
            "timerDisplay", timerImage, "moneyClue", "Debt", "lonelessClue", "Alone", "buttonPrefab", optionPrefab,
            "buttonsOrigin", buttonsOrigin, "houseOpener", houseOpener, "phoneTimer", phoneTimer,
            "exitOption", new Option { Text = "Goodbye.", ButtonText = "Leave", OnSelect = DialogueOptionAction.CloseDialogue },
            "playerSource", Source("Player voice", npc.transform), "baseSource", Source("Resident voice", npc.transform),
            "angrySource", Source("Resident shout", npc.transform));

        // Zenject's scene context with the game's installer.
        GameSceneInstaller installer = Add<GameSceneInstaller>(managers, "inputManager", inputManager, "dialogueManager", dialogueManager,
            "costumManager", costumManager, "interactor", interactor, "clueManager", clueManager, "cameraMover", cameraMover,
            "mindMapManager", mindMapManager, "subtitleManager", subtitleManager, "uiParametrs", parametrs, "gameEnder", gameEnder);
        // Added last, when every manager the installer references exists; the installer goes into
        // the context's _monoInstallers list.
        Add<SceneContext>(Obj("SceneContext"), "_monoInstallers", new List<MonoInstaller> { installer });
    }

    /// <summary>
    /// worn sets Ignore and decides which model is hidden: a worn outfit hides costumModel and
    /// shows the empty model, otherwise baseModel is hidden and the outfit shows, as on the
    /// Overalls rack.
    /// </summary>
    private static T Outfit<T>(string name, float x, float z, CostumeType type, string look, bool worn) where T : Interactable
    {
        T changer = Interactable<T>(name, null, x, 1, z, 0, "costumeType", type, "lookSubtitle", look, "Ignore", worn,
            "baseModel", Obj(name + " empty", null, x, 1, z), "costumModel", Obj(name + " outfit", null, x, 1, z));
        Get<GameObject>(changer, worn ? "costumModel" : "baseModel").SetActive(false);
        return changer;
    }

    /// <summary>
    /// Every item gets its name, two readings with a clue type each, and a look point; extra fields
    /// follow as name, value pairs.
    /// </summary>
    private static T Item<T>(string name, Transform parent, float x, float y, float z, string reading1, ClueManager.ClueType type1,
        string reading2, ClueManager.ClueType type2, params object[] fields) where T : LookableItem
    {
        T item = Interactable<T>(name, parent, x, y, z, 0, "itemName", name, "commentVariant1", reading1, "type1", type1,
            "commentVariant2", reading2, "type2", type2);
        // The look point is 0.4 higher and 0.8 further toward -z than the item, tilted down 25
        // degrees: the Pills at (3, 1, 12) get (3, 1.4, 11.2).
        Set(item, "lookPoint", Point(name + " look point", null, x, y + 0.4f, z - 0.8f, 0, 25));
        return With(item, fields);
    }

    /// <summary>
    /// The resident's dialogue: every option action and condition type is reachable in play.
    /// </summary>
    private static void Dialogue(DialogueManager manager, PhoneTimer phoneTimer, HouseOpener houseOpener, GameObject yardTrigger, GameObject flyer)
    {
        // All phrases are made before any options, because options on one phrase point at others;
        // the links follow as Options calls.
        const PhraseType resident = PhraseType.NPC_Base;
        DialoguePhrase greet = Phrase("Yes? Who are you?", resident, DialogueOptionAction.CloseDoor);
        // UseTimer is set only on this phrase; its TimeOutOption, set below, leads to silence.
        DialoguePhrase timed = Phrase("A social worker? Why now? Answer me, quickly.", resident, null, "UseTimer", true);
        // BlockCostum is set on silence, which the cold opening's condition also checks through
        // SeenPhrase.
        DialoguePhrase silence = Phrase("Nothing to say? Then leave.", resident, DialogueOptionAction.CloseDoor, "BlockCostum", true);
        DialoguePhrase angry = Phrase("Get out of here!", PhraseType.NPC_Angry, DialogueOptionAction.CloseDoor);
        DialoguePhrase alone = Phrase("Since my wife died nobody comes by.", resident, DialogueOptionAction.None,
            "BlockOneClue", true, "BlockSecondClue", true);
        DialoguePhrase phone = Phrase("Hold on, my phone is ringing.", resident, null);
        DialoguePhrase wait = Phrase("He goes inside to answer the phone.", PhraseType.System, DialogueOptionAction.None);
        DialoguePhrase back = Phrase("Sorry, that was my sister. Where were we?", resident, DialogueOptionAction.CloseDoor);
        DialoguePhrase enter = Phrase("Alright, come in. I'll make tea.", resident, null);
        DialoguePhrase letter = Phrase("Where did you get that? Yes, I owe the bank.", resident, DialogueOptionAction.CloseDoor);
        DialoguePhrase caught = Phrase("What are you doing with my pills?!", PhraseType.NPC_Angry, DialogueOptionAction.GoAway);
        DialoguePhrase cold = Phrase("I have nothing more to say to you.", resident, DialogueOptionAction.CloseDoor);
        DialoguePhrase hey = Phrase("Hey! Get away from my window!", resident, DialogueOptionAction.None);

        // Greet offers Social worker only while timed is unseen, Debt always, and Show letter only
        // if the Letter clue has the Money reading; that last option adds the money clue and is a
        // system option.
        Options(greet, Say("I'm a social worker.", "Social worker", timed, Condition(DialogueConditionType.NotSeenPhrase, "targetPhrase", timed)),
            Say("You owe the bank money.", "Debt", angry),
            Say("[You show him the letter.]", "Show letter", letter, Condition(DialogueConditionType.HasClue, "targetClue", "Letter",
                "targetClueValue", ClueManager.ClueType.Money), DialogueOptionAction.AddMoneyClue, true));
        Options(timed, Say("Your neighbours worry about you.", "Neighbours", alone, null, DialogueOptionAction.AddAloneClue),
            Say("Just a routine visit.", "Routine", phone, Condition(DialogueConditionType.NoAnger)));
        Set(timed, "TimeOutOption", Say("...", "", silence));
        Options(silence, Say("Bye then.", "Bye", null, null, DialogueOptionAction.CloseDialogue));
        Options(angry, Say("Calm down, please.", "Calm down", angry, Condition(DialogueConditionType.NoAnger)),
            Say("I'll call the police!", "Police", null, Condition(DialogueConditionType.HasAnger), DialogueOptionAction.Lose));
        Options(alone, Say("May I come in?", "Come in", enter, Pressure(ClueManager.ClueType.Loneless), DialogueOptionAction.openHouse),
            Say("Let me look at you.", "Look at him", null, null, DialogueOptionAction.LookNPC));
        Options(phone, Say("I'll wait.", "Wait", wait, null, DialogueOptionAction.PhoneTimer));
        // Back offers Come in only when the phone phrase was seen and there is no anger.
        Options(back, Say("May I come in now?", "Come in", enter, Condition(DialogueConditionType.And, "conditions", new[]
        {
            Condition(DialogueConditionType.SeenPhrase, "targetPhrase", phone), Condition(DialogueConditionType.NoAnger)
        }), DialogueOptionAction.openHouse));
        Options(enter, Say("Thank you.", "Thanks", null, null, DialogueOptionAction.CloseDialogue));
        Options(letter, Say("We can help with your debts.", "Help", null, Pressure(ClueManager.ClueType.Money), DialogueOptionAction.Win),
            Say("May I come in?", "Come in", enter, null, DialogueOptionAction.openHouse));
        Options(caught, Say("You need help with your heart.", "Help", null, Pressure(ClueManager.ClueType.Medical), DialogueOptionAction.Win));

        // OpenPhrase is a non-public nested type, built by reflection like the costumes. Entry 0
        // pairs the cold phrase with a condition of Base costume or silence seen, and entry 1 is
        // greet with no condition.
        System.Type openType = typeof(DialogueManager).GetNestedType("OpenPhrase", System.Reflection.BindingFlags.NonPublic);
        System.Array open = System.Array.CreateInstance(openType, 2);
        open.SetValue(With(System.Activator.CreateInstance(openType), "selectCondition", Condition(DialogueConditionType.Or, "conditions", new[]
        {
            Condition(DialogueConditionType.UsedCostum, "targetCostum", CostumeType.Base), Condition(DialogueConditionType.SeenPhrase, "targetPhrase", silence)
        }), "phrase", cold), 0);
        open.SetValue(With(System.Activator.CreateInstance(openType), "phrase", greet), 1);
        Set(manager, "openPhrases", open);
        // The phone timer, house opener and yard trigger each get their phrase here: back, caught
        // and hey.
        Set(phoneTimer, "phrase", back);
        Set(houseOpener, "catchP", caught);
        Add<DialogueTrigger>(yardTrigger, "dialogueManager", manager, "phrase", hey, "activatable", flyer);
    }

    /// <summary>
    /// A phrase; a null exit action means the player cannot leave it.
    /// </summary>
    private static DialoguePhrase Phrase(string text, PhraseType type, DialogueOptionAction? exitAction, params object[] fields)
    {
        var phrase = ScriptableObject.CreateInstance<DialoguePhrase>();
        // CanPlayerExit follows exitAction.HasValue and OnExitAction falls back to None; the
        // phrase text also becomes the asset's name.
        With(phrase, "Text", text, "PhraseType", type, "CanPlayerExit", exitAction.HasValue,
            "OnExitAction", exitAction ?? DialogueOptionAction.None, "name", text);
        return With(phrase, fields);
    }

    private static void Options(DialoguePhrase phrase, params Option[] options)
    {
        Set(phrase, "Options", options);
    }

    private static Option Say(string text, string button, DialoguePhrase result, DialogueCondition show = null,
        DialogueOptionAction action = DialogueOptionAction.None, bool system = false)
    {
        // By default an option has no result phrase, no show condition, action None and is not a
        // system option.
        return new Option { Text = text, ButtonText = button, ResultPhrase = result, ShowCondition = show, OnSelect = action, isSystem = system };
    }

    private static DialogueCondition Condition(DialogueConditionType type, params object[] fields)
    {
        // The condition's type is set first, then the given name, value pairs, such as targetClue
        // and targetClueValue for HasClue.
        return With(With(ScriptableObject.CreateInstance<DialogueCondition>(), "type", type), fields);
    }

    private static DialogueCondition Pressure(ClueManager.ClueType type)
    {
        // Pressure(Money) is a PressureType condition with targetClueValue Money, used on the Win
        // and Come in options above.
        return Condition(DialogueConditionType.PressureType, "targetClueValue", type);
    }
}
