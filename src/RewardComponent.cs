/*
 * Adds IncreaseBird birds to the DataManager count and spawns the same number from this object's
 * position.
 */
using UnityEngine;

public class RewardComponent : MonoBehaviour {

	DataManager dm;
	public int IncreaseBird = 1;
	GamePiece piece;
    Grid gd;

	// Use this for initialization
	void Start () {
		dm = FindObjectOfType<DataManager> ();
	}
	public void GiveReward(){
		dm.AddBirds (IncreaseBird);
		NewBirdCreator.CreateBirds (IncreaseBird, transform);
	}
}
