/*
 * Opens a link chosen by language and platform when the object is clicked or OnClick is called.
 * ChoiceURLParameter picks an entry from arrayURLByLang, and OpenURLByDevice reads the URL field
 * for the running platform from that entry, using isKindle to split Android devices by model name.
 */
using UnityEngine;
using Velrania.Lib.Utils;
using Velrania.Lib.Model.EventManager;
using Velrania.Lib.Model.DataManager.DefaultModel;
using System.Text.RegularExpressions;

namespace Velrania.Lib.View.Button
{
    [AddComponentMenu( "VELRANIA/Web/Bouton ouvrir URL selon périphérique" )]
	public class ButtonURLByDevice : MonoBehaviour
	{
		[SerializeField]
		public URLParameter[] arrayURLByLang;
		[SerializeField]
        public string[] expressionRegularForKindleModel = {"KFA*","KFT*","KFSOWI","KFJ*","KFO*","Kindle*"};// Regexp forAndroid 		
		/// <summary>
		/// Returns true when any pattern matches the device model anywhere in the model name,
		/// ignoring case; an empty pattern list returns false.
		/// </summary>
		public virtual bool isKindle(){
            if(expressionRegularForKindleModel.Length == 0)  return false;
	               foreach (string expr in expressionRegularForKindleModel){
			         if (Regex.IsMatch(SystemInfo.deviceModel, expr, RegexOptions.IgnoreCase))
                    {
	                      return true;
			            }
	                }
	             return false;
	   }
		
	     public virtual void OnMouseUpAsButton () {
			OpenURLByDevice();
	    }
		
	    public void OnClick () {
			OnMouseUpAsButton();
	    }
		
		/// <summary>
		/// Compares each entry's language name with lang and returns the first match, or null when
		/// none matches.
		/// </summary>
		protected virtual URLParameter GetURLParameter(string lang){
			foreach (URLParameter u in arrayURLByLang) {
                if (u.lang.ToString() == lang)
					{
					return u;
					}
                }
			return null;
		}
		
		/// <summary>
		/// Example: with current language French and entries for German and English, this returns
		/// the English entry; with only German, it returns the first entry. The array needs at
		/// least one entry, or the last step fails with an index out of range.
		/// </summary>
		protected virtual URLParameter ChoiceURLParameter(){
			
			string lang = Book.GetCurrentLanguage();
			URLParameter selectedUrlParam;
			
			selectedUrlParam = GetURLParameter(lang);
			if(selectedUrlParam != null) return selectedUrlParam;
			
			selectedUrlParam = GetURLParameter(SystemLanguage.English.ToString());
			if(selectedUrlParam != null) return selectedUrlParam;
			
			return arrayURLByLang[0];
		}
		
	    protected virtual void OpenURLByDevice () {
			// Each platform check is independent. The Windows player and editor open the Android
			// link, and any platform not listed opens nothing.
			URLParameter selectedUrlParam = ChoiceURLParameter();
			
	        if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
	        {
				Application.OpenURL(selectedUrlParam.urlAndroid);
	    	}
						
			if(Application.platform == RuntimePlatform.Android)
			{
				if ( this.isKindle())
					{
					Application.OpenURL(selectedUrlParam.urlKindle);
					}
					else
					{
	    			Application.OpenURL(selectedUrlParam.urlAndroid);
					}
	    	}			
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.OSXDashboardPlayer || Application.platform == RuntimePlatform.OSXEditor) 
	        {
				Application.OpenURL(selectedUrlParam.urlApple);
	        }
			
			if(Application.platform == RuntimePlatform.MetroPlayerARM || Application.platform == RuntimePlatform.MetroPlayerX64 || Application.platform == RuntimePlatform.MetroPlayerX86 || Application.platform == RuntimePlatform.WP8Player) 
	        {
	            Application.OpenURL(selectedUrlParam.urlWp8);
	        }
	    }
	}
}
