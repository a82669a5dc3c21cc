/// <summary>
/// Runs from 0 in order, as ZoneMissions steps it by adding 1.
/// </summary>
public enum DIFFCULTY {
    EASY,
    MEDIUM,
    HARD,
    COMPLETED
};
