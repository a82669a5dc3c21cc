/// <summary>
/// What a leaderboard row's child shows (see RowValues).
/// </summary>
public enum ENTRY {
    NAME,
    SCORE,
    POSITION,
    RANDOMCOLOUR
};
