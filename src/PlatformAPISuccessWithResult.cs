/// <summary>
/// Called when a platform request succeeds, with its result.
/// </summary>
public delegate void PlatformAPISuccessWithResult<T>(T result);
