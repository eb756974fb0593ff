/*
 * Tests how the game reacts to server trouble: an unreachable server, short outages recovered by
 * retrying, a banned account and a wrong password. Each test configures a `GameRun` through its
 * `Settings` or constructor, plays a command script, and checks the dumped UI text and the Android
 * host calls in the output.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J4：服务器出问题时
    /// </summary>
    public class ServerTroubleTests
    {
        /// <summary>
        /// This button on the message box is labelled retry.
        /// </summary>
        private const string RETRY = "click UISystemMain/ui_MessageBox/img_Background/btn_RightButton";

        [Fact]
        public void NoServer_ShowsNetworkErrorBox_RetriesTwice_ThenTipAndQuit()
        {
            using (GameRun run = new GameRun())
            {
                run.Settings["GAME_SERVER_URL"] = GameRun.ClosedUrl();
                string output = run.Play("wait 0.5", "show UISystemMain/ui_MessageBox", RETRY, RETRY, RETRY, "show UISystemMain/ui_MessageTips", "wait 3");

                Assert.Contains("txt_Title \"网络错误\"", output);
                Assert.Contains("btn_LeftButton image=btn_Normal_green button", output);
                Assert.Contains("txt_RightButton \"重试\"", output);
                // Splitting on the message and subtracting one counts its occurrences. Exactly
                // three connection failures are expected across the session.
                Assert.Equal(3, output.Split("Cannot connect to destination host").Length - 1);
                Assert.Contains("txt_Content \"网络连接失败次数过多，即将退出游戏！\"", output);
                // `EndsWith` on the trimmed output makes the quit request the last thing that
                // happens.
                Assert.EndsWith("android: requestUnityQuit >>>>>>>成功执行AndroidSDK—Request_UnityQuit()方法！", output.Trim());
            }
        }

        [Fact]
        public void IsolatedNetworkErrors_RetriedWithSuccess_DoNotAddUpToQuit()
        {
            using (GameRun run = new GameRun())
            {
                // Each round stops the server, opens the bag so that request fails, restarts the
                // server, retries and closes the bag. Three rounds give as many failures as the
                // quit test, but each is followed by a success.
                string[] round = { "server stop", "click UISystemMain/ui_MainInfo/btn_Knapsack", "wait 0.2", "server start", RETRY, "wait 0.2", "click UISystemMain/ui_Bag/btn_Close" };
                List<string> commands = new List<string> { "wait 1" };
                for (int i = 0; i < 3; i++) commands.AddRange(round);
                commands.Add("wait 3");
                string output = run.Play(commands.ToArray());

                // The `-MyBag` suffix ties each counted failure to the bag request.
                Assert.Equal(3, GameRun.Count(output, "Cannot connect to destination host-MyBag"));
                Assert.DoesNotContain("网络连接失败次数过多", output);
                Assert.DoesNotContain("requestUnityQuit", output);
            }
        }

        [Fact]
        public void BannedUser_GetsTipThenQuit()
        {
            using (GameRun run = new GameRun(1))
            {
                string output = run.Play("wait 0.5", "show UISystemMain/ui_MessageTips", "wait 3");

                Assert.Contains("txt_Content \"账号已被封禁\"", output);
                Assert.Contains("android: requestUnityQuit", output);
            }
        }

        [Fact]
        public void WrongPassword_ShowsServerMessageAndKeepsWaiting()
        {
            using (GameRun run = new GameRun())
            {
                // The account setting changes only the last field, which the test expects the
                // server to reject.
                run.Settings["GAME_DEBUG_ACCOUNT"] = "1,13800000001,wrong";
                string output = run.Play("wait 0.5", "show UISystemMain");

                Assert.Contains("txt_Content \"账号或密码错误\"", output);
                // After the error the network-waiting overlay is expected to remain, and no quit
                // is requested.
                Assert.Contains("ui_NetWaiting", output);
                Assert.DoesNotContain("requestUnityQuit", output);
            }
        }
    }
}
