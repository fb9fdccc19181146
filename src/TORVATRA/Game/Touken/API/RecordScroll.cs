/*
 * Shows or hides the up and down scroll arrows each frame from the parent ScrollRect's vertical
 * position, where 1 is the top and 0 the bottom.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.API{
    public class RecordScroll : TORVATRAMonoBehaviour  {
    
        public GameObject scroll;
        public GameObject up_arror;
        public GameObject down_arror;
    
        public RectTransform rect_trans; 
        public float scroll_pos;
        public float scroll_pos_y;
    
        public float scroll_offset;


        public void OnEnable() {                
            Initialize();
        }

        public void Initialize () {
            rect_trans = scroll.GetComponent<RectTransform>();
            scroll_pos = scroll.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition;        
        }

        public void Update() {
            OffUpArror();
            // OffDownArror reads the scroll_pos that OffUpArror has just refreshed, so this order
            // must be kept.
            OffDownArror();
        }

        public void OffUpArror () {

            scroll_pos = scroll.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition;    

            // Within 5% of the top the up arrow is hidden; for example 0.97 hides it and 0.9 shows
            // it.
            if(scroll_pos > 0.95f ) {
                up_arror.SetActive( false );
            } else {        
                up_arror.SetActive( true );
            }
        }

        public void OffDownArror () {

            // Mirrors the top check: below 0.05, near the bottom, the down arrow is hidden.
            if(scroll_pos < 0.05f ) {
                down_arror.SetActive( false );
            } else {        
                down_arror.SetActive( true );
            }
        }

    }

}
