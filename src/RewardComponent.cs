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
	/// <summary>
	/// Empty. Start only looks up the DataManager.
	/// </summary>
	public void GiveReward(){
	}
}
