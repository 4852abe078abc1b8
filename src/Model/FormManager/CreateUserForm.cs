/*
 * Collects a new user's fields from form events and saves the user into the book. It listens for
 * VALUE_CHANGE events in the FORM group from Start until OnDestroy. Each event is routed by the
 * FormData's DataID: name and gender update the user being edited, and "User.save" adds that user
 * to the recovered book with starting values and saves the book.
 */
using UnityEngine;



using Velrania.Lib.Utils;
using Velrania.Lib.Model;
using Velrania.Lib.Model.DataManager;
using Velrania.Lib.Model.DataManager.DefaultModel;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Model.FormManager;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.Model.FormManager
{
	[AddComponentMenu("VELRANIA/Formulaire/Formulaire de création d'un utilisateur")]
	/// <summary>
	/// Ecoute l'evenement FORM_DATA_CHANGE_EVENT.
	/// Ce component parse l'evenement en focntion de son DataID.
	/// S'il correspond à l'un de son cas, il enregistre les informations pour la création d'un utilisateur.
	/// </summary>
	public class CreateUserForm : MonoBehaviour, IEventListener
	{
		private User user;

		private void OnDrawGizmos()
		{
			
			// DrawIcon looks the file up in the project's Gizmos folder and draws only in the
			// editor.
			Gizmos.DrawIcon(this.transform.position, "icon_form.png", true);
		}
		
		
		private void Start () {
			user = new User();
			this.RegisterListener();
		}
		#region IEventListener implementation
		public void RegisterListener ()
		{
			Singleton<EventManager.EventManager>.Instance.AddEventListener(EventType.VALUE_CHANGE, this.ValueChange, EventGroup.FORM);
		}
		
		public void UnregisterListener ()
		{
			if(Singleton<EventManager.EventManager>.IsAlive())
				Singleton<EventManager.EventManager>.Instance.RemoveEventListener(EventType.VALUE_CHANGE, this.ValueChange, EventGroup.FORM);
		}
		#endregion
		
		private bool ValueChange(Event ev)
		{
			// Data must be a FormData; anything else makes formData null, and reading DataID then
			// throws.
			FormData formData = ev.Data as FormData;
			switch(formData.DataID){
			case "User.name":
				user.name = formData.Value as string;	
				Debug.Log("[CreateUserForm] User.name = " + user.name, this);
				break;
			case "User.male":
				// Only the exact string "male" sets male to true; any other value, including a
				// non-string, gives false.
				if(formData.Value as string == "male")
				{
					user.male = true;
				}
				else
				{
					user.male = false;
				}
				Debug.Log("[CreateUserForm] User is "+ formData.Value, this);
				break;
			case "User.save":
				Book book = Book.RecoverBook();
				if(book != null){
					// When UserExists reports the user as present, nothing is added or saved and
					// only a log line is written.
					if(!book.UserExists(user)){
						user.lang = book.CurrentLanguage;
						// A new user starts with MAX_LIVES lives, on level "1", in the book's
						// current language.
						user.lives = User.MAX_LIVES;
						user.level = "1";
						book.AddUser(user);
						Book.SaveBook(book);
						book.CurrentUser = user;
						// The form goes on with a copy, so later edits do not change the saved user.
						user = new User(user.name) { male = user.male };
					}
					else
					{
						Debug.Log("You can't save user, this name already exists", this);
					}
				}
				break;
			
			default:
				break;
			}
			return true;
		}
		
		
		public void OnDestroy (){
			this.UnregisterListener();
		}
	}
}
