/*
 * Checks the rules under the jobs one at a time: dialogue conditions, clue pressure, phrase choice
 * and anger, the door's refusals, the views that block the mind map and escape, running and the
 * input maps. The tests mix direct calls on the game's managers, ScriptableObjects built in code
 * through Make.With, and the Play helpers for keys and clicks.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;
using Option = DialoguePhrase.DialogueOption;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Builds a throwaway phrase with the text Well?, the given type, exit flag and options,
    /// closing the door on exit; fields are set by name through Make.With.
    /// </summary>
    private static DialoguePhrase Phrase(PhraseType type, bool exit, params Option[] options) =>
        Make.With(ScriptableObject.CreateInstance<DialoguePhrase>(), "Text", "Well?", "PhraseType", type, "CanPlayerExit", exit,
            "Options", options, "OnExitAction", DialogueOptionAction.CloseDoor);

    /// <summary>
    /// Labels of the buttons that can be clicked right now, in the order Engine gives them.
    /// </summary>
    private static string[] Buttons => Engine.ClickableButtons().Select(Engine.Label).ToArray();

    [Fact]
    public void DialogueConditionsDecideEachTypeAndCombine()
    {
        Game();
        var data = new ConditionSourceData { costumManager = Find<CostumManager>(), clueManager = Clues, dialogueManager = Dialogue };
        // Returns the condition when Satisfy holds and null otherwise, so NotNull and Null read as
        // true and false. Init runs first to hand the condition the managers it checks.
        DialogueCondition If(DialogueConditionType type, params object[] fields)
        {
            DialogueCondition c = Make.With(Make.With(ScriptableObject.CreateInstance<DialogueCondition>(), "type", type), fields);
            c.Init(data);
            return c.Satisfy() ? c : null;
        }

        DialoguePhrase phrase = Phrase(PhraseType.NPC_Base, true);
        Assert.NotNull(If(DialogueConditionType.UsedCostum, "targetCostum", CostumeType.Default));
        Assert.Null(If(DialogueConditionType.UsedCostum, "targetCostum", CostumeType.Base));
        Assert.Null(If(DialogueConditionType.SeenPhrase, "targetPhrase", phrase));
        Assert.NotNull(If(DialogueConditionType.NotSeenPhrase, "targetPhrase", phrase));
        // One Money clue satisfies HasClue but not PressureType Money. A second Money clue, on
        // Mailbox, does satisfy it.
        Clues.SetOption("Letter", ClueManager.ClueType.Money);
        Assert.NotNull(If(DialogueConditionType.HasClue, "targetClue", "Letter", "targetClueValue", ClueManager.ClueType.Money));
        Assert.Null(If(DialogueConditionType.HasClue, "targetClue", "Letter", "targetClueValue", ClueManager.ClueType.Loneless));
        Assert.Null(If(DialogueConditionType.PressureType, "targetClueValue", ClueManager.ClueType.Money));
        Clues.SetOption("Mailbox", ClueManager.ClueType.Money);
        Assert.NotNull(If(DialogueConditionType.PressureType, "targetClueValue", ClueManager.ClueType.Money));

        // yes keeps its default field values and, with no Init, still counts as satisfied in the
        // Or; no is SeenPhrase on a phrase never shown. An And with no conditions holds, while an
        // Or with none fails.
        var yes = ScriptableObject.CreateInstance<DialogueCondition>();
        DialogueCondition no = Make.With(ScriptableObject.CreateInstance<DialogueCondition>(), "type", DialogueConditionType.SeenPhrase, "targetPhrase", phrase);
        Assert.NotNull(If(DialogueConditionType.And));
        Assert.Null(If(DialogueConditionType.Or));
        Assert.Null(If(DialogueConditionType.And, "conditions", new[] { yes, no }));
        Assert.NotNull(If(DialogueConditionType.Or, "conditions", new[] { no, yes }));

        // An angry phrase whose option leads back to itself: one showing gives one anger point,
        // which NoAnger still allows. Going through it a second time makes HasAnger hold.
        DialoguePhrase angry = Phrase(PhraseType.NPC_Angry, true);
        Make.Set(angry, "Options", new[] { new Option { ButtonText = "Again", ResultPhrase = angry } });
        Dialogue.StartDialogue(angry);
        Assert.NotNull(If(DialogueConditionType.SeenPhrase, "targetPhrase", angry));
        Assert.Equal(1, Dialogue.AngerPoints);
        Assert.NotNull(If(DialogueConditionType.NoAnger));
        Assert.Null(If(DialogueConditionType.HasAnger));
        Do("wait 20", "click Again");
        Assert.NotNull(If(DialogueConditionType.HasAnger));
        Assert.Null(If(DialogueConditionType.NoAnger));
    }

    [Fact]
    public void CluePressureCountsPicksOnceAndFallsBackToTimeAndAllClues()
    {
        Game();
        // Unknown clue names give false and null.
        Assert.False(Clues.FoundClue("Nowhere"));
        Assert.Null(Clues.SelectedClue("Nowhere"));
        // A second choice for the same clue replaces the first.
        Clues.SetOption("Letter", ClueManager.ClueType.Money);
        Clues.SetOption("Letter", ClueManager.ClueType.Loneless);
        Assert.Equal(ClueManager.ClueType.Loneless, Clues.SelectedClue("Letter"));
        // Loneless on one clue gives no pressure. Two Money clues give Money pressure and play the
        // Pressure sound once.
        Assert.False(Clues.HasAnyPressureOption());
        Clues.SetOption("Mailbox", ClueManager.ClueType.Money);
        Clues.SetOption("Flyer", ClueManager.ClueType.Money);
        Assert.True(Clues.HasPressureOption(ClueManager.ClueType.Money));
        Assert.Equal(1, Heard("Pressure"));
        Assert.False(Clues.HasPressureOption(ClueManager.ClueType.AllClues));

        // A fresh start with no step. With pressureTime set to 1, Time pressure appears within 70
        // steps. Here AllClues needs two blocked clues and two picks; one pick is not enough.
        Scenes.Register();
        Engine.Start(1);
        Make.Set(Clues, "pressureTime", 1);
        Clues.BlockClue();
        Clues.BlockClue();
        Clues.SetOption("Pills", ClueManager.ClueType.Medical);
        Assert.False(Clues.HasPressureOption(ClueManager.ClueType.AllClues));
        Clues.SetOption("Photo", ClueManager.ClueType.Nothing);
        Assert.True(Clues.HasPressureOption(ClueManager.ClueType.AllClues));
        Assert.False(Clues.HasPressureOption(ClueManager.ClueType.Time));
        Engine.Step(70);
        Assert.True(Clues.HasPressureOption(ClueManager.ClueType.Time));
        Assert.Equal(2, Heard("Pressure"));

        // In a third start, three blocked clues and one pick are enough for AllClues.
        Game();
        Clues.SetOption("Pills", ClueManager.ClueType.Medical);
        Clues.BlockClue();
        Clues.BlockClue();
        Clues.BlockClue();
        Assert.True(Clues.HasPressureOption(ClueManager.ClueType.AllClues));
    }

    [Fact]
    public void DialoguePhrasesPickOpenPhraseOptionsAngerBlocksAndNullResults()
    {
        Game();
        // In the Base costume, the opening phrase is one that refuses to talk.
        Find<CostumManager>().SetCostume(CostumeType.Base);
        Dialogue.StartDialogue();
        Do("wait 1");
        Assert.Contains("I have nothing more to say to you.", Text("Dialogue log"));
        Do("click Leave", "wait 70");
        Find<CostumManager>().SetCostume(CostumeType.Default);
        Talk();
        Assert.Contains("Yes? Who are you?", Text("Dialogue log"));
        // These two choices push the pressure count to 3 and leave only Look at him and Leave.
        Do("click Social worker", "click Neighbours");
        Assert.Equal(3, Clues.CurPressureCount);
        Assert.Equal(new[] { "Look at him", "Leave" }, Buttons);
        Do("click Leave");
        // A restarted dialogue hides the Social worker option already taken. Debt then angers the
        // resident: a red line, a shout, and the default outfit blocked.
        Dialogue.StartDialogue();
        Do("wait 1");
        Assert.DoesNotContain("Social worker", Buttons);
        Do("click Debt");
        Assert.Contains("<color=#FF3333FF>Get out of here!", Text("Dialogue log"));
        Assert.Equal(1, Heard("Resident shout"));
        Assert.False(Find<CostumManager>().IsCostumAvailable(CostumeType.Default));

        // This phrase cannot be left, and its only option has no result phrase: the option's text
        // is logged last and its button stays the only one shown.
        DialoguePhrase quiet = Phrase(PhraseType.NPC_Angry, false, new Option { Text = "Hm.", ButtonText = "Hm" });
        Dialogue.StartDialogue(quiet);
        Assert.Contains("<color=#FFFFFFFF>Well?", Text("Dialogue log"));
        Assert.Equal(1, Dialogue.AngerPoints);
        Do("click Hm");
        Assert.EndsWith("Hm.</color></align>", Text("Dialogue log").Trim());
        Assert.Equal(new[] { "Hm" }, Buttons);
        Find<CostumManager>().SetCostume(CostumeType.Base);
        // BlockCostum on a phrase blocks the outfit worn when the phrase plays.
        Dialogue.StartDialogue(Make.With(Phrase(PhraseType.NPC_Base, true), "BlockCostum", true));
        Assert.False(Find<CostumManager>().IsCostumAvailable(CostumeType.Base));
    }

    [Fact]
    public void TheDoorSaysABlockedOutfitsPhraseAndWaitsOutDialogues()
    {
        Game();
        Talk();
        // The door opens once while the dialogue runs and closes after Leave. A later use, with
        // the default outfit blocked by Debt, gives the quoted refusal and no second knock.
        Do("wait 1300");
        Assert.Equal(1, Heard("Door creak"));
        Do("click Debt", "click Leave", "wait 70");
        Assert.Equal(2, Heard("Door creak"));
        Stand(0, 6.5f, 0, 7.8f);
        Do("press e");
        Assert.Equal("\"Go away, I told you!\"", Text("Subtitle"));
        Assert.Equal(1, Heard("Knock"));
    }

    [Fact]
    public void TheMindMapAndEscapeAreRefusedWhileAnotherViewIsOpen()
    {
        Game();
        var mask = Find<RectTransform>("Mask");
        Stand(0, 3, 2.5f, 4);
        // Tab pressed right after using the mailbox leaves the mask at zero, and the same holds in
        // the window view.
        Do("press e", "press tab", "wait 30");
        Assert.Equal(Vector2.zero, mask.sizeDelta);
        Do("click Red bills", "wait 40");
        Stand(-1.83f, 6.18f, -3.5f, 7.7f);
        Do("press e", "wait 40", "press tab", "wait 30");
        Assert.Equal(Vector2.zero, mask.sizeDelta);
        // With the item's clue panel open, escape keeps the window selected and the panel open;
        // only after bank is chosen does escape clear the selection.
        Do("mouse 773 316", "click", "press escape");
        Assert.Same(Find<LookingHandler>("Window"), LookingHandler.Selected);
        Assert.True(Clues.IsOpened);
        Do("click bank", "wait 40", "press escape", "wait 40");
        Assert.Null(LookingHandler.Selected);
        // Tab is refused during the dialogue as well.
        Talk();
        Do("press tab", "wait 30");
        Assert.Equal(Vector2.zero, mask.sizeDelta);
    }

    [Fact]
    public void RunningAndInputMapsFollowTheirRules()
    {
        Game();
        var run = Find<RunModule>();
        // Shift held from a jump gives no run even 60 steps later, and neither does shift while
        // crouched. Standing up with shift still held runs at double speed.
        Do("press space");
        Engine.SetKey("<Keyboard>/leftShift", true);
        Engine.Step(60);
        Assert.Equal(1, run.GetSpeedMultiplier());
        Engine.SetKey("<Keyboard>/leftShift", false);
        Do("wait 2", "press c");
        Engine.SetKey("<Keyboard>/leftShift", true);
        Engine.Step();
        Assert.Equal(1, run.GetSpeedMultiplier());
        Do("press c");
        Assert.Equal(2, run.GetSpeedMultiplier());
        Engine.SetKey("<Keyboard>/leftShift", false);

        var input = Make.Get<GameInput>(Find<InputManager>(), "gameInput");
        // With player input off, the UI Escape action stays on while Move is off, so neither
        // walking nor jumping moves the player.
        Find<InputManager>().SetPlayerEnabled(false);
        Assert.True(input.UI.Escape.enabled);
        Assert.False(input.Player.Move.enabled);
        Vector3 before = Player.position;
        Do("hold w 20", "press space", "wait 30");
        Near(before, Player.position);
        // Turning player input back on leaves MindMap off, and escape then leaves time at 1.
        Find<InputManager>().SetPlayerEnabled(true);
        Assert.False(input.UI.MindMap.enabled);
        Do("press escape", "wait 30");
        Assert.Equal(1, Time.timeScale);
    }
}
