using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RandomBackground : MonoBehaviour {
    public Image BgImage;
    public Sprite[] bgimages;

	// Use this for initialization
	void Start () {
        // Int Random.Range excludes the max, so the index runs 0 to Length-1. An empty array
        // throws.
        BgImage.sprite = bgimages[Random.Range(0, bgimages.Length)];
    }
	
    

	// Update is called once per frame
	void Update () {
        // GetKeyDown reloads once per press of R.
        if (Input.GetKeyDown(KeyCode.R))
        {
            restart();
        }
	}

    public void restart()
    {
      
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
       
    }
}
