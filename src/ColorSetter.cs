/*
 * Tints this object with ColorManager's current colour once, at start.
 */
using UnityEngine;

public class ColorSetter : MonoBehaviour {
    
    private void Start()
    {
        ColorManager.Instance.ApplyColor(this.gameObject);
    }
}
