using UnityEngine;

/// <summary>
/// Waits starttime seconds, then eases toward "CounterPosition". It is destroyed after 5 s
/// regardless.
/// </summary>
public class NewBirdController : MonoBehaviour {

	public Transform target;
	public float starttime , movespeed = 3f;
	private float time;
	
	// Use this for initialization
	void Start () {
		target = GameObject.FindGameObjectWithTag ("CounterPosition").transform;
		Destroy (gameObject , 5f);
	}
	
	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;
		if (time > starttime) {
			// Moves a fixed fraction per frame, so it slows near the target and its pace varies
			// with frame rate.
			transform.position = Vector3.Slerp (transform.position, target.position, Time.deltaTime * movespeed*0.5f);
		}
	}


}
