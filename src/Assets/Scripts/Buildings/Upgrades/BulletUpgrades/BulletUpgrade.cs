/*
 * Holds bullet upgrades and the elemental effects they carry. A BulletUpgrade dropped on a tower
 * adds its Element to that tower's bullet list. Each bullet then passes those elements to whatever
 * it hits. Every frame, the copy an enemy keeps advances its own clock through ApplyEffect. When
 * the clock reaches Duration, ApplyEffect calls SpecialEffect on the hit enemy and on any others
 * within Range.
 */
using System;
using System.Collections.Generic;
using NPC;
using UnityEngine;
using Util;

namespace Buildings.Upgrades.BulletUpgrades
{
    public class BulletUpgrade : Upgrade
    {
        public Element Element;
        public int ElementId;

        protected override void ApplyUpgrade(Tower tower)
        {
            tower.BulletUpgrades.Add(Element);
        }
    }

    /// <summary>
    /// Subclasses supply only SpecialEffect. The timing and the spreading to nearby enemies live
    /// here.
    /// </summary>
    public abstract class Element : MonoBehaviour
    {
        /// <summary>
        /// This is the number of seconds between effect ticks.
        /// </summary>
        public float Duration = 1.0f;
        public float Range = 0f;
        public float TimeActive = 0f;
        /// <summary>
        /// This holds the value TimeActive had at the last tick, so the gap between ticks can be
        /// measured.
        /// </summary>
        protected float TimeLastEffect = 0f;
        /// <summary>
        /// This holds the list from the last area scan. It stays null until Range has been above
        /// zero at some tick.
        /// </summary>
        private List<Attackable> _enemiesEffected;
        public abstract void SpecialEffect(Attackable attackable);

        public void ApplyEffect(Attackable attackable)
        {
            TimeActive += Time.deltaTime;
            // The first tick is not immediate. With Duration 1 and 60 frames a second, TimeActive
            // first reaches 1.0 after about 60 frames.
            if (TimeActive - TimeLastEffect >= Duration)
            {
                TimeLastEffect = TimeActive;
                SpecialEffect(attackable);

                if (Range > 0f)
                {
                    _enemiesEffected = GetAttackablesInRange(attackable);
                }

                if (_enemiesEffected != null)
                {
                    foreach (var enemy in _enemiesEffected)
                    {
                        // This skips enemies destroyed since the scan and skips the primary
                        // target, which was already affected above.
                        if (enemy && enemy != attackable)
                        {
                            SpecialEffect(enemy);
                        }
                    }
                }
            }
        }

        private List<Attackable> GetAttackablesInRange(Attackable attackable)
        {
            var attackables = new List<Attackable>();
            // The circle is centred on the affected enemy, not on the bullet or the tower.
            var hits = Physics2D.OverlapCircleAll(attackable.transform.position, Range);
            foreach (var hit in hits)
            {
                if (hit.gameObject.TryGetComponent(out Attackable attackableHit))
                {
                    attackables.Add(attackableHit);
                }
            }

            return attackables;
        }
    }
}
