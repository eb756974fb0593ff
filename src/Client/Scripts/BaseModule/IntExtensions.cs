/// <summary>
/// 整数显示
/// </summary>
public static class IntExtensions
{
    /// <summary>
    /// 带正负号：+5、-5、0
    /// </summary>
    public static string ParsePositiveNegativeString(int value)
    {
        return value > 0 ? "+" + value : value.ToString();
    }

    /// <summary>
    /// 数量：x5
    /// </summary>
    public static string ParseString(this int value)
    {
        return "x" + value;
    }
}
