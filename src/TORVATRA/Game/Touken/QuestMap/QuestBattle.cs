using UnityEngine;
using LitJson;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.QuestMap
{
    //クエストマップシーン上に置かれるDMMMonoBehaviourを継承しないクラス
    public class QuestBattle : APIParent
    {
    }
}
