/// <summary>
/// Carries a gaze distance to handlers of gaze events.
/// </summary>
public struct GazeEventArgs
{
    public float distance;
}

public delegate void GazeEventHandler( object sender, GazeEventArgs e );
