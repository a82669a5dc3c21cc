/// <summary>
/// How a run ended, passed to GameManager.OnDeath.
/// </summary>
public enum MISSIONOVER {
    COMPLETED,
    DROWNED,
    FAILED,
    FUELOUT
};
