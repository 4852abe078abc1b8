/*
 * Detects swipes from the first touch and reports each one as an OnSwipe message carrying a
 * SwipeDirection to every component on this object. Update starts tracking when that touch begins,
 * optionally only over this object's collider, and stops when it ends. StopSwiping then checks
 * distance and speed before picking the dominant axis. Subclasses can override the start, stop,
 * hit-test and send steps.
 */
using UnityEngine;


namespace Velrania.Lib.View.Button
{
    [AddComponentMenu( "VELRANIA/Intéractions/Détecter un swipe (balayage)" )]
    public class Swipe : MonoBehaviour {	
        public float minVelocityMouse = 150;
        public float minVelocityTouch = 250;
        public float minDistance = 30;
        public bool touchOnCollider = true;	
        private bool swiping=false;	
        private float minVelocity=0;	
        private Vector2 startPos;	
        private Vector2 stopPos;	
        private float startTime;
        private float stopTime;
	
        public Vector2 StartPos
        {
            get{ return startPos;}
        }
	
        public Vector2 StopPos
        {
            get{ return stopPos;}
        }
		
        public void Awake()
        {
            // Only the touch threshold is loaded into minVelocity, so swipes are measured against
            // minVelocityTouch.
            minVelocity = minVelocityTouch;
        }

        public void Update()
        {		
			
            if(Input.touchCount > 0) {
                // Only touch index 0 is followed; other fingers are ignored.
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Began)
                {
                    if (!touchOnCollider || ( touchOnCollider && CheckTouch(touch.position) ) )
                    {
                        StartSwiping(touch.position); 
                    }
                }
                else if(swiping && touch.phase == TouchPhase.Ended)
                {
                    StopSwiping(touch.position);
                }
            }		
        }
	
        protected virtual void StartSwiping(Vector2 position)
        {
            this.swiping = true;
            this.startPos = position;
            this.startTime = Time.time;
        }
	
        protected virtual void StopSwiping(Vector2 position)
        {
            this.swiping = false;	
            this.stopPos = position;
            this.stopTime = Time.time;
	
            float distance = (stopPos-startPos).magnitude;
            // Velocity is in screen pixels per second. If start and end fall in the same frame,
            // the time difference is zero and the float division yields infinity, which passes the
            // speed test.
            float velocity = distance / (stopTime-startTime);
            if(distance>=minDistance && velocity>=minVelocity)
            {
                var dirVec = (stopPos-startPos).normalized;	
                // Example: from (100,100) to (40,120) in 0.2 seconds, distance is about 63.2 and
                // velocity about 316, both above the defaults. The x part dominates and is
                // negative, so LEFT is sent. Equal x and y parts go to the vertical branch.
                if(Mathf.Abs(dirVec.x) > Mathf.Abs(dirVec.y))
                {
                    if(dirVec.x<0)
                    {
                        Send(SwipeDirection.LEFT);
                    }
                    else
                    {
                        Send(SwipeDirection.RIGHT);
                    }
                }
                else
                {
                    if(dirVec.y<0)
                    {
                        Send(SwipeDirection.DOWN);
                    }
                    else
                    {
                        Send(SwipeDirection.UP);
                    }
                }
            }
        }
	
        protected virtual bool CheckTouch(Vector2 pos)
        {
            return TouchUtils.IsTouched(this.gameObject,pos);
        }
	
        protected virtual void Send(SwipeDirection dir)
        {
            SendMessage("OnSwipe", dir,SendMessageOptions.DontRequireReceiver);
        }	
    }
}
