/*
 * Shows the reward popup after a mission is cleared. getRewardData reads the reward JSON, writes
 * counts, currencies and party limit straight into the shared PlayerData, fills the name-to-sprite
 * and name-to-count dictionaries, lays out the icons in setMissionReward and refreshes the header.
 * Closing the popup while a party unlock or horse reward is pending does not hide it: the slots
 * are rewritten to show only those rewards and secondPanelFlag is set. Update then waits 15
 * frames, reopens the panel, clears the flags and binds the back key to rewardPanelDeactive, so
 * the next close hides it for good. setPalyerData, setAnimator, setPushNode and one of the
 * CommonItemManager setters must all run before getRewardData or any open or close call.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Util;

namespace TORVATRA.Game.Touken.Mission

{
    public class MissionRewardPanelManager : TORVATRAMonoBehaviour
    {
        /// <summary>ミッション報酬の一覧</summary>
        public GameObject[] rewardIcon;

        /// <summary>報酬内容のテキスト</summary>
        public UnityEngine.UI.Text[] rewardTextComponent;

        /// <summary>報酬アイテムのスプライト</summary>
        public UnityEngine.UI.Image[] rewardIconImage;

        /// <summary>クリア時の判子</summary>
        public GameObject clearStamp;

        /// <summary>判子をアニメーションさせるアニメータ</summary>
        private Animator clearStampAnimator;

        /// <summary>追加報酬のパネル</summary>
        public GameObject panel;

        /// <summary>ミッション報酬のアイテムの一覧</summary>
        private Dictionary<string, Sprite> rewardItem;

        /// <summary>ミッション報酬のアイテムの個数</summary>
        private Dictionary<string, int> rewardItemNum;

        /// <summary>ミッション報酬の馬の一覧</summary>
        private Dictionary<string, Sprite> rewardHorse;

        /// <summary>ミッション報酬の馬の個数</summary>
        private Dictionary<string, int> rewardHorseNum;

        /// <summary>遠征の出撃選択画面を開放するかの判定</summary>
        private bool partyExtensionFlag = false;

        /// <summary>馬の報酬があれば入る判定</summary>
        private bool horseGetFlag = false;

        /// <summary>二回パネルを展開するか</summary>
        private bool secondPanelFlag = false;

        /// <summary>プレイヤーの情報</summary>
        private PlayerData playerData;

        /// <summary>呼び出している画面への戻る処理を実行するためのカウント変数</summary>
        private int count = 0;

        /// <summary>リストスクロール</summary>
        public ListScroll listScroll;

        /// <summary>ボタンを押す際のノードを格納する</summary>
        private GameObject pushNode;

        /// <summary>報酬アイテムのスプライトを取得するための参照</summary>
        public CommonItemManager commonItemManager;

        /// <summary>報酬アイテムと判子を格納しているオブジェクト</summary>
        public RectTransform presentContents;

        /// <summary>ヘッダーの現在数を更新するために呼び出している参照</summary>
        public HeaderContentsManager headerContentsManager;

        /// <summary>画面が表示された時のSE</summary>
        public AudioClip SE;

        /// <summary>
        /// Awake
        /// </summary>
        private void Awake()
        {

        }

        /// <summary>
        /// 報酬アイテムのスプライトを取得するCommonItemManagerの参照を呼び出す
        /// </summary>
        public void initItemIcon()
        {
            // Fetches the same component that setCommonItemSprite fetches; getRewardData needs it
            // for every sprite lookup.
            commonItemManager = ConfManager.Instance.gameObject.GetComponent<CommonItemManager>();
        }


        /// <summary>
        /// プレイヤーの情報を更新するために使用する
        /// </summary>
        /// <param name="playerData"></param>
        public void setPalyerData(PlayerData playerData)
        {
            // getRewardData writes item counts, resources and max_party into this very object, so
            // the caller's PlayerData sees the rewards.
            this.playerData = playerData;
        }

        /// <summary>
        /// クリア時の判子のアニメータを制御する
        /// </summary>
        public void setAnimator()
        {
            // Must run before any open, close or Update pass, all of which call SetBool on this
            // animator.
            clearStampAnimator = clearStamp.GetComponent<Animator>();
        }

        /// <summary>
        /// 報酬アイテムのスプライトを取得するCommonItemManagerの参照を呼び出す
        /// </summary>
        public void setCommonItemSprite()
        {
            commonItemManager = ConfManager.Instance.gameObject.GetComponent<CommonItemManager>();
        }


        /// <summary>
        /// 画面の表示、非表示切り替え
        /// </summary>
        /// <param name="active"></param>
        public void rewardPanelActive(bool active)
        {
			// Opening always takes the first branch. Closing takes it only when neither a party
			// unlock nor a horse reward is pending; otherwise it goes to the deferred second-panel
			// branch.
			if ( active || (!partyExtensionFlag && !horseGetFlag) )
            {
                this.gameObject.SetActive(active);
                if (active)
                {
                    clearStamp.SetActive(true);
                    // The list behind the popup is frozen while it is visible and released again
                    // in both close paths.
                    listScroll.CanMoveFlag = false;
                    clearStampAnimator.SetBool("GetActionFlg", true);
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SE);
                }
                else
                {
                    // Re-enables the Toggle on the node stored by setPushNode, so that node must
                    // have been set before the first close.
                    pushNode.GetComponent<UnityEngine.UI.Toggle>().interactable = true;
                    clearStampAnimator.SetBool("GetActionFlg", false);
                    listScroll.CanMoveFlag = true;
                    clearStamp.SetActive(false);
                    SingletonMonoBehaviour<SoundManager>.Instance.StopSound(null);
                    // Clears the back-key callback that Update registers for the second panel.
                    SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
                }
            }
            else
            {
                // This branch runs only when closing while a party or horse reward is pending.
                panel.SetActive(active);
                clearStampAnimator.SetBool("GetActionFlg", false);
                clearStamp.SetActive(false);

                // When both flags are set, setPartyExtension runs first and setGetHorse then hides
                // the first rewardItem.Count slots and fills from slot 0 with horses, so the horse
                // layout is the one that shows.
                if (partyExtensionFlag)
                {
                    setPartyExtension();
                }

                if (horseGetFlag)
                {
                    setGetHorse();
                }

                // Update picks this up and reopens the panel after its frame delay.
                secondPanelFlag = true;
            }
        }

        /// <summary>
        /// 画面を非表示にする
        /// </summary>
        public void rewardPanelDeactive()
        {
            // Same two-way split as closing through rewardPanelActive; Update registers this
            // method as the back-key handler for the second panel.
            if (!partyExtensionFlag && !horseGetFlag)
            {
                this.gameObject.SetActive(false);
                pushNode.GetComponent<UnityEngine.UI.Toggle>().interactable = true;
                clearStampAnimator.SetBool("GetActionFlg", false);
                listScroll.CanMoveFlag = true;
                clearStamp.SetActive(false);
                SingletonMonoBehaviour<SoundManager>.Instance.StopSound(null);
                SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            }
            else
            {
                panel.SetActive(false);
                clearStampAnimator.SetBool("GetActionFlg", false);
                clearStamp.SetActive(false);

                if (partyExtensionFlag)
                {
                    setPartyExtension();
                }

                if (horseGetFlag)
                {
                    setGetHorse();
                }

                secondPanelFlag = true;
            }
        }

        /// <summary>
        /// secondPanelFlagがtrueの場合に追加の報酬のパネルを展開する
        /// </summary>
        public void Update()
        {
            if (secondPanelFlag)
            {
                count++;

                // The delay is 15 Update calls, counted in frames rather than seconds.
                if(count >= 15)
                {

                    panel.SetActive(true);
                    clearStamp.SetActive(true);
                    clearStampAnimator.SetBool("GetActionFlg",true);

                    // With both flags cleared, the next close takes the plain hide path instead of
                    // deferring again.
                    partyExtensionFlag = false;
                    horseGetFlag = false;
                    secondPanelFlag = false;
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SE);
                    // The back key now closes the second panel through rewardPanelDeactive.
                    SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(this.rewardPanelDeactive);
                }
                

            }
            else
            {
                // Resetting here makes every deferred reopen wait the full 15 frames.
                count = 0;
            }
        }

        
        /// <summary>
        /// 画面を表示する際に画面を操作するゲームオブジェクトを格納する
        /// </summary>
        /// <param name="node"></param>
        public void setPushNode(GameObject node)
        {
            pushNode = node;
        }

        /// <summary>
        /// jsonからMissionRewardを取得し報酬のアイテムとその個数、馬とその個数を取得する
        /// </summary>
        /// <param name="json"></param>
        public void getRewardData(JsonData json)
        {

            // Fresh dictionaries on each call, so rewards from an earlier mission never show in
            // this layout.
            rewardItem = new Dictionary<string, Sprite>();
            rewardItemNum = new Dictionary<string, int>();
            rewardHorse = new Dictionary<string, Sprite>();
            rewardHorseNum = new Dictionary<string, int>();

            //報酬には含まれてないがjsonから取得しておく必要があるデータ
            int maxParty = JsonUtil.toInt(json["max_party"]);
            // These resource totals replace playerData's values in setRewardItemType5 rather than
            // being added to them.
            int bill = JsonUtil.toInt(json["resource"]["bill"]);
            int charcoal = JsonUtil.toInt(json["resource"]["charcoal"]);
            int steel = JsonUtil.toInt(json["resource"]["steel"]);
            int coolant = JsonUtil.toInt(json["resource"]["coolant"]);
            int file = JsonUtil.toInt(json["resource"]["file"]);

            // json["item"] must be an array, since it is walked by index.
            for (int i = 0; i < json["item"].Count; i++)
            {
                int itemId = JsonUtil.toInt(json["item"][i]["item_id"]);
                int itemType = JsonUtil.toInt(json["item"][i]["item_type"]);
                int itemNum = JsonUtil.toInt(json["item"][i]["item_num"]);
                // For item type 4 the image row is always looked up with id 1, whatever item_id
                // says.
                Master.ItemImageMaster iim = Master.ItemImageMasterTable.getData(itemType == 4 ? 1 : itemId, itemType);

                switch (itemType)
                {
                    case 1:

                        // Dictionary.Add throws if two rewards share an Item_name. The inventory
                        // is indexed by the raw itemId and increased by itemNum.
                        rewardItem.Add(iim.Item_name, commonItemManager.getPresentItemSprite(iim.Item_id,iim.Item_type));
                        rewardItemNum.Add(iim.Item_name, itemNum);
                        playerData.item[itemId] += itemNum;

                        break;

                    case 2:
                           case 3:

                        // Ids of 10000 or more count as horses: they go only to the horse
                        // dictionaries and set horseGetFlag. For example, 10003 waits for the
                        // second panel, while 503 shows at once.
                        if (itemId >= 10000)
                        {                            
                            rewardHorse.Add(iim.Item_name, commonItemManager.getPresentItemSprite(iim.Item_id, iim.Item_type));
                            rewardHorseNum.Add(iim.Item_name, itemNum);
                            horseGetFlag = true;
                        }
                        else
                        {

                            rewardItem.Add(iim.Item_name, commonItemManager.getPresentItemSprite(iim.Item_id, iim.Item_type));
                            rewardItemNum.Add(iim.Item_name, itemNum);
                        }

                        break;

                    case 4:

                        // Uses a fixed display key and asks for sprite id 2 instead of the master
                        // row's id.
                        rewardItem.Add("小判", commonItemManager.getPresentItemSprite(2, iim.Item_type));
                        rewardItemNum.Add("小判", itemNum);
                        
                        break;

                    case 5:

                        // Currency-type rewards also refresh all five resource totals on
                        // playerData.
                        setRewardItemType5(iim, itemNum, bill, charcoal, steel, coolant, file);

                        break;

                    case 100:

                        // The party unlock is listed but hidden on the first panel; the flag
                        // defers it to the second panel.
                        partyExtensionFlag = true;
                        rewardItem.Add("部隊が開放されました。", commonItemManager.getPresentItemSprite(iim.Item_id, iim.Item_type));
                        rewardItemNum.Add("部隊が開放されました、", itemNum);
                        // Sets the party limit to the value in the JSON rather than incrementing
                        // it.
                        playerData.max_party = maxParty;
                        break;

                    // Unknown item types add nothing and set no flags.
                    default:
                        break;               
                }
            }



            // Runs after the loop so the layout sees every reward, and the header refresh comes
            // after playerData has been updated.
            setMissionReward();
            headerContentsManager.UpdateContents();
            
        }



        /// <summary>
        /// 報酬が通貨のものは、パネルに表示せずにセットしておく
        /// </summary>
        /// <param name="iim"></param>
        /// <param name="itemNum"></param>
        /// <param name="bill"></param>
        /// <param name="charcoal"></param>
        /// <param name="steel"></param>
        /// <param name="coolant"></param>
        /// <param name="file"></param>
        private void setRewardItemType5(Master.ItemImageMaster iim,int itemNum,int bill,int charcoal, int steel,int coolant,int file)
        {

            rewardItem.Add(iim.Item_name, commonItemManager.getPresentItemSprite(iim.Item_id, iim.Item_type));
            rewardItemNum.Add(iim.Item_name, itemNum);

            // All five totals are overwritten with the same JSON values, so several type-5 entries
            // give the same result as one.
            playerData.bill = bill;
            playerData.charcoal = charcoal;
            playerData.steel = steel;
            playerData.coolant = coolant;
            playerData.file = file;
        }


        /// <summary>                                                                                                                                                                               
        /// ミッションに報酬を格納する
        /// </summary>
        private void setMissionReward()
        {
            int item_no = 0;
            int count = 0;
            bool left = false;
            bool numType4 = false; 

            // More than five listed rewards switch to the 400-wide layout with swapped icon rows;
            // five or fewer use the 650-wide single layout.
            if(rewardItem.Count > 5)
            {
                presentContents.sizeDelta = new Vector2(400, 218.6f);
                numType4 = true;
            }
            else
            {
                presentContents.sizeDelta = new Vector2(650, 218.6f);
            }

            foreach (KeyValuePair<string,Sprite> item in rewardItem)
            {

                // The party-unlock entry keeps its sprite in its slot for setPartyExtension but
                // stays hidden, while still using up a slot index.
                if (item.Key == "部隊が開放されました。")
                {
                    rewardIcon[item_no].SetActive(false);
                    rewardIconImage[item_no].sprite = item.Value;
                    rewardTextComponent[item_no].enabled = false;
                    rewardTextComponent[item_no].text = string.Empty;
                    
                }
                else if(numType4)
                {

                    // The first three non-party entries put their icon three slots ahead and later
                    // ones three slots back, while the text stays at item_no. With six items,
                    // entry 0 shows its icon in slot 3, and entry 3 shows its icon in slot 0.
                    if (count <= 2)
                    {
                        left = true;
                    }
                    else
                    {
                        left = false;
                    }

                    if (left)
                    {
                        rewardIcon[item_no + 3].SetActive(true);
                        rewardIconImage[item_no + 3].sprite = item.Value;

                    }
                    else
                    {
                        rewardIcon[item_no - 3].SetActive(true);
                        rewardIconImage[item_no - 3].sprite = item.Value;
                    }

                    rewardTextComponent[item_no].enabled = true;
                    rewardTextComponent[item_no].text = item.Key + " × " + rewardItemNum[item.Key].ToString();

                    count++;
                }
                else
                {
                    rewardIcon[item_no].SetActive(true);
                    rewardIconImage[item_no].sprite = item.Value;
                    rewardTextComponent[item_no].enabled = true;
                    rewardTextComponent[item_no].text = item.Key + " × " + rewardItemNum[item.Key].ToString();
                }

                item_no++;

            }

             // Hides every slot after the last used one; rewardTextComponent must be at least as
             // long as rewardIcon.
             for (int i = item_no; i < rewardIcon.Length; i++)
            {
                rewardIcon[i].SetActive(false);
                rewardTextComponent[i].text = string.Empty;
            }

        }

        /// <summary>
        /// 遠征の出撃パーティーを解放した際の報酬を表示するように設定する
        /// </summary>
        private void setPartyExtension()
        {
            // Walks rewardItem in the same order as setMissionReward, so each key maps to the same
            // slot index.
            int item_no = 0;

            foreach (KeyValuePair<string, Sprite> item in rewardItem)
            {
                
                if (item.Key == "部隊が開放されました。")
                {
                    rewardIcon[item_no].SetActive(true);
                    rewardIconImage[item_no].sprite = item.Value;
                    rewardTextComponent[item_no].enabled = true;
                    // The unlock text is shown without a count.
                    rewardTextComponent[item_no].text = item.Key;
                }
                else
                {
                    rewardIcon[item_no].SetActive(false);
                    rewardIconImage[item_no].sprite = item.Value;
                    rewardTextComponent[item_no].text =  string.Empty;
                }

                    item_no++;
            }

        }

        /// <summary>
        /// 馬獲得時の報酬を表示するように設定する
        /// </summary>
        private void setGetHorse()
        {
            // Hides and clears as many slots as there are listed rewards, then writes the horses
            // from slot 0 in rewardHorse order.
            int max = rewardItem.Count;

            for(int i = 0; i < max; i++)
            {
                rewardIcon[i].SetActive(false);
                rewardTextComponent[i].text = string.Empty;
            }

            int item_no = 0;
            foreach (KeyValuePair<string, Sprite> item in rewardHorse)
            {
                rewardIcon[item_no].SetActive(true);
                rewardIconImage[item_no].sprite = item.Value;
                rewardTextComponent[item_no].enabled = true;
                rewardTextComponent[item_no].text = item.Key + " × " + rewardHorseNum[item.Key].ToString();
                item_no++;

            }


        }

    }

}
