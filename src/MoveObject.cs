/*
 * Scene-wide helper that eases a Transform's position or rotation over several frames. Each method
 * is a coroutine that yields once per frame, so callers must run it with StartCoroutine or nest it
 * with yield return.
 */
using UnityEngine;
using System.Collections;

public class MoveObject : MonoBehaviour {

    public enum MoveType {
        Time,
        Speed
    }

    public static MoveObject use = null;
    
    void Awake()
    {
        // A second instance logs a warning and leaves use pointing at the first one.
        if (use) 
        { 
            Debug.LogWarning("Only one instance of the MoveObject script in a scene is allowed"); 
            return; 
        }
        use = this;
    }

    public IEnumerator TranslateTo(Transform thisTransform, Vector3 endPos, float value, MoveType moveType)
    {
        yield return Translation(thisTransform, thisTransform.position, endPos, value, moveType);
    }

    /// <summary>
    /// endPos is an offset from the current position here, not a target point.
    /// </summary>
    public IEnumerator Translation(Transform thisTransform, Vector3 endPos, float value, MoveType moveType)
    {
        yield return Translation(thisTransform, thisTransform.position, thisTransform.position + endPos, value, moveType);
    }

    public IEnumerator Translation(Transform thisTransform, Vector3 startPos, Vector3 endPos, float value, MoveType moveType)
    {
        // In Time mode, value is the duration in seconds. In Speed mode, rate is value divided by
        // distance, so a 50-unit move at speed 100 takes half a second.
        float rate = moveType == MoveType.Time ? 1.0f / value : 1.0f / Vector3.Distance(startPos, endPos) * value;
        float t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime * rate;
            // SmoothStep clamps t to 0 to 1, so the frame where t passes 1 lands exactly on
            // endPos.
            thisTransform.position = Vector3.Lerp(startPos, endPos, Mathf.SmoothStep(0, 1, t));
            yield return null;
        }
    }

    public IEnumerator Rotation(Transform thisTransform, Vector3 degrees, float time)
    {
        Quaternion startRotation = thisTransform.rotation;
        // The extra rotation is multiplied on the right, so degrees are applied in local space.
        Quaternion endRotation = thisTransform.rotation * Quaternion.Euler(degrees);
        float rate = 1.0f / time;
        float t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime * rate;
            thisTransform.rotation = Quaternion.Slerp(startRotation, endRotation, t);
            yield return null;
        }
    }
}
