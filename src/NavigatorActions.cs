/*
 * Four navigator action codes, explicitly numbered 0 through 3.
 */
namespace InterconnectMapper
{
    public enum NavigatorActions
    {
        ACTION_up = 0,
        ACTION_down = 1,
        ACTION_cut = 2,
        ACTION_add = 3
    }
}
