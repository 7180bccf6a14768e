/// <summary>
/// Log levels in rising severity from 0 to 3, so they compare numerically.
/// </summary>
public enum GPLogLevel {
	VERBOSE = 0,
	INFO    = 1,
	WARNING = 2,
	ERROR   = 3
}
