/// <summary>
/// A menu page that MenuUI.OpenPage opens; previous is the page it was opened from (may be null).
/// </summary>
public interface IMenuPage
{
	void Open(IMenuPage previous);
}
