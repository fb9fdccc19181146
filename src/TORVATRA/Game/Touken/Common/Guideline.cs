/*
 * Draws editor gizmo guide lines for a RectTransform. With sideFlag set it draws a horizontal
 * segment centred on the rect's left edge at the object's height. With lengthFlag set it draws a
 * vertical segment centred on the bottom edge at the object's x. Each segment reaches lineLength
 * to both sides.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Common
{
	public class Guideline : MonoBehaviour 
	{
		public bool lengthFlag;
		public bool sideFlag;
		public Color lineColor = Color.cyan;
		[SerializeField][Range(100, 1000)]
		public float lineLength = 500.0f;

		void OnDrawGizmos()
		{
			RectTransform grid = this.transform as RectTransform;
			float posX, posY, posX2, posY2;

			posX = transform.position.x - transform.localPosition.x;
			posY = transform.position.y - transform.localPosition.y;

			Gizmos.color = new Color(lineColor.r, lineColor.g, lineColor.b, lineColor.a);

			// 左側のライン
			if(sideFlag == true){
				// World x of the left edge. With local x 100, width 200, pivot 0.5 and scale 1
				// this gives 100 - 100 + posX = posX.
				posX2 = transform.localPosition.x - (grid.sizeDelta.x * grid.pivot.x) * transform.lossyScale.x + posX;
				Gizmos.DrawLine(new Vector3(posX2 - lineLength,transform.position.y,0.0f),new Vector3(posX2 + lineLength,transform.position.y, 0.0f)  );
			}

			// 下側のライン
			if(lengthFlag == true){
				posY2 = transform.localPosition.y - (grid.sizeDelta.y * grid.pivot.y) * transform.lossyScale.y + posY;
				Gizmos.DrawLine(new Vector3(transform.position.x,posY2 - lineLength,0.0f),new Vector3(transform.position.x,posY2 + lineLength, 0.0f)  );
			}
		}
	}
}
