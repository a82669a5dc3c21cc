/// <summary>
/// Values run 0 to 3 in order, so None is the default.
/// </summary>
public enum CarPedal {
    None,
    Gas,
    Reverse,
    HandBrake
};
