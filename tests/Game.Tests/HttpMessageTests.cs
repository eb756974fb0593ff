/*
 * Checks two pieces of game logic by calling them directly, with no game session or server
 * involved. The first test feeds a hand-built shop JSON reply to
 * `HttpMessage.Instance.HandleHttpData` and inspects the static `CommData` fields it fills. The
 * second test checks which locked map areas `BuildingMapObject.IsCanShowSale` allows to be offered
 * for sale. The second test depends on the shared `CommData.UnlockedTmxMapId` set, so it clears
 * the set first.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 网络消息与地块规则（在测试进程内直接调用游戏代码）
    /// </summary>
    public class HttpMessageTests
    {
        [Fact]
        public void ShopReply_KeepsKnownMarks_RecordsBuildTimesAndActivity()
        {
            // The reply has two `data` entries but the assertions expect only the `mushroomHouse`
            // one in `ShopItems`. A non-empty `activity` array is expected to set
            // `ShopIsActivity`, and `end_time` is expected to land in `ShopActivityEndTime`.
            string reply = "{\"status\":1,\"msg\":\"\",\"end_time\":1900000000,"
                + "\"data\":[" + Item(1, "mushroomHouse", 12) + "," + Item(2, "castle", 30) + "],"
                + "\"activity\":[" + Item(3, "fountain", 0) + "]}";

            HttpMessage.Instance.HandleHttpData(EHttpDataType.BuildShop, reply);

            Assert.Single(CommData.ShopItems);
            Assert.Equal("mushroomHouse", CommData.ShopItems[0].mark);
            Assert.Equal(12, CommData.BuildTimes[EBuildings.mushroomHouse].build_time);
            Assert.Single(CommData.ShopActivityItems);
            Assert.True(CommData.ShopIsActivity);
            Assert.Equal(1900000000, CommData.ShopActivityEndTime);
        }

        [Fact]
        public void LockedArea_CanBeUnlocked_WhenIdUpToNineOrANeighbourIsUnlocked()
        {
            BuildingMapObject map = new UnityEngine.GameObject("map").AddComponent<BuildingMapObject>();
            // `UnlockedTmxMapId` is static and survives between tests, so it is emptied to start
            // from "nothing unlocked".
            CommData.UnlockedTmxMapId.Clear();

            Assert.True(map.IsCanShowSale(9));
            Assert.False(map.IsCanShowSale(10));
            Assert.False(map.IsCanShowSale(17));

            // Worked case: once area 4 is unlocked, area 10 becomes sellable but 11 does not.
            // After 16 is also added, 13, 14 and 15 open while 12 stays closed.
            CommData.UnlockedTmxMapId.Add(4);
            Assert.True(map.IsCanShowSale(10));
            Assert.False(map.IsCanShowSale(11));

            CommData.UnlockedTmxMapId.Add(16);
            Assert.True(map.IsCanShowSale(14));
            Assert.True(map.IsCanShowSale(15));
            Assert.True(map.IsCanShowSale(13));
            Assert.False(map.IsCanShowSale(12));
        }

        /// <summary>
        /// Builds one shop-item JSON object. Only `id`, `mark` and `build_time` vary; every other
        /// field is fixed. Values are concatenated unescaped, so `mark` must not contain quotes.
        /// </summary>
        private static string Item(int id, string mark, int buildTime)
        {
            return "{\"id\":" + id + ",\"mark\":\"" + mark + "\",\"unlock_camp_level\":1,\"map_image\":\"\",\"shop_image\":\"\",\"type\":\"house\","
                + "\"shop_magic_stone_cost\":100,\"xp_get\":10,\"max_num\":5,\"is_lock\":0,\"has_num\":0,\"people_get\":5,\"name\":\"\","
                + "\"build_time\":" + buildTime + ",\"url\":\"\",\"discount_price\":0,\"reward\":0,\"is_attend\":0}";
        }
    }
}
