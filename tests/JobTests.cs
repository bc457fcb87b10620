/*
 * Plays each job of the game end to end: taps, drags and waits go through Play.Run, and each test
 * checks the printed lines or the state the scripts leave, found by tile through Play.On and
 * Play.All. All but the first test start with Play.StartGame, so each begins on a fresh main menu
 * and runs to the level's first frame.
 */
using System;
using System.Linq;
using Buildings;
using Buildings.Upgrades.BulletUpgrades;
using Buildings.Upgrades.TowerUpgrades;
using NPC;
using Player;
using Tiles;
using UI;
using UnityEngine;
using Xunit;

// one test a job of ../shared/DESIGN.md, played from the main menu with touch commands
public class JobTests
{
    [Fact]
    public void MainMenuStartLoadsTheLevelAndExitQuits()
    {
        Play.Load("main_menu");
        // A tap between the menu's buttons prints nothing, 400 400 is Start, and the scene load
        // shows up as a printed line.
        Assert.Empty(Play.Run("tap 400 300"));
        Assert.Contains("Scene main", Play.Run("tap 400 400"));

        Play.Load("main_menu");
        // 400 200 is Exit: after the wait the only output is "quit", and Host.Quit is set.
        Assert.Equal(new[] { "quit" }, Play.Run("tap 400 200", "wait 1"));
        Assert.True(Host.Quit);
    }

    [Fact]
    public void LevelDrawsTheMapWithItsBuildingsAndCentresTheCamera()
    {
        Play.StartGame();

        var tiles = Map.Instance.Tiles;
        // 48 is 8 columns by 6 rows, and a tile's index is row × 8 + column, so 18 is column 2,
        // row 2.
        Assert.Equal(48, tiles.Count);
        // Up adds a row and Down takes one away, so from 18 Up is 26 and Down is 10.
        Assert.Equal(new[] { tiles[19], tiles[17], tiles[26], tiles[10] }, new[] { tiles[18].Right, tiles[18].Left, tiles[18].Up, tiles[18].Down });
        // Neighbours do not wrap: 23 ends row 2 and 24 starts row 3, so 23 has no Right and 24 no
        // Left.
        Assert.Equal(new Tile[] { null, null }, new[] { tiles[23].Right, tiles[24].Left });
        // Rows and columns sit 10/6 units apart (row 1 is at y 10/6 below), and the tower is
        // scaled to that size.
        Assert.Equal(10f / 6, Play.On<Tower>(2, 2).transform.localScale.x, 3);
        Assert.All(new object[] { Play.On<Tower>(5, 2), Play.On<AmmoBuilder>(1, 3), Play.On<UpgradeBuilder>(3, 3), Play.On<Redirecter>(4, 4), Play.On<Obstacle>(7, 4), Play.On<Portal>(6, 0) }, Assert.NotNull);
        // 5.83 and 4.17 are 3.5 and 2.5 times 10/6, halfway across columns 0 to 7 and rows 0 to 5,
        // and the camera shows that point at screen (400, 300).
        Assert.Contains("Background at (5.83, 4.17) screen (400, 300)", Play.Run("look"));
    }

    [Fact]
    public void WavesWalkEnemiesAlongThePathAndOneAtTheGoalCostsALife()
    {
        Play.StartGame();
        // The first enemy appears between 1.9 s and 2.1 s after the level starts.
        Play.Run("wait 1.9");
        Assert.Empty(Play.All<Enemy>());

        Play.Run("wait 0.2");
        var walker = Assert.Single(Play.All<Enemy>());
        var enemy = walker.transform.position;
        Assert.Equal(10f / 6, enemy.y, 3);
        // About 0.1 s of walking puts it just past x 0 on row 1, and its travelled distance equals
        // its x, so it walks right from x 0.
        Assert.InRange(enemy.x, 0.05f, 0.2f);
        Assert.Equal(enemy.x, walker.Path.TraveledDistance, 3);

        Play.Run("wait 19");
        // After 21 s in all, lives are down from the 3 the HUD test shows to 2.
        Assert.Equal(2, PlayerController.Controller.Lives);
    }

