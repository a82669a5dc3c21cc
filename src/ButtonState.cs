/// <summary>
/// The look a MapPin shows.
/// </summary>
public enum ButtonState {
    Normal,
    Highlighted,
    Pressed,
    Disabled
};
