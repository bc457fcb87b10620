using System.Linq;
using Buildings;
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
        Assert.Single(Play.Names(1, 3), "particle(Clone)");

        Play.Run("wait 5.1");
        builder.Build(item);
        Assert.DoesNotContain("particle(Clone)", Play.Names(1, 3));
    }

    [Fact]
    public void APanelClosesOnATapOutsideItOnly()
    {
        Play.StartGame();
        Play.Run("tap 150 350", "tap 250 550", "tap 400 550");
        Assert.Contains("particle(Clone)", Play.Names(1, 3));

        Play.Run("tap 350 350", "tap 700 300", "tap 500 550");
        Assert.DoesNotContain("particle(Clone)", Play.Names(3, 3));
    }

    [Fact]
    public void RestartWithNoLastScenePrintsTheErrorAndStays()
    {
        Play.Load("game_over_menu");
        LevelManager.lastScene = null;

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
        var near = Object.Instantiate(prefab, Vector3.forward, Quaternion.identity);
        var far = Object.Instantiate(prefab, Vector3.forward, Quaternion.identity);
        Play.Run("wait 0.02");

        near.transform.position = Game.At(3, 1);
        far.transform.position = Game.At(1, 1);
        far.Path.TraveledDistance = 5;
        Play.Run("wait 0.02");
        Assert.True(Play.On<Tower>(2, 2).transform.up.x < 0);
    }
}
