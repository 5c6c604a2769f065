// Stand-in for HedgehogTeam EasyTouch: raises the drag and swipe events, frame by frame, for drags the host performs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public Vector2 position;
        public GameObject pickedObject;
        public int fingerIndex;
    }

    public class EasyTouch
    {
        public delegate void DragStartHandler(Gesture gesture);
        public delegate void DragHandler(Gesture gesture);
        public delegate void DragEndHandler(Gesture gesture);
        public delegate void SwipeStartHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);
        public delegate void SwipeEndHandler(Gesture gesture);

        public static event DragStartHandler On_DragStart;
        public static event DragHandler On_Drag;
        public static event DragEndHandler On_DragEnd;
        public static event SwipeStartHandler On_SwipeStart;
        public static event SwipeHandler On_Swipe;
        public static event SwipeEndHandler On_SwipeEnd;

        // Segments between the host's points are walked in this many steps, so every object passed over is seen.
        private const int StepsPerSegment = 6;
        private static readonly Queue<(int phase, Vector2 position)> queue = new Queue<(int, Vector2)>();
        private static Vector2? finger;
        private static GameObject picked;
        private static bool onObject;

        static EasyTouch()
        {
            EngineLoop.BeforeUpdate += Deliver;
            EngineLoop.AfterReset += () =>
            {
                queue.Clear();
                finger = null;
                On_DragStart = null;
                On_Drag = null;
                On_DragEnd = null;
                On_SwipeStart = null;
                On_Swipe = null;
                On_SwipeEnd = null;
            };
        }

        // True while a drag the host performed is still being delivered.
        public static bool Busy
        {
            get { return queue.Count > 0 || finger != null; }
        }

        // Host: a finger goes down at points[0], moves through the points (one step a frame) and lifts at the last.
        public static void PerformDrag(IList<Vector2> points)
        {
            queue.Enqueue((0, points[0]));
            for (int i = 1; i < points.Count; i++)
                for (int k = 1; k <= StepsPerSegment; k++)
                    queue.Enqueue((1, Vector2.Lerp(points[i - 1], points[i], k / (float)StepsPerSegment)));
            queue.Enqueue((2, points[points.Count - 1]));
        }

        // The active object under the finger: a circle or box collider around its position (scaled), nearest the camera first.
        public static GameObject GetCurrentPickedObject(int fingerIndex, bool isTwoFinger = false)
        {
            return finger == null ? null : PickAt(finger.Value);
        }

        private static GameObject PickAt(Vector2 p)
        {
            return EngineLoop.Objects.Where(g => g.activeInHierarchy && Hits(g, p))
                .Select((g, order) => (g, order)).OrderBy(x => x.g.transform.position.z).ThenByDescending(x => x.order)
                .Select(x => x.g).FirstOrDefault();
        }

        private static bool Hits(GameObject g, Vector2 p)
        {
            Vector3 c = g.transform.position, s = g.transform.LossyScale;
            float dx = p.x - c.x, dy = p.y - c.y;
            foreach (Collider2D collider in g.GetComponents<Collider2D>())
            {
                if (!collider.enabled)
                    continue;
                if (collider is CircleCollider2D circle)
                {
                    float r = circle.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
                    if (dx * dx + dy * dy <= r * r)
                        return true;
                }
                else if (collider is BoxCollider2D box && Math.Abs(dx) <= box.size.x * Math.Abs(s.x) / 2 && Math.Abs(dy) <= box.size.y * Math.Abs(s.y) / 2)
                    return true;
            }
            return false;
        }

        // One step a frame. As in EasyTouch, pickedObject is what the finger went down on, for the whole drag;
        // a finger that went down on an object drags, one that went down on nothing swipes.
        private static void Deliver()
        {
            if (queue.Count == 0)
                return;
            (int phase, Vector2 position) = queue.Dequeue();
            finger = position;
            if (phase == 0)
            {
                picked = PickAt(position);
                onObject = picked != null;
            }
            Gesture gesture = new Gesture { position = position, pickedObject = picked, fingerIndex = 0 };
            if (phase == 0)
            {
                if (onObject)
                    On_DragStart?.Invoke(gesture);
                else
                    On_SwipeStart?.Invoke(gesture);
            }
            else if (phase == 1)
            {
                if (onObject)
                    On_Drag?.Invoke(gesture);
                else
                    On_Swipe?.Invoke(gesture);
            }
            else
            {
                try
                {
                    if (onObject)
                        On_DragEnd?.Invoke(gesture);
                    else
                        On_SwipeEnd?.Invoke(gesture);
                }
                finally
                {
                    finger = null;
                }
            }
        }
    }
}
