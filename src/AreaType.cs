/// <summary>
/// The zones, named after their level scenes; values run 0..n-1 as Data's arrays index by them.
/// </summary>
public enum AreaType {
    FARM,
    SUBURB,
    CITY,
    SHIPYARD
};
