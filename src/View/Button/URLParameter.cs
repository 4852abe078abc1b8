/*
 * Serializable entry pairing one system language with a link per store platform, edited in the
 * inspector inside another component.
 */
using UnityEngine;

namespace Velrania.Lib.View.Button
{
	[System.Serializable]
	public class URLParameter
	{
		[SerializeField]
		public SystemLanguage lang;

		[SerializeField]
		public string urlApple;

		[SerializeField]
		public string urlAndroid;
		
		[SerializeField]
		public string urlKindle;
		
		[SerializeField]
		public string urlWp8;
	}
}
