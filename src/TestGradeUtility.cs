/*
 * Sorts a reaction time in seconds into one of seven grades, each band 0.2 s wide above the first,
 * and gives each grade its display name.
 */
using UnityEngine;

public class TestGradeUtility
{
    public static TestGrade GetGrade(float reactionTime)
    {
        // Bounds are inclusive and tested from fastest: 0.50 gives kVampire, 0.51 gives kAyeAye,
        // anything above 1.30 gives kPenguin, and zero or negative gives kPondSkater.
        if (reactionTime <= 0.30f)
            return TestGrade.kPondSkater;

        if (reactionTime <= 0.50f)
            return TestGrade.kVampire;

        if (reactionTime <= 0.70f)
            return TestGrade.kAyeAye;

        if (reactionTime <= 0.90f)
            return TestGrade.kMankind;

        if (reactionTime <= 1.10f)
            return TestGrade.kArmadilo;

        if (reactionTime <= 1.30f)
            return TestGrade.kAnteater;

        return TestGrade.kPenguin;
    }

    public static string GetGradeString(TestGrade grade)
    {
        switch (grade)
        {
            case TestGrade.kPondSkater:
                return "Presto Pond Skater";
            case TestGrade.kVampire:
                return "Vivace Vampire";
            case TestGrade.kAyeAye:
                return "Allegro Aye Aye";
            case TestGrade.kMankind:
                return "Moderato Mankind";
            case TestGrade.kArmadilo:
                return "Andante Armadillo";
            case TestGrade.kAnteater:
                return "Adagio Anteater";
            case TestGrade.kPenguin:
                return "Grave Galapagos Penguin";
        }

        // Reached only for a TestGrade value outside the seven named cases.
        return string.Empty;
    }
}
