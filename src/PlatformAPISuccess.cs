/// <summary>
/// Called when a platform request succeeds.
/// </summary>
public delegate void PlatformAPISuccess();
