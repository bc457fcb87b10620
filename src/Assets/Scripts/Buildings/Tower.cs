/*
 * Drives an automatic turret. Every frame it gathers attackables inside ShootRange and picks the
 * one whose path has covered the most distance. It then aims the cannon at that target and fires
 * when the cooldown timer and the ammo count allow. Each bullet is handed the tower's Damage and
 * its list of bullet upgrades. Ammo and TowerUpgrade change the tower's state from outside: the
 * first through FillAmmo, the second by reflecting over its public float fields.
 */
using System.Collections.Generic;
using System.Linq;
using Buildings.Upgrades;
using Buildings.Upgrades.BulletUpgrades;
using NPC;
using Other;
using UnityEngine;
using Util;

namespace Buildings
{
    public class Tower : MonoBehaviour
    {
        /// <summary>
        /// This is the minimum number of seconds between shots, not a rate. With 0.5 the tower
        /// fires at most twice a second.
        /// </summary>
        [Range(0, 5)] public float AttackSpeed = 0.5f;
        /// <summary>
        /// BulletUpgrade adds entries here. Every bullet fired afterwards receives this list.
        /// </summary>
        public List<Element> BulletUpgrades = new List<Element>();
        [Range(0, 50)] public float Damage = 5f;
        [Range(0, 50)] public float ShootRange = 20f;
        /// <summary>
        /// The tower starts with 5 shots. Each shot takes one, and FillAmmo adds more with no upper
        /// limit.
        /// </summary>
        private int _ammo = 5;
        private Attackable _currentTarget;
        private IEnumerable<Attackable> _targets;
        private float _timer;
        public Transform BulletPrefab;
        public Cannon TowerCannon;

        private void Update()
        {
            // The target is chosen again every frame, so aim can jump to a new enemy as distances
            // change.
            _currentTarget = GetTarget();
            if (_currentTarget)
            {
                TowerCannon.transform.LookAt2D(_currentTarget.transform.position);
                ShootAtTarget();
            }

            // The timer keeps running while there is no target, so the first shot at a new enemy
            // can come at once.
            _timer += Time.deltaTime;
        }

        public void FillAmmo(int ammo)
        {
            _ammo += ammo;
        }

        private Attackable GetTarget()
        {
            var enemies = GetEnemiesInRange();
            return enemies.Count > 0 ? FindFurthestTarget(enemies) : null;
        }

        private List<Attackable> GetEnemiesInRange()
        {
            var attackables = new List<Attackable>();
            var hits = Physics2D.OverlapCircleAll(transform.position, ShootRange);
            foreach (var hit in hits)
            {
                if (hit.gameObject.TryGetComponent(out Attackable attackable))
                {
                    attackables.Add(attackable);
                }
            }

            return attackables;
        }

        /// <summary>
        /// Picks the target that is furthest along its route, judged by Path.TraveledDistance. When
        /// two are equal, the one found first is kept.
        /// </summary>
        private Attackable FindFurthestTarget(List<Attackable> attackables)
        {
            var target = attackables.First();
            foreach (var attackable in attackables)
            {
                if (attackable.gameObject.TryGetComponent(out Attackable newTarget) && target.Path.TraveledDistance < newTarget.Path.TraveledDistance)
                {
                    target = newTarget;
                }
            }

            return target;
        }

        private void ShootAtTarget()
        {
            // Nothing is fired when ammo is gone or when fewer than AttackSpeed seconds have
            // passed since the last shot.
            if (_ammo <= 0 || _timer < AttackSpeed)
            {
                return;
            }

            _ammo--;
            _timer = 0;
            // The bullet takes the cannon's rotation, so its flight direction comes from the
            // LookAt2D aim set earlier this frame.
            var spawned = Instantiate(BulletPrefab, TowerCannon.transform.position, TowerCannon.transform.rotation);

            if (spawned.gameObject.TryGetComponent(out Bullet bullet))
            {
                bullet.Damage = Damage;
                // This assigns the same List reference rather than a copy, so upgrades added later
                // also reach bullets already in flight.
                bullet.SpecialActions = BulletUpgrades;
            }
        }
    }
}
