using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

//this class is referenced by level button
public class MainMenu : MonoBehaviour
{
    //To Store which btn is unclock...
    public List<Button> unlockBtn;

    /// <summary>
    /// Its Target is set in Awake, which runs before that component's Start reads it.
    /// </summary>
    public ScrollRectEnsureVisible scroll;

    public GameObject MenuPanel;
    public GameObject LevelPanel;
    public GameObject QuitPanel;

    void Awake()
    {
        // Seeds 1 so level 1 opens on first run. GameManger saves the count under the same key.
        if (!PlayerPrefs.HasKey("unlockBtn"))
        {
            PlayerPrefs.SetInt("unlockBtn", 1);
        }

        for (int i = 0; i < PlayerPrefs.GetInt("unlockBtn"); i++)
        {
            // On each button, child 1 is hidden on unlock and children 2, 3 and 4 are lit by the
            // saved star count.
            unlockBtn[i].transform.GetChild(1).transform.gameObject.SetActive(false);
            unlockBtn[i].interactable = true;
            // For example, "Level2Star" = 2 lights children 2 and 3.
            if (PlayerPrefs.GetInt("Level" + (i + 1) + "Star") == 3)
            {
                unlockBtn[i].transform.GetChild(2).transform.gameObject.SetActive(true);
                unlockBtn[i].transform.GetChild(3).transform.gameObject.SetActive(true);
                unlockBtn[i].transform.GetChild(4).transform.gameObject.SetActive(true);

            }
            else if (PlayerPrefs.GetInt("Level" + (i + 1) + "Star") == 2)
            {
                unlockBtn[i].transform.GetChild(2).transform.gameObject.SetActive(true);
                unlockBtn[i].transform.GetChild(3).transform.gameObject.SetActive(true);

            }
            else if (PlayerPrefs.GetInt("Level" + (i + 1) + "Star") == 1)
            {
                unlockBtn[i].transform.GetChild(2).transform.gameObject.SetActive(true);
            }
        }
        // Count - 1 is the highest unlocked button. A count of 0, or one above the list size, is
        // out of range.
        scroll.Target = unlockBtn[PlayerPrefs.GetInt("unlockBtn") - 1].GetComponent<RectTransform>();

    }

    //Run once
    void Start()
    {
        // Time.timeScale is global and carries over between scenes, so it is reset on menu load.
        Time.timeScale = 1;

        // No saved state, either on first launch or after quit deletes it, so the panels stay as
        // laid out in the scene.
        if (!PlayerPrefs.HasKey("MenuOn/Off"))
        {
            return;
        }

        // 1 restores the main panel and any other value opens the level panel, so reloading after
        // Play reopens the level panel.
        if (PlayerPrefs.GetInt("MenuOn/Off") == 1)
        {
            MainMenuStatus(1);
        }
        else
        {
            MainMenuStatus(2);
        }
    }




    void Update()
    {
        // GetKeyDown fires once per press, so Escape toggles the quit popup.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (QuitPanel.activeInHierarchy == false)
            {
                MainMenuStatus(3);
            }
            else
            {
                No();
            }
        }
    }

    #region Button Callbacks

    #region LEVELPANEL Btn
    /// <summary>
    /// When Use Click On BTN this Method Will Select Player Level That Player Want To Play
    /// </summary>
    /// <param name="level"></param>
    /// 

    public void Btn(int level)
    {
        
            // LEVELS.LevelSelected reads this key once and then deletes it.
            PlayerPrefs.SetInt ("LevelBtn", level);
            SceneManager.LoadScene (1);

    }

    /// <summary>
    /// This Method Will Show LevelPanel
    /// </summary>
    public void Play()
    {
        MainMenuStatus(2);
    }

    /// <summary>
    /// This Will Call More Games On Mouseclick
    /// </summary>
    public void MoreGames()
    {
        Debug.Log("MoreGames");
    }

    /// <summary>
    /// This Will call Rate This App On Mouse Click
    /// </summary>
    public void Rate()
    {
        Debug.Log("Rate");
    }

    /// <summary>
    /// This Will Call Share Method On Mouse Click
    /// </summary>
    public void Share()
    {
        Debug.Log("Share");
    }
    #endregion
    #endregion

    #region TO Handle Any Status Of MainMenu
    /// <summary>
    /// MainMenuStatus Method For Handling Menu Status
    /// 1 For Go To Menu 
    /// 2 For Go To Level Panel
    /// 3 For QuitPopUp
    /// </summary>
    /// <param name="status"></param>
    private void MainMenuStatus(int status)
    {

        // 1 and 2 swap the panels and save the choice so it survives scene reloads. 3 only opens
        // the popup and saves nothing. Other values do nothing.
        switch (status)
        {
            case 1:
                MenuPanel.SetActive(true);
                LevelPanel.SetActive(false);
                PlayerPrefs.SetInt("MenuOn/Off", 1);
                break;
            case 2:
                LevelPanel.SetActive(true);
                MenuPanel.SetActive(false);
                PlayerPrefs.SetInt("MenuOn/Off", 0);
                break;
            case 3:
                QuitPanel.SetActive(true);
                break;

        }


    }
    #endregion

    #region QuitPopUp Button Callback

    /// <summary>
    /// Returns To The Main Menu
    /// </summary>
    public void Back()
    {
        MainMenuStatus(1);
    }

    /// <summary>
    /// A fresh launch then starts from the scene's default panels.
    /// </summary>
    private void OnApplicationQuit()
    {
        //Removing Main Menu Status Key On Application Quit
        PlayerPrefs.DeleteKey("MenuOn/Off");
    }



    /// <summary>
    /// To Quit Game
    /// </summary>
    public void Yes()
    {
        Application.Quit();
    }

    /// <summary>
    /// To Cancel Quit PopUp
    /// </summary>
    public void No()
    {
        QuitPanel.SetActive(false);
    }

    #endregion


}
