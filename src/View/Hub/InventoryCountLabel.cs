using UnityEngine;

namespace Velrania.Lib.View.Hub {

	/// <summary>
	/// Label d'affichage de la quantité d'items dans l'inventaire
	/// </summary>
	[RequireComponent(typeof(TextMesh))]
	[AddComponentMenu("VELRANIA/Hub/Affichage du nombre d'items obtenues")]
    public class InventoryCountLabel : MonoBehaviour {

        /// <summary>
        /// texte d'affichage sous la forme %X/%Y avec %X nombre actuel d'item et %Y nombre total d'item
        /// </summary>
        public string format = "%current/%total";

        /// <summary>
        /// Nombre d'item par défaut
        /// </summary>
        private int current;

        /// <summary>
        /// Nombre d'item maximum
        /// </summary>
        public int total = 10;

        /// <summary>
        /// Text mesh à mettre à jour avec le nouveau nombre d'item
        /// </summary>
        private TextMesh tmComponent;

        /// <summary>
        /// Unity builtin : cycle de vie
        /// </summary>
        private void Start() {
            // Prints the current value on Start, which is 0 unless SetValue came first.
            PrintLabel();
        }

        /// <summary>
        /// Nouvelle valeur
        /// </summary>
        public void SetValue(int val) {
            this.current = val;
            PrintLabel();
        }

        /// <summary>
        /// Affichage du label
        /// </summary>
        private void PrintLabel() {
            // With the default format, current 3 and total 10 print "3/10".
            string printedLabel = format.Replace("%current", current.ToString()).Replace("%total", total.ToString());

            // The TextMesh is fetched lazily because SetValue may be called from another
            // component's Awake, before Start runs.
            if (tmComponent == null) {
                tmComponent = this.GetComponent<TextMesh>();
            }
            tmComponent.text = printedLabel;
        }
    }
}
