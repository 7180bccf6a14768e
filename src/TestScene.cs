/*
 * Gives the object named BtPause priority 2 and a callback that toggles the pause popup.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

public class TestScene : MonoBehaviour
{
	void Start()
	{
		TouchUtility.SetCallback( "BtPause", CallbackBtPause, 2 );
	}

	private void CallbackBtPause( TouchPhase phase, Vector3 pos )
	{
		TMonoSingleton<PelbeLor.TouchManager>.Instance.Pause();
	}
}
