using UnityEngine;
namespace Velrania.Lib.View.Effect.BubbleDialog {
	/// <summary>
	/// Serializable so that an array of these can be edited on a Dialog component in the Inspector.
	/// </summary>
	[System.Serializable]
	public class Text {

		#region Variables
		/// <summary>
		/// Bulle de dialogue (représentation graphique, animation...)
		/// </summary>
		[SerializeField]
		private GameObject bubble = null;

		/// <summary>
		/// Transition de la bulle
		/// </summary>
		private IBubbleTransition transition = null;

		[SerializeField]
		private string label = string.Empty;
		#endregion

		#region Accessors

		public string Label {
			get {
				return label;
			}
		}

		public GameObject Bubble {
			get {
				return bubble;
			}
		}

		public IBubbleTransition BubbleTransition {
			get {
				return transition;
			}
		}

		#endregion


		#region CycleDeVie

		/// <summary>
		/// Initialisation des performances de la classe
		/// </summary>
		public void Init() {
			// The first MonoBehaviour on the bubble that implements IBubbleTransition is used; if
			// there is none, BubbleTransition stays null.
			if (bubble != null) {
				Component[] comps = bubble.GetComponents<MonoBehaviour>();
				foreach (Component comp in comps) {
					if (comp is IBubbleTransition) {
						transition = comp as IBubbleTransition;
						break;
					}
				}
			}
		}
		#endregion
	}
}
