/*
 * Sets how a piece looks from its fruit type. Awake finds the "piece" SpriteRenderer and the
 * "Score" TextMesh children and builds a type-to-sprite-array table. SetFruit stores the type,
 * shows frame 0 and colours the score text for that type. Playanim swaps to frame 2 for two
 * seconds and then back to frame 0, but only when that frame exists.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class FruitPiece : MonoBehaviour {

    public enum FruitType
    {
        GREENBIRD,
        YELLOWBIRD,
        ORANGEBIRD,
        REDBIRD,
        BLACKBIRD,
        PEAR,
        ANY,
        COUNT
    };

    [Serializable]
    public struct FruitSprite
    {
        public FruitType type;
        public Sprite[] sprite;
    };

    public FruitSprite[] fruitSprites;
    public FruitType fruit;

    SpriteRenderer sprite;
    TextMesh txt;
    private Dictionary<FruitType, Sprite[]> fruitspritedict;

    public Sprite[] anim;

    // Variable to easily read what type of Fruit the piece is.
    public FruitType Fruit
    {
        get { return fruit; }
        set { SetFruit(value); }
    }

    public int NumFruit
    {
        // Counts inspector entries, so a type listed twice is counted twice.
        get { return fruitSprites.Length; }
    }

    private void Awake()
    {
        sprite = transform.FindChild("piece").GetComponent<SpriteRenderer>();

        txt = gameObject.transform.FindChild("Score").GetComponent<TextMesh>();
        fruitspritedict = new Dictionary<FruitType, Sprite[]>();
        for (int i = 0; i < fruitSprites.Length; i++)
        {
            // The first entry for a type wins; later duplicates are ignored.
            if (!fruitspritedict.ContainsKey(fruitSprites[i].type))
            {
                fruitspritedict.Add(fruitSprites[i].type, fruitSprites[i].sprite);
                
            }
         
        }
    }

    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetFruit(FruitType newfruit)
    {
        fruit = newfruit;
        // A type with no entry keeps its previous sprite, but the text colour below is still
        // chosen.
        if (fruitspritedict.ContainsKey(newfruit))
        {
            sprite.sprite = fruitspritedict[newfruit][0];
        }
        Color color;
        // ANY and COUNT have no branch, so the text keeps its current colour; PEAR reuses
        // GREENBIRD's colour string.
        if (fruit == FruitType.GREENBIRD)
        {
            ColorUtility.TryParseHtmlString("#49952EFF", out color);
            txt.color = color;
        }
        else if (fruit == FruitType.YELLOWBIRD)
        {
            ColorUtility.TryParseHtmlString("#FFFF00FF", out color);
            txt.color = color;

        }
        else if (fruit == FruitType.ORANGEBIRD)
        {
            ColorUtility.TryParseHtmlString("#E96B00FF", out color);
            txt.color = color;
        }
        else if (fruit == FruitType.REDBIRD)
        {
            ColorUtility.TryParseHtmlString("#D92624FF", out color);
            txt.color = color;
        }
        else if (fruit == FruitType.BLACKBIRD)
        {
            ColorUtility.TryParseHtmlString("#191919FF", out color);
            txt.color = color;
        }
        else if(fruit==FruitType.PEAR)
        {
            ColorUtility.TryParseHtmlString("#49952EFF", out color);
            txt.color = color;
        }
    }

    public void Playanim()
    {
        // The lookup throws KeyNotFoundException if the current fruit has no sprite entry.
        if(fruitspritedict[fruit].Length > 2)
        {
            StartCoroutine(AnimPlay());
        }
    }

    public IEnumerator AnimPlay()
    {
        sprite.sprite = fruitspritedict[fruit][2];

        // Scaled time, so this wait stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(2);

        sprite.sprite = fruitspritedict[fruit][0];
    }


}
