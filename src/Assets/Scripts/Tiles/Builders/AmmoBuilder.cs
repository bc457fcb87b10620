/*
 * Builder that opens the ammo selection panel and registers itself with it, so the chosen item is
 * built on this tile.
 */
using UI;
using UnityEngine;
using Util;

namespace Tiles
{
    public class AmmoBuilder : Builder
    {
        public override void OpenBuilderPanel()
        {
            var ammoPanel = UIManager.Manager.AmmoPanel.gameObject;
            ammoPanel.SetActive(true);

            if (ammoPanel.TryGetComponent(out ItemSelecter itemSelecter))
            {
                // Without an ItemSelecter on the panel, the panel opens but no builder is linked
                // to it.
                itemSelecter.Factory = this;
            }
        }
    }
}
