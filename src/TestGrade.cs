/// <summary>
/// Grades from the fastest to the slowest, in the order TestGradeUtility tests them.
/// </summary>
public enum TestGrade
{
    kPondSkater,
    kVampire,
    kAyeAye,
    kMankind,
    kArmadilo,
    kAnteater,
    kPenguin
}
