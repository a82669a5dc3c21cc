/*
 * A Button that fades its colour tint onto every Graphic in a list instead of only its target
 * graphic. The override replaces the base transition, so sprite swap and animation transitions
 * have no effect on this button.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiGraphicButton : Button
{
    public Graphic[] graphics;

    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        Color tintColor;

        switch (state)
        {
            case (SelectionState.Normal):
                tintColor = colors.normalColor;
                break;
            case (SelectionState.Highlighted):
                tintColor = colors.highlightedColor;
                break;
            case (SelectionState.Pressed):
                tintColor = colors.pressedColor;
                break;
            case (SelectionState.Disabled):
                tintColor = colors.disabledColor;
                break;
            // Any state not listed above gets black as its tint.
            default:
                tintColor = Color.black;
                break;
        }

        if (gameObject.activeInHierarchy)
        {
            switch (transition)
            {
                // Tint color
                case (UnityEngine.UI.Selectable.Transition.ColorTint):
                    if (graphics != null)
                    {
                        foreach (Graphic graphic in graphics)
                        {
                            // The tint is scaled by colorMultiplier: a colour of (0.4, 0.4, 0.4,
                            // 0.5) with multiplier 2 gives (0.8, 0.8, 0.8, 1). An instant change
                            // uses zero duration, and the fade ignores time scale and includes
                            // alpha.
                            graphic.CrossFadeColor(tintColor * colors.colorMultiplier, (!instant) ? colors.fadeDuration : 0f, true, true);
                        }
                    }
                    break;

                // Do Nothing
                case (UnityEngine.UI.Selectable.Transition.None):
                default:
                    break;
                }
            }
        }
}
