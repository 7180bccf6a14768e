/*
 * Singleton that handles input every frame. It turns the back key into a pause or exit popup, and
 * it hands a single-finger touch-begin to the registered ITouchable targets in descending
 * priority. Dispatch stops at the first target that accepts the touch and is forced. Registration
 * changes only set m_isNeedSort, so the list is sorted lazily on the next touch. A short cooldown
 * after back-key handling or closing a popup skips all input. An application-pause callback opens
 * the pause popup on the next frame outside the menu and result scenes.
 */
using PelbeLor.Library.Unity;
using UnityEngine;
using System.Collections.Generic;
using ChartboostSDK;
using UnionAssets.FLE;

namespace PelbeLor
{
	public class TouchManager : TMonoSingleton<TouchManager>
	{
		/// <summary>
		/// Cooldown in seconds during which Update ignores all input.
		/// </summary>
		private const float m_delay = 0.2f;
		private List<ITouchable> m_touchObjectList = new List<ITouchable>();
		private GameObject m_pausePopUp;
		private GameObject m_exitPopUp;
		/// <summary>
		/// The single open popup; null means none, which is what IsPause reports.
		/// </summary>
		private GameObject m_popUp;
		
		private bool m_isNeedSort = false;
		private float m_updateTime = 0.0f;
		
		private bool m_isApplicationPause = false;

		public bool IsPause{ get{ return null != m_popUp; } }

		// ===========================================================
		// method
		// ===========================================================

		private void Start()
		{
			m_pausePopUp = Resources.Load( "Prefabs/PausePopUp" ) as GameObject;
			m_exitPopUp = Resources.Load( "Prefabs/ExitPopUp" ) as GameObject;
		}

		private void OnDestroy()
		{
			clearTouchList();
		}
		
		private void OnApplicationPause()
		{
			// Set on every call; Update consumes and clears it on its next frame.
			m_isApplicationPause = true;
		}

		private void Update()
		{
			if( m_isApplicationPause )
			{
				// Skipped when a popup is already open, because Pause would close it instead.
				if( "LogoScene" != Application.loadedLevelName && "ReadyScene" != Application.loadedLevelName && "FailedScene" != Application.loadedLevelName && "ResultScene" != Application.loadedLevelName && null == m_popUp  )
				{
					Pause();
				}
				
				m_isApplicationPause = false;
			}
			
			// During the cooldown the rest of Update is skipped, touches included; 0.2 s is about
			// 12 frames at 60 fps.
			if( 0 < m_updateTime )
			{
				m_updateTime -= Time.deltaTime;
				return;
			}

			// GetKey stays true while the key is held, so a held key toggles the popup again every
			// 0.2 s.
			if( Input.GetKey( KeyCode.Escape ) )
			{
				// Chartboost handles the back key first, for example to close its own view.
				if( CBExternal.onBackPressed() )
				{
					m_updateTime = m_delay;
					return;
				}

				if( "ReadyScene" == Application.loadedLevelName || "FailedScene" == Application.loadedLevelName || "ResultScene" == Application.loadedLevelName )
				{
					Exit();
				}
				else
				{
					Pause();
				}

				// There is no return here, so touch handling still runs in this frame.
				m_updateTime = m_delay;
			}

			bool isKeyDown = false;
			Vector3 keyPos = new Vector3();
			// Only exactly one finger in its Began phase counts; multi-touch is ignored.
			if( Input.touchCount == 1 )
			{
				if( Input.GetTouch( 0 ).phase == TouchPhase.Began )
				{
					isKeyDown = true;
					keyPos = Input.GetTouch( 0 ).position;
				}
			}
			
			if( isKeyDown )
			{
				if( m_isNeedSort )
				{
					sortTouchList();
				}

				Vector3 screenPos = Camera.main.ScreenToWorldPoint( keyPos );
				// Depth is zeroed so the world point fits the 2D overlap test.
				screenPos.z = 0;
				foreach( ITouchable touchObj in m_touchObjectList )
				{
					// Non-forced targets let the touch continue to lower-priority targets; a
					// forced target that accepts ends the dispatch.
					if( touchObj.NotifyTouch( TouchPhase.Began, screenPos ) )
					{
						if( touchObj.IsForce() )
						{
							return;
						}
					}
				}
			}
		}
		
		private void OnExitDialogClose(CEvent e) {
			// Unsubscribes itself so the handler runs once per dialog; only YES quits.
			e.dispatcher.removeEventListener ("complete", OnExitDialogClose);		
			
			
			switch((MNDialogResult) e.data) {
				case MNDialogResult.YES:
					Application.Quit();
					break;
				case MNDialogResult.NO:
					break;
			}
		}

		public void AddTouchObject( ITouchable touchObject )
		{
			// Find compares by reference and returns null when absent, so duplicates are ignored.
			if( null == m_touchObjectList.Find( x => x == touchObject ) )
			{
				m_touchObjectList.Add( touchObject );
				m_isNeedSort = true;
			}
		}

		public void RemoveTouchObject( ITouchable touchObject )
		{
			if( null != m_touchObjectList.Find( x => x == touchObject ) )
			{
				m_touchObjectList.Remove( touchObject );
				m_isNeedSort = true;
			}
		}

		private void sortTouchList()
		{
			m_touchObjectList.Sort( delegate( ITouchable x, ITouchable y )
			                       {
				// Sorts descending, so priority 2 comes before priority 0.
				return y.GetPriority() - x.GetPriority();
			} );

			m_isNeedSort = false;
		}
		
		public void SetNeedSort()
		{
			m_isNeedSort = true;
		}

		private void clearTouchList()
		{
			m_touchObjectList.Clear();
		}

		public void Pause()
		{
			// Toggle: any open popup, pause or exit, is closed instead, and the cooldown starts;
			// the prefab is loaded in Start.
			if( null != m_popUp )
			{
				Destroy( m_popUp );
				m_popUp = null;
				m_updateTime = m_delay;
				return;
			}

			m_popUp = Instantiate( m_pausePopUp ) as GameObject;
		}
		
		public void Exit()
		{
			if( null != m_popUp )
			{
				Destroy( m_popUp );
				m_popUp = null;
				m_updateTime = m_delay;
				return;
			}
			
			// Same toggle as Pause, but opens the exit prefab.
			m_popUp = Instantiate( m_exitPopUp ) as GameObject;
		}

		public void ClearPopup()
		{
			// Closes an open popup without opening another.
			if( null != m_popUp )
			{
				Destroy( m_popUp );
				m_popUp = null;
				m_updateTime = m_delay;
			}
		}
	}
}
