/*
 * ScriptableObject that holds the player's session state, including account, level, resources,
 * currencies, item and furniture counts, news and sortie data, and copies parts of server JsonData
 * into it. The set methods each replace one collection from a response section, while
 * UpdateItemNum, UpdateResourceNum and UpdateCurrencyNum overwrite values in place. UpdateItemNum
 * and getItemNum need item to be assigned first, as setItem does.
 */
using System.Collections.Generic;
using UniLinq;
using LitJson;

using TORVATRA.Game.Touken.Util;

using System;

namespace TORVATRA.Game.Touken.Conf
{
    public class PlayerData : UnityEngine.ScriptableObject
    {
        public string userId;
        public string passwd;
        public string name;
        public int level;
        public int exp;
        public int max_sword;
        public int max_equip;
        public string duty_end_time = string.Empty;
        public int tutorial;
        public bool isCooperate = false; // 持ち帰りプレゼントを受け取ったとき、trueにする
        public List<int> news_id;
        public int secretary;                  // 秘書刀ID
        public int secretary_serial_id;        // 秘書刀ID(序列)
        public int secretary_hp;               // 秘書刀HP
        public int secretary_hp_max;           // 秘書刀HP(最大値)
        public int money;
        /// <summary>
        /// Keyed by item ID with the held count as value; it starts null and Unity does not
        /// serialize dictionaries, so it must be assigned before UpdateItemNum or getItemNum run.
        /// </summary>
        public Dictionary<int, int> item; // 所持アイテム
        public int max_party;  // 最大部隊数
        public int forge_slot; // 打刀場解放数(ログインで必要)
        public int repair_slot; // 手入部屋解放数(ログインで必要)
        public Dictionary<int, int> furniture; //ゲットした部屋モノ
        public int furniture_id;
        public int bill; //刀解材料
        public int charcoal;
        public int steel;
        public int coolant;
        public int file;
        public List<Dictionary<string, string>> news;
        public List<int> leave; //ゲットした離れIdリスト
        public List<Dictionary<string, int>> back; //刀剣再生リスト
        //DUTY情報
        public Dictionary<string, JsonData> MemberInfo = new Dictionary<string, JsonData>();
        public int episode_id;     // 敵陣id
        public int field_id;       // 戦場id
        public int event_id;       // event敵陣id
        public int event_field_id; // event戦場id
        public int event_layer_num;// ゲージ数
        public int layer_num;      // ゲージ数
        public JsonData PartyInfo; // DUTYの部隊
        public int missionCount;
        public int point;
        public int freePoint;

        public string createdPlayer;

        public bool isGamePlay = false;
        public bool isLogined = false;
        public bool isHomeVoice = false;     // ホーム画面に戻ってきた際に一度だけ秘書刀ボイスを再生
        public bool alreadyHomeOpenFast  = false; // 「トップ上ボタンなど」からホームに自作モーダルなしで戻ってきた際に一度だけ以下の処理
                                                  // ・UgoMainSwordAnim(EnterAnimEx);
                                                  // ・HomeMain.StartVoice(0, false, false);
                                                  // ・StartTurnHomeSecretary();

        public JsonData event_sally_data;
        public JsonData event_sally_data_after;
        public JsonData sally_data;
        public JsonData sally_data_after;

        public void UpdateItemNum(JsonData json, string key)
        {
            // Only IDs 1 to 24 are handled: IDs present in json[key] take their num, missing IDs
            // are added as 0, and counts already stored for missing IDs stay. Example: with item
            // {3: 5} and json[key] holding "1" with num 2, item becomes 1 to 2, 3 to 5 and 0 for
            // the rest; entries above 24 are left as they are.
            for (int i = 1; i <= 24; ++i)
            {
                if(json[key].Contains(i.ToString()))
                {
                    item[i] = JsonUtil.toInt(json[key][i.ToString()]["num"]);
                    continue;
                }
                else if(!item.ContainsKey(i))
                    item[i] = 0;
            }
        }

        /// <summary>
        /// infoを読み込み可能にするため自動アクセスからsetItemをコール
        /// </summary>
        [System.Obsolete("UpdateItemNumを利用すべきです.\nこちらのメソッドでは未入手アイテムの考慮がありません.")]
        public void setItem(JsonData data)
        {
            // Replaces the whole dictionary, so IDs absent from data disappear and getItemNum then
            // reports 0 for them; a repeated consumable_id makes Add throw.
            item = new Dictionary<int, int>();
            foreach (string key in data.Keys)
            {
                item.Add(JsonUtil.toInt(data[key]["consumable_id"]), JsonUtil.toInt(data[key]["num"]));
            }
        }

