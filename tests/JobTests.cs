/*
 * Each test starts a scene and drives it with the key and click lines that Host.Run reads. It then
 * checks positions, animator flags, sounds, saved values and loaded scenes. The frame counts are
 * exact, because many assertions land on one particular frame. Changing timing in the scene
 * layout, the frame loop or the scripts therefore shifts them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// One test for each job of the game, run as the example runs it.
public class JobTests : Play
{
    [Fact]
    public void WalkJumpIdleAndTheCameraFollows()
    {
        Start("Act1-1");
        Run("d 10");
        // Ten frames of d move the player 0.6, so walking covers 0.06 a frame, or 3 units a second
        // at the 0.02 s step. Five frames back give 0.3.
        Assert.Equal(0.6f, PlayerAt.x, 3);
        // Facing is the y rotation: 0 is right and 180 is left.
        Assert.Equal(0f, Obj("Player").transform.eulerAngles.y);
        Assert.True(Anim("Player").GetBool("isWalk"));
        Run("a 5");
        Assert.Equal(0.3f, PlayerAt.x, 3);
        Assert.Equal(180f, Obj("Player").transform.eulerAngles.y);
        Run("2");
        Assert.False(Anim("Player").GetBool("isWalk"));
        // Each line presses its keys anew, so this w is a fresh key-down; the next line holds
        // nothing while the jump rises.
        Run("w");
        Run("10");
        Assert.True(PlayerAt.y > 2f);
        var rising = Obj("Player").GetComponent<Rigidbody2D>().velocity.y;
        // A second fresh w in mid-air must not add upward speed.
        Run("w");
        Assert.True(Obj("Player").GetComponent<Rigidbody2D>().velocity.y < rising, "no second jump in the air");
        Run("150");
        // After 150 idle frames the player rests at y 0.5 on the floor.
        Assert.Equal(0.5f, PlayerAt.y, 2);
        Place("Player", 0, 5); // off a ledge, with no jump
        Run("10");
        Run("w");
        // After ten frames of falling from y 5, a w must leave the velocity pointing down.
        Assert.True(Obj("Player").GetComponent<Rigidbody2D>().velocity.y < 0, "no jump while falling");
        Run("d 100");
        var camera = Obj("Main Camera").transform.position;
        // The camera has followed to the right but lags behind the player.
        Assert.True(camera.x > 3f && camera.x < PlayerAt.x);
        Assert.Equal(camera.x * 0.5f, Obj("Background").transform.position.x, 3);
    }

    [Fact]
    public void CaneSwingHitsAHealthBarAndReadsHelpSigns()
    {
        Start("Act1-1");
        // One e beside the help sign at x 1 shows its text; Status joins the header and body with
        // a |.
        Run("e");
        Assert.Contains("scroll=\"The Cane|Press e to swing it.\"", Host.Status());
        Assert.True(Anim("CanvasScroller").GetBool("ScrollEnter"));
        Run("150");
        Assert.Contains("scroll=\"|\"", Host.Status());
        // 158 frames at 0.06 put the player near x 9.5, its right edge short of the Goblin's body
        // at 10.5.
        Run("d 158");
        var camera = Obj("Main Camera").transform.position;
        Run("e");
        var bar = Obj("Goblin").GetComponentInChildren<HealthScript>();
        // One swing takes the bar from 3 to 2 and plays the player's sound 0.
        Assert.Equal(2f, bar.hp);
        Assert.True(Anim("Goblin").GetBool("isHit"));
        Assert.True(Sounds("Player")[0].isPlaying);
        Run("1");
        // The camera moves in the next frame, although the player stands still.
        Assert.NotEqual(camera, Obj("Main Camera").transform.position);
        Run("e");
        Run("e");
        // The third hit empties the bar and enables the creature's ExplosionHandler.
        Assert.True(Obj("Goblin").GetComponent<ExplosionHandler>().enabled);
    }

    [Fact]
    public void TabletGivesSpellsThatHurtHealthBars()
    {
        Start("Act1-1");
        Run("d 158");
        // Passing the tablet at x 3 gave three items; each r casts one BlueSpell and spends one
        // item.
        Assert.Equal("3", Items);
        Run("r");
        Assert.Equal("2", Items);
        Assert.Equal(1, Count("BlueSpell"));
        Run("20");
        // Twenty frames later the spell has struck the Goblin's bar, taking it from 3 to 1, and is
        // gone.
        Assert.Equal(1f, Obj("Goblin").GetComponentInChildren<HealthScript>().hp);
        Assert.Equal(0, Count("BlueSpell"));
        // One frame of a turns the player left, so the next spell flies left.
        Run("a");
        Run("r");
        Assert.True(Obj("BlueSpell").GetComponent<Rigidbody2D>().velocity.x < 0, "cast the way the player faces");
    }

    [Fact]
    public void CreaturesTakeHeartsAndDeathBlocksKill()
    {
        Start("Act1-1");
        // After 170 frames the player has met the Goblin and lost a heart: hp is 2 and the third
        // heart icon is empty.
        Run("d 170");
        Assert.Equal(2, Player.hp);
        Assert.False(Anim("Heart3").GetBool("isFull"));
        Assert.True(Anim("Heart2").GetBool("isFull"));
        Run("a 10");
        Run("d 30");
        Assert.Equal(2, Player.hp); // 75 frames safe
        // From x 15.3, five frames of d carry the player's right edge past 16, into the spikes.
        // The Death tag takes 100, so hp 2 becomes -98.
        Place("Player", 15.3f, 0.5f);
        Run("d 5");
        Assert.Equal(-98, Player.hp);
        Assert.True(Anim("Player").GetBool("isDead"));
        // The game over canvas appears on the 150th frame after the death, not the 149th.
        Run("149");
        Assert.Equal(0, Count("GameOverCanvas"));
        Run("1");
        Assert.False(Obj("Player").activeSelf);
        Assert.Equal(1, Count("GameOverCanvas"));
    }

    [Fact]
    public void GemsFillTheirIndicatorsAndHeartsHeal()
    {
        Start("Act1-1");
        // Starting one heart down lets the heart at x 8 heal the player back to 3.
        Player.HeartChange(-1);
        Run("d 140");
        // The indexes follow MainCanvas's animators: item icon, red, yellow, green, jail. 140
        // frames reach x 8.4, past all three gems and the heart.
        Assert.Equal(new[] { false, true, true, true, false }, Obj("MainCanvas").GetComponentsInChildren<Animator>().Take(5).Select(a => a.GetBool("isFull")));
        Assert.Equal(3, Player.hp);
        Assert.True(Sounds("Player")[5].isPlaying);
        Assert.Null(Obj("RedGem"));
        Assert.Null(Obj("Heart"));
    }

    [Fact]
    public void DeadCreaturesExplodeDropAndBossesEndTheirLevel()
    {
        Start("Act1-1");
        Run("d 158");
        for (int i = 0; i < 3; i++) Run("e");
        Assert.Equal(1, Count("Smoke"));
        Assert.InRange(Engine.objects.Count(g => g.name == "BlueTablet" && g.transform.position.x == 11f), 1, 2); // the item, and maybe the random drop
        // The Goblin is a rescue, so defeating it fills the jail indicator.
        Assert.True(Anim("Jail").GetBool("isFull"));
        // The Goblin stays active for 35 more frames and is gone on the 36th.
        Run("35");
        Assert.True(Obj("Goblin").activeSelf);
        Run("1");
        Assert.False(Obj("Goblin").activeSelf);

        // adjustCurrentHealth(3) empties each boss's bar at once. The flag pole count becomes the
        // level's own pole plus two.
        foreach (var boss in new[] { "Lizard", "BigSnail", "WhiteEyes" })
            Obj(boss).GetComponentInChildren<HealthScript>().adjustCurrentHealth(3);
        Assert.Equal(1, Count("LizardChunks"));
        Assert.Equal(1, Count("SnailChunks"));
        Assert.Equal(3, Count("FlagPole"));
        // After 249 frames the level is still loaded; the 250th moves to Outro.
        Run("249");
        Assert.Equal("Act1-1", Application.loadedLevelName);
        Run("1");
        Assert.Equal("Outro", Application.loadedLevelName);
    }

    [Fact]
    public void FlagPoleFinishesTheLevel()
    {
        Start("Act1-1");
        Run("180"); // the act's music is in
        // From x 89, seven frames of d reach the pole, which spans x 89.75 to 90.25.
        Place("Player", 89, 0.5f);
        Run("d 7");
        Assert.Equal(1, PlayerPrefs.GetInt("11"));
        Assert.True(Anim("FlagPole").GetBool("isRaise"));
        Run("50");
        Assert.Equal(3, Count("Firework"));
        Assert.True(Sounds("BGM")[4].isPlaying);
        // The complete canvas shows up 249 frames after the d 7 line (50, then 198, then 1).
        Run("198");
        Assert.Equal(0, Count("CompleteCanvas"));
        Assert.Equal(0f, Sounds("BGM")[1].volume); // the act's track faded
        Run("1");
        Assert.Equal(1, Count("CompleteCanvas"));
        Assert.False(Player.enabled);
    }

    [Fact]
    public void CompleteCanvasShowsWhatWasTakenAndGoesOn()
    {
        Start("Act1-1");
        Run("d 140");
        // The canvas is instantiated by hand. The frame that follows runs its Start, which lights
        // the icons for the gems taken.
        Object.Instantiate(Resources.Load("UI/CompleteCanvas"), new Vector3(), Quaternion.identity);
        Run("1");
        Assert.Equal(new[] { true, true, true, false }, new[] { "RedIcon", "YellowIcon", "GreenIcon", "JailIcon" }.Select(i => Anim(i).GetBool("isFull")));
        Assert.Equal(1, PlayerPrefs.GetInt("11y"));
        Assert.Equal(0, PlayerPrefs.GetInt("11j"));
        // Words after the method name are passed in order, here one string.
        Run("click CompleteCanvas setMenuTo RedIcon");
        Assert.Equal(new[] { "RedIcon" }, new[] { "RedIcon", "YellowIcon", "GreenIcon", "JailIcon" }.Where(i => Obj(i).activeSelf));
        Run("click CompleteCanvas facebook");
        Assert.Equal("http://www.facebook.com/solrevex", Application.openedURLs.Last());
        // Retrying reloads the same level, which also removes the canvas instantiated into it.
        Run("click CompleteCanvas retryGamePlay");
        Assert.Equal("Act1-1", Application.loadedLevelName);
        Assert.Null(Obj("CompleteCanvas"));
        Object.Instantiate(Resources.Load("UI/CompleteCanvas"), new Vector3(), Quaternion.identity);
        Run("1");
        Run("click CompleteCanvas loadNextLevel");
        Assert.Equal("Act1-2", Application.loadedLevelName);
        Object.Instantiate(Resources.Load("UI/GameOverCanvas"), new Vector3(), Quaternion.identity);
        Run("1");
        Run("click GameOverCanvas loadLevel Act3-2");
        Assert.Equal("Act3-2", Application.loadedLevelName);
        Object.Instantiate(Resources.Load("UI/GameOverCanvas"), new Vector3(), Quaternion.identity);
        Run("1");
        Run("click GameOverCanvas quitGamePlay");
        Assert.True(Application.quitRequested);
        // The click path steps a frame even after Quit, so this level load still happens.
        Run("click GameOverCanvas levelSelect");
        Assert.Equal("LevelSelect", Application.loadedLevelName);
    }

    [Fact]
    public void LevelSelectMenu()
    {
        Start("LevelSelect");
        // Asking for Act1-1 from the menu plays the intro cut scenes first.
        Run("click Menu loadLevel Act1-1");
        Assert.Equal("IntroCutScenes", Application.loadedLevelName);
        Run("click Menu enableGUIMenu");
        // Skip(1) drops GUIMenu's own transform; the names left are its active children.
        Assert.Equal(new[] { "Alpha", "Acts" }, Obj("GUIMenu").GetComponentsInChildren<Transform>().Skip(1).Select(t => t.name));
        Run("click Menu setMenuTo Act2");
        Assert.Equal(new[] { "Alpha", "Act2" }, Obj("GUIMenu").GetComponentsInChildren<Transform>().Skip(1).Select(t => t.name));
        Run("click Menu loadLevel Act2-3");
        Assert.Equal("Act2-3", Application.loadedLevelName);
        Start("LevelSelect");
        Run("click Menu startGamePlay");
        Assert.Equal("GamePlay", Application.loadedLevelName);
        Run("click Menu levelSelect");
        Assert.Equal("LevelSelect", Application.loadedLevelName);
        Run("click Menu quitGamePlay");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void TitleAndCutScenes()
    {
        Start("IntroCutScenes");
        // In the intro, one fade goes straight to Act1-1.
        Run("click Menu simpleFade");
        Assert.Equal("Act1-1", Application.loadedLevelName);
        Start("Outro");
        Run("click Menu simpleFade");
        Assert.Equal(69, Anim("Menu").GetInteger("Cut"));
        // The Outro needs 199 frames after the press (198, then 1) before LevelSelect loads.
        Run("198");
        Assert.Equal("Outro", Application.loadedLevelName);
        Run("1");
        Assert.Equal("LevelSelect", Application.loadedLevelName);
        Run("click Menu facebook");
        Assert.Equal("http://www.facebook.com/examplegamepage", Application.openedURLs.Last());
        Run("click Menu retryGamePlay");
        // Retrying from the menu shows one ad before loading GamePlay.
        Assert.Equal(1, Advertisement.shownCount);
        Assert.Equal("GamePlay", Application.loadedLevelName);
        Run("click Menu levelSelect");
        Assert.Equal("LevelSelect", Application.loadedLevelName);
    }

    [Fact]
    public void MusicFollowsTheActAndPadsBounce()
    {
        Start("Act1-1");
        var tracks = Sounds("BGM");
        // After 180 frames the act's track 1 has faded in to 0.7 and the intro track 0 is silent.
        Run("180");
        Assert.Equal(0.7f, tracks[1].volume);
        Assert.True(tracks[1].isPlaying);
        Assert.Equal(0f, tracks[0].volume);
        // From x 13, two frames of d overlap the pad at x 13.5 to 14.5. The pad plays BGM track 7
        // and sends the player up faster than 10.
        Place("Player", 13, 0.5f);
        Run("d 2");
        Assert.True(tracks[7].isPlaying);
        Assert.True(Obj("Player").GetComponent<Rigidbody2D>().velocity.y > 10f);
        // The load is only queued here; the next Run performs it.
        Application.LoadLevel("Act2-1");
        Run("180");
        // The same BGM sources survive the load, and Act2-1's music is track 6.
        Assert.Same(tracks[6], Sounds("BGM")[6]);
        Assert.Equal(0f, tracks[1].volume);
        Assert.Equal(0.7f, tracks[6].volume);
    }

    [Fact]
    public void EnemiesPatrolFlyAndDrip()
    {
        Start("Act1-1");
        var start = new[] { "Ghost", "Cloud", "Bat" }.Select(n => Obj(n).transform.position).ToArray();
        bool walkerTurned = false, dripped = false, dropVanished = false;
        float hopperTop = 0;
        // 1500 frames, 30 seconds at 0.02 s, with checks on every frame.
        for (int i = 0; i < 1500; i++)
        {
            Run("1");
            var walker = Obj("Walker").transform.position.x;
            // The Walker stays between the ledge's left wall and its right bound. The Hopper stays
            // within its bounds of 37 to 43, each with a little slack.
            Assert.InRange(walker, 26.4f, 34.2f);
            Assert.InRange(Obj("Hopper").transform.position.x, 36.9f, 43.1f);
            walkerTurned |= Obj("Walker").transform.eulerAngles.y == 180f;
            hopperTop = System.Math.Max(hopperTop, Obj("Hopper").transform.position.y);
            dripped |= Count("DrippyDroplet") == 1;
            // A droplet must appear and later vanish.
            dropVanished |= dripped && Count("DrippyDroplet") == 0;
        }
        Assert.True(walkerTurned && dripped && dropVanished);
        Assert.True(hopperTop > 7.5f, "the hopper jumps off its ledge");
        Assert.All(new[] { "Ghost", "Cloud", "Bat" }.Select((n, i) => (Obj(n).transform.position - start[i]).magnitude > 0.1f), Assert.True);
    }

    [Fact]
    public void BossesAttackWhenThePlayerComesNear()
    {
        Start("Act1-1");
        // Start runs one frame, so this checks frame 101, and the orb and rain counts below are
        // for frame 161.
        Run("100");
        Assert.True(Anim("LizardTongue").GetBool("isTongueSwipe"));
        Run("60");
        Assert.Equal(1, Count("LizardOrb"));
        Assert.Equal(3, Count("SnailRain"));
        // This puts the player near the SwoopBird at x 72.
        Place("Player", 73, 0.5f);
        Run("1");
        var bird = Obj("SwoopBird").transform.position;
        Run("30");
        Assert.True(Obj("SwoopBird").transform.position.y < bird.y);
        Run("10");
        Assert.Equal(1, Count("birdOrb"));
        var orb = Obj("birdOrb").transform.position;
        Run("5");
        Assert.True(Obj("birdOrb").transform.position.x < orb.x);
        Run("60");
        Assert.True(Obj("ShootBird").transform.position.x < 78f);
        // orbWasOut seeds the edge detection; shotAt records the frame each new orb comes out.
        bool orbVanished = false, rockDropped = false, rockBack = false, orbWasOut = Obj("birdOrb").activeSelf;
        int shotAt = 0;
        for (int i = 0; i < 300; i++)
        {
            Run("1");
            bool orbOut = Obj("birdOrb").activeSelf;
            if (orbOut && !orbWasOut) shotAt = Engine.frameCount;
            // An orb counts as vanished when it goes inactive within 100 frames of launch and
            // within 0.1 of the player.
            orbVanished |= orbWasOut && !orbOut && Engine.frameCount - shotAt < 100 && (Obj("birdOrb").transform.position - PlayerAt).magnitude < 0.1f;
            orbWasOut = orbOut;
            var rock = Obj("Rock").transform.position;
            rockDropped |= rock.y < 0.71f;
            // The rock must fall below y 0.71 and later return to exactly (84, 2.5).
            rockBack |= rockDropped && rock.x == 84f && rock.y == 2.5f;
        }
        Assert.True(orbVanished && rockDropped && rockBack);
        Assert.True(Obj("BigSnail").transform.eulerAngles.y == 180f);

        Start("Act1-1");
        Obj("Rock").GetComponent<RockDropAI>().flightSpeed = 0.05f; // too slow to reach the player's height in time
        Run("150");
        Assert.Equal(new Vector3(84, 2.5f, 0), Obj("Rock").transform.position);
        // Host.Click writes an invoked method's exception to Console.Error, so Console.Error is
        // swapped for this writer while the player dies and 300 frames run.
        var log = new System.IO.StringWriter();
        var stderr = System.Console.Error;
        System.Console.SetError(log);
        Run("click Player HeartChange -100");
        Run("300");
        System.Console.SetError(stderr);
        Assert.False(Obj("Player").activeSelf);
        Assert.DoesNotContain("Exception", log.ToString()); // the rock aims with no player left
    }

    [Fact]
    public void ZiplineSlidesAndDismounts()
    {
        Start("Act1-1");
        Run("2");
        // startZip makes the body kinematic for the ride.
        Player.startZip(new Vector2(0, 0.5f), new Vector2(3, 0.5f));
        Assert.True(Obj("Player").GetComponent<Rigidbody2D>().isKinematic);
        Run("26");
        Assert.False(Obj("Player").GetComponent<Rigidbody2D>().isKinematic);
        // After 26 frames the ride toward x 3 is over and the player is between 2.5 and 2.7.
        Assert.InRange(PlayerAt.x, 2.5f, 2.7f);
        Player.startZip(new Vector2(0, 0.5f), new Vector2(-5, 0.5f));
        // A jump during a ride leaves the ride at once.
        Run("w");
        Assert.False(Obj("Player").GetComponent<Rigidbody2D>().isKinematic);
    }

    [Fact]
    public void HandheldKeepsOnScreenButtons()
    {
        Start("Act1-1");
        Run("1");
        // On desktop the on-screen buttons are gone after one frame.
        Assert.Equal(0, Count("LeftArrow"));
        Start("Act1-1", handheld: true);
        Run("1");
        Assert.All(new[] { "LeftArrow", "RightArrow", "Action1", "Jump", "Spell" }, b => Assert.Equal(1, Count(b)));
        // The click itself runs one frame, so the click plus nine frames make ten frames of
        // walking, which gives 0.6.
        Run("click Player movingRight true");
        Run("9");
        Assert.Equal(0.6f, PlayerAt.x, 3);
        // The frame after the click plus five more leave x at 0.6.
        Run("click Player movingRight false");
        Run("5");
        Assert.Equal(0.6f, PlayerAt.x, 3);
        Run("click Player controls Action1");
        Assert.Contains("The Cane", Host.Status());
        // "maybe" fails the bool conversion. Host.Click logs the FormatException, and Run still
        // returns the status line.
        Assert.StartsWith("scene=Act1-1", Run("click Player movingRight maybe"));
    }
}
