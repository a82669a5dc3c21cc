/// <summary>
/// None is 0 and so the default; the two turret kinds follow.
/// </summary>
public enum TurretType {
    None,
    BulletTurret,
    LaserTurret
};
