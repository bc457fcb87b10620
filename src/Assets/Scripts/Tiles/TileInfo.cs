/*
 * Parsed tile record: Id is the tile-type key into the tile prefab table, not the grid id.
 */
using System.Collections.Generic;

namespace Tiles
{
    public class TileInfo
    {
        public IEnumerable<int> Buildings;
        public int Id;

        public TileInfo(int id, IEnumerable<int> buildings)
        {
            this.Id = id;
            Buildings = buildings;
        }
    }
}
