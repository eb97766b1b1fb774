/*
 * Plays the example end to end, one job per test. Each test starts the game scene through
 * Play.Game, or the intro scene in J01, and drives it with held keys and Engine.Step or with
 * command strings through Play.Do. It then asserts on what a player would get: visible TMP texts,
 * which come back null when hidden, the count of each sound heard, camera and player poses within
 * 0.05, the cursor lock state and Time.timeScale. Each test calls Engine.Start itself, and the
 * assembly attribute in Play turns off parallel runs, so tests never run at the same time.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using Zenject;
using static Play;

/// <summary>
/// One test a job, played through the example's scenes and commands.
/// </summary>
public class JobTests
{
    /// <summary>
    /// The intro must still be on scene 0 after 171 steps with the theme heard once, and on scene 1
    /// twenty steps later, so the load falls within steps 172 to 191. After the load, the music
    /// object is still present, the default outfit label shows and the cursor is locked.
    /// </summary>
    [Fact]
    public void J01_IntroPlaysMusicThenLoadsTheGameInjectedWithTheDefaultOutfit()
    {
        Scenes.Register();
        Engine.Start(0);
        Engine.Step(171);
        Assert.Equal(1, Heard("Theme"));
        Assert.Equal(0, Engine.SceneIndex);
        Engine.Step(20);
        Assert.Equal(1, Engine.SceneIndex);
        Assert.True(Find<BackgroundMusic>());
        Assert.Equal("Outfit: own clothes", Text("Costume label"));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // Walks every behaviour, inactive ones included, and each of its base types, as
        // DiContainer.Inject does, and asserts that every non-public [Inject] field got a value;
        // public fields are not checked here.
        foreach (MonoBehaviour mb in Object.FindObjectsByType<MonoBehaviour>(FindObjectsInactive.Include, FindObjectsSortMode.None))
        {
            for (System.Type t = mb.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => f.IsDefined(typeof(InjectAttribute))))
                {
                    Assert.NotNull(field.GetValue(mb));
                }
            }
        }
    }

    [Fact]
    public void J02_KeysAndMouseWalkTurnRunJumpAndCrouch()
    {
        Game();
        Camera camera = Camera.main;
        Engine.SetKey("<Keyboard>/w", true);
        float bob = 0;
        // Keeps the largest camera height offset over 30 walking steps, so head bob must exceed
        // 0.02 at some point during the walk.
        for (int i = 0; i < 30; i++)
        {
            Engine.Step();
            bob = System.MathF.Max(bob, System.MathF.Abs(camera.transform.localPosition.y));
        }

        Assert.True(bob > 0.02f);
        Assert.InRange(camera.fieldOfView, 67f, 68f);
        Engine.SetKey("<Keyboard>/leftShift", true);
        Engine.Step(30);
        Engine.SetKey("<Keyboard>/leftShift", false);
        Engine.SetKey("<Keyboard>/w", false);
        Engine.Step();
        // Thirty walking steps, thirty running steps and one more must leave the player near z 4.
        Assert.InRange(Player.position.z, 3.9f, 4.1f);
        Assert.True(Heard("Step") > 0);
        // A look of 900 sideways turns the body to about 90 degrees of yaw, while a huge vertical
        // look is stopped by the pitch limit near 80 degrees on the camera, not on the body.
        Do("look 900 0", "look 0 -9000");
        Assert.InRange(Player.eulerAngles.y, 88, 92);
        Assert.InRange(camera.transform.localEulerAngles.x, 79, 81);
        // A single jump gives exactly one landing thud within 60 steps.
        Do("press space", "wait 60");
        Assert.Equal(1, Heard("Thud"));
        Transform head = Find<Transform>("Head");
        // Pressing c toggles crouch, so the head drops to 0 and the second press stands up again.
        // Holding left Ctrl crouches only while it is held, and on release the head returns to
        // 0.6; the precision of 3 compares to three decimals.
        Do("press c", "wait 40");
        Assert.Equal(0, head.localPosition.y, 3);
        Do("press c", "wait 40");
        Engine.SetKey("<Keyboard>/leftCtrl", true);
        Engine.Step(40);
        Assert.Equal(0, head.localPosition.y, 3);
        Engine.SetKey("<Keyboard>/leftCtrl", false);
        Engine.Step(40);
        Assert.Equal(0.6f, head.localPosition.y, 3);
    }

    /// <summary>
    /// Stand places and turns the player and steps twice, so the interactor has chosen its target
    /// before each check.
    /// </summary>
    [Fact]
    public void J03_TheNearestUsableThingInViewIsTargetedAndUsed()
    {
        Game();
        Stand(-4.5f, 7.3f, -4, 10);
        Assert.Null(Target);
        Stand(0, 3, 2.5f, 4);
        Assert.Equal("Mailbox", Target);
        Transform indicator = Find<Transform>("Mailbox indicator");
        Do("wait 40");
        // The targeted item's indicator grows to full scale within 40 steps.
        Assert.Equal(Vector3.one, indicator.localScale);
        // Turning away drops the target, so pressing e plays the refusal sound and the indicator
        // shrinks back to zero.
        Stand(0, 3, -5, 3);
        Do("press e", "wait 40");
        Assert.Equal(Vector3.zero, indicator.localScale);
        Assert.Equal(1, Heard("Cant interact"));
        Stand(0, 3, 2.5f, 4);
        // Facing the mailbox again, e uses it at once, with no wait, and its clue panel names it.
        Do("press e");
        Assert.Equal(1, Heard("Interact"));
        Assert.Equal("Mailbox", Text("Clue name"));
    }

    [Fact]
    public void J04_AnItemUsedWhileWalkingOpensItsClueAndAReadingIsRecorded()
    {
        Game();
        var item = Find<LookableItem>("Mailbox");
        int selected = 0;
        // Counts onSelect calls, so the test can check that the event fires exactly once on
        // choosing.
        item.onSelect.AddListener(() => selected++);
        Stand(0, 3, 2.5f, 4);
        // Walking is held through the press, to show that a use while moving still pauses time at
        // once.
        Engine.SetKey("<Keyboard>/w", true);
        Do("wait 5", "press e");
        Engine.SetKey("<Keyboard>/w", false);
        Assert.Equal(0, Time.timeScale);
        Do("wait 40");
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // The camera has moved to the item's look point and the cursor is freed for the clue
        // panel.
        Near(Find<Transform>("Mailbox look point").position, Camera.main.transform.position);
        // Choosing Red bills records Money for the mailbox and then undoes each change: time runs,
        // the cursor locks and the camera returns to the head. The item stays ignored afterwards.
        Do("click Red bills", "wait 40");
        Assert.Equal(ClueManager.ClueType.Money, Clues.SelectedClue("Mailbox"));
        Assert.Equal(1, Heard("Clue"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Near(Find<Transform>("Head").position, Camera.main.transform.position);
        Assert.True(item.Ignore);
        Assert.Equal(1, selected);
    }

    [Fact]
    public void J05_TheWindowViewLetsThePointerUseItsItemsAndEscapeLeavesIt()
    {
        Game();
        var window = Find<LookingHandler>("Window");
        int exits = 0;
        // OnExit is fetched from the handler through Make.Get by field name, and its calls are
        // counted.
        Make.Get<UnityEvent>(window, "OnExit").AddListener(() => exits++);
        Stand(-1.83f, 6.18f, -3.5f, 7.7f);
        Do("press e", "wait 40");
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Vector3 view = Find<Transform>("Window view").position;
        Near(view, Camera.main.transform.position);
        // Screen point 773,316 lies over a usable item in the window view, so the look indicator
        // reaches full alpha within 20 steps.
        Do("mouse 773 316", "wait 20");
        Assert.Equal(1, Find<CanvasGroup>("Look indicator").alpha);
        // Escape is pressed while the item's clue panel is open and does not leave the view,
        // because clicking bank still records Money for Letter with the camera at the window view.
        Do("click", "wait 40", "press escape", "click bank", "wait 40");
        Assert.Equal(ClueManager.ClueType.Money, Clues.SelectedClue("Letter"));
        Near(view, Camera.main.transform.position);
        // A second screen point, 1334,129, gives the cat's subtitle.
        Do("mouse 1334 129", "click");
        Assert.Equal("The cat stares back at you.", Text("Subtitle"));
        // After escape the cursor locks within 20 steps, but OnExit is raised only 20 to 40 steps
        // after the press, and the camera ends back at the head.
        Do("press escape", "wait 20");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Equal(0, exits);
        Do("wait 20");
        Assert.Equal(1, exits);
        Near(Find<Transform>("Head").position, Camera.main.transform.position);
    }

    [Fact]
    public void J06_ATriggerShowsItsSubtitleUntilTheDelayEndsEvenWhilePaused()
    {
        Game();
        // Walking 20 steps from (0,1.5) toward z 10 enters a trigger that shows the greeting
        // subtitle.
        Stand(0, 1.5f, 0, 10);
        Do("hold w 20");
        Assert.Equal("A quiet house. Someone is home.", Text("Subtitle"));
        // The mind map stops time, yet the subtitle still goes away 150 to 200 steps later, so its
        // delay does not depend on scaled time.
        Do("press tab", "wait 150");
        Assert.NotNull(Text("Subtitle"));
        Do("wait 50");
        Assert.Equal(0, Time.timeScale);
        Assert.Null(Text("Subtitle"));
    }

    [Fact]
    public void J07_TheMindMapShowsFoundCluesTheirLinksAndPressure()
    {
        Game();
        // SetOption records the two Money clues directly, without playing through their views; the
        // pressure and line checks below need both.
        Clues.SetOption("Mailbox", ClueManager.ClueType.Money);
        Clues.SetOption("Letter", ClueManager.ClueType.Money);
        Do("press tab", "wait 40");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new Vector2(1600, 900), Find<RectTransform>("Mask").sizeDelta);
        Assert.True(Heard("Mind music") == 1);
        Assert.Equal("Pressure: Money", Text("Pressure Money"));
        Assert.Null(Text("Pressure Medical"));
        Assert.Equal("Letter", Text("Letter label"));
        Assert.Null(Text("Photo label"));
        Assert.Null(Text("No clues"));
        // A line between two found clues takes the Money colour held by the UIParametrs of
        // GameSceneInstaller. The Photo-Alone line stays disabled while neither of its ends has
        // been found.
        UILine line = Find<UILine>("Mailbox-Letter line");
        Assert.Equal(Make.Get<UIParametrs>(Find<GameSceneInstaller>(), "uiParametrs").ClueColors[ClueManager.ClueType.Money], line.Mesh[0].color);
        Assert.False(Find<UILine>("Photo-Alone line").enabled);
        // Hovering a found clue shows its description text.
        Do("hover Letter");
        Assert.True(Shown("Money is short."));
        // Closing the map resumes time, locks the cursor and switches back to the base music.
        Do("press tab");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Equal(1, Heard("Base music"));
    }

    [Fact]
    public void J08_OutfitsAreWornAndEveryChangerRefreshes()
    {
        Game();
        // At the left rack, e puts on the overalls; that rack's outfit is hidden and the own
        // clothes rack becomes usable.
        Stand(-3, 0.5f, -3, -1);
        Do("press e");
        Assert.Equal("Outfit: overalls", Text("Costume label"));
        Assert.False(Find<Transform>("Overalls rack outfit").gameObject.activeSelf);
        Assert.True(Find<Transform>("Own clothes rack outfit").gameObject.activeSelf);
        Assert.False(Find<CostumChanger>("Own clothes rack").Ignore);
        // The right rack answers with a subtitle and leaves the outfit alone until Money pressure
        // exists. After that, the same press changes the label to own clothes and hides both the
        // own clothes outfit and the recruiter outfit.
        Stand(3, 0.5f, 3, -1);
        Do("press e");
        Assert.Equal("Outfit: overalls", Text("Costume label"));
        Assert.Equal("Come back when you know what presses him.", Text("Subtitle"));
        Clues.SetOption("Mailbox", ClueManager.ClueType.Money);
        Clues.SetOption("Letter", ClueManager.ClueType.Money);
        Do("press e");
        Assert.Equal("Outfit: own clothes", Text("Costume label"));
        Assert.False(Find<Transform>("Own clothes rack outfit").gameObject.activeSelf);
        Assert.False(Find<Transform>("Recruiter outfit").gameObject.activeSelf);
    }

    [Fact]
    public void J09_TheDoorRefusesOverallsOpensOtherwiseAndClosesItself()
    {
        Game();
        // In overalls the door refuses with a subtitle; the second rack use changes the outfit,
        // and after that the door accepts.
        Stand(-3, 0.5f, -3, -1);
        Do("press e");
        Stand(0, 6.5f, 0, 7.8f);
        Do("press e");
        Assert.Equal("Nobody opens to someone in overalls.", Text("Subtitle"));
        Stand(-3, -1, -3, -3);
        Do("press e");
        Stand(0, 6.5f, 0, 7.8f);
        Do("press e", "wait 100");
        // After the knock, the resident's dialogue starter is usable and the door is not. 1200
        // steps later the door has opened and closed, giving two creaks, and the starter is
        // ignored again; 70 more steps make the door usable.
        var door = Find<EnterDoor>();
        Assert.Equal(1, Heard("Knock"));
        Assert.False(Find<DialogueStarter>().Ignore);
        Assert.True(door.Ignore);
        Do("wait 1200");
        Assert.Equal(2, Heard("Door creak"));
        Assert.True(Find<DialogueStarter>().Ignore);
        Do("wait 70");
        Assert.False(door.Ignore);
    }

    [Fact]
    public void J10_TheDialogueLogsLinesShowsOptionsAndATimedPhraseTimesOut()
    {
        Game();
        Talk();
        // Resident lines are logged left-aligned and player lines right-aligned, each in its own
        // colour, as rich-text tags.
        Assert.Contains("<align=left><color=#FFFFFFFF>Yes? Who are you?</color></align>", Text("Dialogue log"));
        Assert.Equal(1, Heard("Resident voice"));
        Assert.Equal(new[] { "Social worker", "Debt", "Leave" }, Engine.ClickableButtons().Select(Engine.Label));
        Do("click Social worker", "wait 150");
        Assert.Contains("<align=right><color=#99CCFFFF>I'm a social worker.</color></align>", Text("Dialogue log"));
        // The timer fill is about half after 150 steps, and the phrase has timed out by step 310,
        // which also blocks the default outfit.
        Assert.InRange(Find<UnityEngine.UI.Image>("Timer fill").fillAmount, 0.45f, 0.55f);
        Do("wait 160");
        Assert.Contains("Nothing to say? Then leave.", Text("Dialogue log"));
        Assert.False(Find<CostumManager>().IsCostumAvailable(CostumeType.Default));
    }

    [Fact]
    public void J11_PhoneTimerAndOpenHouseLetThePlayerIn()
    {
        Game();
        Talk();
        // Wait starts a phone countdown shown as 10. Leave does not end the talk: the resident is
        // back within 660 steps.
        Do("click Social worker", "click Routine", "click Wait");
        Assert.Equal("10", Text("Phone countdown"));
        Do("click Leave", "wait 660");
        Assert.Contains("Sorry, that was my sister.", Text("Dialogue log"));
        // Come in moves the resident to the kitchen and turns off the house blocker, so once the
        // door shuts the player can walk past z 9.
        Do("click Come in", "wait 40");
        Near(Find<Transform>("Kitchen").position, Find<DialogueManager>().transform.position);
        Assert.False(Find<BoxCollider>("House blocker").enabled);
        Do("click Thanks", "wait 1300");
        Assert.False(Dialogue.Opened);
        Assert.Equal(1, Heard("Door creak"));
        Stand(0, 6.5f, 0, 10);
        Do("hold w 45");
        Assert.True(Player.position.z > 9);
    }

    [Fact]
    public void J11_LookNpcAndAddAloneClueThenTheViewReturnsToTheDialogue()
    {
        Game();
        Talk();
        // Look at him records Loneless for Alone, closes the dialogue and moves the camera to the
        // resident view point. Escape then reopens the dialogue.
        Do("click Social worker", "click Neighbours", "click Look at him", "wait 40");
        Assert.Equal(ClueManager.ClueType.Loneless, Clues.SelectedClue("Alone"));
        Assert.False(Dialogue.Opened);
        Near(Find<Transform>("Resident view point").position, Camera.main.transform.position);
        Assert.False(Find<LookableItem>("Ring").Ignore);
        Do("press escape", "wait 40");
        Assert.True(Dialogue.Opened);
    }

    [Fact]
    public void J11_AddMoneyClueWinAndQuit()
    {
        Game();
        // The Money letter clue unlocks Show letter, whose narration is logged centred; Help wins
        // after 240 steps, and Quit asks the engine to quit.
        Clues.SetOption("Letter", ClueManager.ClueType.Money);
        Talk();
        Do("click Show letter");
        Assert.Equal(ClueManager.ClueType.Money, Clues.SelectedClue("Debt"));
        Assert.Contains("<align=center><color=#999999FF>[You show him the letter.]</color></align>", Text("Dialogue log"));
        Do("click Help", "wait 240");
        Assert.Equal("You helped him. He lets you help.", Text("Result"));
        Assert.Equal(1, Heard("Win"));
        Do("click Quit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void J11_CloseDoorOnLeavingAndGoAwayAfterBeingCaught()
    {
        Game();
        Clues.SetOption("Letter", ClueManager.ClueType.Money);
        Talk();
        // Leaving closes the door: the second creak, and the door is usable again within 70 steps.
        Do("click Leave", "wait 70");
        Assert.Equal(2, Heard("Door creak"));
        Assert.False(Find<EnterDoor>().Ignore);
        Talk();
        Do("click Show letter", "click Come in", "wait 40", "click Thanks");
        Stand(1.66f, 11.12f, 3, 12);
        // Inside, taking the pills gets the player caught. Leaving then puts the player outside at
        // (0,1,5) and the resident back at the door, turns the blocker on and deactivates the gate
        // object.
        Do("press e", "wait 40", "click heart", "wait 130", "click Leave", "wait 40");
        Near(new Vector3(0, 1, 5), Player.position);
        Near(new Vector3(0, 1, 9.2f), Find<DialogueManager>().transform.position);
        Assert.True(Find<BoxCollider>("House blocker").enabled);
        Assert.False(Find<BoxCollider>("Gate").gameObject.activeSelf);
    }

    [Fact]
    public void J12_WalkingIntoTheYardTriggerStartsItsDialogueOnce()
    {
        Game();
        Stand(-5, 2.5f, -5, 10);
        Do("hold w 20");
        // The yard trigger starts the resident's shout, shows the flyer and turns its own object
        // off, so it fires only once.
        Assert.Contains("Hey! Get away from my window!", Text("Dialogue log"));
        Assert.True(Find<LookableItem>("Flyer").gameObject.activeSelf);
        Assert.False(Find<BoxCollider>("Yard trigger").gameObject.activeSelf);
    }

    [Fact]
    public void J13_PickingUpThePillsGetsThePlayerCaught()
    {
        Game();
        // Looking down first makes the later check, that the camera pitch returns to level,
        // meaningful.
        Do("look 0 -100");
        Stand(1.66f, 11.12f, 3, 12);
        Do("press e", "wait 40", "click heart", "wait 20");
        Near(Find<Transform>("Catch point").position, Find<DialogueManager>().transform.position);
        Assert.Equal(1, Heard("Caught"));
        Assert.False(Dialogue.Opened);
        // After 110 steps the player faces about 270 degrees of yaw and the pitch is level.
        // DeltaAngle maps 0..360 into -180..180, so a pitch of 359.5 reads as -0.5 and passes.
        Do("wait 110");
        Assert.InRange(Player.eulerAngles.y, 260, 280);
        Assert.InRange(Mathf.DeltaAngle(0, Camera.main.transform.localEulerAngles.x), -1, 1);
        Assert.Contains("What are you doing with my pills?!", Text("Dialogue log"));
    }

    [Fact]
    public void J14_LosingPlaysTheCutsceneThenRestartReloadsTheGame()
    {
        Game();
        Talk();
        // Debt, Calm down and Police lose the game: a cutscene camera becomes main and the HUD
        // hides before any result shows.
        Do("click Debt", "click Calm down", "click Police", "wait 40");
        Assert.Equal("Cutscene camera", Camera.main.name);
        Assert.False(Find<Transform>("HUD").gameObject.activeSelf);
        Assert.Equal(1, Heard("Lose"));
        Assert.Null(Text("Result"));
        // Calling Win during the losing cutscene does not replace the loss, because the police
        // result shows 200 steps later with the cursor free.
        Find<GameEnder>().Win();
        Do("wait 200");
        Assert.Equal("He called the police.", Text("Result"));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // Restart reloads within two steps, with the main camera back, no result and the default
        // outfit.
        Do("click Restart", "wait 2");
        Assert.Equal("Main Camera", Camera.main.name);
        Assert.Null(Text("Result"));
        Assert.Equal("Outfit: own clothes", Text("Costume label"));
    }

    [Fact]
    public void J15_ShakerLineCanvasGroupAndAudioFadesRunInUnscaledTime()
    {
        Game();
        var heart = Find<RectTransform>("Heartbeat");
        var origin = new Vector2(900, 500);
        Do("wait 10");
        // The heartbeat shakes from the start. Once continuous is turned off through Make.Set, a
        // 0.2 shake is back at 900,500 by step 20 and stays there.
        Assert.NotEqual(origin, heart.anchoredPosition);
        Make.Set(Find<UIShaker>(), "continuous", false);
        Find<UIShaker>().Shake(0.2f);
        Do("wait 20");
        Assert.Equal(origin, heart.anchoredPosition);
        Do("wait 10");
        Assert.Equal(origin, heart.anchoredPosition);

        UILine line = Find<UILine>("Photo-Alone line");
        line.PointA = new Vector2(0, 0);
        line.PointB = new Vector2(10, 0);
        line.LineColor = Color.black;
        // Time is stopped before these start, so each one must still finish within 30 steps on
        // unscaled time.
        Time.timeScale = 0;
        Find<RectTransform>("Mask").sizeDelta = Vector2.one;
        Find<ShapeMenuOpener>().Hide();
        Find<SubtitleManager>().SetSubtitle("Hello");
        Find<EaseAudioSourse>().Play();
        Do("wait 30");
        // From (0,0) to (10,0), the line mesh is a quad one unit to each side of the segment:
        // (0,-1), (0,1), (10,1) and (10,-1), all black.
        Assert.Equal(new[] { new Vector3(0, -1), new Vector3(0, 1), new Vector3(10, 1), new Vector3(10, -1) }, line.Mesh.Select(v => v.position));
        Assert.All(line.Mesh, v => Assert.Equal(Color.black, v.color));
        Assert.Equal(1, Find<CanvasGroup>("Subtitles").alpha);
        Assert.Equal(1, Find<AudioSource>("Base music").volume);
        Assert.Equal(Vector2.zero, Find<RectTransform>("Mask").sizeDelta);
    }
}
