/// <summary>
/// Connection states numbered in order, from unconfigured at 0 up to connected at 3.
/// </summary>
public enum GPConnectionState {
	STATE_UNCONFIGURED  = 0,
	STATE_DISCONNECTED  = 1,
	STATE_CONNECTING    = 2,
	STATE_CONNECTED     = 3
}
