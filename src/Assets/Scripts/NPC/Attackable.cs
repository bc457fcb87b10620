/*
 * Base for anything towers can target. It guarantees a MovementPath, whose TraveledDistance Tower
 * uses to rank targets.
 */
using Buildings.Upgrades.BulletUpgrades;
using UnityEngine;

namespace NPC
{
    [RequireComponent(typeof(MovementPath))]
    public abstract class Attackable : MonoBehaviour
    {
        public MovementPath Path;

        private void Start()
        {
            // Path is only set in Start, so it is null for an attackable in the frame it is
            // created.
            Path = GetComponent<MovementPath>();
        }

        public abstract void TakeEffect(Element element);
        public abstract void Die();
        public abstract void TakeDamage(float damage);
    }
}
