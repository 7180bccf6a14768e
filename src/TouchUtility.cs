/*
 * Attaches a callback and priority to an object's touch component, preferring TouchColliderObject
 * over TouchAllObject. Objects not found by name, or having neither component, are skipped
 * silently.
 */
using UnityEngine;

public class TouchUtility
{
	public static void SetCallback( string name, PelbeLor.TouchCallbackFunction callback, int priority = 0 )
	{
		GameObject obj = GameObject.Find( name );
		if( null == obj )
		{
			return;
		}

		SetCallback( obj, callback, priority );
	}
	
	public static void SetCallback( GameObject gameObject, PelbeLor.TouchCallbackFunction callback, int priority = 0 )
	{
		PelbeLor.ITouchable component = null;
		
		if( null != gameObject.GetComponent<PelbeLor.TouchColliderObject>() )
		{
			component = gameObject.GetComponent<PelbeLor.TouchColliderObject>();
		}
		else if( null != gameObject.GetComponent<PelbeLor.TouchAllObject>() )
		{
			component = gameObject.GetComponent<PelbeLor.TouchAllObject>();
		}

		if( null == component )
		{
			return;
		}

		component.SetCallbackFunction( callback );
		component.SetPriority( priority );

		// Marks the touch list for resorting so the new priority applies at the next touch.
		PelbeLor.Library.Unity.TMonoSingleton<PelbeLor.TouchManager>.Instance.SetNeedSort();
	}
}
