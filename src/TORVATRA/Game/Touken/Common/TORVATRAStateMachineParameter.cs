using UnityEngine;

namespace TORVATRA.Game.Touken.Common
{
	// TORVATRAStateMachine用　基底クラス
	public abstract class TORVATRAStateMachineParameter  
	{
	    /// <summary>
	    /// 対象となるアニメーター
		/// </summary>
		private Animator animator;

	    /// <summary>
	    /// コンストラクタ
	    /// </summary>
	    /// <param name="animator">対象となるアニメーター</param>
        public TORVATRAStateMachineParameter(Animator animator)
	    {
		    // Stored through the property with no null check, so subclasses get exactly the
		    // animator passed in.
		    Animator = animator;
	    }

	    /// <summary>
	    /// 対象となるアニメーターを取得・編集する
	    /// </summary>
	    protected Animator Animator
	    {
		    get { return animator; }
		    set { animator = value; }
	    }
	}
} // end of namespace
