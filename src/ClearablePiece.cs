/*
 * Removes a piece from the grid. Awake builds a fruit-type-to-prefab table from the inspector
 * array. Clear flags the piece and starts a coroutine that waits the grid's fill time, gives any
 * reward, spawns the prefab for the piece's fruit and shows the "Score" child while hiding the
 * "piece" child. When an Animator is present, it then plays the clear animation, adds 100 to the
 * score once the clip ends, and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClearablePiece : MonoBehaviour {

    [System.Serializable]
    public struct FruitDestroyed
    {
        public FruitPiece.FruitType type;
        public GameObject prefab;
    };

    public FruitDestroyed[] fruitdestroyed;
    /// <summary>
    /// Filled in Awake; if the inspector lists a type twice, only the first entry is kept.
    /// </summary>
    private Dictionary<FruitPiece.FruitType, GameObject> fruitprefabdict;

    public AnimationClip clearanimation;

    bool isBeingCleared = false;

    public bool IsBeingCleared
    {
        get { return isBeingCleared; }
    }

    public GamePiece piece;


	// Use this for initialization
	void Awake () {
        piece = GetComponent<GamePiece>();

        fruitprefabdict = new Dictionary<FruitPiece.FruitType, GameObject>();
        for (int i = 0; i < fruitdestroyed.Length; i++)
        {
            if (!fruitprefabdict.ContainsKey(fruitdestroyed[i].type))
            {
                fruitprefabdict.Add(fruitdestroyed[i].type, fruitdestroyed[i].prefab);
            }
        }
	}
	
	void Start ()
    {
		
	}


    void Update ()
    {
		
	}

    public virtual void Clear()
    {
        // Set before the coroutine starts, so IsBeingCleared reads true during the whole fill-time
        // wait.
        isBeingCleared = true;
        StartCoroutine(ClearCoroutine());
    }

    IEnumerator ClearCoroutine()
    {
        yield return new WaitForSeconds(piece.GridRef.fillTime);
        if (piece.IsRewardable())
        {
            piece.rewardcomponent.GiveReward();
        }

        // Fruit types with no prefab entry spawn nothing, and the clear goes on.
        if (fruitprefabdict.ContainsKey(piece.FruitComponent.fruit))
        {
           Instantiate(fruitprefabdict[piece.FruitComponent.fruit], transform.position, Quaternion.identity);
        }
        gameObject.transform.FindChild("Score").gameObject.SetActive(true);
        Animator animator = GetComponent<Animator>();

        transform.FindChild("piece").gameObject.SetActive(false);
        if (animator)
        {
            animator.Play(clearanimation.name);
            gameObject.transform.FindChild("Score").gameObject.SetActive(true);
            yield return new WaitForSeconds(clearanimation.length);

            // Only reached in the Animator branch, after the clip's full length has elapsed.
            piece.GridRef.gm.UserScore =piece.GridRef.gm.UserScore + 100;
            Destroy(gameObject);
        }
    }
}
