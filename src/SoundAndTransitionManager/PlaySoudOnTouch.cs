/*
 * Plays the required AudioSource's assigned clip each time a press and its release both land on
 * this object's collider.
 */
using UnityEngine;
using Velrania.Lib.Utils;

namespace Velrania.Lib.SoundAndTransitionManager
{
    [AddComponentMenu( "VELRANIA/Audio/Lire son au clic" )]
    [RequireComponent(typeof(AudioSource))]
    public class PlaySoudOnTouch : MonoBehaviour
	{
		
        private void OnMouseUpAsButton()
        {
            this.audio.Play();
		}
    }
}
