/*
 * Signature of on-screen keyboard event handlers, which receive the keyboard and its arguments.
 */
namespace HeathenEngineering.OSK.v2
{
    public delegate void KeyboardEventHandler(OnScreenKeyboard sender, OnScreenKeyboardArguments e);
}
