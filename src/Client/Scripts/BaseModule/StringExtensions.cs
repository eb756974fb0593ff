/// <summary>
/// 字符串转换
/// </summary>
public static class StringExtensions
{
    /// <summary>
    /// 首字母大写（预制体名）
    /// </summary>
    public static string UpperCaseFirstCharacter(this string value)
    {
        // Null and empty strings come back unchanged; otherwise only the first character changes,
        // so airShip becomes AirShip, matching an EBuildings name to a prefab name.
        return string.IsNullOrEmpty(value) ? value : char.ToUpperInvariant(value[0]) + value.Substring(1);
    }

    /// <summary>
    /// 服务器的建筑类型：house 房屋，building 社区，decoration 装饰
    /// </summary>
    public static EBuildingsType HttpDataConvertType(this string type)
    {
        // Matching is exact and case-sensitive, so House or an unknown string gives eNone.
        switch (type)
        {
            case "house":
                return EBuildingsType.eHouse;
            case "building":
                return EBuildingsType.eCommunity;
            case "decoration":
                return EBuildingsType.eDecorate;
            default:
                return EBuildingsType.eNone;
        }
    }
}