        /// <summary>
        /// 自動アクセスから飾りアイテムの更新
        /// </summary>
        public void setFurniture(JsonData data)
        {
            furniture = new Dictionary<int, int>();
            foreach (string key in data.Keys)
            {
                // furniture_id takes the ID of the last entry with is_set 1; with none it keeps
                // its previous value. A repeated furniture_id makes Add throw.
                if (JsonUtil.toInt(data[key]["is_set"]) == 1)
                    furniture_id = JsonUtil.toInt(data[key]["furniture_id"]);

                furniture.Add(JsonUtil.toInt(data[key]["furniture_id"]), JsonUtil.toInt(data[key]["is_set"]));
            }
        }

        /// <summary>
        /// 自動アクセスからニュースの更新
        /// </summary>
        public void setNews(JsonData data)
        {
            news = new List<Dictionary<string, string>>();

            // 「android」のタイトルを取り除く
            int cnt = 1;
            for (int i = 0; i < data.Count; ++i)
            {
                Dictionary<string, string> tmp_ = new Dictionary<string, string>();

                // Entries titled android get synthetic IDs A1, A2 and so on in order of
                // appearance; other entries keep their server news_id.
                if (data[i]["title"].ToString() == "android")
                {
                    tmp_.Add("news_id", "A" + cnt);
                    ++cnt;
                }
                else  // 「android」以外は元データの管理処理
                {
                    tmp_.Add("news_id", data[i]["news_id"].ToString());
                }

                tmp_.Add("title", data[i]["title"].ToString());
                tmp_.Add("news", data[i]["news"].ToString());
                tmp_.Add("sortId", i.ToString());

                string date = data[i]["news_date"].ToString();
                string format = "yyyy-MM-dd HH:mm:ss";
                // ParseExact throws FormatException when the text does not match the format. The
                // next line also rewrites news_date in the caller's data, and month and day are
                // not zero-padded, so month 1 day 12 and month 11 day 2 give the same text.
                DateTime dt =  DateTime.ParseExact(date, format, null);
                data[i]["news_date"] = dt.Year.ToString() + dt.Month.ToString() + dt.Day.ToString();
                tmp_.Add("news_date", data[i]["news_date"].ToString());

                string url = TORVATRA.Game.Touken.Common.ToukenAppServerRequest.GetStaticUrl();
                // Image paths are joined to the URL from ToukenAppServerRequest.GetStaticUrl with
                // a slash.
                tmp_.Add("image", url + "/" + data[i]["image"].ToString());

                news.Add(tmp_);
            }

            var tmpArray = news.ToArray();
            // sortId holds each entry's index in data, so ordering by it keeps the input order.
            tmpArray = tmpArray.OrderBy(name => int.Parse(name["sortId"])).ToArray();
            news.Clear();
            for (int i = 0; i < tmpArray.Count(); ++i)
            {
                news.Add(tmpArray[i]);
            }
        }

        /// <summary>
        /// 自動アクセスから離れの更新
        /// </summary>
        public void setLeave(JsonData data)
        {
            leave = new List<int>();

            for (int i = 0; i < data.Count; ++i)
            {
                leave.Add(JsonUtil.toInt(data[i]));
            }
        }

        /// <summary>
        /// 自動アクセスから再生リストの更新
        /// </summary>
        public void setBack(JsonData data)
        {
            back = new List<Dictionary<string, int>>();

            for (int i = 0; i < data.Count; ++i)
            {
                Dictionary<string, int> tmp_ = new Dictionary<string, int>();
                tmp_.Add("sword_id", JsonUtil.toInt(data[i]["sword_id"]));
                tmp_.Add("after_id", JsonUtil.toInt(data[i]["after_id"]));

                back.Add(tmp_);
            }
        }

        /// <summary>
        /// ゲットした刀解材料
        /// </summary>
        public void UpdateResourceNum(JsonData json)
        {
            //resource
            this.bill = int.Parse(json["resource"]["bill"].ToString());
            // Each value goes through int.Parse, which throws on non-integer text; fields are set
            // in order, so a failure leaves bill and any earlier ones already updated.
            this.charcoal = int.Parse(json["resource"]["charcoal"].ToString());
            this.steel = int.Parse(json["resource"]["steel"].ToString());
            this.coolant = int.Parse(json["resource"]["coolant"].ToString());
            this.file = int.Parse(json["resource"]["file"].ToString());
        }

        public void UpdateCurrencyNum(JsonData json)
        {
            this.point = int.Parse(json["currency"]["point"].ToString());
            // The server field point_free feeds freePoint.
            this.freePoint = int.Parse(json["currency"]["point_free"].ToString());
        }

        public int getItemNum(int itemID)
        {
            // Unknown IDs count as 0 rather than throwing KeyNotFoundException.
            if (!item.ContainsKey(itemID))
            {
                return 0;
            }

            return item[itemID];
        }
    }
}
