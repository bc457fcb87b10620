/*
 * Projectile spawned by Tower. Each frame it flies along its local up axis at Speed and disappears
 * after LifeTime seconds. On its first trigger contact with an attackable, it deals Damage, hands
 * over every element in SpecialActions, and is destroyed.
 */
using System.Collections.Generic;
using Buildings.Upgrades;
using Buildings.Upgrades.BulletUpgrades;
using NPC;
using UnityEngine;
using Util;

namespace Other
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class Bullet : MonoBehaviour
    {
        /// <summary>
        /// This is measured in seconds. The bullet is destroyed once _timeAlive exceeds it.
        /// </summary>
        public float LifeTime;
        public float Speed;
        [HideInInspector] public float Damage = 0f;
        /// <summary>
        /// This is assigned by Tower.ShootAtTarget and shares the tower's upgrade list.
        /// </summary>
        [HideInInspector] public List<Element> SpecialActions;
        private Rigidbody2D _rigidbody2D;
        private float _timeAlive = 0;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.TryGetComponent(out Attackable attackable))
            {
                OnHit(attackable);
            }
        }

        private void OnHit(Attackable attackable)
        {
            // Damage is dealt before effects are handed over, so a killing hit still passes
            // effects to the dying enemy.
            attackable.TakeDamage(Damage);
            foreach (var effect in SpecialActions)
            {
                attackable.TakeEffect(effect);
                Debug.Log("Effect given: " + effect.name);
            }

            Destroy(gameObject);
        }

        private void Start()
        {
            _rigidbody2D = GetComponent<Rigidbody2D>();
        }

        private void Update()
        {
            _timeAlive += Time.deltaTime;
            if (_timeAlive > LifeTime)
            {
                Destroy(gameObject);
            }

            // Velocity is set again every frame, so outside forces cannot bend the bullet's path.
            _rigidbody2D.velocity = transform.up * Speed;
        }
    }
}
