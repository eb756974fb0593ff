/*
 * Exercises the game's host-facing paths: the quit button, messages sent to GameManager as if from
 * the Android host, and debug keys, which a Release environment setting must disable. Each test
 * runs one game process and checks the presence or order of log lines in its output.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J20 退出；J21 安卓宿主消息；J23 调试按键
    /// </summary>
    public class HostTests
    {
        private static readonly string[] _keys = { "LeftControl", "Space", "LeftShift", "RightShift", "UpArrow", "DownArrow", "S", "M", "N" };

        [Fact]
        public void QuitButton_LoadsSplashAsksHostToQuitAndEnds()
        {
            using (GameRun run = new GameRun())
            {
                string output = run.Play("wait 1", "click UISystemMain/ui_MainInfo/btn_Quit", "wait 1", "show");

                Assert.Contains("scene: Splash", output);
                Assert.Contains("android: requestUnityQuit", output);
                // After the quit request, the final show must no longer list GameManager.
                Assert.DoesNotContain("GameManager", output.Substring(output.IndexOf("android: requestUnityQuit")));
            }
        }

        [Fact]
        public void HostMessages_AreLoggedAndShowShopOpensTheShop()
        {
            using (GameRun run = new GameRun())
            {
                // Each send names the receiving object, the method and a text argument that the
                // game echoes in its log.
                string output = run.Play("wait 1", "send GameManager SDKSend_UnityEnterScene a", "send GameManager SDKSend_UnityEnterBackground b",
                    "send GameManager SDKSend_UnityEnterForeground c", "send GameManager SDKSend_ShowShop x", "wait 1", "show UISystemMain/ui_Shop");

                Assert.Contains("进入Unity场景。msg:a", output);
                Assert.Contains("Unity进入后台。msg:b", output);
                Assert.Contains("Unity进入前台。msg:c", output);
                Assert.Contains("Unity打开商店。msg:x", output);
                // Searched only after the shop log line, so the shop listing must come after that
                // message.
                Assert.Contains("txt_Name \"蘑菇屋\"", output.Substring(output.IndexOf("Unity打开商店。msg:x")));
            }
        }

        [Fact]
        public void DebugKeys_SendStepsLoadScenesPlaySoundAndShowTipAndVideoErrorBox()
        {
            using (GameRun run = new GameRun())
            {
                // Reaches the game as an environment variable, like every Settings entry.
                run.Settings["GAME_DEBUG_ACCOUNT"] = "22,13800000022,123456";
                // The checks below expect, in this order: a scene reload, guide steps s14, s9 and
                // s1, the shopping button back, a sound from S, a locked-feature tip from M, and
                // from N a video error box whose quit button asks the host to quit.
                string output = run.Play("wait 1",
                    "key RightShift", "key UpArrow", "key DownArrow", "wait 1", "show UISystemMain/ui_NoviceGuidance",
                    "key LeftControl", "key UpArrow", "key DownArrow", "wait 1", "show UISystemMain/ui_NoviceGuidance",
                    "key LeftShift", "key UpArrow", "key DownArrow", "wait 1", "show UISystemMain/ui_NoviceGuidance",
                    "key Space", "key UpArrow", "key DownArrow", "wait 1", "show UISystemMain/ui_MainInfo/btn_Shopping",
                    "key S", "key M", "wait 0.1", "show UISystemMain/ui_MessageTips", "wait 3",
                    "key N", "wait 0.1", "show UISystemMain/ui_MessageBox", "click UISystemMain/ui_MessageBox/img_Background/btn_Button", "wait 1");

                AssertInOrder(output, "scene: Splash", "scene: Main", "s14_ui_ToBaseCamp", "s9_ui_Shopping", "s1_ui_PlayVideo",
                    "btn_Shopping image=btn_Shopping button", "audio: sou_ClickBuilding", "txt_Content \"大本营100级后解锁！\"",
                    "txt_Title \"视频错误\"", "txt_Button \"退出\"", "android: requestUnityQuit");
            }
        }

        [Fact]
        public void ReleaseMode_IgnoresDebugKeys()
        {
            using (GameRun run = new GameRun())
            {
                run.Settings["GAME_ENVIRONMENT"] = "Release";
                // Joined with "\nkey " into one command, so WriteLine sends each key as its own
                // line: {"S","M"} becomes "key S\nkey M".
                string output = run.Play("wait 1", "key " + string.Join("\nkey ", _keys), "wait 1", "show UISystemMain/ui_MessageBox", "show UISystemMain/ui_MessageTips");

                // Searched from the first Main scene line, so the Splash load at startup does not
                // count.
                Assert.DoesNotContain("scene: Splash", output.Substring(output.IndexOf("scene: Main")));
                Assert.DoesNotContain("sou_ClickBuilding", output);
                Assert.Contains("ui_MessageBox (inactive)", output);
                Assert.Contains("ui_MessageTips (inactive)", output);
            }
        }

        /// <summary>
        /// Each search starts at the index where the previous part was found, so the parts must
        /// appear in order. A part may begin at the same index as the one before it.
        /// </summary>
        private static void AssertInOrder(string output, params string[] parts)
        {
            int at = 0;
            foreach (string part in parts)
            {
                at = output.IndexOf(part, at);
                Assert.True(at >= 0, "missing in order: " + part);
            }
        }
    }
}
