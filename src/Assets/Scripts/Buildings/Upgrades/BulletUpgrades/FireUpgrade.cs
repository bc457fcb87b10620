/*
 * Fire element: each tick deals its Damage directly to the affected enemy through TakeDamage.
 */
using System;
using NPC;
using UnityEngine;

namespace Buildings.Upgrades.BulletUpgrades
{
    [Serializable]
    public class FireUpgrade : Element
    {
        public float Damage;

        /// <summary>
        /// Enemy.TakeDamage applies this through its weakness multiplier as well.
        /// </summary>
        public override void SpecialEffect(Attackable attackable)
        {
            attackable.TakeDamage(Damage);
            Debug.Log("special fire effect");
        }
    }
}
