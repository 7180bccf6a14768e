/// <summary>
/// Leaderboard time spans, TODAY 0, WEEK 1, ALL_TIME 2, same numbering as GCBoardTimeSpan.
/// </summary>
public enum GPBoardTimeSpan {
	ALL_TIME    = 2,
	WEEK        = 1,
	TODAY       = 0
}
