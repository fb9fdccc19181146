/*
 * Gives each subclass a static Instance that, on first access, finds the first scene object of
 * that type and caches it. It returns null while no such object exists and repeats the search on
 * later calls.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Formation;
using TORVATRA.Game.Touken.Sounds;
using TORVATRA.Game.Common;

namespace TORVATRA.Game.Touken.Common
{
	public class SingletonMonoBehaviour<T> : TORVATRAMonoBehaviour
	where T: TORVATRAMonoBehaviour
	{
        private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                //T型でFindObjectOfTypeする
                instance = (T)FindObjectOfType(typeof(T));
            }

            return instance;
        }
    }

}
}
