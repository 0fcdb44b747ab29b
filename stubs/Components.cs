// Stands in for the Unity engine's built-in components, 2D physics and UI.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public Color color;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// In this stub Play does nothing, while Unity's Animator.Play switches the animator to the
        /// named state.
        /// </summary>
        public void Play(string stateName)
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); }
        }

        /// <summary>
        /// The screen shows the world one to one: a screen point is the world point with the same x and y.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray { origin = new Vector3(position.x, position.y, 0), direction = new Vector3(0, 0, 1) };
        }
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Transform transform;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.transform != null;
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Hits the box that holds the origin; where boxes overlap, the newest.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // This stub ignores the direction and does not scale box sizes by the transform. Unity
            // casts along the direction and scales the collider with its object.
            RaycastHit2D hit = new RaycastHit2D();
            foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
            {
                Vector3 p = box.transform.position;
                if (box.enabled && Math.Abs(origin.x - p.x) <= box.size.x / 2 && Math.Abs(origin.y - p.y) <= box.size.y / 2)
                {
                    hit.transform = box.transform;
                }
            }
            return hit;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action calls;

            public void AddListener(Action call)
            {
                calls += call;
            }

            public void Invoke()
            {
                calls?.Invoke();
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public enum MovementType
        {
            Unrestricted,
            Elastic
        }

        public RectTransform content;
        public Vector2 normalizedPosition;
        public MovementType movementType = MovementType.Elastic;
    }
}
