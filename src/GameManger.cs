/*
 * Runs one level's UI and its end-of-level flow. Awake reads the selected level's move limit and
 * fruit targets from lvl and fills the texts. The UserScore, UserMove and Berry setters keep their
 * Text fields in sync. Each frame, Update refreshes the collected counters and opens the pause
 * panel on Escape. Once moves reach zero or levelcomplete is set, it disables the grid and starts
 * the fail or completion coroutine exactly once. Completion rates stars from the moves left, saves
 * the best rating in PlayerPrefs and shows the complete panel. Button handlers reset time scale
 * and static Grid state before loading scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManger : MonoBehaviour {
    public GameObject playpanel, completepanel, failpanel,pausepanel;
    /// <summary>
    /// Polled by Update; setting levelcomplete true ends the level as won unless it has already
    /// ended.
    /// </summary>
    public bool levelcomplete, levelfail;
    public Text scoretext, movetext, berrytext, TotlApple, TotaleOrange, TotalPear, getappletext, getorangetext, getpeartext;
    public Text levelComplteScoreText,levelnumbertext;
    public LEVELS lvl;
    public bool isover;
    public Sprite fillstar;
    public int star;
    public int totalapples,totalorange,totalpear;
    public int currentapple, currentorange, currentpear;
    public Grid gr;
    public GameObject starpanel;
    int berry;
    int move;
    int userscore;

    public int UserScore
    {
        set
        {
            userscore = value;
            scoretext.text = userscore.ToString();
        }
        get
        {
            return userscore;
        }
    }

    public int UserMove
    {
        set
        {
            move = value;
            movetext.text = move.ToString();
        }
        get
        {
            return move;
        }
    }

    /// <summary>
    /// Besides berry, the setter also refreshes all three collected-fruit counters.
    /// </summary>
    public int Berry
    {
        set
        {
            berry = value;
            berrytext.text = berry.ToString();
            getappletext.text = currentapple.ToString();
            getorangetext.text = currentorange.ToString();
            getpeartext.text = currentpear.ToString();
        }
        get
        {
            return berry;
        }
    }


	// Use this for initialization
	void Awake ()
    {
        levelnumbertext.text = lvl.LevelSelected.ToString();
        // LevelSelected is 1-based, hence the -1 when indexing Levels.
        move = lvl.Levels[lvl.LevelSelected - 1].TOTALMOVE;
        movetext.text = move.ToString();
        berry = 0;
        berrytext.text = berry.ToString();
        totalapples = lvl.Levels[lvl.LevelSelected - 1].TotalApple;
        totalorange= lvl.Levels[lvl.LevelSelected - 1].totalornage;
        totalpear = lvl.Levels[lvl.LevelSelected - 1].totalpear;
        // Targets are shown as "/n" beside the collected counts.
        TotlApple.text ="/"+totalapples.ToString();
        TotaleOrange.text = "/"+totalorange.ToString();
        TotalPear.text = "/"+totalpear.ToString();
        getappletext.text = currentapple.ToString();
        getorangetext.text = currentorange.ToString();
        getpeartext.text = currentpear.ToString();
    }

    private void Start()
    {
        AdsManager.ShowBanner();
    }

    // Update is called once per frame
    void Update () {
        getappletext.text = currentapple.ToString();
        getorangetext.text = currentorange.ToString();
        getpeartext.text = currentpear.ToString();

        // GetKey is true on every frame the key is held; Time.timeScale 0 freezes scaled waits
        // until a button sets it back to 1.
        if (Input.GetKey(KeyCode.Escape))
        {
            Time.timeScale = 0;
            playpanel.gameObject.SetActive(false);
            pausepanel.gameObject.SetActive(true);
        }

        // isover makes the fail sequence start only once.
        if (move == 0 && !isover)
        {
            isover = true;
            // Disabling the Grid component stops its per-frame updates, so no further moves are
            // taken during the end sequence.
            gr.enabled = false;
            StartCoroutine(levelfailwait());
        }
        if (levelcomplete && !isover)
        {
            isover =true;
            gr.enabled = false;
            StartCoroutine(LevelCom());
        }


    }

    IEnumerator levelfailwait()
    {
        yield return new WaitForSeconds(0.8f);
       
        playpanel.gameObject.SetActive(false);
        failpanel.gameObject.SetActive(true);
        AdsManager.ShowAdmobInterstitial();
    }



    public void restartbtnclick()
    {
        Time.timeScale = 1;
        // Static fields survive a scene reload, so they are reset here by hand; Time.timeScale
        // also persists across loads.
        Grid.number = 0;
        currentapple = 0;
        currentorange = 0;
        currentpear = 0;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void resumebtnclick()
    {
        Time.timeScale = 1;
        pausepanel.gameObject.SetActive(false);
        playpanel.gameObject.SetActive(true);
    }

    public void homebtnclick()
    {
        Time.timeScale = 1;
        Grid.number = 0;
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Unlike Escape, this leaves Time.timeScale unchanged.
    /// </summary>
    public void pausebtnclick()
    {
        playpanel.gameObject.SetActive(false);
        pausepanel.gameObject.SetActive(true);
        AdsManager.ShowAdmobInterstitial();
    }

    IEnumerator LevelCom()
    {
        yield return new WaitForSeconds(0.5f);
        int target = lvl.Levels[lvl.LevelSelected - 1].TOTALMOVE;
        // Example: a target of 20 gives 20/1.4 ≈ 14.29, and the integer division 20/3 gives 6.
        // Ending with 15 or more moves earns 3 stars, 6 to 14 earns 2, and fewer than 6 earns 1.
        // Stars are filled left to right from child 0.
        if (move>=target/1.4f)
        {
            star = 3;
            starpanel.transform.GetChild(0).GetComponent<Image>().sprite = fillstar;
            starpanel.transform.GetChild(1).GetComponent<Image>().sprite = fillstar;
            starpanel.transform.GetChild(2).GetComponent<Image>().sprite = fillstar;
        }
        else if (move>=target/3 && move<target/1.4f)
        {
            star = 2;
            starpanel.transform.GetChild(0).GetComponent<Image>().sprite = fillstar;
            starpanel.transform.GetChild(1).GetComponent<Image>().sprite = fillstar;

        }
        else if (move<target/3)
        {
            star = 1;
            starpanel.transform.GetChild(0).GetComponent<Image>().sprite = fillstar;

        }



        // The key is "Level" + number + "Star". It is written on the first completion, and after
        // that only when the new rating is higher.
        if (!PlayerPrefs.HasKey("Level"+ lvl.LevelSelected+"Star"))
        {
            PlayerPrefs.SetInt("Level" + lvl.LevelSelected + "Star", star);
        }
        else if (star > PlayerPrefs.GetInt("Level" + lvl.LevelSelected + "Star"))
        {
            Debug.Log("inside else");
            PlayerPrefs.SetInt("Level" + lvl.LevelSelected + "Star", star);
        }


        levelComplteScoreText.text = userscore.ToString();
        playpanel.gameObject.SetActive(false);
        completepanel.gameObject.SetActive(true);
        AdsManager.ShowAdmobInterstitial();
    }

    public void nextbtnclick()
    {
        // After level 100, play wraps back to level 1.
        if (lvl.LevelSelected < 100)
        {
            lvl.LevelSelected = lvl.LevelSelected + 1;
        }
        else
        {
            lvl.LevelSelected = 1;
        }
        // Set before the reload so the next scene's grid sees them.
        Grid.flag1 = true;
        FindObjectOfType<Grid>().genrate = true;
        // The unlock keys only ever rise, so replaying an earlier level keeps the levels reached.
        PlayerPrefs.SetInt("levelunlock", Mathf.Max(lvl.LevelSelected, PlayerPrefs.GetInt("levelunlock")));
        PlayerPrefs.SetInt("unlockBtn", Mathf.Max(lvl.LevelSelected, PlayerPrefs.GetInt("unlockBtn")));
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    
}
