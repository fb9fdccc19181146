/*
 * Drives a connecting overlay. On start it registers itself as the single instance, hides itself,
 * and finds its "Text" and "InfoText" children by name. While the object is active, Update
 * animates the connecting label with a growing row of dots.
 */
using UnityEngine;

using UnityEngine.UI;

namespace TORVATRA.Game.Common
{
    /// <summary>
    /// サーバー接続中にシーン上に出す視界遮蔽UI
    /// </summary>
    public class ServerConnectView : MonoBehaviour
    {
	    #region メンバ変数
	    /// <summary>
		/// 唯一自身のみ
		/// </summary>
		private static ServerConnectView _Singleton;
    	
    	/// <summary>
        /// 接続中のテキス点滅
        /// </summary>
        private Text _Text;

        /// <summary>
        /// 一定時間経過したら出すテキスト
        /// </summary>
        private Text _InfoText;
        
        /// <summary>
        /// 点滅インデックス
        /// </summary>
        private int _TextAnimIndex;

        /// <summary>
        /// 点滅時間
        /// </summary>
        private float _TextAnimTime;


    	#endregion
    	#region メソッド
		/// <summary>
		/// 開始時に諸々を行う
		/// </summary>
		void Start()
		{
			_Singleton = this;
			// Hidden at start, so Update runs only once something reactivates the object.
			gameObject.SetActive(false);

			for(int i=0;i<transform.childCount;i++) {
                Transform trans = transform.GetChild(i);
			    if(trans.name == "Text") {
			        _Text = trans.GetComponent<Text>();
			    }
			    else if(trans.name == "InfoText") {
			        _InfoText = trans.GetComponent<Text>();
			    }
			}
		}


		public static void Msg(string msg)
		{
			
		}
		public static void Show()
		{
			

		}
		public static void Hide()
		{
			

		}


		void Update()
		{
            _TextAnimTime += Time.deltaTime;
		    // Every half second the label is rebuilt from scratch with one dot per index step.
		    if(_TextAnimTime > 0.5f) {
		        _TextAnimTime = 0f;
		        _TextAnimIndex++;
		        _Text.text = "接続中";
		        for(int i=0;i<_TextAnimIndex;i++) {
		            _Text.text += "・";
		        }
		        // The index resets after reaching 4, so the label cycles through one to four dots:
		        // 1, 2, 3, 4, then back to 1.
		        if(_TextAnimIndex > 3) {
		            _TextAnimIndex = 0;
		        }
		    }
		}




    	#endregion
    }
}
