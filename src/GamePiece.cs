/*
 * Holds a grid piece's cell coordinates, piece type and owning Grid, and caches its optional
 * sibling components: moving, fruit, clearing and reward. The Is* methods report which of those
 * components are present, so other scripts decide what a piece can do from what its GameObject
 * carries. Init writes position, grid and type straight to the fields, bypassing the movability
 * check in the X and Y setters.
 */
using UnityEngine;

public class GamePiece : MonoBehaviour
{
    [SerializeField]
    private int x;
    [SerializeField]
    private int y;

    public MoveablePiece moveableComponent;
    public FruitPiece fruitComponent;
    public ClearablePiece clearableComponent;
    public RewardComponent rewardcomponent;

    private Grid.PieceType type;
    public Grid grid;

    Vector2 pos1,pos2;

    public int X
    {
        set
        {
            // Writes to an immovable piece are silently ignored, so its cell stays where Init
            // placed it.
            if (IsMovable())
            {
                x = value;
            }
        }
        get
        {
            return x;
        }
    }

    public int Y
    {
        set
        {
            if (IsMovable())
            {
                y = value;
            }
        }
        get
        {
            return y;
        }
    }

    public MoveablePiece MovableComponent
    {
        get { return moveableComponent; }
    }

    public FruitPiece FruitComponent
    {
        get { return fruitComponent; }
    }

    public ClearablePiece ClearableComponent
    {
        get { return clearableComponent; }
    }

    public RewardComponent Rewardcomponent
    {
        get { return rewardcomponent; }
    }

    public Grid.PieceType Type
    {
        get { return type; }
        set { type = value; }
    }

    public Grid GridRef
    {
        get { return grid; }
        set { grid = value; }
    }


    void Awake()
    {
        // GetComponent returns null when a component is absent, and the Is* checks rely on that.
        moveableComponent = GetComponent<MoveablePiece>();
        fruitComponent = GetComponent<FruitPiece>();
        clearableComponent = GetComponent<ClearablePiece>();
        rewardcomponent = GetComponent<RewardComponent>();
    }

    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void Init(int _x, int _y, Grid _grid, Grid.PieceType _type)
    {
        x = _x;
        y = _y;
        grid = _grid;
        type = _type;
    }

    public bool IsMovable()
    {
        return moveableComponent != null;
    }

    public bool IsColored()
    {
        return fruitComponent != null;
    }

    public bool IsClearable()
    {
        return clearableComponent != null;
    }

    public bool IsRewardable()
    {
        return rewardcomponent != null;
    }

    public void BirdHit()
    {

    }
}
