/*
 * Plays the required AudioSource on click, but only when a clip is assigned, so a source with no
 * clip is skipped.
 */
using UnityEngine;

using Velrania.Lib.Utils;
using Velrania.Lib.Model.EventManager;

using Velrania.Lib.Model.DataManager.DefaultModel;

namespace Velrania.Lib.View.Button
{
	[AddComponentMenu( "VELRANIA/Audio/Lancer-Lire son au click" )]
    [ExecuteInEditMode()]
    [RequireComponent(typeof(AudioSource))]
    public class ButtonLaunchSound : MonoBehaviour
	{
		
        private void OnMouseUpAsButton()
        {
            if (this.audio.clip != null)
            {
                this.audio.Play();
            }
		}
    }
}
