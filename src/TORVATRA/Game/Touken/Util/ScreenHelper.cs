/*
 * Returns the current screen size in pixels as a Vector2 read from Unity's Screen. The private
 * constructor keeps the class from being instantiated.
 */
using UnityEngine;




namespace TORVATRA.Game.Touken.Util
{
    public class ScreenHelper
    {
        private ScreenHelper()
        {

        }

        private static int _AppScreenRectW()
        {
            return Screen.width;
        }

        private static int _AppScreenRectH()
        {
            return Screen.height;
        }

        public static Vector2 GetScreenSize()
        {
            return new Vector2(Screen.width, Screen.height);
        }
    }

}
