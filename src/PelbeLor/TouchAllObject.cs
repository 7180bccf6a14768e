/*
 * Touch target that takes every touch it is given and reports it handled.
 */
using UnityEngine;

namespace PelbeLor
{
	public class TouchAllObject : TouchObjectBase
	{
		public TouchAllObject()
		{

		}

		public override bool NotifyTouch( TouchPhase phase, Vector3 pos )
		{
			touch( phase, pos );
			return true;
		}

	}
}
