/*
 * Popup asking for the sum of two random numbers. Validate compares the typed text with the sum. A
 * match dispatches PARENTALCONTROL_VALIDATE with "valid". A mismatch shows the lost sprite for one
 * second and then Close dispatches "notValid". Either way the popup destroys itself and passes its
 * collider list to Utilities.ReActiveAllCollider.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Utils;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.ParentalControl
{
	[AddComponentMenu("VELRANIA/Controle Parental/Popup Controle Parental")]
	[ExecuteInEditMode]
	public class ParentalControl : MonoBehaviour,IEventDispatcher
	{
		public UILabel nb1;
		public UILabel nb2;
		public UIInput result;
		public UI2DSprite lost;
		private bool waitActive = false;
		private List<GameObject> listColDesactivate = new List<GameObject>();

		public List<GameObject> ListColDesactivate {
			get { return listColDesactivate; }
			set { listColDesactivate = value; }
		}
		
		private void Awake () {
			// ExecuteInEditMode makes Awake run in the editor too; the lost sprite is hidden only
			// while playing.
			if (Application.isPlaying)
				lost.enabled = false;
			// Integer Random.Range excludes its upper bound, so nb1 is 11 to 49 and nb2 is 1 to 8.
			nb1.text = Random.Range(11,50).ToString();
			nb2.text = Random.Range(1,9).ToString();
		}
		
		public void Close()
		{
			Singleton<EventManager>.Instance.Dispatch(new Event(this,EventType.PARENTALCONTROL_VALIDATE,"notValid"));
			DestroyObject(gameObject);
			Utilities.ReActiveAllCollider(listColDesactivate);
		}
		
		
		public void Validate()
		{
			// The sum is parsed from the label texts. With 23 and 5, the typed value must be
			// exactly the text "28".
			int res = int.Parse(nb1.text) + int.Parse (nb2.text);
			if (result.value == res.ToString())
			{
				Singleton<EventManager>.Instance.Dispatch(new Event(this,EventType.PARENTALCONTROL_VALIDATE,"valid"));
				DestroyObject(gameObject);
				Utilities.ReActiveAllCollider(listColDesactivate);
			}
			else
			{
				lost.enabled = true;
				// This guard keeps repeated wrong answers within the second from starting more
				// than one pause.
				if(!waitActive)
					StartCoroutine(pause());
			}
		}
		IEnumerator pause()
		{
			waitActive=true;
			yield return new WaitForSeconds(1.0f);
			lost.enabled = false;
			Close();
			waitActive=false;
		}
	}
}
