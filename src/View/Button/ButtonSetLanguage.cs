/*
 * On click, saves the chosen language name in PlayerPrefs and stores the language in the saved
 * book as its current language. It then dispatches LANG_CHANGE with the language value as data.
 * Both saves finish before the dispatch, so listeners that read either store already see the new
 * language.
 */
using UnityEngine;
using Velrania.Lib.Utils;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Model.DataManager.DefaultModel;
using Event = Velrania.Lib.Model.EventManager.Event;
using EventType = Velrania.Lib.Model.EventManager.EventType;

namespace Velrania.Lib.View.Button
{
    [AddComponentMenu( "VELRANIA/Multilangues/Bouton Changer la langue" )]
    public class ButtonSetLanguage : MonoBehaviour, IEventDispatcher
	{
        [SerializeField]
        protected SystemLanguage lang;

        protected void OnMouseUpAsButton()
        {
            
            PlayerPrefs.SetString(Config.PLAYER_PREF_LANG, lang.ToString());
            Book bk = Book.RecoverBook();
            bk.CurrentLanguage = lang;
            Book.SaveBook(bk);
            
            EventManager.Instance.Dispatch(new Event(this, EventType.LANG_CHANGE, lang));
		}
    }
}
