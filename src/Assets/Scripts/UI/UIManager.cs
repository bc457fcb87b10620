/*
 * Holds the scene's status texts and the ammo and upgrade panels, reached through Manager. Manager
 * is set in Start, so callers such as UpgradeBuilder need that Start to have run.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class UIManager : MonoBehaviour
    {
        public Text LivesText;
        public Text ResourcesText;
        public Text CreepsRemainingText;
        public Text CreepsTotalText;
        public Text WavesRemainingText;
        public Text WavesTotalText;
        public Panel AmmoPanel;
        public Panel UpgradePanel;

        // Use this for initialization
        private void Start()
        {
            Manager = this;
        }

        public static UIManager Manager { get; private set; }
    }
}
