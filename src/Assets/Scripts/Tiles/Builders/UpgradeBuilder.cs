/*
 * Opens the upgrade panel and, if it has an ItemSelecter, makes this builder that selecter's
 * Factory, so the item picked next is built by this builder.
 */
using UI;
using UnityEngine;
using Util;

namespace Tiles
{
    public class UpgradeBuilder : Builder
    {
        public override void OpenBuilderPanel()
        {
            var panel = UIManager.Manager.UpgradePanel.gameObject;
            panel.SetActive(true);
            //Change the upgrade panel's factory
            ItemSelecter selecter;
            if (panel.TryGetComponent(out selecter))
                selecter.Factory = this;
        }
    }
}
