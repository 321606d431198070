/// <summary>
/// Which device build Movement steers for: editor builds read the y axis of the tilt.
/// </summary>
public enum buildType { build, editor };
