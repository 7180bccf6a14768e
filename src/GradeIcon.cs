using UnityEngine;

/// <summary>
/// Shows the icon of a grade on this object's SpriteRenderer.
/// </summary>
public class GradeIcon : MonoBehaviour
{
    /// <summary>
    /// One sprite per grade, in TestGrade order.
    /// </summary>
    public Sprite[] GradeSprites;

    public void SetIcon(TestGrade grade)
    {
        GetComponent<SpriteRenderer>().sprite = GradeSprites[(int)grade];
    }
}
