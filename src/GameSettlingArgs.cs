/// <summary>
/// 游戏结算数据
/// </summary>
public class GameSettlingArgs
{
    // 飞行
    public float[] flying;

    // 旋转
    public float[] rotation;

    // 骨折
    public float[] fracture;

    // 被摧毁
    public float[] destroy;
    
    
    
    // 临时parameter; 总分和发放的金币
    public float totalScore;
    public int acquireCoins;

    public float CalcTotalScore()
    {
        try
        {
            // Adds element 1 of each of the four arrays; a missing or too short array throws, and
            // the catch returns 0 while leaving totalScore unchanged.
            totalScore = flying[1] + rotation[1] + fracture[1] + destroy[1];
        }
        catch
        {
            return 0;
        }

        return totalScore;
    }
}
