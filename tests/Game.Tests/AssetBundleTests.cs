/*
 * Runs the game in AssetBundles resource mode and checks its text output. The loading screen must
 * report download progress, and startup data, map objects and sounds must all load from bundles
 * with no load failure.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J25 资源包模式（J24 声音经 AudioManager，从资源包加载）
    /// </summary>
    public class AssetBundleTests
    {
        [Fact]
        public void AssetBundlesMode_ShowsDownloadProgress_ThenStartupDataAndSoundsFromBundles()
        {
            using (GameRun run = new GameRun())
            {
                run.Settings["GAME_RESOURCES_MODE"] = "AssetBundles";
                string output = run.Play("wait 0.5", "show UISystemLoading", "wait 3", "show",
                    "click UISystemMain/ui_MainInfo/img_Crystals/btn_CrystalsHelp", "wait 0.5", "key S", "wait 0.5");

                Assert.Contains(">>>>>>msg:[开始下载!] process:0", output);
                // Requires at least one intermediate percentage from 1 to 99 on the loading text,
                // not only the start and finish messages.
                Assert.Matches(@"txt_Process ""加载中\.\.\.[1-9]\d?%""", output);
                Assert.Contains(">>>>>>msg:[下载完成！] process:1", output);
                Assert.Contains("ui_maininfo was loaded successfully", output);
                Assert.Contains("txt_CrystalsNumber \"5000\"", output);
                Assert.Matches(@"ob_PoliceOffice\d+ at=1060,358", output);
                Assert.Equal(16, Regex.Matches(output, "ob_Build sprite=spr_LockedPlant").Count);
                Assert.Equal(9, Regex.Matches(output, "ob_Sale sprite=spr_Sale").Count);
                Assert.Contains("sou_popuipanel was loaded successfully", output);
                Assert.Contains("audio: sou_PopUIPanel", output);
                Assert.Contains("audio: sou_ClickBuilding", output);
                // Fails on any load-failure message for a sou_, ob_ or om_ resource. The
                // "xception" check below matches both "Exception" and "exception".
                Assert.DoesNotMatch(@"资源(sou|ob|om)_\w*加载失败", output);
                Assert.DoesNotContain("xception", output);
            }
        }
    }
}
