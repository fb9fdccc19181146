/*
 * Turns on colored point child objects under a square according to a numeric category. The point
 * content, path content and horse direction fields are only declared here and are not used by this
 * code.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.QuestMap
{
    public class Squares : TORVATRAMonoBehaviour
    {

        //色を指定
        public GameObject PointContent;
        public GameObject PathContent;
        public bool HorseDirectionRight = true;		//True:前向き,false後ろ向き

        public void SetSquareColor(int Category, Transform Parent)
        {

            // Only direct children of Parent are visited, and any child named WhitePoint is hidden
            // whatever the category.
            foreach (Transform child in Parent)
            {
                if (child.gameObject.name == "WhitePoint")
                {
                    (child).gameObject.SetActive(false);
                }

                // Category 1 shows GreenPoint, and categories 2 and 3 both show PurplePoint. Any
                // other value only hides WhitePoint. No colored point is ever turned off here, so
                // a color shown by an earlier call stays visible.
                switch (Category)
                {
                    // enemy
                    case 1:
                        if (child.gameObject.name == "GreenPoint")
                        {
                            (child).gameObject.SetActive(true);

                        }

                        break;

                    // powerful_enemy
                    case 2:
                        if (child.gameObject.name == "PurplePoint")
                        {
                            (child).gameObject.SetActive(true);
                        }

                        break;


                    // boss enemy
                    case 3:
                        if (child.gameObject.name == "PurplePoint")
                        {
                            (child).gameObject.SetActive(true);
                        }

                        break;

                }

            }


        }



    }
}
