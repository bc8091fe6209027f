/// <summary>
/// Receives a platform message to show the player (e.g. Steam failed to start, the save failed).
/// </summary>
public delegate void SystemMessage(string message);
