/*
 * Turns each child Item's button click into a build request. The panel hides itself and passes the
 * Item to Factory, which UpgradeBuilder sets when it opens the panel.
 */
using Tiles;
using UI;
using UnityEngine;

namespace UI
{
    public class ItemSelecter : MonoBehaviour
    {
        public Item[] Components;
        public Builder Factory;

        private void Start()
        {
            Components = GetComponentsInChildren<Item>();
            //register the button callback
            foreach (var item in Components)
            {
                item.Button.onClick.AddListener(() => Select(item));
            }
        }

        private void Select(Item item)
        {
            gameObject.SetActive(false);
            Factory.Build(item);
        }
    }
}
