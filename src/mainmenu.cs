/*
 * Main menu panel switching, quit confirmation and a sound toggle. Each button callback shows one
 * panel and hides another. The sound toggle swaps the button sprite and mutes or restores one
 * AudioSource. Start also calls AdsManager to show a banner and an interstitial.
 */
using UnityEngine;
using UnityEngine.UI;

public class mainmenu : MonoBehaviour {

    public GameObject mainpanel;
    public GameObject levelpanel;
    public GameObject exitpanel;
    public bool sound;
    public Sprite soundon;
    public Sprite soundof;
    public GameObject soundbtn;
    public GameObject SoundObject;   
	// Use this for initialization
	void Start ()
    {
        AdsManager.ShowBanner();
        AdsManager.ShowAdmobInterstitial();
        // This starts as true regardless of the AudioSource's current volume, so the first toggle
        // always mutes.
        sound = true;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // GetKey fires on every frame the key is held. Repeating it only reapplies the same panel
        // states.
        if (Input.GetKey(KeyCode.Escape))
        {
            mainpanel.gameObject.SetActive(false);
            exitpanel.gameObject.SetActive(true);
        }
	
	}

    public void playbtnclick()
    {
        mainpanel.gameObject.SetActive(false);
        levelpanel.gameObject.SetActive(true);
    }

    public void morebtnclick()
    {

        // Opens the same external page as sharebtn.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.selrevex.racewar&hl=en");
    }

    public void sharebtn()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.selrevex.racewar&hl=en");
    }

    public void soundbtnclick()
    {
        sound = !sound;

        // The two checks exclude each other, so exactly one branch runs per click.
        if (sound)
        {
            soundbtn.GetComponent<Image>().sprite = soundon;
            SoundObject.GetComponent<AudioSource>().volume = 1;

        }

        if (!sound)
        {
            soundbtn.GetComponent<Image>().sprite = soundof;
            // Only the AudioSource on SoundObject is muted; other sources keep their volume.
            SoundObject.GetComponent<AudioSource>().volume = 0;
        }
    }

    public void yesbtnclick()
    {
        Application.Quit();
    }

    public void nobtnclick()
    {
        exitpanel.gameObject.SetActive(false);
        mainpanel.gameObject.SetActive(true);
    }

    public void levelbackbtnclick()
    {
        levelpanel.gameObject.SetActive(false);
        mainpanel.gameObject.SetActive(true);
    }
}
