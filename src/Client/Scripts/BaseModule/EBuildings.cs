/// <summary>
/// 建筑标记：名字与服务器的 mark 和预制体名一致
/// </summary>
public enum EBuildings
{
    none,
    airShip,                 // 飞行器
    policeOffice,            // 警察局
    bambooHouse,             // 竹屋
    baseCamp,                // 基地
    beeHouse,                // 蜂屋
    cinema,                  // 电影城
    fountain,                // 喷泉
    lampFlower,              // 路灯花
    lampHigh,                // 高路灯
    lampLow,                 // 矮路灯
    lovePlant,               // 爱心花
    mapleHouse,              // 枫叶屋
    postOffice,              // 邮政局
    mushroomHouse,           // 蘑菇屋
    peonyFlower,             // 牡丹花
    pineappleHouse,          // 菠萝屋
    pinkCandyTree,           // 糖果树
    pumpkinHouse,            // 南瓜屋
    QStatue,                 // Q版雕像
    roadTile,                // 路砖
    roseHouse,               // 玫瑰屋
    school,                  // 学校
    starPlant,               // 星星花
    strawberryHouse,         // 草莓屋
    superMarket,             // 超市
    telephoneBooth,          // 电话亭
    woodHouse,               // 木屋
    ferrisWheel,             // 摩天轮
    iceCreamFactory,         // 冰淇淋工厂
    summerCakeHouse,         // 夏日蛋糕屋
    summerColorfulPool,      // 夏日泳池
    summerColorfulSlide,     // 夏日滑梯
    summerJuiceShop,         // 饮料屋
}
