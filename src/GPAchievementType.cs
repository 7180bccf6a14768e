/// <summary>
/// Achievement kinds: standard at 0, and incremental at 1 for step-by-step progress.
/// </summary>
public enum GPAchievementType {
	TYPE_STANDARD = 0,
	TYPE_INCREMENTAL = 1
}
