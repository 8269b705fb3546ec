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
        Assert.Contains("tutorial hand at", screen);
        Assert.False(S.PlayScene.panelLoading.activeSelf);
    }
}
