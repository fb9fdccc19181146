using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.World.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.World
{
    /// <summary>
    /// とりあえず実装用のステート
    /// 動作説明
    /// 
    /// 画角ロード → 通常状態
    /// 
    /// ロード中にネットのバグかなんかで
    /// パケットとれないと無限ループ
    /// → リロード
    /// </summary>
    public class StartSmb : TORVATRAStateMachineBehaviour
    {
        WorldParameter Param;

        /// <summary>
        /// ステート侵入時に呼び出される
        /// </summary>
        /// <param name="animator"></param>
        /// <param name="stateInfo"></param>
        /// <param name="layerIndex"></param>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new WorldParameter(animator);
            // Run is called on every entry; the animator's object must carry a WorldManager.
            animator.GetComponent<WorldManager>().Run();
        }
    }
}
