/*
 * Lists the three fade states: fading in, fading out, or no fade.
 */
namespace ZENVAREX.Contracts.Enumerations
{
    public enum FadeStates
    {
        FadingIn,
        FadingOut,
        NoFading
    };
}
