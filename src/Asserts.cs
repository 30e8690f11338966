/// <summary>
/// 断言：条件不成立时通过DebugTools报错，不中断执行
/// </summary>
public static class Asserts
{
    public static void Assert(bool condition)
    {
        Assert(condition, string.Empty);
    }

    public static void Assert(bool condition, string message)
    {
        // A failed check only logs an error and returns, so code after an assert must still handle
        // the bad case.
        if (!condition)
        {
            DebugTools.LogError("Assert Failed! =>" + message);
        }
    }
}
