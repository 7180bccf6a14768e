/*
 * Keeps each target's shared state: a priority read by TouchManager's descending sort, a force
 * flag (true by default) that ends dispatch once this target accepts, and a callback that
 * subclasses fire through touch from NotifyTouch.
 */
using UnityEngine;

namespace PelbeLor
{
	/// <summary>
	/// Base for touch targets: registers with TouchManager in OnEnable and unregisters in OnDisable.
	/// </summary>
	abstract public class TouchObjectBase : MonoBehaviour , ITouchable
	{
		private int m_priority = 0;
		private TouchCallbackFunction m_touchCallbackFunction;

		private bool m_isForce = true;

		protected TouchObjectBase()
		{
		}

		private void OnEnable()
		{
			Library.Unity.TMonoSingleton<TouchManager>.Instance.AddTouchObject( this );
		}

		private void OnDisable()
		{
			Library.Unity.TMonoSingleton<TouchManager>.Instance.RemoveTouchObject( this );
		}
		
		private void OnApplicationQuit()
		{
			Destroy( this );
		}

		public int GetPriority()
		{
			return m_priority;
		}
		
		public void SetPriority( int priority )
		{
			// Changing the priority does not resort the list; call TouchManager.SetNeedSort
			// afterwards.
			m_priority = priority;
		}

		public bool IsForce()
		{
			return m_isForce;
		}

		public void SetForce( bool isForce )
		{
			m_isForce = isForce;
		}

		public void SetCallbackFunction( TouchCallbackFunction callback )
		{
			m_touchCallbackFunction = callback;
		}

		virtual protected void touch( TouchPhase phase, Vector3 pos )
		{
			// Without a callback the touch is dropped, though NotifyTouch may still report it
			// handled.
			if( m_touchCallbackFunction != null )
			{
				m_touchCallbackFunction( phase, pos );
			}
		}
		
		abstract public bool NotifyTouch( TouchPhase phase, Vector3 pos );
	}
}
