/*
 * Keeps one persistent holder for loading-screen audio clips: a second instance removes its own
 * component in Awake, and the surviving one is kept across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Master;
using NCMB;
using UnityEngine.UI;



public class LoadingSoundManager : SingletonMonoBehaviour<LoadingSoundManager>
{

    public List<AudioClip> Clip;
    public bool loadAllFlag = false;
    
    public void Awake()
    {
        if (this != LoadingSoundManager.Instance)
        {
            Destroy(this);
            return;
        }

        
        DontDestroyOnLoad(this);
    }

   

}
