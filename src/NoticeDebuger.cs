using UnityEngine;
using System.Collections;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.Tutorial;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

#if UNITY_EDITOR
#endif


public class NoticeDebuger : MonoBehaviour {

	public Toggle AllToggle;

	public Text debugText;

	public GameObject playerPrefsText;

	public Text userIdText;

	public Text passwdText;

	public Text AutoDebugText;

	public Button bt;

	public InputField text;

	bool flag=true;

	void Start () {
		_ShowDebug ();
		if (PlayerPrefs.HasKey ("BattleCount"))
			AutoDebugText.text = "戦闘回数：" + PlayerPrefs.GetInt ("BattleCount");
	}

	public void AllLoad()
	{
		SingletonMonoBehaviour<LoadingSoundManager>.Instance.loadAllFlag=AllToggle.isOn;
	}
	public void CacheClear()
	{
		SingletonMonoBehaviour<AssetBundleManager>.Instance.CacheAllClear();
	}
	public void PlayerPrefsDeleteAll(){
		if (flag) {
			flag = false;
			PlayerPrefs.DeleteAll ();
			playerPrefsText.GetComponent<Text> ().text += " PlayerPrefsを削除しました。再起動してください";
		}
	}
	public void GameDataDelete(){
		if (GameDataManager.Has ("PlayType")) {
			GameDataManager.Delete ("PlayType");
			GameDataManager.Delete ("sp_id");
			GameDataManager.Delete ("passwd");
			playerPrefsText.GetComponent<Text> ().text = " GameData(PlayType, sp_id, passwd)を削除しました。再起動してください";
		}
	}
	public void CahceCheckClick(){
		
		if (text.text == string.Empty || text.text == null) {
			return;
		}
		bt.interactable = false;
		StartCoroutine(CahceCheckTest());

	}
	IEnumerator CahceCheckTest(){
		int count = int.Parse (text.text);
		int loadcount = 1;

		for (int i = 0; count > i; loadcount++,i++) {

				yield return StartCoroutine (SingletonMonoBehaviour<AssetBundleManager>.Instance.CahceCheck (loadcount));
		}
		bt.interactable = true;
	}
	public void BattleCountReset(){
		PlayerPrefs.SetInt ("BattleCount", 0);
		PlayerPrefs.Save ();
		AutoDebugText.text = "戦闘回数：0";
	}


