/*
 * Runs the sword-selection panel of the repair screen. A tap in the sword list reaches
 * SetSwordSelectArrow, which records the chosen serial id, fills the status and thumbnail, and
 * enables or disables the start and bill buttons from the player's resources. StartRepair blocks
 * input and starts SendRepairAPI. On a zero status that coroutine writes the new slot into
 * RepairData, marks the sword as under repair, deducts resources and refreshes the slot widgets on
 * the RepairManager held by scriptObj. The Android back key is re-pointed whenever the list, the
 * sort window or a request opens or closes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.Repair
{
		public class RepairSelectManager : MonoBehaviour
		{
				//外部クラス
				public RepairData repairData;
				public PlayerData playerData;
				public SwordInfo swordInfo;

				//オブジェクト
				public GameObject SwordList; //修複刀剣一覧
				/// <summary>
				/// Read by the code here only as the repair slot being filled.
				/// </summary>
				public int SelectedSwordSerialId;		//選択した刀剣のシリアルID
				public int BeforeSelectedSwordSerialId;	//前回選択した刀剣のシリアルID
				/// <summary>
				/// One-based slot number; SendRepairAPI sends it as text and stores into index
				/// SelectedSlotNo - 1, so slot 1 lands in slots[0].
				/// </summary>
				public int SelectedSlotNo;				//選択した修複スロット
				public int SelectedSwordIndex;			//選択した刀剣のインデックス
				public GameObject SelectedFrame; //刀剣ステータスの枠（修複中の刀剣を選択した時に非表示にする）
				public GameObject SelectedTriangles; //刀剣ステータス下にある△	（修複中の刀剣を選択した時に非表示にする）
				public GameObject StatusOn;  //刀剣ステータスの枠（修複中の刀剣を選択した時に非表示にする）
				public GameObject TimeText;	 //修複時間テキスト（修複中の刀剣を選択した時に非表示にする）
				public GameObject[] MaterialNum; //必要資源数（修複中の刀剣を選択した時に非表示にする）
				public GameObject BtnSpace; //スペース(修複中の刀剣を選択した時に非表示にする)
				public GameObject mAfterBillNum ;//修復常設

				public SwordInfoSprite conf; //刀剣情報用クラス

				//修複開始ボタン
				public GameObject SelectSwordThumnail;	//木炭片を選択した時表示する刀剣サムネイル
				public GameObject StartBtn;		//修複ボタン
				public GameObject StartBtnOn;	//修複不可時ボタン
				public GameObject StartBtnOff;	//修複可能時ボタン

				//修復小判
				public GameObject HelpBillBtn;			//修復常設

				public GameObject BackLayer;		//一覧画面外タップの取得用
				public GameObject scriptObj;

				//刀剣
				public GameObject SwordListPanel;

				/// <summary>
				/// True when the player has opted to spend a bill item (playerData.item[8]) on this
				/// repair; it is cleared each time a new sword is picked.
				/// </summary>
				public bool UseBillFlag = false;			//修復小判不使用0/使用1
				private bool firstClicked = false;

				public int BeforeSelectedSwordIndex;			//選択した刀剣のインデックス

				//ソート用プルダウン
				public GameObject SortContent;

				public GameObject SelectToukenListObj;				//刀剣一覧画面オブジェクト
				public GameObject HelpBtn;
				public GameObject RepairInfoDisabled;

				/// <summary>
				/// Serial id of the selected sword as a string key into RepairManager.swordData;
				/// set in SetSwordSelectArrow and read by the thumbnail and send steps, so those
				/// must run after a selection.
				/// </summary>
				string mSwordSerialId;
				/// <summary>
				/// Holds the scroll list's node count, not a page number; Update compares against
				/// it to detect a list change.
				/// </summary>
				private int BeforePageNo = 0;

				// Use this for initialization
				void start () {
					playerData = ConfManager.Instance.PlayerData;
					UseBillFlag = false;
				}

				void OnEnable()
				{
						playerData = ConfManager.Instance.PlayerData;
						conf = ConfSwordSpriteManager.Instance.swordInfoSprite;
						// Record the current node count so Update does not treat the first frame
						// as a change.
						BeforePageNo	= GetComponent<SwordScrollList>().mScrollObject.NodeCount;

						SetDispRepairInfo(false);

				}

				void Update()
				{
						// A different node count means the list was rebuilt or paged, so the
						// selection details are hidden until a sword is picked again.
						if(BeforePageNo != GetComponent<SwordScrollList>().mScrollObject.NodeCount)
						{
								SetDispRepairInfo(false);
								BeforePageNo = GetComponent<SwordScrollList>().mScrollObject.NodeCount;
							
						}
				}

				/////////////////////////////////////////////////////////
				//修複刀剣選択表示
				/////////////////////////////////////////////////////////
				public void SetSwordInfos1()
				{
						// Shows the "Off" child of the thumbnail and hides "On"; SetSwordInfos2
						// does the same.
						SelectSwordThumnail.transform.FindChild ("Off").gameObject.SetActive (true);
						SelectSwordThumnail.transform.FindChild ("On").gameObject.SetActive (false);
				}

				public void SetSwordInfos2()
				{
						SelectSwordThumnail.transform.FindChild ("Off").gameObject.SetActive (true);
						SelectSwordThumnail.transform.FindChild ("On").gameObject.SetActive (false);
				}

				/////////////////////////////////////////////////////////
				//修複刀剣一覧画面キャンセルボタン押下
				/////////////////////////////////////////////////////////
				public void BackToRepairScene()
				{
						// Closes the list and clears the back-key callbacks set while it was open.
						SwordList.SetActive(false);	
						//「刀剣一覧を戻る」のオンクリックを取得
						SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
				}
				
				/////////////////////////////////////////////////////////
				//修複刀剣一覧で、生産する刀剣をクリック
				/////////////////////////////////////////////////////////
				public void SelectRepairSword(SwordInfo swordInfo)
				{
						// The campaign flag is passed on so the status panel can show repair costs
						// for that mode.
						bool IsCampaign = scriptObj.GetComponent<RepairManager>().IsCampaign;	//期間限定かどうか
		
						//修複刀剣ステータス（左上）
						GetComponent<SwordStatus> ().SetRepairInfo (swordInfo, UseBillFlag, IsCampaign);

						// ▽を非表示にする
						for(int cnt = 1; cnt <= 6; cnt++){
								GameObject slotN = SelectedTriangles.transform.FindChild (cnt.ToString ()).gameObject;
								slotN.transform.FindChild("Triangle").gameObject.SetActive(false);
						}

						List<KeyValuePair<string, SwordInfo>> sortList = new List<KeyValuePair<string, SwordInfo>>(RepairManager.swordData);
						sortList.Sort((x , y) => int.Parse(y.Value.level).CompareTo(int.Parse(x.Value.level)));
				}

				////////////////////////////////////////////////////////////////////
				//修複刀剣の右端にソードサンプルと＜表示用
				////////////////////////////////////////////////////////////////////
				public void SetSwordSelectArrow(int SelectedSwordIndex)
				{
						// Scans the six visible rows for a toggled-on select button; the row that
						// is on becomes the selection and its toggle is switched back off. The
						// parameter is not read.
						for(int i=0; i < 6; i++)
						{
								if(GetComponent<SwordScrollList>().GetSwordObj(i).mSelectBtn.isOn)
								{
										GetComponent<SwordScrollList>().GetSwordObj( i ).mSelectBtn.isOn = false;
										mSwordSerialId = GetComponent<SwordScrollList>().GetSelectSwordSerialId( i );	//シリアルキー
										BeforeSelectedSwordIndex = i;
										// Picking a sword always cancels any earlier bill choice.
										UseBillFlag = false;
										SetBillDisp(false);
										SelectRepairSword(RepairManager.swordData[mSwordSerialId]);
										SetSwordThamnail();
										BeforeSelectedSwordSerialId = int.Parse(mSwordSerialId);

										SetDispRepairInfo(true);
									
										// Child i matches row i, so the triangle appears under the
										// tapped row.
										GameObject slotN = SelectedTriangles.transform.GetChild (i).gameObject;
										slotN.transform.FindChild ("Triangle").gameObject.SetActive(true);
									
										//小判ボタン表示切替
										setActiveHelpBillBtn(playerData.item[8] > 0);
							
										// setActiveHelpBillBtn also shows mAfterBillNum, so this
										// call hides it again until the bill is chosen.
										SetBillDisp(false);
								}
						}
				}

				//////////////////////////////////////////////////////////
				//修複刀剣サンプル表示処理
				//////////////////////////////////////////////////////////
				public void SetSwordThamnail()
				{
						int add_level = 0;	//パラメータ補正	
				
						// The sword data is serialised and parsed back to produce the JsonData
						// form that SetSwordInfo takes.
						conf.SetSwordInfo( SelectSwordThumnail, add_level, JsonMapper.ToObject(JsonMapper.ToJson(RepairManager.swordData[mSwordSerialId])), null,true );
						// Both buttons start enabled and are switched off below when a check
						// fails.
						setActiveRepairStartBtn( true );
						setActiveHelpBillBtn(true);

						Dictionary<string, int> usedResource = SwordStatus.getRepairResource (RepairManager.swordData [mSwordSerialId]);

						// Any one resource short disables both buttons; for example, 50 charcoal
						// held against 60 needed is enough.
						if (playerData.charcoal < usedResource ["charcoal"] ||
								playerData.steel < usedResource ["steel"] ||
								playerData.coolant < usedResource ["coolant"] ||
								playerData.file < usedResource ["file"]) {
								setActiveRepairStartBtn (false);
								setActiveHelpBillBtn(false);
						}

						//既に修複中であれば非活性
						if (RepairManager.mNotRepairList.Contains (mSwordSerialId)) {
							
								setActiveRepairStartBtn (false);
								setActiveHelpBillBtn(false);
						}
				}

				private void setActiveRepairStartBtn (bool active)
				{
						// StartBtnOn and StartBtnOff are kept mutually exclusive.
						StartBtnOn.SetActive (active);
						StartBtnOff.SetActive (!active);
				}

				private void setActiveHelpBillBtn (bool active)
				{
						// オフの画像表示
						HelpBillBtn.transform.FindChild ("HelpBillBtnDon'tUseOff").gameObject.SetActive (!active);
						// オンの画像表示
						HelpBillBtn.transform.FindChild ("HelpBillBtnUse").gameObject.SetActive (active);

						// The post-use bill count follows the same on/off state as the button.
						mAfterBillNum.SetActive (active);
				}

				/////////////////////////////////////////////////////////
				//修複開始ボタン押下
				/////////////////////////////////////////////////////////
				//修復小判を使用したかどうかも送る
				public void StartRepair()
				{
						// 背景を覆う
						BackLayer.SetActive(true);
					
						//刀剣一覧の背景取得
						SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
						// An empty callback makes the back key do nothing during the request;
						// SendRepairAPI resets it at the end.
						SceneManager.Instance.BackKeyControl.SetBackKeyCallBack (() => {});
						StartCoroutine(SendRepairAPI());
				}

				//小判ボタン処理
				public void clickHelpBillBtn()
				{
					// With no bill items the tap is ignored and the flag stays as it was.
					if(playerData.item[8] > 0)
					{
						UseBillFlag = !UseBillFlag;
						SetBillDisp(UseBillFlag);
					}
				}

				//小判使用の表示
				private void SetBillDisp(bool disp)
				{
						// Shows the bill count, then inside HelpBillBtnUse turns on the "used"
						// background, mask and text and turns off their "Off" counterparts, so
						// exactly one set is visible.
						mAfterBillNum.SetActive(disp);

						// 下記は Disp を反転したものを使用する

						//HelpBillBtnDon'tUseOff
						HelpBillBtn.transform.FindChild ("HelpBillBtnUse").gameObject.transform.FindChild ("BackgroundOff").gameObject.SetActive (!disp);
						//MaskOff
						HelpBillBtn.transform.FindChild ("HelpBillBtnUse").gameObject.transform.FindChild ("MaskOff").gameObject.SetActive (!disp);
						//TextImageOff
						HelpBillBtn.transform.FindChild ("HelpBillBtnUse").gameObject.transform.FindChild ("MaskOff").FindChild ("TextImageOff").gameObject.SetActive (!disp);

						//HelpBillBtnUse
						HelpBillBtn.transform.FindChild ("HelpBillBtnUse").gameObject.transform.FindChild ("Background").gameObject.SetActive (disp);
						//Mask
						HelpBillBtn.transform.FindChild ("HelpBillBtnUse").gameObject.transform.FindChild ("Mask").gameObject.SetActive (disp);
						//TextImage
						HelpBillBtn.transform.FindChild ("HelpBillBtnUse").gameObject.transform.FindChild ("Mask").FindChild ("TextImage").gameObject.SetActive (disp);
				}

		
				//ソート用AndroidBackKey取得処理追加
				// ソートウィンドウ表示
				public void ShowSortObj()
				{
						SortContent.SetActive(true);
						// The back key is re-pointed to close the sort window and play the select
						// sound.
						SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack ();				//ソートウィンドウを戻すボタンを取得
						SceneManager.Instance.BackKeyControl.SetBackKeyCallBack (CloseSortObj);
						SceneManager.Instance.BackKeyControl.SetBackKeyCallBack (scriptObj.GetComponent<RepairManager>().PlaySeSelect);
				}

				//プルダウン非表示（CancelButtonに記載）
				public void CloseSortObj()
				{
						SortContent.SetActive(false);
					
						SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack ();				//ソートウィンドウを戻すボタンを取得
						// After closing, the back key again closes the sword list and plays the
						// cancel sound.
						SceneManager.Instance.BackKeyControl.SetBackKeyCallBack (BackToRepairScene);
						SceneManager.Instance.BackKeyControl.SetBackKeyCallBack (scriptObj.GetComponent<RepairManager>().PlaySeCancel);
				}

				/// <summary>
				/// 送信処理
				/// </summary>
				/// <returns>The repair API.</returns>
				public IEnumerator SendRepairAPI()
				{
						// Stays -1 unless a response is parsed, so a failed request skips every
						// success step.
						int status = -1;						//ステータス
						
						// The bill button is hidden before the request is sent.
						setActiveHelpBillBtn(false);

						GameObject.Find("SceneManager").GetComponent<SceneManager>().LoadingLogo();
						
						using (ToukenAppServerRequest req = new ToukenAppServerRequest(this)) {
								Dictionary<string, string> param = new Dictionary<string, string>();
							//修復小判を使用したかどうか
								param.Add ("serial_id", mSwordSerialId);										//修複開始する刀剣のシリアルID
								param.Add ("slot_no", SelectedSlotNo.ToString());								//スロットNO

							if(UseBillFlag)
							{
								param.Add ("use_assist", "1");
								// The local bill count drops by one before the request is sent.
								playerData.item[8]--;
							}
							else
							{
								param.Add ("use_assist", "0");
							}

							// Until the repair-start tutorial step is complete, the request goes
							// to the tutorial endpoint instead.
							if(!Tutorial.Tutorial.isCompelte((uint)ConfManager.Instance.PlayerData.tutorial,Tutorial.Tutorial.TUTORIAL_REPAIR_START))
							{
								//リクエスト送信 ＊チュートリアル用SLOT修複開始
								yield return StartCoroutine(req.api ("/tutorial/repair", param,false));
							}
							else{
								//リクエスト送信
								yield return StartCoroutine(req.api ("/repair/repair", param,false));
							}

								JsonData recieveData = req.getReceiveJsonData();						//返却用のデータ
								Exception exception = req.getExceptionData();
								if (exception == null && recieveData != null) {
								
										// The tutorial check is repeated after the response, so
										// tutorial progress is copied from it while that step is
										// still incomplete.
										status = int.Parse (recieveData["status"].ToString());					//返却データのdata
									if(!Tutorial.Tutorial.isCompelte((uint)ConfManager.Instance.PlayerData.tutorial,Tutorial.Tutorial.TUTORIAL_REPAIR_START))
									{
										//チュートリアル用 返却データからtutorialを取得し PlayerData.tutorialに格納
										ConfManager.Instance.PlayerData.tutorial = int.Parse (recieveData["tutorial"].ToString());
										
									}
										if (status == 0) { //ステータスが正常に終了したら
												//修復小判を使った時は、刀剣状態を原型にしない
												// 小判を使っていなければ
												if( !UseBillFlag ) {
														// 刀剣状態を原型にする
														int tmp = 1;
														// Without a bill, status is set to "1"; with a bill
														// it is left unchanged.
														RepairManager.swordData[mSwordSerialId].status = tmp.ToString();
												}
												RepairManager.mNotRepairList.Add(mSwordSerialId); //修複していないリスト
												// The row is redrawn from the updated data;
												// mSelectPage is set to -1 before the page number
												// the list reports is applied again.
												GetComponent<SwordScrollList>().SetSwordJson( mSwordSerialId, JsonMapper.ToObject(JsonMapper.ToJson(RepairManager.swordData[mSwordSerialId])) );
	
												//リストのページ番号を取得して現在ページを更新する
												int page_no = GetComponent<SwordScrollList>().GetPageNo();
												//以下が無いとダメとのこと
												GetComponent<SwordScrollList>().mSelectPage = -1;
												GetComponent<SwordScrollList>().SetPageNo(page_no);
											
												//修複刀剣情報
												RepairInfo info = ScriptableObject.CreateInstance<RepairInfo>();
												info.slot_no = SelectedSlotNo.ToString();										//刀剣修複スロットNO
												info.sword_serial_id = mSwordSerialId;											//刀剣シリアルキー
												info.now = recieveData["now"].ToString();										//timestamp
												info.t = recieveData["t"].ToString();										    //time
												if (UseBillFlag) {
														// With a bill the repair ends at once, so the finish
														// time is the server's current time instead of the
														// slot's finished_at.
														info.finished_at = recieveData["now"].ToString();
												} else {
														info.finished_at = recieveData["repair"][SelectedSlotNo.ToString()]["finished_at"].ToString();	//修複完了日時
												}
												// Slots are one-based, hence the -1.
												repairData.slots[SelectedSlotNo-1] = info;						//選択した修複スロットに格納
												repairData.date_now[SelectedSlotNo - 1] = System.DateTime.Now.ToString ();
												scriptObj.GetComponent<RepairManager>().repairData = repairData;
												scriptObj.GetComponent<RepairManager>().DisplayRepairInfo(SelectedSlotNo);
												//UIの更新
												SwordList.SetActive(false);	//刀剣一覧

												//資源情報の更新
												Dictionary<string, int> usedResource = SwordStatus.getRepairResource (RepairManager.swordData [mSwordSerialId]);
												playerData.charcoal = playerData.charcoal - usedResource["charcoal"];
												playerData.coolant = playerData.coolant - usedResource["coolant"];
												playerData.file = playerData.file - usedResource["file"];
												playerData.steel = playerData.steel - usedResource["steel"];


												// Only four slots are listed, so SelectedSlotNo must
												// be 1 to 4 for the index below.
												GameObject[] slot_list = new GameObject[]{scriptObj.GetComponent<RepairManager>().slot1,scriptObj.GetComponent<RepairManager>().slot2,scriptObj.GetComponent<RepairManager>().slot3,scriptObj.GetComponent<RepairManager>().slot4};

												//修復小判数が0以下以外
												if(playerData.item[8]>0)
												{
														//スロットごとに表示するか否かを決める
														slot_list[SelectedSlotNo -1].GetComponent<RepairSlotManager>().ActivateHelpBtn(true);
												}
												//修復小判数が0以下のとき
												if(playerData.item[8]<=0)
												{
														//全スロットの小判ボタンを非表示にする
														for( int slotNum = 1; slotNum <=playerData.repair_slot;slotNum++)
														{
																//スロットの表示非表示
																scriptObj.GetComponent<RepairManager>().ChangeHelpBtn(false,slotNum);
														}
												}

												//修複音声のロード
												scriptObj.GetComponent<RepairManager>().VoiceLoad(mSwordSerialId);//手入れ音声のロード
										}
								}
								// Runs after every request, successful or not, so the header
								// reflects the latest player values.
								scriptObj.GetComponent<HeaderContentsManager>().UpdateContents();
						}

						// 背景覆い隠しを消す
						BackLayer.SetActive(false);
						SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
			   }

				//修複刀剣情報表示
				public void SetDispRepairInfo(bool disp)
				{
						SelectedFrame.SetActive(disp);				//刀剣ステータスの枠（修複中の刀剣を選択した時に非表示にする）
						SelectedTriangles.SetActive(disp);			//刀剣ステータス下にある△	（修複中の刀剣を選択した時に非表示にする）
						StatusOn.SetActive(disp);					//刀剣ステータスの枠（修複中の刀剣を選択した時に非表示にする）
						TimeText.SetActive(disp);					//修複時間テキスト（修複中の刀剣を選択した時に非表示にする）
						BtnSpace.SetActive(disp);					//スペース(修複中の刀剣を選択した時に非表示にする)

						// （修複中の刀剣を選択した時に非表示にする）
						for(int i=0; i < MaterialNum.Length; i++) {
								MaterialNum[i].SetActive( disp );
						}
						// The disabled placeholder is always shown opposite to the detail widgets.
						RepairInfoDisabled.SetActive(!disp);
				}
		}
}
