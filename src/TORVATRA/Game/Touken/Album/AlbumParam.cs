/*
 * Holds the album screen's scene references and a few helpers. ScrollContentBt walks two levels
 * below customScroll and maps each grandchild's name to its Button. The Play methods send clips
 * held by the AlbumManager singleton to the SoundManager singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Album;

namespace TORVATRA.Game.Touken.Album
{
public class AlbumParam : TORVATRAMonoBehaviour
{
    public GameObject AlbumDebug;

    public Text ListText;

    public CustomScroll customScroll;

	public Dictionary<string,Button>  ScrollContentBt()
	{
        Dictionary<string,Button>  retDic=new Dictionary<string,Button>();
        
		 foreach(Transform temp in customScroll.transform)
        {
            foreach(Transform child in temp.transform)
            {
                // Dictionary.Add throws if two grandchildren share a name. A grandchild with no
                // Button still gets an entry, with no usable Button.
                retDic.Add(child.name,child.GetComponent<Button>());
            }
        }

		return retDic;
	}

    public void PlayPagerSE()
    {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<AlbumManager>.Instance.PagerClick);
    }

    public void PlaySelectionSE()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<AlbumManager>.Instance.Selection);
    }

    public void PlayCancelSE()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<AlbumManager>.Instance.CancelSE);
    }

}   
}
