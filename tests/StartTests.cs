using Xunit;

public class StartTests
{
    [Fact]
    public void FirstLaunchShowsTheAssetBarAndTheGuide()
    {
        using (var game = new HostRun())
        {
            string[] screen = HostRun.Screen(game.Run("screen"));
            Assert.Equal("10", HostRun.Text(screen, "AssetBar/Stars/tx_desc"));
            Assert.Equal("20", HostRun.Text(screen, "AssetBar/Energy/tx_desc"));
            Assert.NotNull(HostRun.Text(screen, "Guide/firstAsk/tx_hint"));
        }
    }
}
