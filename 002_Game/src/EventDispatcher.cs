/// <summary>
/// Callback type that takes no arguments and returns a bool.
/// </summary>
public delegate bool RedHandler();
