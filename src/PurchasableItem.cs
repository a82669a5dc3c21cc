/// <summary>
/// A pack's value is the amount it grants (Store and Purchasable read it), so all values differ.
/// </summary>
public enum PurchasableItem {
    None = 0,
    RemoveAdverts = 1,

    SmallAmountOfZollars = 1000,
    MediumAmountOfZollars = 2500,
    LargeAmountOfZollars = 6000,
    ExtraLargeAmountOfZollars = 15000,

    SmallAmountOfCoins = 500,
    MediumAmountOfCoins = 1200,
    LargeAmountOfCoins = 3000,
    ExtraLargeAmountOfCoins = 7500
};
