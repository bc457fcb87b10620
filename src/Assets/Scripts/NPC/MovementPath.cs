/*
 * Moves its object along an ordered array of waypoints at MoveSpeed and adds up the distance
 * actually covered. Tower uses that total to rank targets. Reaching the last waypoint marks the
 * path complete and either reports to Enemy or destroys the object.
 */
using UnityEngine;
using Util;

namespace NPC
{
    public class MovementPath : MonoBehaviour
    {
        private Vector3 _previousPosition;
        public bool CompletedPath;
        public float MoveSpeed = 1.0f;
        public float Proximity = .1f;
        /// <summary>
        /// This is the index of the waypoint being approached. Start snaps to this index and then
        /// moves it forward by one.
        /// </summary>
        public int TargetWaypoint;
        public float TraveledDistance;
        public Transform[] Waypoints;

        private void ReachedGoal()
        {
            CompletedPath = true;
            if (gameObject.TryGetComponent(out Enemy enemy))
            {
                enemy.ReachedGoal();
            }
            else
            {
                Destroy(gameObject);
            }
        }

        private void Start()
        {
            // The object begins exactly on the starting waypoint. Update then needs a next one, so
            // the array must reach at least TargetWaypoint + 1.
            transform.position = Waypoints[TargetWaypoint].position;
            TargetWaypoint++;
        }

        private void Update()
        {
            _previousPosition = transform.position;
            if (CompletedPath is false)
            {
                var position = transform.position;
                var destination = Waypoints[TargetWaypoint].position;
                var deltaPosition = MoveSpeed * Time.deltaTime;

                transform.position = Vector3.MoveTowards(position, destination, deltaPosition);

                // Distance is measured from the position before this frame's move, so the switch
                // to the next waypoint can happen one frame late.
                var distance = (position - destination).sqrMagnitude;
                // Squared values are compared to avoid a square root. With Proximity 0.1, the
                // threshold is 0.01.
                if (distance < Proximity * Proximity)
                {
                    TargetWaypoint++;
                    if (TargetWaypoint == Waypoints.Length)
                    {
                        ReachedGoal();
                    }
                }
            }

            // This adds the real movement this frame and stops growing once the path is complete.
            TraveledDistance += (transform.position - _previousPosition).magnitude;
        }
    }
}