    [Fact]
    public void TowerShootsEnemiesInRangeWhileItHasAmmoAndAKillPays()
    {
        Play.StartGame();
        var tower = Play.On<Tower>(2, 2);

        Play.Run("wait 3");
        // Three seconds in, resources are 31, one more than the 30 shown at 2.1 s, and the tower
        // holds 3 shots.
        Assert.Equal("31", UIManager.Manager.ResourcesText.text);
        Assert.Equal(3, Play.Ammo(tower));

        Play.Run("wait 5");
        // By 8 s the tower has no ammo left.
        Assert.Equal(0, Play.Ammo(tower));
    }

    [Fact]
    public void TapsOnABuilderAndAnItemBuildTheItemThere()
    {
        Play.StartGame();
        // Taps aim at column c, row r through screen (50 + 100c, 50 + 100r): 150 350 picks the
        // builder on (1, 3) and 400 550 an item of the panel that opens. The particle lasts about
        // 5 s, so 4.9 s is too early and 5.1 s late enough.
        Play.Run("tap 150 350", "tap 400 550", "wait 4.9");
        Assert.Contains("particle(Clone)", Play.Names(1, 3));
        Assert.Null(Play.On<Ammo>(1, 3));

        Play.Run("wait 0.2");
        Assert.DoesNotContain("particle(Clone)", Play.Names(1, 3));
        Assert.NotNull(Play.On<Ammo>(1, 3));

        // 350 350 is the upgrade builder on (3, 3), and 500 550 the item that builds a tower
        // upgrade.
        Play.Run("tap 350 350", "tap 500 550", "wait 5.1");
        Assert.NotNull(Play.On<TowerUpgrade>(3, 3));
    }

    [Fact]
    public void AmmoDraggedOntoATowerFillsItAndElsewhereSlidesBack()
    {
        Play.StartGame();
        var tower = Play.On<Tower>(5, 2);
        // 450 350 is (4, 3), which holds no tower, so a second later the ammo is back on its
        // builder.
        Play.Run("tap 150 350", "tap 400 550", "wait 5.1", "drag 150 350 450 350", "wait 1");
        Assert.NotNull(Play.On<Ammo>(1, 3));

        // 550 250 is the tower on (5, 2): it takes the ammo and reaches 15 shots, the ammo is
        // gone, and the builder can build again.
        Play.Run("drag 150 350 550 250");
        Assert.Equal(15, Play.Ammo(tower));
        Assert.Empty(Play.All<Ammo>());

        Play.Run("tap 150 350", "tap 400 550");
        Assert.Contains("particle(Clone)", Play.Names(1, 3));
    }

    [Fact]
    public void UpgradesDraggedOntoATowerAddDamageAndFireBullets()
    {
        Play.StartGame();
        // 250 250 is the tower on (2, 2), and the upgrade raises its damage to 10.
        Play.Run("tap 350 350", "tap 500 550", "wait 5.1", "drag 350 350 250 250");
        Assert.Equal(10, Play.On<Tower>(2, 2).Damage);

        var tower = Play.On<Tower>(5, 2);
        tower.AttackSpeed = 2; // a shot every 2 s, so that a hit enemy lives to burn
        // 300 550 is the fire item, and dropped on the tower on (5, 2) it becomes that tower's one
        // bullet upgrade.
        Play.Run("tap 350 350", "tap 300 550", "wait 5.1", "drag 350 350 550 250");
        Assert.IsType<FireUpgrade>(Assert.Single(tower.BulletUpgrades));
        var output = Play.Run("wait 5");
        Assert.Contains("Effect given: fire", output);
        Assert.Contains("special fire effect", output);
    }

    [Fact]
    public void AmmoThatEntersAPortalComesOutOfTheLinkedOne()
    {
        Play.StartGame();
        // 750 50 is (7, 0), beside the portal on (6, 0), which is tile 6, linked to tile 38 in
        // map1.
        Play.Run("tap 150 350", "tap 400 550", "wait 5.1", "drag 150 350 750 50", "wait 0.1");

        var ammo = Assert.Single(Play.All<Ammo>()).transform;
        // y 6 to 7 holds row 4 at 20/3, where tile 38 (column 6, row 4) lies.
        Assert.InRange(ammo.position.y, 6f, 7f);
        Play.Run("wait 0.02");
        // A frame later the ammo is still in that band, so it does not pass back through at once.
        Assert.InRange(ammo.position.y, 6f, 7f);
    }

