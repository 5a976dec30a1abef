/// <summary>
/// Carries the controller index, flags and pad coordinates of a click.
/// </summary>
public struct ClickedEventArgs
{
    public uint controllerIndex;
    public uint flags;
    public float padX, padY;
}

public delegate void ClickedEventHandler( object sender, ClickedEventArgs e );
