/*
 * Chooses between two scene names from a condition, then runs the inherited change-page click.
 * myCondition is compared with ConditionType values, and the constructor fills the conditions list
 * with two labels.
 */
using UnityEngine;
using System.Collections;

using Velrania.Lib.Utils;
using Velrania.Lib.Model.DataManager.DefaultModel;

namespace Velrania.Lib.View.Button
{
    [AddComponentMenu( "VELRANIA/Pages et scènes/Bouton Changement de page conditionnel" )]
    [ExecuteInEditMode()]
    public class ConditionalButtonChangePage : ButtonChangePage
    {
        [HideInInspector]
        public ArrayList conditions;
        [HideInInspector]
        public string sceneToChangeIfFalse;
        [HideInInspector]
        public string sceneToChangeIfTrue;
        [HideInInspector]
        public int myCondition;

        public ConditionalButtonChangePage()
        {

            conditions = new ArrayList();
            conditions.AddRange(new string[]{"choix de la condition", "j'ai tous les items"});

        }

        protected  override void OnMouseUpAsButton()
        {
            // Example: with the items condition and a current user holding 7 items, 7 is below 10,
            // so sceneToChangeIfFalse is used; 10 or more uses sceneToChangeIfTrue. Any other
            // condition value keeps the target that was set before.
            switch (myCondition)
            {
                case (int)ConditionType.JAI_TOUS_LES_ITEMS:

                    if ( Book.RecoverBook().CurrentUser.items.Count < 10 ) { SetFollowingScene(sceneToChangeIfFalse); }
                
                    else{SetFollowingScene(sceneToChangeIfTrue);}
                break;

                default:
                break;
            }
          
            base.OnMouseUpAsButton();

		}
    }
}
