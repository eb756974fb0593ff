/*
 * End-to-end tests of the shop, buying and placing buildings, and the bag, played through
 * `GameRun` scripts. One test starts its own `GameServer.Server` with an activity enabled. Another
 * changes server state through `run.Post` before the game logs in. Several tests split the output
 * on logged marker text, for example the cancel and confirm messages, so each phase's assertions
 * only see that phase's dumps.
 */
using System.IO;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J5 商店；J6 购买与摆放；J7 背包
    /// </summary>
    public class ShopTests
    {
        /// <summary>
        /// The two `Content` paths end in a slash so item names can be appended.
        /// </summary>
        private const string Items = "UISystemMain/ui_Shop/sv_Items/Content/";
        private const string BagItems = "UISystemMain/ui_Bag/sv_Items/Content/";
        private const string Shop = "click UISystemMain/ui_MainInfo/btn_Shopping";
        private const string Confirm = "click UISystemMain/ui_BuildingEdit/ui_BuyPanel/btn_BuyConfirm";

        [Fact]
        public void Shop_ShowsTabsItemsLockTipsAndPressedSprites()
        {
            using (GameRun run = new GameRun())
            {
                string output = run.Play("wait 1", Shop, "wait 0.2", "show " + Items + "ui_Item_eHouse_MushroomHouse",
                    "click " + Items + "ui_Item_eHouse_MapleHouse/btn_LockMask", "show UISystemMain/ui_MessageTips", "wait 3",
                    "click UISystemMain/ui_Shop/ui_Tags/tag_Community", "show UISystemMain/ui_Shop/ui_Tags",
                    "click " + Items + "ui_Item_eCommunity_BaseCamp/btn_LockMask", "show UISystemMain/ui_MessageTips",
                    "press " + Items + "ui_Item_eCommunity_School/btn_Buy", "show " + Items + "ui_Item_eCommunity_School");

                // Matching the newline-indented block pins both the child order and the values
                // shown for the mushroom house.
                Assert.Contains("txt_Name \"蘑菇屋\"\n    txt_Counts \"1 / 5\"\n    txt_Experience \"20\"\n    txt_Population \"5\"", output);
                Assert.Contains("txt_Content \"大本营3级后解锁！\"", output);
                Assert.Contains("tag_House image=spr_TagHouse toggle=off", output);
                Assert.Contains("tag_Community image=spr_TagCommunity toggle=on", output);
                Assert.Contains("txt_Content \"该建筑已达到拥有上限！\"", output);
                Assert.Contains("btn_Buy image=spr_HouseCommunityPressed button", output);
                Assert.Contains("img_CrystalsButton image=btn_Normal_green", output);
            }
        }

        [Fact]
        public void ShopWithActivity_ShowsDiscountTabCountdownAndActivityItems()
        {
            string url = GameRun.ClosedUrl();
            // `Log = TextWriter.Null` discards the server's log. Both the game run and the server
            // are disposed at the end of the block.
            using (GameRun run = new GameRun())
            using (Server server = new Server(new ServerOptions { Urls = url, Activity = true, Log = TextWriter.Null }))
            {
                server.Start();
                // The game is pointed at the URL the activity server listens on.
                run.Settings["GAME_SERVER_URL"] = url;
                string output = run.Play("wait 1", Shop, "wait 0.2", "show UISystemMain/ui_Shop",
                    "click " + Items + "ui_Item_eDiscountNew_LampLow/btn_Buy", "wait 0.1");

                Assert.Contains("tag_DiscountNew image=spr_TagDiscountNew toggle=on", output);
                // 活动在服务器启动 2 天 3 小时后结束
                Assert.Matches("txt_CountdownDay \"2\"\n    txt_CountdownHour \"[23]\"\n    txt_CountdownMinute", output);
                // The activity item shows its full price 240 struck out and the discounted price
                // 160.
                Assert.Contains("txt_Crystals \"240\" color=white\n              img_CrystalsStrikeout image=spr_Strikeout\n            txt_CrystalsDiscount \"160\"", output);
                Assert.Contains("btn_Buy image=spr_DecoratePressed button=off", output);
                Assert.Contains("txt_CrystalsButtonText \"已获得\"", output);
                Assert.Contains("android: requestJumpToHM5Activity https://example.com/activity", output);
            }
        }

        [Fact]
        public void BuyHouse_CancelRemovesGhost_ConfirmBuildsWithCountdownAndLowersCrystals()
        {
            using (GameRun run = new GameRun())
            {
                string buy = "click " + Items + "ui_Item_eHouse_BambooHouse/btn_Buy";
                string output = run.Play("wait 1", Shop, "wait 0.2", buy, "wait 0.1", "show Buildings", "show UISystemMain/ui_BuildingEdit",
                    "click UISystemMain/ui_BuildingEdit/ui_BuyPanel/btn_BuyCancel", "wait 0.1", "show Buildings",
                    Shop, "wait 0.2", buy, "wait 0.1", Confirm, "wait 1.5", "show Buildings", "show UISystemMain/ui_MainInfo/img_Crystals");

                // `parts[0]` holds everything before the cancel and `parts[1]` everything after.
                // `confirmed` is the part of `parts[1]` after the confirm marker.
                string[] parts = output.Split("购买编辑面板-取消！");
                string confirmed = parts[1].Split("购买编辑面板-确定！商店")[1];
                Assert.Matches(@"ob_BambooHouse\d+ at=992,560", parts[0]);
                Assert.Contains("txt_Crystals \"260\"", parts[0]);
                // Between the cancel and the second shop opening, no bamboo house may be dumped,
                // which shows the ghost was removed.
                Assert.DoesNotMatch(@"ob_BambooHouse\d+ at=", parts[1].Split("打开商店购买！")[0]);
                Assert.Matches(@"ob_BambooHouse\d+ at=992,560", confirmed);
                Assert.Contains("txt_Time \"00:11\"", confirmed);
                // Crystals drop from 5000 by the 260 shown as the price: 5000 − 260 = 4740.
                Assert.Contains("txt_CrystalsNumber \"4740\"", confirmed);
            }
        }

        [Fact]
        public void BuyOnTakenCell_ShowsBuildingRedAndConfirmDisabled()
        {
            using (GameRun run = new GameRun())
            {
                string buy = "click " + Items + "ui_Item_eHouse_WoodHouse/btn_Buy";
                // The first wood house is confirmed. The assertions then expect the second
                // purchase's preview to be red with confirm disabled.
                string output = run.Play("wait 1", Shop, "wait 0.2", buy, "wait 0.1", Confirm, "wait 0.2",
                    Shop, "wait 0.2", buy, "wait 0.1", "show Buildings", "show UISystemMain/ui_BuildingEdit");

                string second = output.Split("购买编辑面板-确定！商店")[1];
                Assert.Contains("spr_Building sprite=spr_WoodHouse color=red", second);
                Assert.Contains("btn_BuyConfirm image=btn_Confirm button=off", second);
            }
        }

        [Fact]
        public void BuyTooDear_ShowsTipThenCrystalsHelp()
        {
            using (GameRun run = new GameRun())
            {
                // 玩家先在别处把大本营升到 4 级，只剩 700 水晶
                for (int i = 0; i < 2; i++)
                {
                    // The two upgrades are posted to the server before the game starts, so the
                    // game logs in with the reduced crystals.
                    run.Post("build/upgrade", "uid=1&user_build_id=1&build_index=1");
                }
                string output = run.Play("wait 1", Shop, "wait 0.2", "click UISystemMain/ui_Shop/ui_Tags/tag_Community",
                    "show " + Items + "ui_Item_eCommunity_School", "click " + Items + "ui_Item_eCommunity_School/btn_Buy", "wait 0.1",
                    "show UISystemMain/ui_MessageTips", "wait 2.5", "show UISystemMain/ui_HelpPanel");

                // The school costs 800 against the 700 left, so the price is red, a tip appears
                // and the crystals help follows after the wait.
                Assert.Contains("txt_Crystals \"800\" color=red", output);
                Assert.Contains("txt_Content \"水晶不足！\" color=red", output);
                Assert.Contains("ui_CrystalsHelp image=spr_CrystalsHelp", output);
            }
        }

        [Fact]
        public void Bag_ListsItemsTipsLockedAndPutsOne()
        {
            using (GameRun run = new GameRun())
            {
                string bag = "click UISystemMain/ui_MainInfo/btn_Knapsack";
                string output = run.Play("wait 1", bag, "wait 0.2", "show UISystemMain/ui_Bag",
                    "click " + BagItems + "ui_Item_Untagged_StarPlant/btn_Mask", "show UISystemMain/ui_MessageTips", "wait 3",
                    "click " + BagItems + "ui_Item_Untagged_WoodHouse/btn_Put", "wait 0.1", "show UISystemMain/ui_BuildingEdit",
                    Confirm, "wait 0.5", "show Buildings", bag, "wait 0.2", "show UISystemMain/ui_Bag");

                // `parts[0]` is the bag and placement before confirming. `parts[1]` is the map and
                // the reopened bag afterwards.
                string[] parts = output.Split("购买编辑面板-确定！背包");
                Assert.Contains("img_Build image=icon_LampHigh\n        tagGroup\n          tag_Decorate image=spr_TagDecorate", parts[0]);
                Assert.Contains("txt_Count \"x2\"", parts[0]);
                Assert.Contains("txt_Content \"大本营4级后解锁！\" color=red", parts[0]);
                Assert.Contains("btn_BuyConfirm image=btn_Confirm button\n", parts[0]);
                Assert.DoesNotContain("txt_StatciBuy", parts[0]);
                Assert.Matches(@"ob_WoodHouse\d+ at=992,560", parts[1]);
                Assert.Contains("txt_Time \"00:12\"", parts[1]);
                // After placement the wood house entry is gone from the bag while the lamp entry
                // remains.
                Assert.DoesNotContain("ui_Item_Untagged_WoodHouse", parts[1]);
                Assert.Contains("ui_Item_Untagged_LampHigh", parts[1]);
            }
        }

        [Fact]
        public void EmptyBag_ShowsTwelveEmptySlots()
        {
            using (GameRun run = new GameRun())
            {
                run.Settings["GAME_DEBUG_ACCOUNT"] = "2,13800000002,123456";
                string output = run.Play("wait 1", "click UISystemMain/ui_MainInfo/btn_Knapsack", "wait 0.2", "show UISystemMain/ui_Bag");

                // Splitting counts the slot images: twelve are expected for an account with an
                // empty bag. The last one is named `_11`, and no put button is shown.
                Assert.Equal(12, output.Split("image=spr_BagSlot").Length - 1);
                Assert.Contains("ui_Item_Untagged_11 image=spr_BagSlot", output);
                Assert.DoesNotContain("btn_Put", output);
            }
        }
    }
}
