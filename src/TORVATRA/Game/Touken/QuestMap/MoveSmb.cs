/*
 * Moves the player's piece along a road when the move state is entered. It names the path
 * "previous-current" from the previous square and APIValue's square_id, then finds the TweenPath
 * with that name on the road map. It compares the piece's horizontal facing with the path's
 * left-right direction and calls ReverseHorse to flip and move, or MoveHandler to move only.
 * PreviousSquare lives on this behaviour instance between entries, and Move is cleared on exit.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class MoveSmb : TORVATRAStateMachineBehaviour
	{
		public APIValue APIValue;

		private QuestMapParameter Param;

		private string PathName;

		private bool ReverseFlag;

		private int PreviousSquare;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			// Zero means there has been no earlier move, so the first path starts at square 1; a
			// first entry with square_id 3 gives "1-3".
			if (PreviousSquare == 0)
			{
				PreviousSquare = 1;
			}
			PathName = PreviousSquare.ToString() + "-" + APIValue.QuestMap.square_id;
			// Stays 0 unless a flip is chosen, and is only passed on to ReverseHorse.
			float scaleX = 0f;
			TweenPath[] components = animator.gameObject.GetComponent<QuestMapScript>().RoadMapObj.GetComponents<TweenPath>();
			foreach (TweenPath tweenPath in components)
			{
				if (!(tweenPath.pathName == PathName))
				{
					continue;
				}
				// A piece x scale of -1 needs flipping when the path runs left to right (first
				// point x smaller than last x); the else branch mirrors this for a piece at scale
				// 1 on a right-to-left path.
				if (animator.gameObject.GetComponent<QuestMapScript>().Horse.GetComponent<PieceIconContentScript>().PieceEventContent.GetComponent<RectTransform>().localScale.x == -1f)
				{
					if (tweenPath.path[0].anchoredPosition.x < tweenPath.path[tweenPath.path.Count - 1].anchoredPosition.x)
					{
						scaleX = 1f;
						ReverseFlag = true;
					}
					else
					{
						ReverseFlag = false;
					}
				}
				else if (tweenPath.path[0].anchoredPosition.x > tweenPath.path[tweenPath.path.Count - 1].anchoredPosition.x)
				{
					scaleX = -1f;
					ReverseFlag = true;
				}
				else
				{
					ReverseFlag = false;
				}
			}
			// If no path matched the name, ReverseFlag keeps its value from the previous entry.
			if (!ReverseFlag)
			{
				animator.gameObject.GetComponent<QuestMapScript>().MoveHandler(PathName);
			}
			else
			{
				animator.gameObject.GetComponent<QuestMapScript>().ReverseHorse(PathName, scaleX);
			}
			// Saved after moving so the next entry starts from here; squares 3 then 5 give the
			// path "3-5".
			PreviousSquare = APIValue.QuestMap.square_id;
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param.Move = false;
		}
	}
}
