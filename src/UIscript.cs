/*
 * Runs a level's on-screen counters, power-up flags and pause and level flow. The property setters
 * store a value and also write it into its Text label, so assigning through them keeps the display
 * in step. Awake restores the stored move charges and fills in the starting labels. Update treats
 * Time.timeScale as the pause state when Escape is pressed. Hammer and MatchColorDestroy arm one
 * of two exclusive flags through PowerUps, and those flags are exposed as DestroyPiece and
 * DestroyMatch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIscript : MonoBehaviour
{
    public Text moveText;
    /// <summary>
    /// ScoreText and scoreText are separate fields that differ only in case; Userscore writes to
    /// ScoreText.
    /// </summary>
    public Text scoreText, matchColorText, hammertext, levelText, targetScore, ScoreText, AddMoveText, starsText;
    public GameObject CompletePanel, OverPanel, PausePanel;
    public Image fillBar;
    public Grid grid;
    public int stars;
    public bool flag;
    [SerializeField]
    bool iscomplete, isover;
    [SerializeField]
    int move;
    int userscore;
    public LEVELS lvl;
    public int TotalHammer, TotalColor, TotalMoves;
    [SerializeField]
    bool destroyPiece, destroyMatch;

    public bool ISComplete
    {
        get
        {
            return iscomplete;
        }
    }

    public bool ISOver
    {
        get
        {
            return isover;
        }
    }

    /// <summary>
    /// Every assignment refreshes moveText, so a compound update such as MOVE += 5 reads the old
    /// value, then writes the new one and redraws the label.
    /// </summary>
    public int MOVE
    {
        set
        {
            move = value;
            moveText.text = move.ToString();
        }
        get
        {
            return move;
        }
    }

    public int Userscore {
        set {
            userscore = value;
            ScoreText.text = userscore.ToString ();
        } 
        get 
        {
            return userscore;
        }
    }

    public Image FillBar {
        get { return fillBar; }
        set { fillBar = value;}
    }

    public int TOTALHAMMER
    {
        set
        {
            TotalHammer = value;
            hammertext.text = TotalHammer.ToString();
        }
        get
        {
            return TotalHammer;
        }
    }
    public int TOTALCOLOR
    {
        set
        {
            TotalColor = value;
            matchColorText.text = TotalColor.ToString();
        }
        get
        {
            return TotalColor;
        }
    }

    public int TOTALMOVES
    {
        set
        {
            TotalMoves = value;
            AddMoveText.text = TotalMoves.ToString();
        }
        get
        {
            return TotalMoves;
        }
    }

    public bool DestroyPiece
    { 
        get{
            return destroyPiece;
        }

        set {
            destroyPiece = value;
        }
    }

    public bool DestroyMatch
    {
        get
        {
            return destroyMatch;
        }

        set
        {
            destroyMatch = value;
        }
    }


    private void Awake()
    {
        // Only the move charges are read from PlayerPrefs; the hammer and colour counts keep their
        // serialized field values.
        if (PlayerPrefs.HasKey("TotalMoves"))
        {
            TOTALMOVES = PlayerPrefs.GetInt("TotalMoves");
        }
        levelText.text = lvl.LevelSelected.ToString();
        hammertext.text = TotalHammer.ToString();
        matchColorText.text = TotalColor.ToString();
        // This covers the case where no key is stored, because the TOTALMOVES setter above runs
        // only when the key exists.
        AddMoveText.text = TotalMoves.ToString();
        fillBar.fillAmount = 0;
    }

    // Use this for initialization
    void Start()
    {
        // Time.timeScale is global and survives scene loads, so a level loaded while paused would
        // otherwise start frozen.
        Time.timeScale = 1;
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {

            // Once the complete or over state is set, Escape no longer toggles the pause panel.
            if (!iscomplete && !isover)
            {
                // Exact comparisons are enough because this class only ever assigns 0 or 1.
                if (Time.timeScale == 1)
                {
                    showPaused();
                }
                else if (Time.timeScale == 0)
                {
                    hidePaused();

                }
            }
        }
        // The flag is set the first time MOVE reaches 0, and nothing here clears it again.
        if(flag==false && MOVE==0)
        {
            flag = true;
        }
    }

    public void Next()
    {
        // Level 42 becomes 43, and level 100 wraps back to 1. The active scene is then reloaded.
        if (lvl.LevelSelected < 100)
        {
            lvl.LevelSelected += 1;
        }
        else
        {
            lvl.LevelSelected = 1;
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    void showPaused()
    {
        Time.timeScale = 0;
        PausePanel.SetActive(true);
    }
    void hidePaused()
    {
        Time.timeScale = 1;
        PausePanel.SetActive(false);
    }
    public void Resume()
    {
        Time.timeScale = 1;
        PausePanel.SetActive(false);
    }

    public void Menu()
    {
        // This loads the scene at build index 0.
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Each use spends one charge for five moves and saves the remaining count at once. For
    /// example, MOVE 0 with 3 charges becomes MOVE 5 with 2 charges.
    /// </summary>
    public void AddMoves()
    {
        if(TOTALMOVES==0)
        {
            return;
        }
        MOVE += 5;
        TOTALMOVES--;
        PlayerPrefs.SetInt("TotalMoves", TOTALMOVES);
    }

    public void Hammer()
    {
        if (TOTALHAMMER == 0)
        {
            return;
        }
        PowerUps(1);
    }

    public void MatchColorDestroy()
    {
        if (TOTALCOLOR == 0)
        {
            return;
        }
        PowerUps(2);
    }

    void PowerUps(int power)
    {
        // Arming one flag clears the other, so at most one is true. Any code other than 1 or 2
        // changes neither flag.
        switch (power)
        {
            case 1:
                destroyPiece = true;
                destroyMatch = false;
                break;
            case 2:
                destroyMatch = true;
                destroyPiece = false;
                break;
            default:
                break;
        }
    }

    public int ShowStars(int score)
    {
        // This needs CompletePanel to have at least six children, because it uses index 5.
        CompletePanel.transform.GetChild(5).transform.gameObject.SetActive(true);
        return 1;
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.DeleteKey("MenuOn/Off");
    }

    void Reward()
    {
        int totalstars=0;
        for (int i = 1; i <= 100; i++)
        {
          // PlayerPrefs.GetInt returns 0 for a missing key, so levels with no saved stars add
          // nothing.
          totalstars+= PlayerPrefs.GetInt("Level" + i + "Star");
        }
    }

}
