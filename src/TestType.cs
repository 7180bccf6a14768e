/// <summary>
/// The three reaction tests; each test reports its results under one of these.
/// </summary>
public enum TestType
{
    kColorChange,
    kVibrate,
    kMove
}
