/*
 * Turns a draggable object into an ammo pickup. Every frame it is not being dragged, it looks for
 * overlapping colliders within half its rendered width. Each tower found there gets this pickup's
 * Volume added to its ammo, and then the pickup is destroyed.
 */
using Other;
using UnityEngine;
using Util;

namespace Buildings
{
    /// <summary>
    /// Draggable is required because Update reads its FollowInputPointer flag every frame.
    /// </summary>
    [RequireComponent(typeof(Draggable))]
    public class Ammo : MonoBehaviour
    {
        public int Volume = 10;
        private Draggable _draggable;

        private void Start()
        {
            _draggable = GetComponent<Draggable>();
        }

        private void Update()
        {
            // The check runs only while the pickup is not held, so passing over a tower mid-drag
            // does nothing until it is released.
            if (_draggable.FollowInputPointer is false)
            {
                CheckIfDroppedOnTower();
            }
        }

        private void CheckIfDroppedOnTower()
        {
            // The search radius is half the sprite's width, so the pickup must visually overlap
            // the tower.
            var hits = Physics2D.OverlapCircleAll(
                transform.position,
                GetComponent<Renderer>().bounds.size.x / 2);
            foreach (var hit in hits)
            {
                if (hit.gameObject.HasComponent<Tower>())
                {
                    var tower = hit.GetComponent<Tower>();
                    tower.FillAmmo(Volume);
                    Destroy(gameObject);
                }
            }
        }
    }
}
