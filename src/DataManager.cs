/*
 * Keeps the count of birds left and mirrors it into a UI Text whenever it changes through BirdLeft
 * or AddBirds. Writing the public BirdsLeft field directly skips the text update.
 */
using UnityEngine;
using UnityEngine.UI;
public class DataManager : MonoBehaviour {
    public Text birdscounter;
    public int BirdsLeft=10;
    
    // Use this for initialization
    void Start () {
        birdscounter.text = BirdsLeft.ToString();
    }
    public int BirdLeft
    {
        set
        {
            BirdsLeft = value;
            birdscounter.text = BirdsLeft.ToString();
        }
        get
        {
            return BirdsLeft;
        }
    }

    public void AddBirds(int val)
    {
        BirdsLeft += val;
        birdscounter.text = BirdsLeft.ToString();
    }
    // Update is called once per frame
    void Update () {
		
	}
}
