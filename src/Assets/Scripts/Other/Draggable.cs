/*
 * Makes an object follow the pointer while FollowInputPointer is set. When the flag is cleared it
 * slides back to the spot where it started. PlayerController sets and clears the flag on press and
 * release. Ammo and Upgrade read it to know when they have been dropped.
 */
using InputControllers;
using UnityEngine;

namespace Other
{
    public class Draggable : MonoBehaviour
    {
        /// <summary>
        /// This is the return speed in world units per second.
        /// </summary>
        private const float MoveSpeed = 10.0f;
        private Vector3 _origin;
        public bool FollowInputPointer;

        private void MoveToInputPosition()
        {
            // Only x and y are taken from the pointer, so the object keeps its own depth.
            var position = Camera.main.ScreenToWorldPoint(InputController.GetPosition());
           var newPosition = transform.position;
            newPosition.x = position.x;
            newPosition.y = position.y;
            transform.position = newPosition;
        }

        private void MoveToOrigin()
        {
            if (Vector2.Distance(transform.position, _origin) >= 0.0f)
            {
                var step = MoveSpeed * Time.deltaTime;
                // MoveTowards does not overshoot, so the object comes to rest exactly at _origin.
                transform.position = Vector3.MoveTowards(transform.position, _origin, step);
            }
        }

        private void Start()
        {
            // The home position is captured once, when Start runs.
            _origin = transform.position;
        }

        private void Update()
        {
            if (FollowInputPointer)
            {
                MoveToInputPosition();
            }
            else
            {
                MoveToOrigin();
            }
        }
    }
}
