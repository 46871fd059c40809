/// <summary>
/// Delegate type for methods that take one OscMessage and return nothing.
/// </summary>
public delegate void OscMessageHandler(OscMessage oscM);
