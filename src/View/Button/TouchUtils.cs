/*
 * Static helpers that test whether a screen position hits a given object and find a touch by its
 * finger id.
 */
using Velrania.Lib.Utils;
using UnityEngine;

namespace Velrania.Lib.View.Button
{
using Camera = UnityEngine.Camera;
public class TouchUtils {
	/// <summary>
	/// 2D colliders are checked first. With crossObject the point only has to lie inside the
	/// collider; otherwise the first 2D raycast hit must be it. A 3D collider needs the first 3D
	/// raycast hit, and with no collider the result is false.
	/// </summary>
	public static bool IsTouched (GameObject target, Vector2 pos, bool crossObject) {
		Camera cam = Utilities.GetCamera();
		if (target.collider2D != null) {
			Vector2 p = cam.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0));
			if (crossObject)
				return target.collider2D.OverlapPoint(p);
			
			Ray ray = cam.ScreenPointToRay(pos);
			RaycastHit2D hit = Physics2D.Raycast (ray.origin, ray.direction);
			return hit.collider == target.collider2D;
		}
		if (target.collider!=null) {
			Ray ray = cam.ScreenPointToRay(pos);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit) && hit.collider == target.collider)
				return true;
		}
		return false;
	}
	
	public static bool IsTouched(GameObject target, Vector2 pos) {
		return IsTouched(target, pos, true);
	}
	
	/// <summary>
	/// Returns null when no current touch has that fingerId.
	/// </summary>
	public static Touch? GetTouchByFingerId( int id ) {
		if (Input.touchCount > 0) foreach (Touch t in Input.touches) if (t.fingerId == id) return t;
		return null;
	}

}
}
