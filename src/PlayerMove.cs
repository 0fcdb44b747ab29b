using UnityEngine;
using System.Collections;

public class PlayerMove : MonoBehaviour {

	public Transform targetposition;

	public Vector3[] pointsarray;
	public NewCurver newcurver;

	public float time = 2f;
	public float speed = 100f;


	void Start(){
		pointsarray = newcurver.patharray;
		StartCoroutine (MoveCoroutine ());
	}

	IEnumerator MoveCoroutine(){
		// Speed is passed in Speed mode, so the marker moves speed units per second, 100 by default.
		// The line after the loop snaps to the last point.
		for (int i = 0; i < pointsarray.Length-1 ; i++) {
			yield return MoveObject.use.Translation (transform, pointsarray [i],pointsarray [i + 1], speed, MoveObject.MoveType.Speed);
		}
		transform.position = pointsarray [pointsarray.Length - 1];
      
    }

   


}
