/*
 * Concrete attackable enemy. It loses health from bullet and element damage, scaled by a weakness
 * multiplier. When killed it pays Money to the player, and when it reaches the end of its path it
 * costs a life. Element effects it receives are cloned onto it and ticked from its own Update.
 */
using System.Collections.Generic;
using Buildings.Upgrades.BulletUpgrades;
using UnityEngine;

namespace NPC
{
    public class Enemy : Attackable
    {
        private readonly List<Element> _effects = new List<Element>();
        public float Health = 1.0f;
        public int Money = 1;
        /// <summary>
        /// This is a percentage bonus to damage taken. The starting value of 1 already adds 1%.
        /// </summary>
        private float _weaknessAmount = 1f;
        private float _weaknessTimer = 0;
        private float _fireDamage = 0;
        private float _fireTimer = 0;
        private float _freezeAmount = 0;
        private float _freezeTimer = 0;

        public void ReachedGoal()
        {
            Player.PlayerController.Controller.LoseLife();
            Destroy(gameObject);
        }

        public override void Die()
        {
            Player.PlayerController.Controller.AddResources(Money);
            Destroy(gameObject);
        }

        public override void TakeDamage(float damage)
        {
            // With weakness 50, a 10-damage hit removes 10 * 1.5 = 15 health. With the starting 1,
            // it removes 10.1.
            Health -= damage * (1f + _weaknessAmount / 100);
            if (Health <= 0)
            {
                Die();
            }
        }

        public override void TakeEffect(Element element)
        {
            // the enemy keeps its own copy of the element, whose timers are its own; a repeat hit adds none
            if (!_effects.Exists(effect => effect.GetType() == element.GetType()))
            {
                // The copy is parented to the enemy, so it is destroyed along with it.
                _effects.Add(Instantiate(element, transform));
            }
        }

        public void GetFireEffect(float damage, float duration)
        {
            // A later call replaces the stored damage and duration rather than adding to them.
            _fireDamage = damage;
            _fireTimer = duration;
        }
        
        public void GetFreezeEffect(float freezeAmount, float duration)
        {
            _freezeAmount = freezeAmount;
            _freezeTimer = duration;
        }
        
        public void GetWeaknessEffect(float weaknessAmount, float duration)
        {
            _weaknessAmount = weaknessAmount;
            _weaknessTimer = duration;
        }
        
        private void Update()
        {
            // Each element copy advances its own clock once per frame and fires when its Duration
            // elapses.
            foreach (var special in _effects)
            {
                special.ApplyEffect(this);
            }
        }
    }
}
