// The host's part, done in code: what Unity's editor assets (the prefabs and the three scenes,
// with the inspector values of ../shared/DESIGN.md) and the Unity player give the scripts in src/.
// It makes the prefabs once, registers the scenes, loads main_menu and runs the frame loop on the
// touch commands read from standard input (tap X Y, drag X1 Y1 X2 Y2, wait SECONDS, look).
using System;
using System.Linq;
using Buildings;
using Buildings.Upgrades.BulletUpgrades;
using Buildings.Upgrades.TowerUpgrades;
using NPC;
using Other;
using Player;
using Tiles;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Util;

public static class Game
{
    /// <summary>
    /// Set by the first Start call; any later call returns at once, so the prefabs are made and the
    /// scenes registered only once per run.
    /// </summary>
    private static bool _started;

    /// <summary>
    /// Start has to come first: LoadScene looks the name up among the scenes Start registered and
    /// throws KeyNotFoundException for one it lacks. Run then blocks until standard input ends or
    /// Application.Quit sets Host.Quit.
    /// </summary>
    public static void Main()
    {
        Start();
        Host.LoadScene("main_menu");
        Host.Run(Console.In);
    }

    // the world position of tile (column, row): 8 x 6 tiles fill the camera's 13.3 x 10 units
    public static Vector3 At(int column, int row, float z = 0) => new Vector3(column * 10f / 6, row * 10f / 6, z);

    public static void Start()
    {
        if (_started)
        {
            return;
        }

        _started = true;
        // Prefabs come before any scene is built, because MakeLevel's panels fetch the ammo and
        // upgrade prefabs through Resources.Load. Each scene lambda runs on every load of its
        // scene, so each load builds a fresh camera and managers.
        MakePrefabs();
        Host.AddScene("main_menu", () =>
        {
            MakeCameraAndLevelManager();
            var menu = new GameObject("MainMenu").AddComponent<MainMenuManager>();
            // Positions are button centres in screen pixels: Start covers x 300 to 500 and y 370
            // to 430, so "tap 400 420" hits it, while "tap 400 340" falls in the gap between Start
            // and Options.
            menu.StartButton = MakeButton("Start", 400, 400, 200, 60);
            menu.OptionsButton = MakeButton("Options", 400, 300, 200, 60);
            menu.ExitButton = MakeButton("Exit", 400, 200, 200, 60);
        });
        Host.AddScene("main", MakeLevel);
        Host.AddScene("game_over_menu", () =>
        {
            MakeCameraAndLevelManager();
            var menu = new GameObject("GameOverMenu").AddComponent<GameOverManager>();
            menu.RestartButton = MakeButton("Restart", 400, 350, 200, 60);
            menu.QuitButton = MakeButton("Quit", 400, 250, 200, 60);
        });
    }

    private static void MakePrefabs()
    {
        var particle = MakePrefab("particle");
        var bullet = MakePrefab("bullet", typeof(Bullet));
        // The stub sizes the collider by |localScale|, so the bullet's box is 0.2 x 0.2 units.
        bullet.transform.localScale = new Vector3(0.2f, 0.2f, 1);
        bullet.GetComponent<Bullet>().Speed = 10;
        bullet.GetComponent<Bullet>().LifeTime = 1;

        MakePrefab("grass", typeof(Tile));
        MakePrefab("ammo_builder", typeof(Tile), typeof(AmmoBuilder)).GetComponent<Builder>().Particle = particle;
        MakePrefab("upgrade_builder", typeof(Tile), typeof(UpgradeBuilder)).GetComponent<Builder>().Particle = particle;
        MakePrefab("portal", typeof(Tile), typeof(Portal));

        var tower = MakePrefab("tower", typeof(Cannon), typeof(Tower)).GetComponent<Tower>();
        tower.ShootRange = 3;
        tower.BulletPrefab = bullet.transform;
        tower.TowerCannon = tower.GetComponent<Cannon>();
        MakePrefab("redirecter", typeof(Redirecter));
        MakePrefab("obstacle", typeof(Obstacle));
        MakePrefab("runner", typeof(Runner));

        MakePrefab("ammo", typeof(Ammo)).GetComponent<Ammo>().Volume = 10;
        // fire has no sprite, collider or prefab path, so Resources.Load cannot find it. It is
        // reached only through fire_upgrade's Element, and making it a prefab keeps its
        // FireUpgrade out of Start and Update.
        var fire = new GameObject("fire");
        fire.AddComponent<FireUpgrade>().Damage = 1;
        Host.MakePrefab(fire);
        MakePrefab("fire_upgrade", typeof(Draggable), typeof(BulletUpgrade)).GetComponent<BulletUpgrade>().Element = fire.GetComponent<FireUpgrade>();
        var damage = MakePrefab("damage_upgrade", typeof(Draggable), typeof(TowerUpgrade)).GetComponent<TowerUpgrade>();
        damage.Amount = 5;
        // UpgradeFieldId is a position in the array that typeof(Tower).GetFields() returns, so any
        // code reading it has to index that same array. It is -1 when Tower has no public field
        // named Damage.
        damage.UpgradeFieldId = Array.FindIndex(typeof(Tower).GetFields(), field => field.Name == nameof(Tower.Damage));
    }

