using System;
using UnityEngine;



namespace Velrania.Lib.Model.DataManager
{
    /// <summary>
    /// Force include a resources in the bundle, 
    /// save it inside a "tab" on the GameObject transform.Find("config").ForceIncludeResources
    /// </summary>
    public class ForceIncludeResources : MonoBehaviour
    {
        /// <summary>
        /// A serialized reference keeps the asset included in the build or bundle even when nothing
        /// else uses it.
        /// </summary>
        public UnityEngine.Object resource;
    }
}
