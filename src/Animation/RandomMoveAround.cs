/*
 * Moves the object between random points near where it started. Start fixes the centre and the
 * first target. Update starts a moveTo coroutine whenever none is running, and moveTo lerps from
 * oldPosition to newPosition. In random mode each move gets a fresh target; in linearMove mode it
 * goes back and forth between two points drawn once at Start.
 */
using System.Collections;
using UnityEngine;

namespace Velrania.Lib.Animation {
	[AddComponentMenu("VELRANIA/Animations/Déplacement aléatoire dans un périmètre")]
	public class RandomMoveAround : MonoBehaviour
	{
		public float radiusSize;
		
		public float speed;
		
		/// <summary>
		/// False while a moveTo coroutine runs, so Update never starts a second one.
		/// </summary>
		bool canMove=true;
		
		public bool limitToX;
		
		public bool limitToY;
		
		public bool linearMove;
		bool dir=true;

		Vector3 newPosition;
		Vector3 oldPosition;
		Vector3 basePosition;
		Vector3 linearPositionStart;
		Vector3 linearPositionEnd;
		// Use this for initialization
		void Start () {
			
			basePosition=gameObject.transform.position;
			newPosition = getNewPosition();
			oldPosition = basePosition;
			
			if(linearMove)
			{
				// getNewPosition also writes newPosition, so after these calls the first move
				// heads to linearPositionEnd.
				linearPositionStart=getNewPosition();
				linearPositionEnd = getNewPosition();
			}
			
		}
		
		
		
		/// <summary>
		/// Draws a point up to radiusSize from basePosition on the free axes and keeps z. limitToX
		/// moves only along x, and limitToY moves only along y. With both flags set nothing is
		/// drawn and the current newPosition is returned.
		/// </summary>
		Vector3 getNewPosition()
		{
			if(!limitToX && !limitToY){
				newPosition= new Vector3(Random.Range(basePosition.x+radiusSize,basePosition.x-radiusSize),
										Random.Range(basePosition.y+radiusSize,basePosition.y-radiusSize),basePosition.z);
				return newPosition;
			}
			if( limitToX && !limitToY){
				newPosition= new Vector3(Random.Range(basePosition.x+radiusSize,basePosition.x-radiusSize),
										basePosition.y,basePosition.z);
				return newPosition;
			}
			if(!limitToX && limitToY){
				newPosition= new Vector3(basePosition.x,
										Random.Range(basePosition.y+radiusSize,basePosition.y-radiusSize),basePosition.z);
				return newPosition;
			}
			return newPosition;
		}

		IEnumerator moveTo()
		{
			canMove = false;
			float ratio = 0;
			while( ratio < 1)
			{
				// ratio grows by speed per second, so speed 2 ends a move in about half a second.
				// The cap at 1 makes the last step land exactly on newPosition.
				ratio = Mathf.Min(1, ratio+Time.deltaTime*speed);
				transform.position = Vector3.Lerp(oldPosition, newPosition, ratio);
				yield return new WaitForFixedUpdate();
			}
			oldPosition = transform.position;
			
			if(linearMove)
			{
				if(dir){
					newPosition = linearPositionStart;
					dir=false;
				}
				else{
				 	newPosition = linearPositionEnd;
					dir=true;
				}
			}
			canMove =true;
		}
		// Update is called once per frame
		void Update ()
		{
			if(canMove)
			{
				if(!linearMove)
				{
					newPosition = getNewPosition();
				}
				StartCoroutine( moveTo() );

			}
		}
	}
}
