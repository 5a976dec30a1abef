/*
 * Lists the key kinds: text, shift, return and backspace.
 */
namespace HeathenEngineering.OSK.v2
{
    public enum KeyClass
    {
        String,
        Shift,
        Return,
        Backspace
    }
}
