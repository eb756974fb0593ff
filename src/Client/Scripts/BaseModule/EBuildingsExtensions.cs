/// <summary>
/// 建筑的名称与简介
/// </summary>
public static class EBuildingsExtensions
{
    /// <summary>
    /// Looks up the display name and one-line description for a building mark. Both out values are
    /// assigned on every path, so callers can use them right after the call.
    /// </summary>
    public static void GetInfo(EBuildings mark, out string name, out string describe)
    {
        // Each case sets the pair and breaks. Descriptions follow three patterns: houses say more
        // residents can move in, community buildings say they bring popularity, and decorations
        // say they make the home prettier.
        switch (mark)
        {
            // The airship's description is unique: it carries the sprites to the pet space rather
            // than following one of the three patterns.
            case EBuildings.airShip:
                name = "飞行器";
                describe = "载着小精灵去宠物太空的飞行器。";
                break;
            case EBuildings.policeOffice:
                name = "警察局";
                describe = "热闹的警察局，为社区带来人气。";
                break;
            case EBuildings.bambooHouse:
                name = "竹屋";
                describe = "温馨的竹屋，能让更多居民住进来。";
                break;
            // The base camp is the only entry whose description mentions producing crystals.
            case EBuildings.baseCamp:
                name = "基地";
                describe = "家园的中心，会不断产出水晶。";
                break;
            case EBuildings.beeHouse:
                name = "蜂屋";
                describe = "温馨的蜂屋，能让更多居民住进来。";
                break;
            case EBuildings.cinema:
                name = "电影城";
                describe = "热闹的电影城，为社区带来人气。";
                break;
            case EBuildings.fountain:
                name = "喷泉";
                describe = "漂亮的喷泉，让家园更美丽。";
                break;
            case EBuildings.lampFlower:
                name = "路灯花";
                describe = "漂亮的路灯花，让家园更美丽。";
                break;
            case EBuildings.lampHigh:
                name = "高路灯";
                describe = "漂亮的高路灯，让家园更美丽。";
                break;
            case EBuildings.lampLow:
                name = "矮路灯";
                describe = "漂亮的矮路灯，让家园更美丽。";
                break;
            case EBuildings.lovePlant:
                name = "爱心花";
                describe = "漂亮的爱心花，让家园更美丽。";
                break;
            case EBuildings.mapleHouse:
                name = "枫叶屋";
                describe = "温馨的枫叶屋，能让更多居民住进来。";
                break;
            case EBuildings.postOffice:
                name = "邮政局";
                describe = "热闹的邮政局，为社区带来人气。";
                break;
            case EBuildings.mushroomHouse:
                name = "蘑菇屋";
                describe = "温馨的蘑菇屋，能让更多居民住进来。";
                break;
            case EBuildings.peonyFlower:
                name = "牡丹花";
                describe = "漂亮的牡丹花，让家园更美丽。";
                break;
            case EBuildings.pineappleHouse:
                name = "菠萝屋";
                describe = "温馨的菠萝屋，能让更多居民住进来。";
                break;
            case EBuildings.pinkCandyTree:
                name = "糖果树";
                describe = "漂亮的糖果树，让家园更美丽。";
                break;
            case EBuildings.pumpkinHouse:
                name = "南瓜屋";
                describe = "温馨的南瓜屋，能让更多居民住进来。";
                break;
            case EBuildings.QStatue:
                name = "Q版雕像";
                describe = "漂亮的Q版雕像，让家园更美丽。";
                break;
            case EBuildings.roadTile:
                name = "路砖";
                describe = "漂亮的路砖，让家园更美丽。";
                break;
            case EBuildings.roseHouse:
                name = "玫瑰屋";
                describe = "温馨的玫瑰屋，能让更多居民住进来。";
                break;
            case EBuildings.school:
                name = "学校";
                describe = "热闹的学校，为社区带来人气。";
                break;
            case EBuildings.starPlant:
                name = "星星花";
                describe = "漂亮的星星花，让家园更美丽。";
                break;
            case EBuildings.strawberryHouse:
                name = "草莓屋";
                describe = "温馨的草莓屋，能让更多居民住进来。";
                break;
            case EBuildings.superMarket:
                name = "超市";
                describe = "热闹的超市，为社区带来人气。";
                break;
            case EBuildings.telephoneBooth:
                name = "电话亭";
                describe = "漂亮的电话亭，让家园更美丽。";
                break;
            case EBuildings.woodHouse:
                name = "木屋";
                describe = "温馨的木屋，能让更多居民住进来。";
                break;
            case EBuildings.ferrisWheel:
                name = "摩天轮";
                describe = "热闹的摩天轮，为社区带来人气。";
                break;
            case EBuildings.iceCreamFactory:
                name = "冰淇淋工厂";
                describe = "热闹的冰淇淋工厂，为社区带来人气。";
                break;
            case EBuildings.summerCakeHouse:
                name = "夏日蛋糕屋";
                describe = "温馨的夏日蛋糕屋，能让更多居民住进来。";
                break;
            // The pool uses the community wording while the slide below uses the decoration
            // wording, so the text alone does not group the summer items.
            case EBuildings.summerColorfulPool:
                name = "夏日泳池";
                describe = "热闹的夏日泳池，为社区带来人气。";
                break;
            case EBuildings.summerColorfulSlide:
                name = "夏日滑梯";
                describe = "漂亮的夏日滑梯，让家园更美丽。";
                break;
            // A new EBuildings member needs its own case here, or it falls through to default and
            // shows blank text.
            case EBuildings.summerJuiceShop:
                name = "饮料屋";
                describe = "热闹的饮料屋，为社区带来人气。";
                break;
            // Covers none and any value not listed, such as an integer cast to EBuildings. Both
            // outputs become empty strings rather than an exception, so a caller can test for
            // empty to detect a missing entry.
            default:
                name = string.Empty;
                describe = string.Empty;
                break;
        }
    }
}
