/*
 * Shows which items the current user owns. Every item child is first masked, with its star on and
 * all language images off. Then each owned item found by name gets its star turned off and only
 * the image for the current language turned on. Items the user lacks keep the masked look.
 */
using UnityEngine;

using Velrania.Lib.Model.DataManager;
using DefaultModel = Velrania.Lib.Model.DataManager.DefaultModel;
using Velrania.Lib.Utils;

namespace Velrania.Lib.Interaction
{
    [AddComponentMenu("VELRANIA/Interfaces/Etat des lieux")]
    public class StateOfArt : MonoBehaviour
    {
        /// <summary>
        /// Languages that have an image per item. Each item child needs a child named "image-" plus
        /// the language's enum name, such as "image-French".
        /// </summary>
        public SystemLanguage[] languages;

        private void Start()
        {
            DefaultModel.User user = DefaultModel.Book.RecoverBook().CurrentUser;
            SystemLanguage current = DefaultModel.Book.RecoverBook().CurrentLanguage;
            MaskAllItems();
            foreach (DefaultModel.Item i in user.items)
            {
                Transform itemGo = transform.Find(i.name);
                if(itemGo != null)
                {
                    foreach (SystemLanguage l in languages)
                    {
                        itemGo.Find("image-"+l).renderer.enabled = (l == current);
                    }
                    itemGo.Find("star").renderer.enabled = false;
                }
            }
            
        }

        private void MaskAllItems()
        {
            foreach (Transform t in transform)
            {
                // Only children with more than one child are handled as items; a child with zero
                // or one child is left untouched.
                if (t.childCount > 1)
                {
                    t.Find("star").renderer.enabled = true;
                    foreach (SystemLanguage l in languages)
                    {
                        t.Find("image-" + l).renderer.enabled = false;
                    }
                }
            }
        }
    }
}
