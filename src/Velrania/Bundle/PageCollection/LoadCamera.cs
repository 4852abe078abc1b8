using UnityEngine;


namespace Velrania.Bundle.PageCollection
{
    /// <summary>
    /// Load the camera.
    /// </summary>
    [AddComponentMenu("VELRANIA/Page Collection/Chargement de la camera")]
    public class LoadCamera : MonoBehaviour
    {
        /// <summary>
        /// Begins the frame.
        /// </summary>
        private void Start()
        {
            // Requires a prefab named "Cameras" in a Resources folder.
            GameObject go = Instantiate(Resources.Load("Cameras", typeof(GameObject))) as GameObject;
            // The current main camera is found by tag before the new one exists in the search, so
            // renaming first keeps the right object targeted.
            go.name = "Camera";
            // On supprime la camera actuelle de la scene
            DestroyImmediate(GameObject.FindWithTag("MainCamera"));
        }
        /// <summary>
        /// The update of the frame.
        /// </summary>
        private void Update()
        {
        }
    }
}
