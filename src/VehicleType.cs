/// <summary>
/// Values run 0..8 in the order of Data's vehicle tables; keys and saved names index by them.
/// </summary>
public enum VehicleType {
    Car,
    Ambulance,
    FBISUV,
    MuscleCar,
    HotRod,
    RallyCar,
    Lambo,
    ArmySUV,
    MonsterTruck
};
