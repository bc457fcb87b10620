/*
 * Reads map files through MapInfo: map1's size, its tiles indexed row × width + column, a tile's
 * prefab name and its building's, its two-way portal links, and a tile that lists two buildings in
 * order.
 */
using System.Linq;
using Tiles;
using Xunit;

// the engine stand-in is one world: no two tests run at once
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MapTests
{
    [Fact]
    public void MapInfoReadsMap1()
    {
        var map = new MapInfo("map1");

        Assert.Equal(8, map.GridWidth);
        Assert.Equal(6, map.GridHeight);
        Assert.Equal(48, map.Tiles.Count);
        var towerTile = map.Tiles[2 * 8 + 2];
        Assert.Equal("grass", map.TilePrefabNames[towerTile.Id]);
        Assert.Equal("tower", map.BuildingPrefabNames[towerTile.Buildings.Single()]);
        Assert.Equal(38, map.PortalLinks[6]);
        Assert.Equal(6, map.PortalLinks[38]);
    }

    [Fact]
    public void MapInfoReadsEveryBuildingOfATile()
    {
        Assert.Equal(new[] { 2, 1 }, new MapInfo("two_buildings").Tiles.Single().Buildings);
    }
}
