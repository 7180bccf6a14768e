/*
 * On start, advances the shared TestManager to its next test.
 */
using UnityEngine;
using PelbeLor;
using PelbeLor.Library.Unity;

public class TestSetScene : MonoBehaviour
{
	void Start ()
    {
        TestManager testManager = TMonoSingleton<TestManager>.Instance;
        testManager.NextTest();
	}
}
