/*
 * Base for tiles that build an item after a delay. Build stores the item, shows a particle effect
 * and starts the timer. After five seconds, Update spawns the item's prefab scaled to half of the
 * tile-fitted size and removes the particle effect. While building, or while a spawned item still
 * exists, further Build calls are ignored.
 */
using UnityEngine;
using Util;

namespace Tiles
{
    public abstract class Builder : MonoBehaviour
    {
        private bool _isBuilding;
        private Item _itemToBuild;
        private Object _particleEffect;
        private GameObject _spawnedItem;
        private float _timer;
        public Object Particle;

        /// <summary>
        /// This becomes true again once the spawned item is destroyed, for example when an ammo
        /// pickup is used.
        /// </summary>
        public bool IsEmpty => _spawnedItem == null;

        public abstract void OpenBuilderPanel();

        public void Build(Item item)
        {
            // This guards against double builds. A new order is accepted only when the tile is
            // idle and empty.
            if (_isBuilding || _spawnedItem)
            {
                return;
            }

            _itemToBuild = item;
            _isBuilding = true;
            // The timer runs all the time, so it must be reset here for the delay to count from
            // this call.
            _timer = 0;
            _particleEffect = Instantiate(Particle, transform.position, Quaternion.identity);
        }

        public void SpawnItem()
        {
            _isBuilding = false;
            // A z of -1 places the item in front of the tile.
            var pos = new Vector3(transform.position.x, transform.position.y, -1f);
            _spawnedItem = Instantiate(_itemToBuild.Prefab, pos, Quaternion.identity);
            if (_spawnedItem.TryGetComponent(out SpriteRenderer spriteRenderer))
            {
                _spawnedItem.transform.localScale = Scaler.ScaleToTileSizeFixedRatio(
                                                        spriteRenderer.sprite.bounds.size,
                                                        _spawnedItem.transform.localScale)
                                                    * 0.5f;
            }
        }

        private void Update()
        {
            _timer += Time.deltaTime;
            // The item appears 5 seconds after Build. SpawnItem clears _isBuilding, so this fires
            // only once per build.
            if (_timer > 5f && _isBuilding)
            {
                SpawnItem();
                Destroy(_particleEffect);
            }
        }
    }
}