    // a visible prefab: a blank sprite and a box collider, then the scripts
    private static GameObject MakePrefab(string name, params Type[] scripts)
    {
        var prefab = new GameObject(name);
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<BoxCollider2D>();
        foreach (var script in scripts)
        {
            prefab.AddComponent(script);
        }

        // Host.MakePrefab takes the new object out of the scene lists, so prefabs never start or
        // update. The path from FilePath.GetPrefabPath is the key Resources.Load finds them by,
        // and MakePanel uses the same call.
        Host.MakePrefab(prefab, FilePath.GetPrefabPath(name));
        return prefab;
    }

    private static Camera MakeCameraAndLevelManager()
    {
        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        new GameObject("LevelManager").AddComponent<LevelManager>();
        return camera;
    }

    private static void MakeLevel()
    {
        var camera = MakeCameraAndLevelManager();
        new GameObject("Background").AddComponent<FullScreenSpriteRenderer>();
        var map = new GameObject("Map").AddComponent<Map>();
        var cameraController = new GameObject("CameraController").AddComponent<CameraController>();
        cameraController.MainCamera = camera;
        cameraController.Map = map;

        var ui = new GameObject("UIManager").AddComponent<UIManager>();
        ui.LivesText = MakeText("LivesText");
        ui.ResourcesText = MakeText("ResourcesText");
        ui.WavesTotalText = MakeText("WavesTotalText");
        ui.WavesRemainingText = MakeText("WavesRemainingText");
        ui.CreepsTotalText = MakeText("CreepsTotalText");
        ui.CreepsRemainingText = MakeText("CreepsRemainingText");
        ui.AmmoPanel = MakePanel("AmmoPanel", ui.transform, ("AmmoItem", 400, "ammo"));
        ui.UpgradePanel = MakePanel("UpgradePanel", ui.transform, ("FireItem", 300, "fire_upgrade"), ("DamageItem", 500, "damage_upgrade"));

        // The path runs along row 1 from (0, 1.67) to (11.67, 1.67). The waypoints stay in the
        // scene as plain transforms that the enemy prefab refers to.
        var waypoints = new[] { At(0, 1), At(7, 1) }.Select((position, i) =>
        {
            var waypoint = new GameObject("Waypoint" + i).transform;
            waypoint.position = position;
            return waypoint;
        }).ToArray();
        // The enemy is built in the scene and then made a prefab with no path, so only the waves
        // reach it, through EnemyType.
        var enemy = new GameObject("enemy");
        enemy.AddComponent<SpriteRenderer>();
        enemy.AddComponent<BoxCollider2D>();
        enemy.AddComponent<Enemy>().Health = 10;
        // MovementPath is not added here, so GetComponent has to find one that came with
        // AddComponent<Enemy>, or this line throws NullReferenceException. The same holds for
        // WaveSpawner below.
        enemy.GetComponent<MovementPath>().Waypoints = waypoints;
        Host.MakePrefab(enemy);

        var waves = new GameObject("WavesManager").AddComponent<WavesManager>();
        waves.Spawner = waves.GetComponent<WaveSpawner>();
        waves.Spawner.WaveCD = 2;
        // There are two waves, of 3 and 6 enemies, 9 in all, both placed at tile (0, 1), the first
        // waypoint.
        waves.Spawner.Waves = new[] { 3, 6 }.Select((size, i) =>
        {
            var wave = new GameObject("Wave" + (i + 1)).AddComponent<Wave>();
            wave.transform.position = At(0, 1);
            wave.waveComps = new[] { new Wave.WaveComponent { UnitCD = 1, EnemyType = enemy.GetComponent<Enemy>(), Size = size } };
            return wave;
        }).ToArray();

        new GameObject("PlayerController").AddComponent<PlayerController>().Lives = 3;
    }

    private static Text MakeText(string name) => new GameObject(name).AddComponent<Text>();

    private static GameObject MakeRect(string name, float x, float y, float width, float height, Transform parent)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        var rect = gameObject.AddComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(x, y);
        rect.sizeDelta = new Vector2(width, height);
        return gameObject;
    }

    private static Button MakeButton(string name, float x, float y, float width, float height, Transform parent = null) =>
        MakeRect(name, x, y, width, height, parent).AddComponent<Button>();

    // a closed panel at the top of the screen, with an item button for each prefab it builds
    private static Panel MakePanel(string name, Transform parent, params (string Name, float X, string Prefab)[] items)
    {
        // The panel spans x 200 to 600 and y 500 to 600 of the 600-pixel-high screen. Its item
        // buttons are 100 x 80 centred at y 550, so FireItem at x 300 covers x 250 to 350.
        var panel = MakeRect(name, 400, 550, 400, 100, parent);
        panel.AddComponent<ItemSelecter>();
        foreach (var item in items)
        {
            var button = MakeButton(item.Name, item.X, 550, 100, 80, panel.transform);
            // Load finds the prefab only because Start ran MakePrefabs before this scene was
            // built; a name with no prefab and no text file leaves Prefab null.
            button.gameObject.AddComponent<Item>().Prefab = Resources.Load<GameObject>(FilePath.GetPrefabPath(item.Prefab));
        }

        panel.SetActive(false);
        return panel.AddComponent<Panel>();
    }
}
