/*
 * Keeps one battle member's display references and HP values, and plays that member's
 * step-forward, damage-number, slash and knock-back animations. The animation methods take the
 * member's GameObject and read that object's MemberStatus for side, HP and layers. The damage
 * slots, the slash parent and the rest positions come from the instance the method is called on.
 * PlayDamage first subtracts every JSON damage entry from the member's HP fields, then spawns
 * number prefabs under fixed slots and at most one slash effect under mPlayerD. Movement uses
 * iTween value tweens whose callbacks write RectTransform.anchoredPosition directly.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using LitJson;
using TORVATRA.Game.Touken.ViewHelper;

using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.Battle
{
    public class MemberStatus : TORVATRAMonoBehaviour
    {
        //刀剣/端末のステータス
        public int serialID;
        public int swordId;
        /// <summary>
        /// Flips movement direction: PlayForward and PlayBackward multiply their offsets by -1 when
        /// this is set and by 1 otherwise.
        /// </summary>
        public bool isEnemy;
        public bool isSerious;
        public bool hasPlayedMinorInjuredVoice;
        public bool hasPlayedCriticalEffect;
        public bool hasPlayedDamageScratchEffect;
        public int type;
        /// <summary>
        /// Rest x positions for the mPlayerL and mPlayerD layers; PlayBackward sends each layer to
        /// this value plus the knock-back offset.
        /// </summary>
        public float defaultAnchoredPosL;
        public float defaultAnchoredPosD;
        //刀剣アイコン読み込み用
        public SwordInfoAssetBundle swordIcons;

        //各種Objectをアタッチする
        public GameObject mPlayerL;
        public Animator mMemberEffectAnimator;
        //Typeの上にくる
        public Image mCharaFace;
        //charaBackの下にある
        public Image mDamageState;
        public GameObject mDownLayer;
        //charaBackの上にある
        public Image mSwordTypeBack;
        public Image mSwordTypeName;
        public Image mCharaBack;
        public GameObject mRankUp;
        public GameObject mUltimateSymbol;
        public GameObject mSymbol;
        public RectTransform mHpGauge;
        public Text mHpText;
        public Image[] mRarity;
        public GameObject mUmaIcon;
        public Image[] mTousouIcon;
        public Image[] mTousouBack;
        public RectTransform[] mTousouHpMeter;
        public Text[] mTousouHpNum;

        public GameObject mPlayerD;
        /// <summary>
        /// Number-slot parents for the member's own damage, indexed by damage entry; the array
        /// length caps how many entries PlayDamage shows at all.
        /// </summary>
        public GameObject[] mPlayerDamage;
        /// <summary>
        /// Each soldier column needs three slots, because PlayDamage picks the slot as the entry
        /// index modulo 3.
        /// </summary>
        public GameObject[] mTousou1Damage;
        public GameObject[] mTousou2Damage;
        public GameObject[] mTousou3Damage;
        //各ステータス記録用の変数
        public int mHp;
        public int mMaxHp;
        /// <summary>
        /// PlayDamage subtracts into indexes 0 to 2, so this array needs at least three elements.
        /// </summary>
        public int[] mTousouHp;
        public int[] mTousouMaxHp;

        private void Start()
        {
        }
        #region Util
        public bool isHpMax()
        {
            return (mHp == mMaxHp) ? true : false;
        }
        /// <summary>
        /// Both checks use the level that PartyHelper.getInjury returns for the current and maximum
        /// HP. Level 1 or higher counts as minor injury and level 2 or higher as injury, so any
        /// member for which isInjury is true also passes isMinorInjury.
        /// </summary>
        public bool isMinorInjury()
        {
            return ((PartyHelper.getInjury(mHp, mMaxHp) >= 1)) ? true : false;
        }
        public bool isInjury()
        {
            return ((PartyHelper.getInjury(mHp, mMaxHp) >= 2)) ? true : false;
        }
        #endregion

        /// <summary>
        /// Nudges the member 7 units toward the sign given by isEnemy over 0.1 s, holds for 1.1 s
        /// through a tween whose update does nothing, then steps back by the same 7. Example: a
        /// player at x 100 moves to 107, waits, and returns to 100; an enemy at 100 goes to 93 and
        /// back. The return is relative to the x at that moment, so any other move in between
        /// shifts the final position.
        /// </summary>
        public void PlayForward(GameObject member)
        {
            var firstPos = member.GetComponent<RectTransform>();
            var status   = member.GetComponent<MemberStatus>();
            var sigh     = (status.isEnemy) ? -1 : 1;
            var forwardNum = sigh * 7;

            //この変数を作らないと余分に8ピクセルほど前進してしまう
            iTween.ValueTo(member, iTween.Hash(
                "from"         , firstPos.anchoredPosition.x, 
                "to"           , forwardNum + firstPos.anchoredPosition.x, 
                "time"         , 0.1f, 
                "onupdate"     , (System.Action<object>)((value) =>
                {
                    firstPos.anchoredPosition = new Vector2((float)value, firstPos.anchoredPosition.y);
                }),
                "oncomplete"   , (System.Action<object>)((value2) => 
                {
                    iTween.ValueTo(member, iTween.Hash(
                        "from"         , firstPos.anchoredPosition.x, 
                        "to"           , firstPos.anchoredPosition.x, 
                        "time"         , 1.1f, 
                        "onupdate"     , (System.Action<object>)((value) =>
                        {
                        }),
                        "oncomplete"   , (System.Action<object>)((value) =>
                        {
                            firstPos.anchoredPosition = new Vector2(-forwardNum + firstPos.anchoredPosition.x, firstPos.anchoredPosition.y);
                        })
                    ));
                })
            ));
        }

        /// <summary>
        /// Shorthand for the form that is not a two-sword attack.
        /// </summary>
        public void PlayDamage(GameObject member, JsonData json_damage, GameObject damageNumPrefab, GameObject damageSlashEffectPrefab)
        {
            PlayDamage(member, json_damage, damageNumPrefab, damageSlashEffectPrefab, false);
        }

        /// <summary>
        /// Each entry in json_damage carries sword, soldier1, soldier2 and soldier3 values that are
        /// parsed as integers, and a non-numeric value throws FormatException. A null list changes
        /// no HP and spawns no numbers, but the slash step below can still run.
        /// </summary>
        public void PlayDamage(GameObject member, JsonData json_damage, GameObject damageNumPrefab, GameObject damageSlashEffectPrefab, bool isTwoSwordAttack)
        {
            var status = member.GetComponent<MemberStatus>();

            //受けたダメージに応じたHP計算
            if( json_damage != null )
            {
                // Every entry is subtracted before any number appears, so the HP fields already
                // hold their final values while the animations play. Example: entries with sword
                // values 3 and 5 lower mHp by 8.
                for (var i = 0; i < json_damage.Count; i++)
                {
                    var d = json_damage[i];
                    status.mHp      -= int.Parse(d["sword"].ToString());
                    status.mTousouHp[0] -= int.Parse(d["soldier1"].ToString());
                    status.mTousouHp[1] -= int.Parse(d["soldier2"].ToString());
                    status.mTousouHp[2] -= int.Parse(d["soldier3"].ToString());
                }
            }

            // The Animator integer that staggers number pop-ups; two-sword attacks use a separate
            // parameter name.
            var delayTypeName = (isTwoSwordAttack) ? "TwoSwordDelayType" : "DamageDelayType";

            var slashEffectNum = 0;
            var isTousouDamaged = false;
            for (var i = 0; json_damage != null && i < json_damage.Count; i++)
            {
                var d = json_damage[i];
                var isDamaged = false;

                var sword       = int.Parse(d["sword"].ToString());

                //多刀の場合はView側の不正なダメージが計算される不具合が発覚した
                if (i >= mPlayerDamage.Length)
                {
                    continue;
                }

                // Sword numbers show only for positive damage in the first six entries. The delay
                // value is the entry position plus one, so entry 0 gets 1 and entry 2 gets 3.
                if (sword > 0 && i < 6)
                {
                    isDamaged = true;

                    var objDamage      = InstantiateDamagePrefabToObject(damageNumPrefab, mPlayerDamage[i], sword.ToString());
                    // The name suffix tags the number's GameObject with its entry index.
                    objDamage.name = objDamage.name + "___Num___"+i + "___";

                    objDamage.GetComponent<Animator>().SetInteger(delayTypeName, 1 + i);
                }

                for (var j = 0; j < 3; j++)
                {
                    if (status.mTousouHpNum == null || status.mTousouHpNum[j].text != string.Empty 
                        || status.mTousouHpNum[j].text != "0")
                    {
                        // Soldier columns 1 to 3 map to mTousou1Damage through mTousou3Damage. The
                        // delay value here is the column plus one, so every entry that damages
                        // soldier 2 gets delay 2.
                        var tousou = int.Parse(d["soldier" + (1 + j)].ToString());
                        if (tousou > 0)
                        {
                            isTousouDamaged = true;
                            isDamaged = true;
                            GameObject objTousouDamage;
                            switch (j)
                            {
                                case 0 :
                                    // For i below 3 this is i, otherwise i % 3, so entry 4 reuses
                                    // slot 1.
                                    objTousouDamage = mTousou1Damage[(i < 3) ? i : i % 3]; 
                                    break;
                                case 1 :
                                    objTousouDamage = mTousou2Damage[(i < 3) ? i : i % 3]; 
                                    break;
                                case 2 :
                                    objTousouDamage = mTousou3Damage[(i < 3) ? i : i % 3]; 
                                    break;
                                default :
                                    objTousouDamage = mTousou1Damage[(i < 3) ? i : i % 3];
                                    break;
                            }
                            var objDamage = InstantiateDamagePrefabToObject(damageNumPrefab, objTousouDamage, tousou.ToString());
                            var delayTypeNameTousou = (isTwoSwordAttack) ? "TwoSwordTousouDelayType" : "DamageDelayType";

                            objDamage.GetComponent<Animator>().SetInteger(delayTypeNameTousou, 1 + j);
                        }
                    }
                }

                // An entry with any positive sword or soldier damage counts once, however many
                // numbers it produced.
                if (isDamaged) {
                    slashEffectNum++;
                }
            }

            // 多刀の場合はプレハブ上の前後の違いにより挙動を分ける。
            if (damageSlashEffectPrefab != null)
            {
                // When a prefab is given, a two-sword attack always spawns one effect, even with
                // no damage entries. It sets the soldier flag if any entry hit a soldier and the
                // sword flag otherwise.
                if (isTwoSwordAttack) {
                    var damageSlashEffect = InstantiatePrefabToObject(damageSlashEffectPrefab, mPlayerD);
                    if (isTousouDamaged) {
                        //Animator上のTwoSwordTousouDamageFlgをtrueにする
                        var animator = damageSlashEffect.GetComponent<Animator>();
                        animator.SetBool("TwoSwordTousouDamageFlg", true);

                    }
                    else {

                        //Animator上のTwoSwordSwordDamageFlgをtrueにする
                        var animator = damageSlashEffect.GetComponent<Animator>();
                        animator.SetBool("TwoSwordSwordDamageFlg", true);
                    }
                }
                else {
                    // Otherwise one effect plays only for 1 to 3 damaged entries, and
                    // SlashTimesNum receives that count; a count of 0, or of 4 and more, spawns
                    // nothing. Example: two damaged entries set SlashTimesNum to 2.
                    if (slashEffectNum > 0 && slashEffectNum < 4)
                    {
                        var damageSlashEffect = 
                            InstantiatePrefabToObject(damageSlashEffectPrefab, mPlayerD);

                        //Animator上のSlashTimesNumに帰ってきたダメージの数を設定する
                        var animator = damageSlashEffect.GetComponent<Animator>();
                        animator.SetInteger("SlashTimesNum", slashEffectNum);
                    }
                }
            }
        }

        /// <summary>
        /// Shifts the member's two layers by backwardPos tenths of 120 units, with the same sign
        /// rule as PlayForward. Example: backwardPos 5 gives 60 for a player and -60 for an enemy,
        /// and backwardPos 0 puts the layers back at their rest positions. Targets are measured
        /// from this instance's defaultAnchoredPosL and defaultAnchoredPosD, not from the current
        /// x.
        /// </summary>
        public void PlayBackward(GameObject member, int backwardPos)
        {
            var status   = member.GetComponent<MemberStatus>();
            var memberL = status.mPlayerL;
            var memberD = status.mPlayerD;

            var firstPosL = memberL.GetComponent<RectTransform>();
            var firstPosD = memberD.GetComponent<RectTransform>();
            var sigh      = (status.isEnemy) ? -1 : 1;
            var movePos   = sigh * 120f * backwardPos / 10f;

            // A zero-length tween runs first, then a 0.3 s slide of mPlayerL to its target. The
            // mPlayerD tween has an empty update, so that layer stays put for 0.4 s and then jumps
            // to its target in the completion callback.
            iTween.ValueTo(memberL, iTween.Hash(
                "from"         , firstPosL.anchoredPosition.x, 
                "to"           , firstPosL.anchoredPosition.x,
                "time"         , 0f, 
                "onupdate"     , (System.Action<object>)((value) =>
                {
                }),
                "oncomplete"   , (System.Action<object>)((value) =>
                {
                    iTween.ValueTo(memberL, iTween.Hash(
                        "from"         , firstPosL.anchoredPosition.x, 
                        "to"           , (movePos + defaultAnchoredPosL), 
                        "time"         , 0.3f, 
                        "onupdate"     , (System.Action<object>)((value2) =>
                        {
                            firstPosL.anchoredPosition = new Vector2((float)value2, firstPosL.anchoredPosition.y);
                        }),
                        "oncomplete"   , (System.Action<object>)((value2) =>
                        {
                            iTween.ValueTo(memberD, iTween.Hash(
                                "from"         , firstPosD.anchoredPosition.x, 
                                "to"           , defaultAnchoredPosD, 
                                "time"         , 0.4f, 
                                "onupdate"     , (System.Action<object>)((value3) =>
                                {
                                }),
                                "oncomplete"   , (System.Action<object>)((value3) =>
                                {
                                    firstPosD.anchoredPosition = new Vector2(movePos + defaultAnchoredPosD, firstPosD.anchoredPosition.y);
                                })
                            ));
                        })
                    ));
                })
            ));
        }

        /// <summary>
        /// Parents a new copy of the prefab under targetObject with worldPositionStays false. It
        /// then restores the copy's own scale and anchoredPosition, so both match the prefab rather
        /// than the parent. The prefab needs a RectTransform, and the caller also reads an Animator
        /// from the copy.
        /// </summary>
        private GameObject InstantiatePrefabToObject(GameObject prefab, GameObject targetObject) {
            global::UnityEngine.GameObject gameObject =
                Object.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as
                    global::UnityEngine.GameObject;

            Vector3 baseLocalScale = gameObject.transform.localScale;
            Vector2 baseAnchor     = gameObject.GetComponent<RectTransform>().anchoredPosition;
            gameObject.transform.SetParent(targetObject.transform, false);
            gameObject.transform.localScale = baseLocalScale; //親のtransformが変化した影響を受けないための対策
            gameObject.GetComponent<RectTransform>().anchoredPosition = baseAnchor;

            return gameObject;
        }
        /// <summary>
        /// Places the copy the same way as InstantiatePrefabToObject, but writes the number text
        /// before parenting. The prefab must carry a DamageNumContent with damageNumText assigned,
        /// plus the Animator that the caller sets.
        /// </summary>
        private GameObject InstantiateDamagePrefabToObject(GameObject prefab, GameObject targetObject, string damageText) {
            global::UnityEngine.GameObject gameObject =
                Object.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as
                    global::UnityEngine.GameObject;

            Vector3 baseLocalScale = gameObject.transform.localScale;
            Vector2 baseAnchor     = gameObject.GetComponent<RectTransform>().anchoredPosition;
            gameObject.GetComponent<DamageNumContent>().damageNumText.text = damageText;
            gameObject.transform.SetParent(targetObject.transform, false);
            gameObject.transform.localScale = baseLocalScale; //親のtransformが変化した影響を受けないための対策
            gameObject.GetComponent<RectTransform>().anchoredPosition = baseAnchor;

            return gameObject;
        }

    }

}
