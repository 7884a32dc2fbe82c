/*
 * Show and hide animation choices for UI, each with NONE at 0 and matching right, left and down
 * slides.
 */
namespace SyreVik.UI
{
    public enum UIShowAnimationType
    {
        NONE,

        GROW, // UI 커짐

        SLIDE_IN_R,
        SLIDE_IN_L,
        SLIDE_IN_D,
    }

    public enum UIHideAnimationType
    {
        NONE,

        SHRINK, // UI 작아짐

        SLIDE_OUT_R,
        SLIDE_OUT_L,
        SLIDE_OUT_D,
    }
}
