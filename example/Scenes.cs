/*
 * Builds in code every object the example and tests drive. RegisterPrefabs makes the objects
 * scripts load by path and hands them to Resources, which takes them out of the scene. MakeBGM
 * makes the music object once, at Host.Start. Build is installed by Host as the engine's scene
 * builder and makes the level or a menu on each load. The helpers chain: Make creates and places
 * an object, Box adds a collider and optionally a Rigidbody2D, Animated adds an Animator, and Add
 * attaches any component with its fields set at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// The scenes and prefabs that the scripts look up, built in code in place of Unity's scene files.
public static class Scenes
{
    /// <summary>
    /// A new object joins Engine.scene as it is constructed, which is why Resources removes prefabs
    /// and blanks from it. A tag is set only when one is given.
    /// </summary>
    static GameObject Make(string name, float x, float y, GameObject parent = null, string tag = null)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.position = new Vector3(x, y, 0);
        if (tag != null) g.tag = tag;
        return g;
    }

    /// <summary>
    /// The setter runs right after AddComponent and before any later Engine.Step, so a script's
    /// fields are in place by its Start.
    /// </summary>
    static T Add<T>(GameObject g, Action<T> set = null) where T : Component, new()
    {
        var c = g.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>
    /// w and h are the full collider size; gravity matters only when body is true.
    /// </summary>
    static GameObject Box(GameObject g, float w, float h, bool trigger = false, bool body = false, float gravity = 1f)
    {
        Add<BoxCollider2D>(g, c => { c.size = new Vector2(w, h); c.isTrigger = trigger; });
        if (body) Add<Rigidbody2D>(g, r => r.gravityScale = gravity);
        return g;
    }

    static GameObject Animated(GameObject g) { Add<Animator>(g); return g; }

    /// <summary>
    /// Each prefab is built at the origin; whoever instantiates it gives the position.
    /// </summary>
    public static void RegisterPrefabs()
    {
        var gameOver = Make("GameOverCanvas", 0, 0);
        Add<LevelCompleteGameOver>(gameOver, c => c.isGameOver = true);
        Resources.Register("UI/GameOverCanvas", gameOver);

        var complete = Make("CompleteCanvas", 0, 0);
        Add<LevelCompleteGameOver>(complete);
        foreach (var icon in new[] { "RedIcon", "YellowIcon", "GreenIcon", "JailIcon" }) Animated(Make(icon, 0, 0, complete));
        Resources.Register("UI/CompleteCanvas", complete);

        // Prefab lookups ignore case, so this "spells/" path and the "Spells/" one below both
        // load. Zero gravity keeps the spell flying level.
        var spell = Box(Make("BlueSpell", 0, 0), 0.4f, 0.4f, trigger: true, body: true, gravity: 0f);
        Add<Projectile>(spell);
        Resources.Register("spells/BlueSpell", spell);

        Resources.Register("Spells/BlueTablet", Tablet(0, 0));
        Resources.Register("Collectibles/Heart", Gem("Heart", 0));
        Resources.Register("SnowyProps/flagpole", FlagPole(0, 0));
        // Enemy drops get a solid collider and a body with normal gravity, so they fall.
        foreach (var name in new[] { "LizardOrb", "SnailRain", "DrippyDroplet" })
        {
            var drop = Box(Make(name, 0, 0), 0.4f, 0.4f, body: true);
            Add<EnemyProjectile>(drop);
            Resources.Register("Creatures/Enemy/" + name, drop);
        }
    }

    // The music object, made once and kept across level loads.
    public static GameObject MakeBGM()
    {
        var bgm = Make("BGM", 0, 0);
        Add<AudioControls>(bgm);
        // Add calls the setter at once, so the captured loop variable still holds this pass's
        // value: source 0 gets volume 1 and sources 1 to 7 get 0.
        for (int i = 0; i < 8; i++) Add<AudioSource>(bgm, a => a.volume = i == 0 ? 1f : 0f); // the intro track plays
        return bgm;
    }

    /// <summary>
    /// Every name beginning with "Act" gets the same level, so Act1-1, Act2-1 and Act3-2 share one
    /// layout. Any other name, GamePlay included, gets a menu.
    /// </summary>
    public static void Build(string name)
    {
        if (name.StartsWith("Act")) Level(); else Menu(name);
    }

    static void Menu(string name)
    {
        var menu = Animated(Make("Menu", 0, 0));
        Add<SceneLoader>(menu, s => s.cutScene = name == "Outro" ? 68 : 0); // the Outro's one press turns it into 69
        Add<LevelSelectScript>(menu);
        var gui = Make("GUIMenu", 0, 0);
        // All five children start active; the tests read which stay active after the menu's
        // clicks.
        foreach (var child in new[] { "Alpha", "Acts", "Act1", "Act2", "Act3" }) Make(child, 0, 0, gui);
    }

    static GameObject Tablet(float x, float y)
    {
        var tablet = Box(Animated(Make("BlueTablet", x, y)), 0.5f, 0.5f, trigger: true);
        Add<PowerUp>(tablet, p => p.type = "Blue");
        return tablet;
    }

    static GameObject Gem(string color, float x)
    {
        // Gems are named after their colour ("RedGem"), while the heart keeps the plain name
        // "Heart". All sit at y 0.5, resting on the floor.
        var gem = Box(Make(color == "Heart" ? "Heart" : color + "Gem", x, 0.5f), 0.5f, 0.5f, trigger: true);
        Add<GemScript>(gem, g => g.color = color);
        return gem;
    }

    static GameObject FlagPole(float x, float y)
    {
        var pole = Box(Animated(Make("FlagPole", x, y)), 0.5f, 4f, trigger: true);
        Add<FlagPole>(pole);
        return pole;
    }

    // A creature that the cane and spells hurt through its health bar child.
    static GameObject MakeCreature(string name, float x, float y, float w, float h, Action<Creature> set, float barY = 0f, float barH = 1f)
    {
        var creature = Animated(Make(name, x, y, tag: "Creature"));
        // A width of 0 leaves the creature with no collider of its own, so only its health bar can
        // be touched, as for BigSnail and WhiteEyes.
        if (w > 0) Box(creature, w, h);
        Add(creature, set);
        // The handler starts disabled; the tests expect it switched on once the bar is emptied.
        Add<ExplosionHandler>(creature, e => e.enabled = false);
        // The bar is 0.6 wider than the body and offset by barY. The Goblin's (w 1 at x 11) spans
        // x 10.2 to 11.8, past its body's 10.5 to 11.5.
        var bar = Box(Animated(Make("HealthBar", x, y + barY, creature, "HealthBar")), w + 0.6f, barH, trigger: true);
        // Every creature's bar starts at 3 hit points; parentObj links the bar back to the
        // creature it belongs to.
        Add<HealthScript>(bar, s => { s.parentObj = creature; s.hp = 3; });
        return creature;
    }

    static void Level()
    {
        // UI: the stats canvas (item icon with its counter, red, yellow, green gem and jail indicators, hearts),
        // the help scroller, and the on-screen buttons.
        var mainCanvas = Make("MainCanvas", 0, 0);
        // The item icon must be the canvas's first Animator, because Host.Status skips it to reach
        // the indicators. Its Text child is the item counter.
        var item = Animated(Make("ItemIcon", 0, 0, mainCanvas));
        Add<Text>(Make("ItemCount", 0, 0, item));
        // This order is the index order that Host.Status and the tests use; the three hearts come
        // last.
        foreach (var indicator in new[] { "RedIndicator", "YellowIndicator", "GreenIndicator", "Jail", "Heart1", "Heart2", "Heart3" })
            Animated(Make(indicator, 0, 0, mainCanvas));
        var scroller = Animated(Make("CanvasScroller", 0, 0));
        Add<CanvasScroll>(scroller);
        Add<Text>(Make("Header", 0, 0, scroller));
        Add<Text>(Make("Body", 0, 0, scroller));
        // These are bare objects found by name. The tests expect them gone one frame into a
        // desktop run and still present on handheld.
        foreach (var button in new[] { "LeftArrow", "RightArrow", "Action1", "Jump", "Spell" }) Make(button, 0, 0);

        // A 1 by 1 box at y 0.5 puts the player's feet on the floor's top at y 0.
        var player = Box(Animated(Make("Player", 0, 0.5f, tag: "Player")), 1, 1, body: true);
        player.layer = 9;
        // The seven sources keep a fixed order: the tests check index 0 after a cane hit and index
        // 5 after gathering gems.
        for (int i = 0; i < 7; i++) Add<AudioSource>(player);
        Add<Player>(player, p => { p.canvasScroller = scroller; p.mainCanvas = mainCanvas; p.zipSpeed = 1f; });
        Add<FollowCamera>(Make("Main Camera", 0, 1));
        // Half speeds make the background's x half the camera's, which the walking test checks.
        Add<ParaScript>(Make("Background", 0, 0), p => { p.horizSpeed = 0.5f; p.vertSpeed = 0.5f; });

        // At 140 wide around x 40, the floor runs from x -30 to 110 with its top at y 0; the wall
        // at x -8.5 closes the left end.
        Box(Make("Floor", 40, -0.5f, tag: "Brick"), 140, 1);
        Box(Make("Wall", -8.5f, 2, tag: "Brick"), 1, 6);

        // Walking right from the start meets these in turn.
        Add<HelpText>(Box(Make("HelpSign", 1, 0.5f, tag: "HelpText"), 0.5f, 1, trigger: true),
            h => { h._msgHeader = "The Cane"; h._msgBody = "Press e to swing it."; });
        // The tablet is at x 3, the gems at 5 to 8 with the heart last, the Goblin at 11, the pad
        // at 14, and the spikes span x 16 to 17.
        Tablet(3, 0.5f);
        Gem("Red", 5); Gem("Yellow", 6); Gem("Green", 7); Gem("Heart", 8);
        MakeCreature("Goblin", 11, 0.5f, 1, 1, c => { c.isRescue = true; c.randHeart = true; c.inventoryItem = "Spells/BlueTablet"; });
        Add<BounceTrigger>(Box(Animated(Make("BouncePad", 14, 0.1f)), 1, 0.2f, trigger: true));
        Box(Make("Spikes", 16.5f, 0.5f, tag: "Death"), 1, 1);

        // A ledge above the path, walled at both ends, with one creature for each enemy script.
        Box(Make("Ledge", 40, 5.5f, tag: "Brick"), 30, 1);
        // The ledge spans x 25 to 55 with its top at y 6. Its walls cover x 25 to 26 and 54 to 55
        // up to y 8.
        Box(Make("LedgeWallLeft", 25.5f, 7, tag: "Brick"), 1, 2);
        Box(Make("LedgeWallRight", 54.5f, 7, tag: "Brick"), 1, 2);
        // The Walker's left bound of 20 lies behind the ledge's left wall. The patrol test expects
        // it between x 26.4 and 34.2.
        Add<SimpleMoverAI>(Box(Make("Walker", 28, 6.5f), 1, 1, body: true), a => { a.boundaryXLeft = 20; a.boundaryXRight = 34; a.horizSpeed = -0.05f; });
        Add<SimpleHopperAI>(Box(Make("Hopper", 40, 6.5f), 1, 1, body: true), a => { a.boundaryXLeft = 37; a.boundaryXRight = 43; a.horizSpeed = -0.05f; a.vertForce = 300; });
        Add<HoppingEnemyAI>(Box(Animated(Make("Frog", 48, 6.5f)), 1, 1, body: true), a => { a.boundaryXLeft = 45; a.boundaryXRight = 52; a.vertForce = 300; });
        Add<FlyingEnemyAI>(Box(Animated(Make("Bat", 33, 9)), 1, 1, body: true, gravity: 0.2f),
            a => { a.boundaryXLeft = 28; a.boundaryXRight = 40; a.boundaryYUp = 11; a.boundaryYDown = 8; a.horizSpeed = -0.03f; });
        Add<FlyingPaths>(Make("Ghost", 38, 10), a => { a.speed = 0.03f; a.turnAroundTime = 100; });
        Add<SimpleToandFroAI>(Make("Cloud", 45, 11), a => { a.startCoordinates = new Vector2(42, 11); a.endCoordinates = new Vector2(48, 11); a.moveSpeed = 2; a.reverseTime = 150; });
        Add<Drippy>(Make("Drippy", 50, 11), a => a.dripSpeed = 100);

        // The bosses, then the flag pole.
        var lizard = MakeCreature("Lizard", 60, 1, 2, 2, c => c.isBoss = true);
        for (int i = 0; i < 2; i++) Add<AudioSource>(lizard);
        // Face, tongue and smoke are children of the Lizard; the tests find them by name.
        foreach (var part in new[] { "Face", "LizardTongue", "Smoke" }) Animated(Make(part, 60, 1.5f, lizard));
        Add<BossLizard>(lizard, b => { b.tongueInterval = 100; b.shootInterval = 150; b.boundaryXLeft = 58; b.boundaryXRight = 62; });
        // BigSnail has no body collider (w 0). Its bar is 0.6 wide and 2 high, level with the
        // snail at y 1.
        Add<BossSnailUI>(MakeCreature("BigSnail", 66, 1, 0, 2, c => c.isBoss = true, 0, 2), b => { b.dripSpeed = 150; b.boundaryXLeft = 64; b.boundaryXRight = 68; });
        Add<FlyAndSwoopAI>(Animated(Make("SwoopBird", 72, 4)), b => b.flightSpeed = 10);
        Add<FlyAndShootAI>(Animated(Make("ShootBird", 78, 4)), b => { b.flightSpeed = 0.02f; b.timer = 100; });
        // birdOrb is a root object of its own, not a child of ShootBird.
        var orb = Make("birdOrb", 78, 3.5f);
        Add<floatTowardExplodeAI>(orb, o => o.flightSpeed = 1);
        Add<ExplosionHandler>(orb, e => e.seconds = 3);
        // WhiteEyes' bar sits 1.5 below it and is 4 high, so it covers y 0 to 4 from the floor up.
        MakeCreature("WhiteEyes", 84, 3.5f, 0, 1, c => c.isBoss = true, -1.5f, 4);
        // The tests expect the rock to drop and later return to exactly (84, 2.5).
        Add<RockDropAI>(Box(Make("Rock", 84, 2.5f), 0.5f, 0.5f), r => { r.flightSpeed = 0.5f; r.timer = 150; });
        // At 4 high and y 2, the pole stands from the floor to y 4, so a player walking on the
        // floor touches it.
        FlagPole(90, 2);
    }
}
