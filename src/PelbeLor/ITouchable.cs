using UnityEngine;

namespace PelbeLor
{
	/// <summary>
	/// A target that TouchManager sends taps to, highest priority first.
	/// </summary>
	public interface ITouchable
	{
		int GetPriority();

		void SetPriority( int priority );

		/// <summary>
		/// True when a tap this object handles goes no further down the list.
		/// </summary>
		bool IsForce();

		void SetCallbackFunction( TouchCallbackFunction callback );

		/// <summary>
		/// Returns true when the tap was handled.
		/// </summary>
		bool NotifyTouch( TouchPhase phase, Vector3 pos );
	}
}
