/*
 * MonoBehaviour with empty Start and Update; it does nothing at runtime.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//ホームのデバッガークラス
public class HomeDebuger : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
