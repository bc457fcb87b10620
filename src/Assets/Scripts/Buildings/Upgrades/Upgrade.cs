/*
 * Base for tower upgrades that work like draggable pickups. While the pickup is not held, it
 * checks each frame for towers overlapping half its rendered width. It calls the subclass's
 * ApplyUpgrade on each one, then destroys itself.
 */
using Other;
using UnityEngine;
using Util;

namespace Buildings.Upgrades
{
    public abstract class Upgrade : MonoBehaviour
    {
        /// <summary>
        /// This is fetched in Start. Unlike Ammo, there is no RequireComponent, so the GameObject
        /// must carry a Draggable.
        /// </summary>
        private Draggable _draggable;

        protected abstract void ApplyUpgrade(Tower tower);

        private void CheckIfDroppedOnTower()
        {
            var hits = Physics2D.OverlapCircleAll(
                transform.position,
                GetComponent<Renderer>().bounds.size.x / 2);
            foreach (var hit in hits)
            {
                if (hit.gameObject.TryGetComponent(out Tower tower))
                {
                    ApplyUpgrade(tower);
                    // Destroy takes effect at the end of the frame, so every tower in this same
                    // hit list still gets the upgrade.
                    Destroy(gameObject);
                }
            }
        }

        private void Start()
        {
            _draggable = GetComponent<Draggable>();
        }

        private void Update()
        {
            if (_draggable.FollowInputPointer is false)
            {
                CheckIfDroppedOnTower();
            }
        }
    }
}
