/*
 * Time helpers: splitting a second count into days, hours, minutes and seconds, and reading the
 * current UTC Unix timestamp in seconds or milliseconds.
 */
using System;

/// <summary>
/// 时间换算
/// </summary>
public static class TimeExtensions
{
    /// <summary>
    /// 秒数拆成天、时、分、秒
    /// </summary>
    public static void ParseTime(int seconds, out int day, out int hour, out int minute, out int second)
    {
        // Negative input is clamped to zero, so every part comes out 0. For example, 90061 splits
        // into 1 day, 1 hour, 1 minute and 1 second.
        seconds = Math.Max(0, seconds);
        day = seconds / 86400;
        hour = seconds % 86400 / 3600;
        minute = seconds % 3600 / 60;
        second = seconds % 60;
    }

    /// <summary>
    /// 当前时间戳：isSeconds 为 true 时是秒，否则是毫秒
    /// </summary>
    public static long GetTimeStamp(bool isSeconds)
    {
        DateTimeOffset now = DateTimeOffset.UtcNow;
        return isSeconds ? now.ToUnixTimeSeconds() : now.ToUnixTimeMilliseconds();
    }
}
