/*
 * Runs one level's board as a two-dimensional array of GamePiece indexed by column x and row y.
 * Every cell holds a piece, and EMPTY pieces mark holes. Start fills the array with EMPTY pieces
 * and starts Fill, which drops pieces a cell per step, spawns random fruit into the top row and
 * clears matches until a pass clears nothing; isFilling stays set throughout, so swaps are
 * refused. PressPiece and ReleasePiece make a player's swap, which stands only if it creates a run
 * of three or more. ClearPiece removes a piece, counts its fruit toward the GameManger targets and
 * restarts Fill when needed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board of one level: fills it with falling fruit, swaps the pressed piece with its neighbour,
/// clears runs of three or more and counts the cleared fruit toward the level's targets.
/// </summary>
public class Grid : MonoBehaviour {

    public enum PieceType
    {
        EMPTY,
        NORMAL,
    };

    [System.Serializable]
    public struct PiecePrefab
    {
        public PieceType type;
        public GameObject prefab;
    };

    public int xDim;
    public int yDim;
    public float fillTime;
    public GameManger gm;
    public PiecePrefab[] piecePrefabs;

    public static int number;
    public static bool flag1;
    public bool genrate;

    private Dictionary<PieceType, GameObject> piecePrefabDict;
    /// <summary>
    /// After Start no cell is null: each clear and each fall puts a fresh EMPTY piece in the freed
    /// cell.
    /// </summary>
    private GamePiece[,] pieces;
    private GamePiece pressedPiece;
    private bool isFilling;

    void Awake()
    {
        piecePrefabDict = new Dictionary<PieceType, GameObject>();
        for (int i = 0; i < piecePrefabs.Length; i++)
        {
            // For a duplicated type the first entry wins. A type with no entry makes SpawnNewPiece
            // throw KeyNotFoundException.
            if (!piecePrefabDict.ContainsKey(piecePrefabs[i].type))
            {
                piecePrefabDict.Add(piecePrefabs[i].type, piecePrefabs[i].prefab);
            }
        }
    }

    void Start()
    {
        // xDim and yDim must be set before Start, as the scene builder does; the array size is
        // fixed from here on.
        pieces = new GamePiece[xDim, yDim];
        for (int x = 0; x < xDim; x++)
        {
            for (int y = 0; y < yDim; y++)
            {
                SpawnNewPiece(x, y, PieceType.EMPTY);
            }
        }
        StartCoroutine(Fill());
    }

    // x runs to the right and y downward from the top row, one unit a cell.
    public Vector2 GetWorldPosition(int x, int y)
    {
        // On an 8 by 8 board at the origin, cell 0, 0 sits at (-3.5, 3.5) and cell 7, 7 at (3.5,
        // -3.5). Row -1, used for new pieces, sits at y 4.5, one cell above the top.
        return new Vector2(transform.position.x - xDim / 2.0f + x + 0.5f, transform.position.y + yDim / 2.0f - y - 0.5f);
    }

    GamePiece SpawnNewPiece(int x, int y, PieceType type)
    {
        GameObject newPiece = Instantiate(piecePrefabDict[type], GetWorldPosition(x, y), Quaternion.identity);
        newPiece.transform.parent = transform;
        // This overwrites the array entry without destroying the piece that was there; each caller
        // deals with the old one.
        pieces[x, y] = newPiece.GetComponent<GamePiece>();
        pieces[x, y].Init(x, y, this, type);
        return pieces[x, y];
    }

    IEnumerator Fill()
    {
        isFilling = true;
        bool needsRefill = true;
        // The loop repeats until a full drop leaves no run to clear, since each clear opens new
        // holes.
        while (needsRefill)
        {
            yield return new WaitForSeconds(fillTime);
            while (FillStep())
            {
                yield return new WaitForSeconds(fillTime);
            }
            // The ClearPiece calls made here see isFilling still true and start no second Fill, so
            // this loop does the refill.
            needsRefill = ClearAllValidMatches();
        }
        isFilling = false;
    }

    // Every movable piece above an empty cell falls into it, and each empty top cell gets a new
    // piece from above.
    bool FillStep()
    {
        bool movedPiece = false;
        // The bottom row has nothing below it, so the scan starts one row up and works upward. A
        // piece moved into y + 1 leaves an EMPTY at y, so the piece above falls in the same pass,
        // and a whole column over a hole drops one cell per step.
        for (int y = yDim - 2; y >= 0; y--)
        {
            for (int x = 0; x < xDim; x++)
            {
                GamePiece piece = pieces[x, y];
                if (piece.IsMovable() && pieces[x, y + 1].Type == PieceType.EMPTY)
                {
                    // Only the EMPTY placeholder in the target cell is destroyed; a new one then
                    // fills the cell just left.
                    Destroy(pieces[x, y + 1].gameObject);
                    piece.MovableComponent.Move(x, y + 1, fillTime);
                    pieces[x, y + 1] = piece;
                    SpawnNewPiece(x, y, PieceType.EMPTY);
                    movedPiece = true;
                }
            }
        }
        for (int x = 0; x < xDim; x++)
        {
            if (pieces[x, 0].Type == PieceType.EMPTY)
            {
                Destroy(pieces[x, 0].gameObject);
                GamePiece piece = SpawnNewPiece(x, 0, PieceType.NORMAL);
                // The new piece starts one cell above the board and slides in. Random.Range with
                // int arguments excludes its upper bound, so the fruit is one of 0 to NumFruit -
                // 1.
                piece.transform.position = GetWorldPosition(x, -1);
                piece.MovableComponent.Move(x, 0, fillTime);
                piece.FruitComponent.SetFruit((FruitPiece.FruitType)Random.Range(0, piece.FruitComponent.NumFruit));
                movedPiece = true;
            }
        }
        return movedPiece;
    }

    public void PressPiece(GamePiece piece)
    {
        pressedPiece = piece;
        piece.FruitComponent.Playanim();
    }

    // direction: 1 left, 2 right, 3 down, 4 up.
    public void ReleasePiece(int direction)
    {
        GamePiece piece1 = pressedPiece;
        // pressedPiece is cleared before any check, so each press serves at most one release, even
        // a rejected one.
        pressedPiece = null;
        if (!enabled || isFilling || piece1 == null)
        {
            return;
        }
        int x1 = piece1.X, y1 = piece1.Y;
        // From cell 2, 5, direction 3 gives 2, 6 and direction 4 gives 2, 4.
        int x2 = x1 + (direction == 1 ? -1 : direction == 2 ? 1 : 0);
        int y2 = y1 + (direction == 3 ? 1 : direction == 4 ? -1 : 0);
        // A swap off the board, or into a piece that cannot move such as an EMPTY, is dropped.
        if (x2 < 0 || x2 >= xDim || y2 < 0 || y2 >= yDim || !pieces[x2, y2].IsMovable())
        {
            return;
        }
        GamePiece piece2 = pieces[x2, y2];
        // The swap is tried in the array only. With no match it is undone before any piece has
        // moved on screen.
        pieces[x1, y1] = piece2;
        pieces[x2, y2] = piece1;
        if (GetMatches().Count == 0)
        {
            pieces[x1, y1] = piece1;
            pieces[x2, y2] = piece2;
            return;
        }
        piece1.MovableComponent.Move(x2, y2, fillTime);
        piece2.MovableComponent.Move(x1, y1, fillTime);
        // This clears every run on the board, not only those through the swapped pieces. Its first
        // ClearPiece starts Fill, which sets isFilling before its first wait.
        ClearAllValidMatches();
        // A swap that completes the level spends no move, so a level won on its last move completes.
        if (!gm.levelcomplete)
        {
            gm.UserMove--;
        }
    }

    List<GamePiece> GetMatches()
    {
        List<GamePiece> matches = new List<GamePiece>();
        for (int x = 0; x < xDim; x++)
        {
            for (int y = 0; y < yDim; y++)
            {
                AddRun(matches, x, y, 1, 0);
                AddRun(matches, x, y, 0, 1);
            }
        }
        return matches;
    }

    // Adds the run of one fruit that starts at x, y and goes dx, dy, if it is three or longer.
    void AddRun(List<GamePiece> matches, int x, int y, int dx, int dy)
    {
        int length = 1;
        // dx and dy are never negative here, so only the upper bounds need checking.
        while (SameFruit(pieces[x, y], x + dx * length, y + dy * length))
        {
            length++;
        }
        for (int i = 0; length >= 3 && i < length; i++)
        {
            // A run of four starting at x is found again, three long, from x + 1, and a piece can
            // lie in both a row run and a column run. Contains keeps each piece in the list once.
            if (!matches.Contains(pieces[x + dx * i, y + dy * i]))
            {
                matches.Add(pieces[x + dx * i, y + dy * i]);
            }
        }
    }

    bool SameFruit(GamePiece piece, int x, int y)
    {
        return x < xDim && y < yDim && piece.IsColored() && pieces[x, y].IsColored() && pieces[x, y].FruitComponent.Fruit == piece.FruitComponent.Fruit;
    }

    bool ClearAllValidMatches()
    {
        bool cleared = false;
        foreach (GamePiece piece in GetMatches())
        {
            // ClearPiece is called first so it runs for every piece, not only until the first
            // success.
            cleared = ClearPiece(piece.X, piece.Y) || cleared;
        }
        return cleared;
    }

    public bool ClearPiece(int x, int y)
    {
        GamePiece piece = pieces[x, y];
        // A piece already being cleared returns false, so it is counted once even if it lies in
        // two runs.
        if (!piece.IsClearable() || piece.ClearableComponent.IsBeingCleared)
        {
            return false;
        }
        piece.ClearableComponent.Clear();
        SpawnNewPiece(x, y, PieceType.EMPTY);

        // REDBIRD clears count as apples and ORANGEBIRD clears as oranges. Fruits other than these
        // and PEAR count toward no target.
        if (piece.FruitComponent.Fruit == FruitPiece.FruitType.REDBIRD)
        {
            gm.currentapple++;
        }
        else if (piece.FruitComponent.Fruit == FruitPiece.FruitType.ORANGEBIRD)
        {
            gm.currentorange++;
        }
        else if (piece.FruitComponent.Fruit == FruitPiece.FruitType.PEAR)
        {
            gm.currentpear++;
        }
        // With targets of 10 apples, 10 oranges and 10 pears, the flag is set by whichever clear
        // reaches the last target, such as the tenth pear. Nothing here clears the flag again.
        if (gm.currentapple >= gm.totalapples && gm.currentorange >= gm.totalorange && gm.currentpear >= gm.totalpear)
        {
            gm.levelcomplete = true;
        }

        // Outside a fill, a clear starts the refill itself.
        if (!isFilling)
        {
            StartCoroutine(Fill());
        }
        return true;
    }

    public void ClearAllSameFruits(GamePiece piece)
    {
        FruitPiece.FruitType fruit = piece.FruitComponent.Fruit;
        for (int x = 0; x < xDim; x++)
        {
            for (int y = 0; y < yDim; y++)
            {
                // The given piece is cleared too when it is coloured, and every piece cleared here
                // counts toward the targets.
                if (pieces[x, y].IsColored() && pieces[x, y].FruitComponent.Fruit == fruit)
                {
                    ClearPiece(x, y);
                }
            }
        }
    }
}
