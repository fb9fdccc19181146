/*
 * Builds a reward popup from a JSON reward list. getRewardData sorts each entry into item or horse
 * dictionaries and adds type-1 counts to playerData, then setMissionReward fills the fixed icon
 * and text slots. rewardPanelActive shows the popup with the stamp animation and sound effect.
 * When a party unlock or horse reward is present, it instead refills the slots with that entry,
 * and Update turns the stamp and sound on 15 frames later. commonItemManager, playerData and
 * clearStampAnimator must be set through initItemIcon or setCommonItemSprite, setPalyerData and
 * setAnimator before these run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Conf;

public class GetItemPopup : TORVATRAMonoBehaviour {
	public GameObject[] rewardIcon;
	public Text[] rewardTextComponent;
	public Image[] rewardIconImage;
	public GameObject clearStamp;
	/// <summary>
	/// Cached by setAnimator; rewardPanelActive and Update use it without a null check, so
	/// setAnimator must run before either.
	/// </summary>
	Animator clearStampAnimator;
	public GameObject  panel;

	/// <summary>
	/// Keyed by display name, so two rewards with the same name make Dictionary.Add throw
	/// ArgumentException.
	/// </summary>
	Dictionary<string, Sprite> rewardItem;
	Dictionary<string, int> rewardItemNum;
	Dictionary<string, Sprite> rewardHorse;
	Dictionary<string, int> rewardHorseNum;

	/// <summary>
	/// Set by getRewardData and cleared only in Update once the delayed stamp appears; while either
	/// is set, rewardPanelActive takes the special-reward path.
	/// </summary>
	bool partyExtensionFlag		= false;
	bool horseGetFlag			= false;
	bool secondPanelFlag		= false;

	PlayerData playerData;

	/// <summary>
	/// Frames counted while secondPanelFlag is set; reset to 0 on every frame it is not.
	/// </summary>
	int count = 0;
	public ListScroll listScroll;

	GameObject pushNode;

	public CommonItemManager commonItemManager;

	public RectTransform presentContents;

	public HeaderContentsManager headerContentsManager;

	public AudioClip SE;

	public GameObject ItemDetailTextOb;

	public Animator ParentAnimator;

	void Awake(){
	}

	// Use this for initialization
	void Start () {
		// Clears the parent's IsPushGetWindowClose flag when this component starts; OnClickClose
		// is what sets it.
		if(ParentAnimator != null) {
			ParentAnimator.SetBool ("IsPushGetWindowClose", false);
		}
	}

	/* 褒美ウィンドウの「閉じる」ボタン */
	public void OnClickClose() {
		// Without ParentAnimator the close button does nothing, not even hiding this object.
		if (ParentAnimator != null) {
			ParentAnimator.SetBool ("IsPushGetWindowClose", true);
			this.gameObject.SetActive (false);
		}
	}

	public void SetText(){
	}

	public void initItemIcon(){
		commonItemManager = ConfManager.Instance.gameObject.GetComponent<CommonItemManager>();
	}

	public void setPalyerData(PlayerData playerData){
		this.playerData = playerData;
	}

	public void setAnimator(){
		clearStampAnimator = clearStamp.GetComponent<Animator>();
	}

	public void setCommonItemSprite(){
		commonItemManager = ConfManager.Instance.gameObject.GetComponent<CommonItemManager>();
	}


	public void rewardPanelActive(bool active){
		// Normal path: the whole popup object, the stamp animation and the sound effect follow
		// active together, and hiding also stops sound through SoundManager.
		if(partyExtensionFlag == false && horseGetFlag == false){
			this.gameObject.SetActive(active);
			if (active == true) {
				clearStamp.SetActive (active);
				clearStampAnimator.SetBool ("GetActionFlg", true);
				SoundManager.Instance.PlaySE(SE);
			}
			else {
				clearStampAnimator.SetBool ("GetActionFlg", false);
				clearStamp.SetActive (active);
				SoundManager.Instance.StopSound(null);
			}
		}else{
			// Special path: the stamp is held off and the slots are refilled. Horse contents are
			// written after party contents, so when both flags are set the horse entries overwrite
			// the front slots.
			panel.SetActive(active);
			clearStampAnimator.SetBool ("GetActionFlg", false);
			clearStamp.SetActive (false);
			if(partyExtensionFlag){
				setPartyExtension();
			}
			if (horseGetFlag)
			{
				setGetHorse();
			}
			secondPanelFlag = true;
		}

	}
	public void Update(){
		if(secondPanelFlag == true){//2枚目のパネル
			count++;
			if(15 <= count){//2枚目のパネルを表示するかのしきい値
				// Runs on the 15th Update after secondPanelFlag is set. Clearing the three flags
				// sends later rewardPanelActive calls down the normal path and lets the next frame
				// reset count.
				panel.SetActive(true);
				clearStamp.SetActive (true);
				clearStampAnimator.SetBool ("GetActionFlg", true);
				partyExtensionFlag = false;
				horseGetFlag = false;
				secondPanelFlag = false;
				SoundManager.Instance.PlaySE(SE);
			}
		}else{
			count = 0;
		}
	}

	public void setPushNode(GameObject node){
		pushNode = node;
	}

	public void getRewardData(JsonData json){

		// The dictionaries are replaced on every call, so the flags are the only state kept from
		// an earlier call.
		rewardItem = new Dictionary<string, Sprite>();
		rewardItemNum = new Dictionary<string, int>();
		rewardHorse = new Dictionary<string, Sprite>();
		rewardHorseNum = new Dictionary<string, int>();

		for (int i = 0; i < json["reward"].Count; i++) {
			int itemID = JsonUtil.toInt(json ["reward"] [i] ["item_id"]);
			int itemType = JsonUtil.toInt(json["reward"][i]["item_type"]);
			int cnt = JsonUtil.toInt(json["reward"][i]["item_num"]);

			ItemImageMaster iim = null;

			//小判だけ報酬IDが変わるのでIDを固定する
			if (itemType == 4) {
				iim = ItemImageMasterTable.getData(1, itemType);
			} else {
				iim = ItemImageMasterTable.getData(itemID, itemType);
			}

			// Type 1 also adds cnt to playerData.item[itemID]. Types 2 and 3 with itemID 10000 or
			// above go to the horse dictionaries. Type 4 always uses one fixed key, so two type-4
			// rewards in one list throw on the duplicate key. Type 100 sets partyExtensionFlag,
			// and type 5 and unknown types add nothing.
			switch (itemType)
			{
				case 1:
					rewardItem.Add(iim.Item_name, commonItemManager.getPresentItemSprite(iim.Item_id, iim.Item_type));
					rewardItemNum.Add(iim.Item_name, cnt);
					playerData.item[itemID] = playerData.item[itemID] + cnt;
					break;
				case 2:
				case 3:
					if (10000 <= itemID) {
						rewardHorse.Add (iim.Item_name, commonItemManager.getPresentItemSprite(iim.Item_id, iim.Item_type));
						rewardHorseNum.Add (iim.Item_name, cnt);
						horseGetFlag = true;
					}else{
						rewardItem.Add(iim.Item_name, commonItemManager.getPresentItemSprite(iim.Item_id, iim.Item_type));
						rewardItemNum.Add(iim.Item_name, cnt);
					}
					break;
				case 4:
					//小判はすべて同じ内容。
					rewardItem.Add("小判", commonItemManager.getPresentItemSprite(2, iim.Item_type));
					rewardItemNum.Add("小判", cnt);
					break;
				case 5:
					break;
				case 100://部隊拡張
					partyExtensionFlag = true;
					rewardItem.Add("部隊が開放されました。", commonItemManager.getPresentItemSprite(iim.Item_id, iim.Item_type));
					rewardItemNum.Add("部隊が開放されました、", cnt);
					break;
			}
		}
		// Layout runs at the end of parsing, so the slots reflect only this call's rewards.
		setMissionReward();
	}

	/// <summary>
	/// Adds one entry and overwrites the five playerData resource totals with the given values
	/// rather than adding to them.
	/// </summary>
	private void setRewardItemType5(ItemImageMaster iim, int itemNum, int bill, int charcoal, int steel, int coolant, int file) {
		rewardItem.Add(iim.Item_name, commonItemManager.getPresentItemSprite(iim.Item_id, iim.Item_type));
		rewardItemNum.Add(iim.Item_name, itemNum);
		playerData.bill = bill;
		playerData.charcoal = charcoal;
		playerData.steel = steel;
		playerData.coolant = coolant;
		playerData.file = file;
	}


	private void setMissionReward(){
		int cnt = 0;
		int cnt2 = 0;
		bool iconFlag = false;
		bool flag = false;

		// More than five entries selects the 400-wide content and the swapped layout. There, the
		// first three non-marker entries put their icons three slots later and the rest three
		// slots earlier, while each text stays in the entry's own slot. With six items, items 0-2
		// use icons 3-5 and items 3-5 use icons 0-2.
		if(rewardItem.Count > 5){
			presentContents.sizeDelta = new Vector2 (400.0f, 218.6f);
			flag = true;
		}else{
			presentContents.sizeDelta = new Vector2 (650.0f, 218.6f);
		}

		foreach (KeyValuePair<string, Sprite> pair in rewardItem) {
			// The party-unlock entry keeps its slot index but has its icon and text hidden here;
			// setPartyExtension shows it later.
			if (pair.Key == "部隊が開放されました。") {
				rewardIcon [cnt].SetActive (false);
				rewardIconImage [cnt].sprite = pair.Value;
				rewardTextComponent [cnt].enabled = false;
				rewardTextComponent [cnt].text = "";
			} else {
					//set prize to an icon below
					if(flag){
						if(cnt2 <= 2){
							iconFlag = true;
							//icon flag up
						}else{
							iconFlag = false;
							//icon flag down
						}
						if (iconFlag) {
							rewardIcon[cnt + 3].SetActive(true);
							rewardIconImage [cnt+3].sprite = pair.Value;
						} else {
							rewardIcon [cnt - 3].SetActive (true);
							rewardIconImage[cnt -3].sprite = pair.Value;
						}
						rewardTextComponent [cnt].enabled = true;
						rewardTextComponent [cnt].text = pair.Key + " × " + rewardItemNum [pair.Key].ToString ();
						cnt2++;
					} else {
						rewardIcon [cnt].SetActive (true);
						rewardIconImage [cnt].sprite = pair.Value;
						rewardTextComponent [cnt].enabled = true;
						rewardTextComponent [cnt].text = pair.Key + " × " + rewardItemNum [pair.Key].ToString ();
					}
			}
			cnt++;
		}
		// Hides every slot after the last entry. More entries than the slot arrays hold throw
		// IndexOutOfRangeException above.
		for (int i = cnt; i < rewardIcon.Length; i++) {
			rewardIcon [i].SetActive (false);
			rewardTextComponent [i].text = "";
		}
	}

	/// <summary>
	/// Shows only the party-unlock entry, in the slot setMissionReward gave it, with the key itself
	/// as its text, and hides the other slots.
	/// </summary>
	private void setPartyExtension(){
		int cnt = 0;
		foreach (KeyValuePair<string, Sprite> pair in rewardItem) {
			if (pair.Key == "部隊が開放されました。") {

				rewardIcon [cnt].SetActive (true);
				rewardIconImage [cnt].sprite = pair.Value;
				rewardTextComponent [cnt].enabled = true;
				rewardTextComponent [cnt].text = pair.Key;
			} else {
				rewardIcon [cnt].SetActive (false);
				rewardIconImage [cnt].sprite = pair.Value;
				rewardTextComponent [cnt].text = "";
			}
			cnt++;
		}
	}

	/// <summary>
	/// Hides the first rewardItem.Count slots, then writes the horse entries from slot 0, so they
	/// take the front slots whatever their place in the reward list.
	/// </summary>
	private void setGetHorse(){
		int i;
		for (i = 0; i < rewardItem.Count; i++) {
			rewardIcon[i].SetActive(false);
			rewardTextComponent [i].text = "";
		}

		int cnt = 0;
		foreach (KeyValuePair<string, Sprite> pair in rewardHorse) {
			rewardIcon[cnt].SetActive(true);
			rewardIconImage [cnt].sprite = pair.Value;
			rewardTextComponent [cnt].enabled = true;
			rewardTextComponent [cnt].text = pair.Key + " × " + rewardHorseNum [pair.Key].ToString ();
			cnt++;
		}
	}
}
