/*
 * Moves MoveObj along a named waypoint path at a roughly constant speed using iTween, easing the
 * motion through m_curve. Tween collects every TweenPath on this object by name, copies the
 * waypoint positions and runs Move. Move calls movePath each frame until progress reaches 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TORVATRA.Game.Touken.Common
{
	public class TweenPathManager : TORVATRAMonoBehaviour
	{
		public Dictionary<string, List<RectTransform>> stageData;

		public TweenPath[] hingeJoints;

		bool MoveFlag = false;

		[SerializeField, Range(0.1f, 5.0f)]
		public float MoveTime = 0.7f;

		public GameObject MoveObj;

		Vector3[] vec;

		public AnimationCurve m_curve;

		private float m_Speed = 1f;

		private string m_Path;

		private float m_RealPercentToMove = 0f;

		private float m_RealOnePercent = 0f;

		private float m_PathLength;

		private float m_PathOnePercent = 0f;

		private float m_NewPercentPosition = 0f;

		private float passedTime = 0;
		private int sec;
		private float per;

		public void Initialize()
		{
			this.stageData = new Dictionary<string, List<RectTransform>>();
			this.hingeJoints = base.gameObject.GetComponents<TweenPath>();
			foreach (TweenPath tp in hingeJoints)
			{
				// Dictionary.Add throws if two TweenPath components share a pathName.
				this.stageData.Add(tp.pathName, tp.path);
			}
		}

		public IEnumerator Tween(string pathName)
		{
			this.Initialize();
			var drawdatas = this.stageData[pathName];
			this.vec = new Vector3[drawdatas.Count];
			for (int i = 0; i < drawdatas.Count; i++)
			{
				// World positions are copied now, so waypoints that move during the tween are not
				// followed.
				vec[i] = drawdatas[i].position;
			}
			yield return base.StartCoroutine(Move(vec));
		}

		private IEnumerator Move(Vector3[] MovePos)
		{
			this.MoveFlag = true;
			m_NewPercentPosition = 0;
			m_PathLength = iTween.PathLength(MovePos);
			// Real length of one tenth of the path.
			m_RealOnePercent = m_PathLength * 0.1f;
			while (MoveFlag)
			{
				movePath();
				yield return null;
			}
			MoveFlag = false;
		}

		private void movePath()
		{
			passedTime += Time.deltaTime;
			sec = (int)passedTime;
			per = passedTime - sec;
			// Measures the distance that the next tenth of iTween's path percent covers at this
			// point. The ratio then rescales the step so that equal time covers equal distance.
			m_PathOnePercent = Vector3.Distance(iTween.PointOnPath(vec, m_NewPercentPosition), iTween.PointOnPath(vec, m_NewPercentPosition + 0.1f));
			float Ratio = m_RealOnePercent / m_PathOnePercent;
			m_RealPercentToMove = MoveTime * Time.deltaTime;
			// With a ratio of 1, each second adds MoveTime * 0.2. The default 0.7 gives 0.14 per
			// second, about 7.1 s for the whole path, and the allowed range of 0.1 to 5 spans 50 s
			// down to 1 s.
			m_NewPercentPosition += (m_RealPercentToMove * Ratio * 0.2f);
			// m_curve maps linear progress to a path percent, which eases the motion. It must be
			// assigned before the tween runs.
			float curvePer = m_curve.Evaluate(m_NewPercentPosition);
			iTween.PutOnPath(MoveObj, vec, curvePer);
			if (m_NewPercentPosition >= 1.0f)
			{
				MoveFlag = false;
			}
		}

		private void complete()
		{
			MoveFlag = false;
		}
	}
}
