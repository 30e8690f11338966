/// <summary>
/// 货币类型
/// The values are stored as numbers in the reward config tables, and Coins/Diamonds are parsed
/// from the GlobalDefine.EntityType and GlobalDefine.CoinType names of the same spelling.
/// </summary>
public enum CurrencyType
{
    None = 0,
    Coins = 1,
    Diamonds = 2,
    Star = 3,
}
