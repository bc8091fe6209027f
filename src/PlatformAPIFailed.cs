/// <summary>
/// Called when a platform request fails, with the reason.
/// </summary>
public delegate void PlatformAPIFailed(string error);
