/// <summary>
/// Results a native dialog can report, from YES at 0 through CLOSED at 5.
/// </summary>
public enum AndroidDialogResult {
	YES             = 0,
	NO              = 1,
	RATED           = 2,
	REMIND          = 3,
	DECLINED        = 4, 
	CLOSED          = 5
}
