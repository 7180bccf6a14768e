/// <summary>
/// Two capture modes for a camera image: a small thumbnail or a full-size photo.
/// </summary>
public enum AN_CameraCaptureType  {
	Thumbnail,
	FullSizePhoto
}
