/*
 * Popup driven by a four-state cycle: CLOSED, OPENING, OPENED, CLOSING. Open works only from
 * CLOSED and only while no other popup is counted open in the shared static counter. It fires the
 * "appear" trigger and shows renderers and sounds three frames later. OnAnimationOpenFinish moves
 * to OPENED and enables colliders. Close, allowed only from OPENED, disables colliders and fires
 * "disappear". OnAnimationCloseFinish hides everything, releases the counter and returns to
 * CLOSED. Each state change dispatches the matching POPUP_* event in the POPUP_BASE group.
 */
using UnityEngine;
using System.Collections;

using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Utils;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.Popup
{
    [AddComponentMenu("VELRANIA/Popup/Popup de base")]
    public class PopupBase : MonoBehaviour, IEventDispatcher
    {
        protected Component[] renderers;
        protected Component[] sounds;
        protected Component[] colliders;
        protected Animator animator;

        protected PopupStatus status;

		/// <summary>
		/// Shared by all popups; Open refuses while it is above zero, so only one popup is counted
		/// open at a time.
		/// </summary>
		protected static int openedPopup=0;
		
		protected static object locker = new object();

        private void Awake()
        {
			// Each popup's Awake puts the shared count back to zero.
			openedPopup = 0;
            status = PopupStatus.CLOSED;

            // Children are gathered once here; ones added later are not shown or hidden by the
            // popup.
            renderers = GetComponentsInChildren<Renderer>();
        sounds = GetComponentsInChildren<AudioSource>();
        colliders = GetComponentsInChildren<Collider2D>();
            animator = GetComponent<Animator>();

            // The popup starts hidden and unclickable.
            SetComponentsEnable(false);
            SetCollidersEnable(false);
        }

        private void Start()
        {
            // Clears pending triggers so no animation starts before Open.
            if (animator != null)
            {
                animator.ResetTrigger("appear");
                animator.ResetTrigger("disappear");
            }
        }

        protected void SetComponentsEnable(bool val)
        {
            foreach (Renderer r in renderers)
            {
                r.enabled = val;
            }
            foreach (AudioSource a in sounds)
            {
                a.enabled = val;
            }
        }

        protected void SetCollidersEnable(bool val)
        {
            foreach (Collider2D c in colliders)
            {
                c.enabled = val;
            }
        }

        public void Close()
        {
            // Calls made during OPENING, CLOSING or CLOSED are ignored.
            if (status != PopupStatus.OPENED)
            {
                return;
            }

            status = PopupStatus.CLOSING;
            // Colliders go off first so the popup can't be clicked while it animates out.
            SetCollidersEnable(false);
            if (animator != null)
            {
                animator.SetTrigger("disappear");
            }
            SendEvent();
        }

        public void Open()
        {
            if (status != PopupStatus.CLOSED)
            {
                return;
            }
			
			// Checking and incrementing the counter under one lock makes them a single step.
			lock (locker) {
				if(openedPopup > 0){
					Debug.Log("[PopupBase] Another popup is already opened",this);
					return;
				}
				openedPopup++;
			}
            

            Debug.Log("Open popup win");
            status = PopupStatus.OPENING;
            SendEvent();

            // Started by name, which Unity allows for IEnumerator methods.
            StartCoroutine("OpenCoroutine");
        }

        protected IEnumerator OpenCoroutine()
        {
            if (animator != null)
            {
                animator.SetTrigger("appear");
            }
            
            // Three frames pass after the trigger before renderers and sounds turn on.
            yield return null;
            yield return null;
            yield return null;

            SetComponentsEnable(true);
        }

        protected virtual void OnAnimationCloseFinish()
        {
            SetComponentsEnable(false);
			lock (locker) {
				// Releases the slot taken in Open so another popup can open.
				openedPopup--;
			}
            status = PopupStatus.CLOSED;
            SendEvent();
        }

        protected virtual void OnAnimationOpenFinish()
        {
            status = PopupStatus.OPENED;
            SetCollidersEnable(true);
            SendEvent();
        }

        protected virtual EventType GetEventType()
        {
            // Default only; each status sets its own type.
            EventType type = EventType.POPUP_CLOSED;
            switch (status)
            {
                case PopupStatus.CLOSING:
                    type = EventType.POPUP_CLOSING;
                    break;
                case PopupStatus.CLOSED:
                    type = EventType.POPUP_CLOSED;
                    break;
                case PopupStatus.OPENING:
                    type = EventType.POPUP_OPENING;
                    break;
                case PopupStatus.OPENED:
                    type = EventType.POPUP_OPENED;
                    break;

            }
            return type;
        }

        protected virtual void SendEvent()
        {
            EventType type = GetEventType();
            Singleton<EventManager>.Instance.Dispatch(new Event(this, type, null, Velrania.Lib.Model.EventManager.EventGroup.POPUP_BASE));
        }
    }
}
