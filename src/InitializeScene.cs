using UnityEngine;

public class InitializeScene : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        Application.LoadLevel("ReadyScene");
    }
}
