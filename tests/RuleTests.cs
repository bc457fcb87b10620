/*
 * Checks single rules of the game, each from a fresh level where it needs one: a builder's guard
 * against a second build, how a panel closes, the restart error, damage scaled by weakness, which
 * enemy a tower aims at, and how long and on whom an element acts.
 */
using System.Linq;
using Buildings;
using Buildings.Upgrades.BulletUpgrades;
using NPC;
using Tiles;
using UI;
using UnityEngine;
using Xunit;

// the rules and error paths that the jobs rest on
public class RuleTests
{
    [Fact]
    public void ABuilderThatIsBuildingOrHoldsItsItemIgnoresBuild()
    {
        Play.StartGame();
        var builder = Play.On<AmmoBuilder>(1, 3);
        var item = UIManager.Manager.AmmoPanel.GetComponentsInChildren<Item>().Single();

        builder.Build(item);
        builder.Build(item);
        // Assert.Single with a value checks that exactly one name is the particle, so the second
        // Build during building started none.
        Assert.Single(Play.Names(1, 3), "particle(Clone)");

        Play.Run("wait 5.1");
        // After the build the builder holds its item, so this Build starts no particle.
        builder.Build(item);
        Assert.DoesNotContain("particle(Clone)", Play.Names(1, 3));
    }

    [Fact]
    public void APanelClosesOnATapOutsideItOnly()
    {
        Play.StartGame();
        // 250 550 is inside the open panel, so the panel stays open and 400 550 still builds.
        Play.Run("tap 150 350", "tap 250 550", "tap 400 550");
        Assert.Contains("particle(Clone)", Play.Names(1, 3));

        // 700 300 is outside the upgrade panel, so it closes and 500 550 builds nothing on (3, 3).
        Play.Run("tap 350 350", "tap 700 300", "tap 500 550");
        Assert.DoesNotContain("particle(Clone)", Play.Names(3, 3));
    }

    [Fact]
    public void RestartWithNoLastScenePrintsTheErrorAndStays()
    {
        Play.Load("game_over_menu");
        LevelManager.lastScene = null;

        // The exception's text is the only output, so no scene is loaded.
        Assert.Equal(new[] { "System.Exception: No lastScene!" }, Play.Run("tap 400 350", "wait 0.02"));
    }

    [Fact]
    public void AnEnemyTakesDamageTimesItsWeakness()
    {
        Play.StartGame();
        Play.Run("wait 2.02");
        var enemy = Assert.Single(Play.All<Enemy>());

        enemy.TakeDamage(5);
        Assert.Equal(4.95f, enemy.Health, 3);
    }

    [Fact]
    public void ATowerAimsAtTheEnemyThatHasTravelledFurthest()
    {
        Play.StartGame();
        var prefab = WavesManager.Manager.Spawner.Waves[0].waveComps[0].EnemyType;
        // Both are placed at Vector3.forward first, and a frame runs before they are moved onto
        // tiles.
        var near = Object.Instantiate(prefab, Vector3.forward, Quaternion.identity);
        var far = Object.Instantiate(prefab, Vector3.forward, Quaternion.identity);
        Play.Run("wait 0.02");

        near.transform.position = Game.At(3, 1);
        far.transform.position = Game.At(1, 1);
        // far, on (1, 1) left of the tower on (2, 2), counts as further along its path, so the
        // tower turns left (up.x < 0) even though near on (3, 1) is just as close.
        far.Path.TraveledDistance = 5;
        Play.Run("wait 0.02");
        Assert.True(Play.On<Tower>(2, 2).transform.up.x < 0);
    }

    [Fact]
    public void AnElementActsOncePerDurationOnEachEnemyItWasGivenToAndOnceOnThoseInRangeNow()
    {
        Play.StartGame();
        var prefab = WavesManager.Manager.Spawner.Waves[0].waveComps[0].EnemyType;
        var enemies = Enumerable.Range(0, 3).Select(i => Object.Instantiate(prefab, Vector3.forward, Quaternion.identity)).ToArray();
        Play.Run("wait 0.02");
        enemies[0].transform.position = enemies[1].transform.position = Game.At(0, 5);
        enemies[2].transform.position = Game.At(7, 5);
        // 0 and 1 stand together, 2 apart; fire with range 1 is given to 0 twice and to 2 once
        System.Func<int[]> health = () => enemies.Select(enemy => (int)System.Math.Round(enemy.Health * 100)).ToArray();

        var fire = Resources.Load<GameObject>("Prefabs/fire_upgrade").GetComponent<BulletUpgrade>().Element;
        fire.Range = 1;
        enemies[0].TakeEffect(fire);
        enemies[0].TakeEffect(fire);
        enemies[2].TakeEffect(fire);
        fire.Range = 0;
        // After 1.02 s each enemy has had one act of fire: enemy 0 only one despite two gives, and
        // enemy 1 one through range 1 from enemy 0.
        Play.Run("wait 1.02");
        Assert.Equal(new[] { 899, 899, 899 }, health());

        // Enemy 1 moves three columns away. In the next 1.04 s enemies 0 and 2, which were given
        // fire, lose another 101 hundredths (one act), and enemy 1 loses none.
        enemies[1].transform.position = Game.At(3, 5);
        Play.Run("wait 1.04");
        Assert.Equal(new[] { 798, 899, 798 }, health());
    }
}
