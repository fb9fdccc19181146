/*
 * Static helpers that step a GameObject's local x or y by vec on each call. Each returns false
 * while the object is still closer than the size of dist to before. It then snaps the object to
 * before + dist and returns true, and the squared comparison works for either sign. With before 0,
 * dist 100 and vec 30, the calls give 30, 60 and 90, then 120, which is snapped to 100.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Common
{
	//独自ロジック用
	public class ObjectMove : TORVATRAMonoBehaviour{

		public static bool MoveObjectX(GameObject obj,float before,float dist,float vec){
			Vector3 pos = obj.transform.localPosition;
			obj.transform.localPosition = new Vector3(pos.x + vec, pos.y, pos.z);

			if((before - obj.transform.localPosition.x) * (before - obj.transform.localPosition.x) < dist*dist)
				return false;
			obj.transform.localPosition = new Vector3(before + dist, pos.y, pos.z);
			return true;
		}
		public static bool MoveObjectY(GameObject obj,float before,float dist,float vec){
			Vector3 pos = obj.transform.localPosition;
			obj.transform.localPosition = new Vector3(pos.x, pos.y + vec, pos.z);
			if((before - obj.transform.localPosition.y) * (before - obj.transform.localPosition.y) < dist*dist)
				return false;
			obj.transform.localPosition = new Vector3(pos.x, before + dist, pos.z);
			return true;
		}
	}
}
