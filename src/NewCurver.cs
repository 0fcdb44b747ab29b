using UnityEngine;

/// <summary>
/// Holds the map path's points and makes the smooth path from them in Awake, before PlayerMove's
/// Start reads it.
/// </summary>
public class NewCurver : MonoBehaviour {

	public Vector3[] points;
	public float smoothness = 1f;
	public Vector3[] patharray;

	void Awake () {
		patharray = Curver.MakeSmoothCurve (points, smoothness);
	}
}
