// Stand-in for DigitalRuby FastLineRenderer: keeps the lines it is given; the renderer stand-in draws nothing.
using System.Collections.Generic;
using System.Linq;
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
        public List<Vector3[]> Lines = new List<Vector3[]>();

        public void AddLine(FastLineRendererProperties props, IEnumerable<Vector3> points)
        {
            Lines.Add(points.ToArray());
        }

        public void Apply()
        {
        }

        public void Reset()
        {
            Lines.Clear();
        }
    }
}