    [Fact]
    public void RunnerTurnsAtTheRedirecterTheObstacleAndTheBoundsAndATapTurnsTheRedirecter()
    {
        Play.StartGame();
        var runner = Assert.Single(Play.All<Runner>()).transform;

        // After 6 s the runner is on row 4 (y 20/3), heading along +x.
        Play.Run("wait 6");
        Assert.Equal(20f / 3, runner.position.y, 3);
        Assert.True(runner.up.x > 0.9f);

        // Three seconds on it is at x 9 to 10.1, short of the obstacle on (7, 4) at x 35/3, and
        // has turned back to −x.
        Play.Run("wait 3");
        Assert.InRange(runner.position.x, 9f, 10.1f);
        Assert.True(runner.up.x < -0.9f);

        // 450 450 taps the redirecter on (4, 4); 3 s later the runner is on column 4 (x 20/3),
        // heading in −y.
        Play.Run("tap 450 450", "wait 3");
        Assert.Equal(20f / 3, runner.position.x, 3);
        Assert.True(runner.up.y < -0.9f);

        // Seven seconds later it heads in +y again, after turning at the bottom of the map.
        Play.Run("wait 7");
        Assert.True(runner.up.y > 0.9f);

        // along the left column and the bottom row, inside the map
        var starts = new[] { Game.At(0, 1), Game.At(1, 0) };
        // Euler 0 leaves up as +y, and −90 about z turns up to +x, so one runner goes up column 0
        // and the other right along row 0.
        var runners = starts.Select((start, i) => UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/runner"), start, Quaternion.Euler(0, 0, i == 0 ? 0 : -90)).transform).ToArray();
        Play.Run("wait 1");
        // Each is exactly 1 unit from its start after a second.
        Assert.All(runners.Zip(starts), moved => Assert.Equal(1, Vector3.Distance(moved.First.position, moved.Second), 3));
    }

    [Fact]
    public void HudShowsLivesResourcesWavesAndCreeps()
    {
        Play.StartGame();
        var ui = UIManager.Manager;
        Func<string[]> texts = () => new[] { ui.LivesText.text, ui.ResourcesText.text, ui.WavesTotalText.text, ui.WavesRemainingText.text, ui.CreepsTotalText.text, ui.CreepsRemainingText.text };

        Play.Run("wait 2.1");
        // At 2.1 s there are 3 lives, 30 resources, 2 waves of which 2 remain, and 3 creeps of
        // which 3 remain.
        Assert.Equal(new[] { "3", "30", "2", "2", "3", "3" }, texts());
        Play.Run("wait 3");
        // At 5.1 s the first wave's 3 creeps are gone, 2 resources have been earned and 1 wave
        // remains.
        Assert.Equal(new[] { "3", "32", "2", "1", "3", "0" }, texts());
        Play.Run("wait 2");
        // At 7.1 s the second wave has 6 creeps, and one decrease leaves 5.
        Assert.Equal(new[] { "3", "32", "2", "1", "6", "6" }, texts());
        WavesManager.Manager.DecreaseEnemiesInWave();
        Assert.Equal(5, WavesManager.Manager.RemainingEnemiesInWave());
    }

    [Fact]
    public void LosingTheLastLifeEndsTheGameRestartPlaysAgainAndQuitGoesToTheMenu()
    {
        Play.StartGame();
        // With no towers changed, 25 s of enemies end the game, and 400 350 on the game-over menu
        // restarts the level.
        Assert.Contains("Scene game_over_menu", Play.Run("wait 25"));
        Assert.Contains("Scene main", Play.Run("tap 400 350"));

        Play.Run("wait 0.02");
        // Taking all 3 lives at once also ends the game, and 400 250 on that menu goes to the main
        // menu.
        PlayerController.Controller.LoseLife(3);
        Assert.Contains("Scene game_over_menu", Play.Run("wait 0.02"));
        Assert.Contains("Scene main_menu", Play.Run("tap 400 250"));
    }
}
