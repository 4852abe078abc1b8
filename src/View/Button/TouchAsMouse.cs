/*
 * Turns mouse clicks and touches on this object into OnTouchDown, OnTouchDrag and OnTouchUp
 * messages sent to the object. Subclasses can change this by overriding OnDown, OnDrag and OnUp.
 * Unity's mouse callbacks feed the messages until a touch is seen with enableMultiTouch on. From
 * then on touchDetected stays true and only Update's touch tracking sends them.
 */
using Velrania.Lib.Utils;
using UnityEngine;

namespace Velrania.Lib.View.Button
{
	[AddComponentMenu("VELRANIA/Intéractions/Détecter le touch comme un down,drag,up")]
	public class TouchAsMouse : MonoBehaviour
	{
		protected bool touchDetected = false;
		
		public bool enableMultiTouch = true;

		/// <summary>
		/// fingerId of the tracked touch, or -1 when none is tracked.
		/// </summary>
		protected int touchId = -1;
		
		[SerializeField]
		protected bool needCollider = true;
		
		protected virtual void OnDown(Vector3 inputPos)
		{
			gameObject.SendMessage("OnTouchDown", inputPos, SendMessageOptions.DontRequireReceiver);
		}
		
		protected virtual void OnDrag(Vector3 inputPos)
		{
			gameObject.SendMessage("OnTouchDrag", inputPos, SendMessageOptions.DontRequireReceiver );
		}
		
		protected virtual void OnUp(Vector3 inputPos)
		{
			gameObject.SendMessage("OnTouchUp", inputPos, SendMessageOptions.DontRequireReceiver );
		}
		
		public void OnMouseDown() 
		{
			if( !touchDetected )
				OnDown( Input.mousePosition );
		}
		
		public void OnMouseDrag() 
		{
			if( !touchDetected )
				OnDrag( Input.mousePosition );
		}
		
		public void OnMouseUp() 
		{
			if( !touchDetected )
				OnUp(Input.mousePosition);
		}
		
		public void Update()
		{
			if( enableMultiTouch && Input.touchCount > 0 )
			{
				touchDetected = true;
				if (touchId!=-1) UpdateTouch();
				else StartTouch();
			}
		}
		
		private void UpdateTouch() 
		{
			Touch? t= TouchUtils.GetTouchByFingerId(touchId);
			// The finger is no longer listed, so tracking stops without sending OnUp.
			if (t==null) 
			{
				this.touchId = -1;
				return;
			}
			Touch currentTouch=t.Value;
			// Stationary touches send nothing; only movement and release are reported.
			if( currentTouch.phase == TouchPhase.Moved )
			{
				this.OnDrag(currentTouch.position);
			} 
			else if( currentTouch.phase == TouchPhase.Ended || currentTouch.phase == TouchPhase.Canceled )
			{
				this.touchId = -1;
				this.OnUp(currentTouch.position);
			}
		}
		
		private void StartTouch() 
		{
			foreach( Touch t in Input.touches ) 
			{
				// The loop does not stop at the first match. If several fingers begin on the
				// object in one frame, each gets OnDown and the last one is tracked.
				if ( t.phase==TouchPhase.Began && CanDown(t))
				{
					this.touchId = t.fingerId;
					this.OnDown(t.position);
				}
			}
		}

		private bool CanDown(Touch touch) { if (!needCollider)return true;
			// crossObject false means the raycast's first hit must be this object, so objects in
			// front block the touch.
			if (needCollider && TouchUtils.IsTouched(this.gameObject, touch.position, false))
				return true;
			return false;
		}
	}
	
}
