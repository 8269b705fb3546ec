/*
 * Drives the game through GameTest's Start and Run helpers, which return a text rendering of the
 * screen, and checks it by substring matches. A second Start within one test sees the state left
 * by the first, so it shows the returning-player screens instead of the starter setup.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstStartGrantsTheStarterKitAndLoadsMapOne()
    {
        string screen = Start(4f);

        Assert.StartsWith("popups: PopupIngame\n", screen);
        Assert.Contains("  8 |   1/2   1/1   1/2   1/1   1/2   1/1   1/2   1/1   1/2", screen);
        Assert.Contains("score 0 | stars 0 | balls 50 | diamonds 300 | boosters 2/2/2/2/2", screen);
        Assert.False(S.PlayScene.panelLoading.activeSelf);
        Vector3 hand = S.GM.tutorial.m_Hand.transform.position;
        // The hand's position is recorded before waiting, so a differing position afterwards shows
        // the tutorial is animating.
        Assert.Contains("tutorial hand at", Run("wait 1"));
        Assert.NotEqual(hand, S.GM.tutorial.m_Hand.transform.position);
    }

    [Fact]
    public void ASecondStartOpensTheLevelMapAndTheDailyGift()
    {
        Start();
        string screen = Start();
        Assert.StartsWith("popups: PopupIngame, PopupMainMenu, PopupDailyGift\n", screen);
        Assert.Contains("levels: 1:current 2:locked 3:locked", screen);
        Assert.Contains(" 50:locked\n", screen);
        // Clicking Get closes only the daily gift, leaving the main menu open.
        Assert.StartsWith("popups: PopupIngame, PopupMainMenu\n", Run("click Get"));
        screen = Run("click 1", "wait 0.1");
        Assert.StartsWith("popups: PopupIngame\n", screen);
        Assert.Contains("  8 |   1/2   1/1   1/2", screen);
        // Escape during play stacks PopupQuit above PopupIngame.
        Assert.StartsWith("popups: PopupIngame, PopupQuit\n", Run("key escape"));
        Run("click ButtonQuit");
        Assert.True(UnityEngine.Application.QuitRequested);
    }
}
