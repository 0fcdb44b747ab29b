/*
 * Scrolls a vertical ScrollRect once, in Start, so that target's centre lines up with the centre
 * of _MaskTransform. Both centres are mapped into the scroll rect's local space, and their
 * vertical gap becomes a normalized scroll offset. The offset is applied only when _Snap is set.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollRectEnsureVisible : MonoBehaviour
{
    private ScrollRect mScrollRect;
    private RectTransform mScrollTransform;
    private RectTransform mContent;

    [SerializeField]
    private RectTransform target;

    public RectTransform _MaskTransform;
    public float _AnimTime = 0.15f;
    public bool _Snap;

    /// <summary>
    /// MainMenu sets this in Awake, which runs before this Start, so the assigned button is the one
    /// scrolled to.
    /// </summary>
    public RectTransform Target { get { return target; } set { target = value; } }

    private void Awake ()
    {
        mScrollRect = GetComponent<ScrollRect>();
        mScrollTransform = mScrollRect.transform as RectTransform;
        mContent = mScrollRect.content;
    }

    public void Start ()
    {
        Vector3 scrollCenter = GetWorldPointInWidget(mScrollTransform, GetWidgetWorldPoint(target));
        Vector3 maskCenter = GetWorldPointInWidget(mScrollTransform, GetWidgetWorldPoint(_MaskTransform));
        Vector3 viewDelta = maskCenter - scrollCenter;
        viewDelta.z = 0;
        
        // The gap is divided by the scrollable height. With content 1000 high and the view 400, a
        // target 150 below the mask centre gives 150 / 600 = 0.25.
        Vector2 normalizedDelta = new Vector2(0, viewDelta.y / (mContent.rect.size.y - mScrollTransform.rect.size.y));
        // Continuing that example, a normalized y of 1 at the top drops to 0.75, which scrolls
        // down.
        Vector2 newNormalizedPosition = mScrollRect.normalizedPosition - normalizedDelta;
        // Clamping keeps the position inside the content unless the ScrollRect allows free
        // movement.
        if (mScrollRect.movementType != ScrollRect.MovementType.Unrestricted)
        {
            newNormalizedPosition.x = Mathf.Clamp01(newNormalizedPosition.x);
            newNormalizedPosition.y = Mathf.Clamp01(newNormalizedPosition.y);
        }

        if (_Snap) {
            mScrollRect.normalizedPosition = newNormalizedPosition;
        }
    }

    private Vector3 GetWidgetWorldPoint (RectTransform target)
    {
        //pivot position + item size has to be included
        Vector3 pivotOffset = new Vector3(
            (0.5f - target.pivot.x) * target.rect.size.x,
            (0.5f - target.pivot.y) * target.rect.size.y,
            0f
        );
        Vector3 localPosition = target.localPosition + pivotOffset;
        return target.parent.TransformPoint(localPosition);
    }

    private Vector3 GetWorldPointInWidget (RectTransform target, Vector3 worldPoint)
    {
        return target.InverseTransformPoint(worldPoint);
    }
}
