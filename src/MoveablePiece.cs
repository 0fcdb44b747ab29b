using UnityEngine;
using System.Collections;

//to pices falling purpose
public class MoveablePiece : MonoBehaviour {

    private GamePiece piece;
    private IEnumerator moveCoroutine;

    void Awake()
    {
        piece = GetComponent<GamePiece>();
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //to checking location of new piece

    public void Move(int newx , int newy , float time)
    {
        // Stops a running move so two coroutines never drive the position. The new one starts from
        // the current spot.
        if (moveCoroutine != null)
        {
            StopCoroutine(moveCoroutine);
        }
        moveCoroutine = MoveCoroutine(newx, newy, time);
        StartCoroutine(moveCoroutine);
    }
    //move coroutine
    IEnumerator MoveCoroutine(int newx, int newy, float time)
    {
        // Grid coordinates change at once, before the animation plays.
        piece.X = newx;
        piece.Y = newy;

        Vector3 startpos = transform.position;
        Vector3 endpos = piece.GridRef.GetWorldPosition(newx, newy);
        for (float t = 0; t <= time; t += Time.deltaTime)
        {
            piece.transform.position = Vector3.Lerp(startpos, endpos, t / time);
            yield return 0;
        }

     
     // t/time usually stops short of 1, so this snaps the piece onto its cell.
     piece.transform.position = endpos;
    }
}
