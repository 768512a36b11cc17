/*
 * Wraps a Transform that has start and end marker children and an appearance chance, and exposes
 * the offsets between those markers and the object's pivot. The first constructor looks for direct
 * children named start or end and creates empty ones when none is found, so both markers are
 * non-null afterwards. The second constructor takes the markers as given. All vectors and
 * distances are read live from world positions.
 */
using System;
using UnityEngine;

namespace HyperCasualInternal
{
    /// <summary>
    ///     Class that defines a Generation Group
    /// </summary>
    [Serializable]
    public class GenerationObject
    {
        private Transform _transform;

        public Transform transform
        {
            get { return _transform; }
        }

        [SerializeField] private Transform start;

        [SerializeField] private Transform end;

        public GenerationObject(Transform transform, float appearChance)
        {
            _transform = transform;
            this.appearChance = appearChance;

            for (int i = 0; i < _transform.childCount; i++)
            {
                var child = _transform.GetChild(i);
                // Matching ignores case and surrounding spaces, so " Start " also counts, and if
                // several children match, the last one wins.
                switch (child.name.Trim().ToLower())
                {
                    case "start":
                        start = child;
                        break;

                    case "end":
                        end = child;
                        break;
                }
            }

            if (start == null)
            {
                start = new GameObject("start").transform;
                // Passing false keeps the new marker at local zero, so it sits on the pivot and
                // its offset starts at zero.
                start.SetParent(_transform, false);
            }

            if (end == null)
            {
                end = new GameObject("end").transform;
                end.SetParent(_transform, false);
            }
        }

        public GenerationObject(Transform transform, float appearChance, Transform start, Transform end)
        {
            _transform = transform;
            this.appearChance = appearChance;
            this.start = start;
            this.end = end;
        }

        public Transform Start
        {
            get { return start; }
        }

        public Transform End
        {
            get { return end; }
        }

        [SerializeField, Range(0f, 1f)] private float appearChance = 1f;

        public float AppearChance
        {
            get { return appearChance; }
        }

        public Vector3 VectorFromStartToPivot
        {
            get { return _transform.position - start.position; }
        }

        public Vector3 VectorFromPivotToEnd
        {
            get { return end.position - _transform.position; }
        }

        public float DistanceInBetween
        {
            // Measured straight between the markers, so it can differ from the sum of the two
            // pivot distances: with start (0,0,0), pivot (0,1,0) and end (2,0,0) it gives 2, not 1
            // plus about 2.24.
            get { return (end.position - start.position).magnitude; }
        }

        public float DistanceFromStartToPivot
        {
            get { return VectorFromStartToPivot.magnitude; }
        }

        public float DistanceFromPivotToEnd
        {
            get { return VectorFromPivotToEnd.magnitude; }
        }
    }
}
