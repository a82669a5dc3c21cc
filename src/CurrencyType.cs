/// <summary>
/// Zollars is 0 and so the default; Coins is 1.
/// </summary>
public enum CurrencyType {
    Zollars,
    Coins
};
