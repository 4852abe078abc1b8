using UnityEngine;


namespace Velrania.Bundle.PageCollection
{
    /// <summary>
    /// The button collection
    /// </summary>
    [ExecuteInEditMode]
    [AddComponentMenu("VELRANIA/Page Collection/Bouton Collection")]
    [RequireComponent(typeof(Collider2D))]
    public class Collection : MonoBehaviour
    {
        /// <summary>
        /// The list collection, to activate if bool isActivate is true
        /// </summary>
        [SerializeField]
        public UIGrid listCollection;
        [SerializeField]
        public bool isActivate;
        [SerializeField]
        public Color colorActivate;
        [SerializeField]
        public Color colorDesactivate;

        private Color colorOld;
        
        /// <summary>
        /// Runs only when this button is inactive, so clicking the already active button does
        /// nothing.
        /// </summary>
        public void OnMouseUpAsButton()
        {
            Debug.Log ("MOUSEUP");
            if(!isActivate)
            {
                // Display the corresponding UIGrid and deactivate all others UIGrid object
                listCollection.gameObject.SetActive(true);
                // FindObjectsOfType returns only active objects, so grids already hidden are
                // untouched and only the one just activated survives.
                UIGrid[] listGrids = FindObjectsOfType<UIGrid>();
                foreach(UIGrid uiG in listGrids)
                {
                    if(uiG != listCollection)
                        uiG.gameObject.SetActive(false);
                }
                // Change the color desactivate the neighbour button Collection
                Collection[] listCollections = FindObjectsOfType<Collection>();
                // Clearing isActivate on the other buttons is enough: their own Update repaints
                // them with colorDesactivate on the next frame.
                foreach(Collection c in listCollections)
                {
                    if(c != this)
                    {
                    	c.isActivate = false;
                    }
                    else
                    {
                        // active this color
                        activateColor();
                        // isActivate is set after the colour so that Update sees colorOld differ
                        // and repaints once more, which is harmless.
                        isActivate = true;
                    }
                        
                }
                // Modification position in the scroll view to view the case to update. 
                FindObjectOfType<UIScrollView>().ResetPosition();
            }
        }
        /// <summary>
        /// Begins the frame.
        /// </summary>
        private void Awake()
        {
            // Each button hides or shows its own grid at load, so exactly the grids of buttons
            // marked active start visible.
            if(isActivate){
                listCollection.gameObject.SetActive(true);
            }
            else{
                listCollection.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// The update of the frame.
        /// </summary>
        private void Update()
        {
        	if(isActivate)
        	{
        		// colorOld caches the last applied colour, so the TextMesh children are walked
        		// only when the state changes, not every frame.
        		if(colorOld != colorActivate)
				{
					colorOld = colorActivate;
					activateColor();
				}
        	}
        	else
        	{
        		if(colorOld!= colorDesactivate)
				{
					colorOld = colorDesactivate;
					DesactivateColor();
				}
        	}
        }
        /// <summary>
        /// change The color by colorActivate.
        /// </summary>
        private void activateColor()
        {
            // Every TextMesh under this button is recoloured, including nested labels.
            TextMesh[] txtMeshTab = GetComponentsInChildren<TextMesh>();
            foreach(TextMesh txtMesh in txtMeshTab)
            {
                txtMesh.color = colorActivate;
            }
        }
        /// <summary>
        /// change The color by colorDesactivate.
        /// </summary>
        private void DesactivateColor()
        {
            TextMesh[] txtMeshTab = GetComponentsInChildren<TextMesh>();
            foreach(TextMesh txtMesh in txtMeshTab)
            {
                txtMesh.color = colorDesactivate;
            }
        }
        
    }
}
