/*
 * Holds the inspector-built list of Level settings, such as the move limit, per-fruit counts and
 * fruit targets. It also holds the number of the level to play, kept in a static field. That field
 * can be set directly, or through a one-shot "LevelBtn" PlayerPrefs key that the getter reads and
 * then deletes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LEVELS : MonoBehaviour
{
    //HERE we are managing all level...
    #region LEVEL
    [Serializable]
    public class Level
    {
        /// <summary>
        /// Serialized for the inspector only; no property exposes it.
        /// </summary>
        [SerializeField]
        string LevelNo;

        [SerializeField]
        //we can directly use thest variable into another class
        public int TotalMove;
        [SerializeField]
        public int TotalBerry;
        [SerializeField]
        bool FruitCheck;
        [SerializeField]
        public int TotalApple;
        [SerializeField]
        public int totalornage;
        /// <summary>
        /// Unlike its neighbours this has no SerializeField, but as a public field Unity serializes
        /// it anyway.
        /// </summary>
        public int totalpear;

        /// <summary>
        /// FruitCount reads this list's Count, so the list must exist before that property is used.
        /// </summary>
        public List<FruitsData> Fruits;

        public int TOTALMOVE
        {
            get
            {
                return TotalMove;
            }
        }

        public int TOTALBERRY
        {
            get
            {
                return TotalBerry;
            }
        }
        public bool FruitCHECK
        {
            get
            {
                return FruitCheck;
            }
            set
            {
                FruitCheck = value;
            }
        }

        public int FruitCount
        {
            get
            {
                return Fruits.Count;
            }
        }

        public int TOTALAPPLE
        {
            get
            {
                return TotalApple;
            }
            set
            {
                TotalApple = value;
            }
        }

        public int TOTALORANGE
        {
            get
            {
                return totalornage;
            }
        }

        public int TOTALPEAR
        {
            get
            {
                return totalpear;
            }
        }

        /// <summary>
        /// Pairs one fruit type with the number the level requires of it.
        /// </summary>
        [Serializable]
        public class FruitsData
        {
            public FruitPiece.FruitType Type;
            public int Target;
        }

    }
    #endregion

    #region LevelManager

    public List<Level> Levels;          //HERE, this field is asigned by inspector.....

    public int LevelSelected
    {
        get
        {
            // The key is deleted once read, so a choice saved by the menu applies once. Later
            // reads return the static value, which stays in place across scene loads.
            if (PlayerPrefs.HasKey("LevelBtn"))
            {
                levelselected = PlayerPrefs.GetInt("LevelBtn");
                PlayerPrefs.DeleteKey("LevelBtn");
            }

            return levelselected;
        }
        set
        {
            levelselected = value;
        }
    }

    /// <summary>
    /// Static and public, so Levelmanager.levelbtnclick writes it without going through the
    /// PlayerPrefs key. It defaults to 1 until either path sets it.
    /// </summary>
    public static int levelselected = 1;

    public void Start()
    {
    }
    #endregion
}
