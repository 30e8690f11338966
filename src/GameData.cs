/// <summary>
/// Player currencies and records.
/// </summary>
public class GameData
{
    /// <summary>
    /// 玩家的金币
    /// </summary>
    public int coins;

    /// <summary>
    /// 玩家的星星
    /// </summary>
    public int stars;

    public int diamonds;

    /// <summary>
    /// 最好成績
    /// </summary>
    public double bestScore;

    /// <summary>
    /// 最多經過關卡
    /// </summary>
    public int bestScene;

    /// <summary>
    /// Records start at scene 1, not 0.
    /// </summary>
    public GameData()
    {
        bestScene = 1;
    }
}