	void _ShowDebug(){
		PlayerData player = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
		Text debugText = GameObject.FindObjectOfType<Text> ();
		Font font = debugText.font;
		float ratio = (float)Screen.width / Screen.height;
		string OK = "OK";
		string UNKNOWN = "未";

		System.Text.StringBuilder text = new System.Text.StringBuilder ();
		text.Append ("チュートリアルフラグ\n");
		text.Append ("ユーザー名：" + (Tutorial.isCompelte ((uint)player.tutorial, Tutorial.TUTORIAL_NAME) ? OK : UNKNOWN) + "\n");
		text.Append ("近侍選択：" + (Tutorial.isCompelte ((uint)player.tutorial, Tutorial.TUTORIAL_FAVORITE_SWORD) ? OK : UNKNOWN) + "\n");
		text.Append ("出陣・戦闘：" + (Tutorial.isCompelte ((uint)player.tutorial, Tutorial.TUTORIAL_BATTLE) ? OK : UNKNOWN) + "\n");
		text.Append ("手入れ開始：" + (Tutorial.isCompelte ((uint)player.tutorial, Tutorial.TUTORIAL_REPAIR_START) ? OK : UNKNOWN) + "\n");
		text.Append ("手入れ終了：" + (Tutorial.isCompelte ((uint)player.tutorial, Tutorial.TUTORIAL_REPAIR_END) ? OK : UNKNOWN) + "\n");
		text.Append ("鍛刀開始：" + (Tutorial.isCompelte ((uint)player.tutorial, Tutorial.TUTORIAL_FORGE_START) ? OK : UNKNOWN) + "\n");
		text.Append ("鍛刀終了：" + (Tutorial.isCompelte ((uint)player.tutorial, Tutorial.TUTORIAL_FORGE_END) ? OK : UNKNOWN) + "\n");
		text.Append ("刀装：" + (Tutorial.isCompelte ((uint)player.tutorial, Tutorial.TUTORIAL_EQUIP_FORGE) ? OK : UNKNOWN) + "\n");
		text.Append ("結成：" + (Tutorial.isCompelte ((uint)player.tutorial, Tutorial.TUTORIAL_PARTY) ? OK : UNKNOWN) + "\n");
		text.Append ("装備：" + (Tutorial.isCompelte ((uint)player.tutorial, Tutorial.TUTORIAL_EQUIP) ? OK : UNKNOWN) + "\n");
		text.Append ("まとめ：" + (Tutorial.isCompelte ((uint)player.tutorial, Tutorial.TUTORIAL_SUMMARY) ? OK : UNKNOWN) + "\n");
		text.Append ("錬結：" + (Tutorial.isCompelte ((uint)player.tutorial, Tutorial.TUTORIAL_COMPOSITION) ? OK : UNKNOWN) + "\n");
		text.Append ("演練：" + (Tutorial.isCompelte ((uint)player.tutorial, Tutorial.TUTORIAL_PRACTICE) ? OK : UNKNOWN) + "\n");
		text.Append ("遠征：" + (Tutorial.isCompelte ((uint)player.tutorial, Tutorial.TUTORIAL_CONQUEST) ? OK : UNKNOWN) + "\n");
		text.Append ("模様替え：" + (Tutorial.isCompelte ((uint)player.tutorial, Tutorial.TUTORIAL_FURNITURE) ? OK : UNKNOWN) + "\n");
		text.Append ("内番：" + (Tutorial.isCompelte ((uint)player.tutorial, Tutorial.TUTORIAL_WORK) ? OK : UNKNOWN) + "\n");
		text.Append ("6-1選択：" + (Tutorial.isCompelte ((uint)player.tutorial, Tutorial.TUTORIAL_STAGE_6_SELECT) ? OK : UNKNOWN) + "\n");
		text.Append ("6-1解放：" + (Tutorial.isCompelte ((uint)player.tutorial, Tutorial.TUTORIAL_STAGE_6_RELEASE) ? OK : UNKNOWN) + "\n");

		GameObject gobj = new GameObject ("TutorialDebugText");
		debugText  = gobj.AddComponent<Text> ();
		debugText.text = text.ToString ();
		debugText.font = font;
		debugText.fontSize = 50;
		debugText.lineSpacing = 0.58f;
		debugText.horizontalOverflow = HorizontalWrapMode.Overflow;
		debugText.verticalOverflow = VerticalWrapMode.Overflow;
		gobj.transform.SetParent(GameObject.Find ("Notice").transform.GetChild (0));
		Outline o = gobj.AddComponent<Outline> ();
		o.effectDistance = Vector2.one * 6f;
		Shadow s = gobj.AddComponent<Shadow> ();
		s.effectDistance = new Vector2 (10f, -10f);
		RectTransform rect = transform as RectTransform;
		gobj.transform.localScale = Vector3.one * 0.5f;
		gobj.SetActive (false);
		debugText.rectTransform.anchoredPosition = new Vector2 (200f, 270f);

		GameObject.Find ("Button_Tutorial").GetComponent<Button> ().onClick.AddListener (() => {
			gobj.SetActive (!gobj.active);
		});

		playerPrefsText.GetComponent<Text> ().text = "連動・引き継ぎ画面: ";
		if (PlayerPrefs.HasKey ("LINKAGE_FROM_BOOT")) {
			playerPrefsText.GetComponent<Text> ().text += "\n初回: ◯";
		} else {
			playerPrefsText.GetComponent<Text> ().text += "\n初回: ×";
		}
		if (PlayerPrefs.HasKey ("LINKAGE_FROM_LOADING")) {
			playerPrefsText.GetComponent<Text> ().text += ", スタート: ◯";
		} else {
			playerPrefsText.GetComponent<Text> ().text += ", スタート: ×";
		}
		if (PlayerPrefs.HasKey ("LINKAGE_FROM_NOTIFICATION")) {
			playerPrefsText.GetComponent<Text> ().text += ", 瓦版: ◯";
		} else {
			playerPrefsText.GetComponent<Text> ().text += ", 瓦版: ×";
		}
	}


}
