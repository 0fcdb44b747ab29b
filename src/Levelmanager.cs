/*
 * Sets up the level-select buttons from saved PlayerPrefs. Awake turns on star icons for the first
 * "unlockBtn" buttons. Start makes the buttons clickable up to a separate "levelunlock" count. A
 * click then stores the level number and loads scene 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Levelmanager : MonoBehaviour
{
    public Button[] bttns;
    public int star;
    void Awake()
    {
        // Seeds 1 so the first button is processed on a fresh install.
        if (!PlayerPrefs.HasKey("unlockBtn"))
        {
            PlayerPrefs.SetInt("unlockBtn", 1);
        }

        for (int i = 0; i < PlayerPrefs.GetInt("unlockBtn"); i++)
        {
            // The button at index i belongs to level i + 1. With "Level1Star" at 2, for example,
            // button 0 shows the first two children of "Stars". Any value other than 1 to 3 shows
            // none.
            if (PlayerPrefs.GetInt("Level" + (i + 1) + "Star") == 3)
            {
                bttns[i].transform.FindChild("Stars").transform.GetChild(0).gameObject.SetActive(true);
                bttns[i].transform.FindChild("Stars").transform.GetChild(1).gameObject.SetActive(true);
                bttns[i].transform.FindChild("Stars").transform.GetChild(2).gameObject.SetActive(true);
            }
            else if (PlayerPrefs.GetInt("Level" + (i + 1) + "Star") == 2)
            {
                bttns[i].transform.FindChild("Stars").transform.GetChild(0).gameObject.SetActive(true);
                bttns[i].transform.FindChild("Stars").transform.GetChild(1).gameObject.SetActive(true);
            }
            else if (PlayerPrefs.GetInt("Level" + (i + 1) + "Star") == 1)
            {
                bttns[i].transform.FindChild("Stars").transform.GetChild(0).gameObject.SetActive(true);

            }
        }
    }
	// Use this for initialization
	void Start ()
    {
        // This is a different key from the one Awake uses, so the star count and the clickable
        // count can differ.
        if (!PlayerPrefs.HasKey("levelunlock"))
        {
            PlayerPrefs.SetInt("levelunlock", 1);
        }

        for (int i = 0; i < PlayerPrefs.GetInt("levelunlock"); i++)
        {
            bttns[i].transform.GetComponent<Button>().enabled = true;
            bttns[i].transform.GetComponent<Button>().interactable = true;
            // Turns off the button's second child once the button is usable.
            bttns[i].transform.GetChild(1).transform.gameObject.SetActive(false);
        }

       

	}

	// Update is called once per frame
	void Update () {
	}

    //to load level from level ui menu and load level by their no. 
    public void levelbtnclick(int levelnum)
    {
        // Writes the static field directly. The LEVELS getter returns this value unless a
        // "LevelBtn" key is still pending.
        LEVELS.levelselected = levelnum;
        Application.LoadLevel(1);
    }
}
