/// <summary>
/// Annotation styles for a plus button, numbered 0 to 2, with 0 meaning none.
/// </summary>
public enum AN_PlusBtnAnnotation  {
	ANNOTATION_NONE                = 0,
	ANNOTATION_BUBBLE                = 1,
	ANNOTATION_INLINE                = 2
}
