/*
 * Checks the rules that the game jobs rely on through the manager singletons after Play.StartGame:
 * objective counting and cancelling seen through EventManager's events, the audio limits, and the
 * room fallback. Handlers are added after the start, so only the calls made in each test are
 * counted.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, in the game scene that the start builds.
/// </summary>
public class RuleTests
{
    [Fact]
    public void ObjectivesCountEachObjectOnceCancelOnlyFromAllDoneAndNeedALoadedListForTheBed()
    {
        Play.StartGame();
        int completed = 0, cancelled = 0, bed = 0;
        EventManager.Instance.OnObjectiveCompleted += () => completed++;
        EventManager.Instance.OnCancelObjectiveCompleted += () => cancelled++;
        EventManager.Instance.OnGoToBed += () => bed++;

        // The second lamp interaction counts nothing new; completion fires only when the third
        // distinct object, the fridge, is reached.
        EventManager.Instance.LaunchEventInteractWithObject("lamp_bedroom", false);
        EventManager.Instance.LaunchEventInteractWithObject("lamp_bedroom", false);
        EventManager.Instance.LaunchEventInteractWithObject("clock_bedroom", false);
        Assert.Equal(0, completed);
        EventManager.Instance.LaunchEventInteractWithObject("fridge_kitchen", false);
        Assert.Equal(1, completed);

        // Undoing two objects raises one cancel, because only the step out of the all-done state
        // fires it.
        EventManager.Instance.LaunchEventInteractWithObject("lamp_bedroom", true);
        EventManager.Instance.LaunchEventInteractWithObject("clock_bedroom", true);
        Assert.Equal(1, cancelled);

        // Of the two bed interactions around ResetData, exactly one raises OnGoToBed.
        EventManager.Instance.LaunchEventInteractWithObject("bed_bedroom", false);
        ObjectiveManager.Instance.ResetData();
        EventManager.Instance.LaunchEventInteractWithObject("bed_bedroom", false);
        Assert.Equal(1, bed);
    }

    [Fact]
    public void ASoundIsDroppedForAnUnknownClipOrWhenEverySourceIsBusy()
    {
        Play.StartGame();
        Assert.False(AudioManager.Instance.PlaySound("no_such_clip", false));
        int played = 0;
        // The loop stops at 10, so a failing limit cannot hang the test; exactly two looping plays
        // succeed before the sources run out.
        while (played < 10 && AudioManager.Instance.PlaySound("scream", true))
        {
            played++;
        }
        Assert.Equal(2, played);
    }

    [Fact]
    public void AnUnknownRoomFallsBackToTheFirst()
    {
        Play.StartGame();
        // From the kitchen, an unknown room name brings back the bedroom's objects, not the
        // kitchen's.
        Play.Tap(700, 300);
        EventManager.Instance.LaunchEventEnterRoom("cellar");
        Assert.Null(Play.Shown("fridge_kitchen"));
        Assert.NotNull(Play.Shown("lamp_bedroom"));
    }
}
