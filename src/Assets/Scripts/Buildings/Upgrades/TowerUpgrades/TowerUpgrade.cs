/*
 * Upgrades a tower by adding Amount to one of Tower's public fields, chosen by index through
 * reflection.
 */
using System;
using System.Reflection;

namespace Buildings.Upgrades.TowerUpgrades
{
    public class TowerUpgrade : Upgrade
    {
        public float Amount;
        [UnityEngine.HideInInspector] public int UpgradeFieldId;
        /// <summary>
        /// This lists Tower's public fields, and UpgradeFieldId indexes into it.
        /// </summary>
        private readonly FieldInfo[] _fields = typeof(Tower).GetFields();

        public Type FieldType => _fields[UpgradeFieldId].FieldType;
        public FieldInfo Field => _fields[UpgradeFieldId];

        protected override void ApplyUpgrade(Tower tower)
        {
            // The chosen field must hold a float, because the boxed value is cast with (float).
            Field.SetValue(tower, Amount + (float)Field.GetValue(tower));
        }
    }
}
