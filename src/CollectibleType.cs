/// <summary>
/// Indexes CollectibleWaypoint.collectibles; the special items are the numbers ZoneMissions lists per zone.
/// </summary>
public enum CollectibleType {
    Supplybox,
    CityItem1,
    CityItem2,
    ShipyardItem1,
    ShipyardItem2,
    FarmItem1,
    FarmItem2,
    SuburbItem1,
    SuburbItem2
};
