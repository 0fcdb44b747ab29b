/*
 * Spawns reward birds from a prefab through static methods. Start stores the prefab and this
 * instance, so it must run before CreateBirds is called.
 */
using UnityEngine;
using System.Collections;

public class NewBirdCreator : MonoBehaviour {

	public static GameObject newbird;
	public GameObject Bird_To_Create;
	static NewBirdCreator instance;
	static Vector3 spawnposition;

	// Use this for initialization
	void Start () {
		newbird = Bird_To_Create;
		instance = this;
	}

	public static void CreateBirds(int num , Transform t){
		
		// Spawn position is kept statically for the coroutine to read.
		spawnposition = t.position;
		instance.StartCoroutine (CreateNewBirds (num));
	}

	public static IEnumerator CreateNewBirds(int num){
		float delay = 0f;
		// Every bird is created in the same frame. For num 3 the start delays come out as 0, 0.3
		// and 0.6 seconds.
		for (int i = 0; i < num; i++) {
            Debug.Log("I : " + i);
			GameObject bird = Instantiate (newbird, spawnposition, Quaternion.identity);
			bird.GetComponent<NewBirdController> ().starttime = delay;
			delay += 0.3f;
		}
		yield return new WaitForSeconds (0f);
	}
}
