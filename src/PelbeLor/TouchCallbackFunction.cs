/*
 * Callback signature for a touch: its phase and world position.
 */
using UnityEngine;

namespace PelbeLor
{
	public delegate void TouchCallbackFunction( TouchPhase phase, Vector3 pos );
}
