/*
 * Moves Ammo that enters this tile's trigger to the linked portal tile's position, keeping the
 * ammo's z. The destination portal is disabled first, so the arriving ammo is not sent straight
 * back. It is enabled again when any collider leaves its trigger.
 */
using UnityEngine;
using Util;

namespace Tiles
{
    [RequireComponent(typeof (Collider2D))]
    [RequireComponent(typeof (Tile))]
    public class Portal : MonoBehaviour
    {
        private Tile _tile;
        public bool Enabled = true;
        
        private void OnTriggerEnter2D(Collider2D other)
        {
            Buildings.Ammo ammo;
            if (other.gameObject.TryGetComponent(out ammo) && Enabled)
            {
                // Throws if this tile's id has no entry in the map's portal links.
                var portalId = Map.Instance.PortalLink[_tile.Id];
                var tile = Map.Instance.Tiles[portalId];
                Portal link;
                if (tile.gameObject.TryGetComponent(out link))
                {
                    link.Enabled = false;
                    var tilePosition = link.transform.position;
                    ammo.transform.position = new Vector3(tilePosition.x, tilePosition.y, ammo.transform.position.z);
                }
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            Enabled = true;
        }

        private void Start()
        {
            _tile = GetComponent<Tile>();
        }
    }
}
