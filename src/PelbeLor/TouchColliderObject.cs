/*
 * Touch target that fires only when the 2D point overlap at the touch position returns this
 * object's own collider.
 */
using UnityEngine;

namespace PelbeLor
{
	public class TouchColliderObject : TouchObjectBase
	{
		public TouchColliderObject()
		{

		}

		public override bool NotifyTouch( TouchPhase phase, Vector3 pos )
		{
			bool isTouched = false;
			if( collider2D == Physics2D.OverlapPoint( pos ) )
			{
				isTouched = true;
				touch( phase, pos );
			}

			return isTouched;
		}
	}
}
