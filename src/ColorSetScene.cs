/*
 * Picks a random color through the shared ColorManager singleton on start, then loads ReadyScene.
 */
using UnityEngine;
using PelbeLor;
using PelbeLor.Library.Unity;

public class ColorSetScene : MonoBehaviour
{
	void Start ()
    {
        ColorManager colorManager = TMonoSingleton<ColorManager>.Instance;
        colorManager.RandomColor();

        Application.LoadLevel("ReadyScene");
	}
}
