/*
 * Four edit action codes, explicitly numbered 0 through 3.
 */
namespace InterconnectMapper
{
    public enum EditbuttonActions
    {
        ACTION_replace = 0,
        ACTION_add = 1,
        ACTION_addAtEnd = 2,
        ACTION_check = 3
    }
}
