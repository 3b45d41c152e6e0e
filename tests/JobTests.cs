/*
 * Drives the started game through text commands (keys, touches, releases and waits) and checks the
 * lines that Engine.Show prints for sprites, texts, alphas, sounds and the scene index. Each test
 * restarts through Program.Start, most through Play.StartGame, and then taps fixed screen points.
 * The tests share static singletons such as EventManager and EyeController, so they run one at a
 * time, as the assembly attribute sets. Play turns each tap into a touch, a release and a 0.1 s
 * wait, finds an object's line by its name, and reads alpha from either its text or its sprite
 * colour.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job of the game, each driven through the start by keys, touches and time.
/// </summary>
public class JobTests
{
    /// <summary>
    /// The colour text that the listing prints for a highlighted sprite; the finger test expects it
    /// while a touch rests over the lamp.
    /// </summary>
    private const string Yellow = "RGBA(1.00, 0.92, 0.02, 1.00)";

    [Fact]
    public void TitleFadesInIgnoresKeysUntilThenLoadsTheGameAndEscapeQuits()
    {
        Program.Start();
        // At 1.02 s into the title the fade overlay is about three quarters opaque, so it clears
        // over roughly four seconds.
        Play.Run("wait 1.02");
        Assert.InRange(Play.Alpha("fading_screen"), 0.74f, 0.76f);
        // Space pressed during the fade-in is ignored: after 4 more seconds the scene is still the
        // title and the overlay is clear.
        Play.Run("key Space", "wait 4");
        Assert.Equal(0, Engine.Scene);
        Assert.InRange(Play.Alpha("fading_screen"), 0f, 0.01f);
        // Space after the fade-in starts a fade-out that is half done at 2 s; the game scene
        // follows about 4 s after the key.
        Play.Run("key Space", "wait 2");
        Assert.InRange(Play.Alpha("fading_screen"), 0.49f, 0.51f);
        Play.Run("wait 2.1");
        Assert.Equal(1, Engine.Scene);

        // A fresh start shows that Escape on the title sets the quit flag.
        Program.Start();
        Play.Run("key Escape");
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void ActsFollowFromWakingToBedAndTheTitleReturnsAfterTheLast()
    {
        Play.StartGame();
        Assert.Contains("sprite lamp_altered", Play.Shown("lamp_bedroom"));
        Assert.Contains("WHY IS THE LAMP ON?", Play.Shown("text_lamp"));
        Assert.Null(Play.Shown("fridge_kitchen"));
        Assert.True(EyeController.Instance.IsEyeOpen);

        // Act 1 ends with the bed tap (150, 150) once its objectives are met: the eyes close, then
        // reopen within 3.5 s on act 2's lamp text.
        Play.SwitchBackAct1();
        Play.Tap(150, 150);
        Assert.False(EyeController.Instance.IsEyeOpen);
        Play.Run("wait 3.5");
        Assert.True(EyeController.Instance.IsEyeOpen);
        Assert.Contains("THE LAMP AGAIN?", Play.Shown("text_lamp"));

        // Act 2 taps the lamp, the kitchen door, the fridge, the bedroom door and the bed;
        // afterwards the clock is altered and the lamp is back to normal.
        Play.Tap(400, 200);
        Play.Tap(700, 300);
        Play.Tap(500, 300);
        Play.Tap(100, 300);
        Play.Tap(150, 150);
        Play.Run("wait 3.5");
        Assert.Contains("sprite clock_altered", Play.Shown("clock_bedroom"));
        Assert.Contains("sprite lamp_normal", Play.Shown("lamp_bedroom"));

        // Act 3 needs only the clock before the bed; the ghost then appears, and about 3 s later
        // the title scene returns.
        Play.Tap(400, 450);
        Play.Tap(150, 150);
        Play.Run("wait 2.5");
        Assert.Contains("sprite ghost", Play.Shown("ghost"));
        Assert.Equal(1, Engine.Scene);
        Play.Run("wait 3");
        Assert.Equal(0, Engine.Scene);
    }

    [Fact]
    public void EscapeInTheGameReturnsToTheTitle()
    {
        Play.StartGame();
        Play.Run("key Escape");
        Assert.Equal(0, Engine.Scene);
        Assert.NotNull(Play.Shown("fading_screen"));
    }

    [Fact]
    public void EachEventTypeDoesItsPartInArrayOrderForItsStateOnly()
    {
        Play.StartGame();
        // A second object carrying each manager is built inactive and then activated; every later
        // check still goes through the same Instance properties.
        GameObject copies = new GameObject("copies");
        copies.SetActive(false);
        copies.AddComponent<EventManager>();
        copies.AddComponent<ActeEventManager>();
        copies.AddComponent<AudioManager>();
        copies.AddComponent<SpriteManager>();
        copies.AddComponent<ApparitionManager>();
        copies.SetActive(true);
        // The hum is stopped first so that its absence can be checked at 2.2 s and its return at
        // 0.1 volume after PlayAllAlteredSound.
        AudioManager.Instance.StopSound("fridge_hum");
        // Kept in a variable so the same event can be loaded again at the end; its stop target
        // makes a lamp tap silence it.
        ActeEvent scream = Play.Event(ActeEvenType.Type_Audio, "scream", occurence: PlayType.Type_Loop, stopTarget: "lamp_bedroom");
        // The ghost event for Flow_EndGame must not run under Flow_WaitForBed; the final
        // AllEventDone check for that state stays false.
        ActeEventManager.Instance.LoadActeEvent(new[]
        {
            Play.Event(ActeEvenType.Type_Audio, "door_creak", occurence: PlayType.Type_OneShot, duration: 1f),
            Play.Event(ActeEvenType.Type_Visual, "ghost", "window_bedroom", state: FlowState.Flow_EndGame),
            Play.Event(ActeEvenType.Type_Visual, "window_open", "window_bedroom"),
            Play.Event(ActeEvenType.Type_Visual, "lamp_flicker", "lamp_bedroom", "altered"),
            Play.Event(ActeEvenType.Type_Visual, "clock_cracked", "clock_bedroom", "normal"),
            Play.Event(ActeEvenType.Type_Visual, "ghost", "ghost", "apparition", duration: 2f),
            scream,
            Play.Event(ActeEvenType.Type_Close_Eyes),
            Play.Event(ActeEvenType.Type_Wait, duration: 1.5f),
            Play.Event(ActeEvenType.Type_Open_Eyes),
            Play.Event(ActeEvenType.Type_PlayAllAlteredSound),
        });
        ActeEventManager.Instance.StartEvents(FlowState.Flow_WaitForBed);
        // The one-shot door sound lasts 1 s, and the window is still plain at 0.9 s, so the events
        // after it wait out that duration.
        Assert.Contains("sound door_creak volume 1", Engine.Show());
        Play.Run("wait 0.9");
        Assert.Contains("sprite window ", Play.Shown("window_bedroom"));

        // By 1.2 s the sprite events are in place; lamp_flicker with "altered" shows at once,
        // while clock_cracked with "normal" leaves clock_altered showing.
        Play.Run("wait 0.3");
        Assert.DoesNotContain("door_creak", Engine.Show());
        Assert.Contains("sprite window_open", Play.Shown("window_bedroom"));
        Assert.Contains("sprite lamp_flicker", Play.Shown("lamp_bedroom"));
        Assert.Contains("sprite clock_altered", Play.Shown("clock_bedroom"));
        Assert.Contains("sound scream volume 1 loop", Engine.Show());
        Assert.False(EyeController.Instance.IsEyeOpen);
        // At 2.2 s the 2 s ghost apparition is mid-fade and the upper eyelid sits in its closed
        // position, since the wait step has not finished.
        Play.Run("wait 1");
        Assert.Contains("sprite ghost", Play.Shown("ghost"));
        Assert.InRange(Play.Alpha("ghost"), 0.3f, 0.7f);
        Assert.Contains("upper_eyelid at (0, 1.5)", Engine.Show());
        Assert.DoesNotContain("fridge_hum", Engine.Show());

        // By 4.2 s the ghost sprite is cleared, the eyes are open and the altered hum plays at 0.1
        // volume in the bedroom.
        Play.Run("wait 2");
        Assert.Contains("sprite none", Play.Shown("ghost"));
        Assert.True(EyeController.Instance.IsEyeOpen);
        Assert.Contains("sound fridge_hum volume 0.1 loop", Engine.Show());
        // The lamp tap stops the looping scream, and the clock tap brings out the clock_cracked
        // sprite kept from the "normal" event.
        Play.Tap(400, 200);
        Play.Tap(400, 450);
        Assert.DoesNotContain("scream", Engine.Show());
        Assert.Contains("sprite clock_cracked", Play.Shown("clock_bedroom"));
        Assert.Contains("sprite window_open", Play.Shown("window_bedroom"));
        Assert.False(ActeEventManager.Instance.AllEventDone(FlowState.Flow_EndGame));

        // Reloading the same stop-by-interaction event shows it plays and stops again.
        ActeEventManager.Instance.LoadActeEvent(new[] { scream });
        ActeEventManager.Instance.StartEvents(FlowState.Flow_WaitForBed);
        Assert.Contains("sound scream volume 1 loop", Engine.Show());
        Play.Tap(400, 200);
        Assert.DoesNotContain("scream", Engine.Show());
    }

    [Fact]
    public void SwitchingBackCompletesObjectivesAndTheBedWaitsForAll()
    {
        Play.StartGame();
        // The bed before the objectives shows a refusal text that fades in; the part of the line
        // before the text changes over that second, and the text is gone 5 s later.
        Play.Tap(150, 150);
        Assert.Contains("text \"I CAN'T GO TO BED YET...\"", Play.Shown("text_bed"));
        Assert.InRange(Play.Alpha("text_bed"), 0.05f, 0.3f);
        string before = Play.Shown("text_bed");
        Play.Run("wait 1");
        Assert.Equal(1f, Play.Alpha("text_bed"));
        Assert.NotEqual(before.Split(" text ")[0], Play.Shown("text_bed").Split(" text ")[0]);
        Play.Run("wait 5");
        Assert.Equal(0f, Play.Alpha("text_bed"));

        Play.SwitchBackAct1();
        Assert.True(ObjectiveManager.Instance.IsAllObjectiveCompleted);
        // Tapping the lamp after all objectives are done reverts it and cancels completion, so the
        // bed refuses again and the eyes stay open.
        Play.Tap(400, 200);
        Assert.Contains("sprite lamp_altered", Play.Shown("lamp_bedroom"));
        Assert.False(ObjectiveManager.Instance.IsAllObjectiveCompleted);
        Play.Tap(150, 150);
        Assert.True(EyeController.Instance.IsEyeOpen);
        Assert.InRange(Play.Alpha("text_bed"), 0.05f, 0.3f);

        Play.Tap(400, 200);
        Assert.Contains("sprite lamp_normal", Play.Shown("lamp_bedroom"));
        Play.Tap(150, 150);
        Assert.False(EyeController.Instance.IsEyeOpen);
    }

    [Fact]
    public void DoorsShowOneRoomAndEnteringRestoresWhatLeavingLowered()
    {
        Play.StartGame();
        // The 0.5 s wait leaves the bed text mid-fade when the kitchen door is taken.
        Play.Tap(150, 150);
        Play.Run("wait 0.5");
        // Entering the kitchen hides bedroom objects, shows the altered fridge and plays its hum
        // at full volume.
        Play.Tap(700, 300);
        Assert.Null(Play.Shown("lamp_bedroom"));
        Assert.Contains("sprite fridge_altered", Play.Shown("fridge_kitchen"));
        Assert.Contains("sound fridge_hum volume 1 loop", Engine.Show());
        Play.Run("wait 1");
        Assert.Equal(1f, Play.Alpha("text_fridge"));

        // Leaving the kitchen lowers the hum to 0.1 and clears the bed text; returning starts the
        // fridge text fading in from near zero.
        Play.Tap(100, 300);
        Assert.Null(Play.Shown("fridge_kitchen"));
        Assert.Contains("sprite lamp_altered", Play.Shown("lamp_bedroom"));
        Assert.Contains("sound fridge_hum volume 0.1 loop", Engine.Show());
        Assert.Equal(0f, Play.Alpha("text_bed"));
        Play.Tap(700, 300);
        Assert.InRange(Play.Alpha("text_fridge"), 0.05f, 0.3f);
    }

    [Fact]
    public void TheWindowOpensTheOutsideViewWhichBlocksOtherTapsUntilTapped()
    {
        Play.StartGame();
        // The window tap (150, 450) opens the outside view; a lamp tap under it does nothing until
        // the view is tapped away at (400, 350).
        Play.Tap(150, 450);
        Assert.NotNull(Play.Shown("outside_view"));
        Play.Tap(400, 170);
        Assert.Contains("sprite lamp_altered", Play.Shown("lamp_bedroom"));
        Play.Tap(400, 350);
        Assert.Null(Play.Shown("outside_view"));
        Play.Tap(400, 170);
        Assert.Contains("sprite lamp_normal", Play.Shown("lamp_bedroom"));
    }

    [Fact]
    public void AFingerHighlightsWhatItIsOverAndAReleaseSelectsOnlyWithEyesOpen()
    {
        Program.Start();
        // The touch comes before the 2.5 s wake, so the lamp highlights, but the release leaves it
        // altered and returns its colour to white.
        Play.Run("wait 4.1", "key Space", "wait 4.1", "touch 400 200");
        Assert.Contains(Yellow, Play.Shown("lamp_bedroom"));
        Play.Run("release", "wait 2.5");
        Assert.Contains("sprite lamp_altered color RGBA(1.00, 1.00, 1.00, 1.00)", Play.Shown("lamp_bedroom"));

        // Touching the door grows its 100 by 200 box by 5 percent about its centre, from 650..750
        // to 647.5..752.5 and from 200..400 to 195..405; touching empty space restores it.
        Play.Run("touch 700 300");
        Assert.Contains("box 647.5..752.5 x 195..405", Play.Shown("door_bedroom"));
        Play.Run("touch 20 20");
        Assert.Contains("box 650..750 x 200..400", Play.Shown("door_bedroom"));
        // With the eyes open the highlight holds through 0.5 s and the release selects the lamp.
        Play.Run("touch 400 200", "wait 0.5");
        Assert.Contains(Yellow, Play.Shown("lamp_bedroom"));
        Play.Run("release");
        Assert.Contains("sprite lamp_normal", Play.Shown("lamp_bedroom"));
    }
}

/// <summary>
/// Drives the start as a player would, and reads what it shows.
/// </summary>
public static class Play
{
    /// <summary>
    /// Commands run in the given order, each a wait in seconds, a key name, a touch at x and y, or
    /// a release.
    /// </summary>
    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Execute(command);
        }
    }

    /// <summary>
    /// The title, a key, then act 1 until the eyes are open.
    /// </summary>
    public static void StartGame()
    {
        Program.Start();
        // The last 2.5 s lets act 1's opening finish, so the eyes are open when each test begins.
        Run("wait 4.1", "key Space", "wait 4.1", "wait 2.5");
    }

    public static void Tap(int x, int y)
    {
        // The 0.1 s wait lets the tap's effects run before the caller checks the listing.
        Run("touch " + x + " " + y, "release", "wait 0.1");
    }

    /// <summary>
    /// The lamp, the clock, then the fridge in the kitchen, and back to the bedroom.
    /// </summary>
    public static void SwitchBackAct1()
    {
        // Taps, in order: lamp, clock, kitchen door, fridge, bedroom door.
        Tap(400, 200);
        Tap(400, 450);
        Tap(700, 300);
        Tap(500, 300);
        Tap(100, 300);
    }

    /// <summary>
    /// The line that show prints for an active object, or null.
    /// </summary>
    public static string Shown(string name)
    {
        // Matching "name at " keeps a name from matching a longer one that begins with it; an
        // object absent from the listing gives null.
        return Engine.Show().Split('\n').FirstOrDefault(line => line.StartsWith(name + " at "));
    }

    /// <summary>
    /// The alpha of an object's text, or else of its sprite's colour.
    /// </summary>
    public static float Alpha(string name)
    {
        string line = Shown(name);
        // A text line ends "alpha 0.5"; otherwise the last RGBA part is taken, so "RGBA(1.00,
        // 1.00, 1.00, 0.50)" gives "0.50". The invariant culture keeps the decimal point parsing
        // the same in any locale.
        string alpha = line.Contains(" alpha ") ? line.Split(" alpha ")[1] : line.Split(", ")[^1].TrimEnd(')');
        return float.Parse(alpha, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static ActeEvent Event(ActeEvenType type, string file = null, string target = null, string spriteType = null,
        FlowState state = FlowState.Flow_WaitForBed, PlayType occurence = PlayType.Type_None, float duration = 0f, string stopTarget = null)
    {
        // Targets other than none or "ghost" are placed in the bedroom; volume is always 1, and a
        // stop target makes the event stop on interaction with that object.
        return new ActeEvent
        {
            flowState = state, type = type, file = file, roomName = target == null || target == "ghost" ? null : "bedroom",
            targetObject = target, spriteType = spriteType, occurence = occurence, duration = duration, volume = 1f,
            stop_type = stopTarget == null ? StopType.Type_None : StopType.Type_Interaction, stop_target = stopTarget,
        };
    }
}
