using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J1：启动与加载
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void Start_LoadsSplashToHundredPercentThenMain()
        {
            using (GameRun run = new GameRun())
            {
                string output = run.Play("show UISystemLoading", "wait 0.1", "show UISystemMain/ui_MainInfo");

                Assert.Contains("txt_Process \"加载中...0%\"", output);
                Assert.Contains("process:1", output);
                Assert.Contains("scene: Main", output);
                Assert.DoesNotContain("exception", output);
            }
        }
    }
}
