/// <summary>
/// The car multiplies its turn by this value.
/// </summary>
public enum CarSteering {
    Left = -1,
    None = 0,
    Right = 1
};
