// Stand-in for DigitalRuby FastLineRenderer: a renderer, so it draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRuby.FastLineRenderer
{
    public enum FastLineRendererLineJoin
    {
        Round
    }

    public class FastLineRendererProperties
    {
        public float Radius;
        public FastLineRendererLineJoin LineJoin;
    }

    public class FastLineRenderer : MonoBehaviour
    {
        /// <summary>
        /// The points are dropped, not kept for Apply.
        /// </summary>
        public void AddLine(FastLineRendererProperties props, IEnumerable<Vector3> points)
        {
        }

        public void Apply()
        {
        }

        public void Reset()
        {
        }
    }
}
