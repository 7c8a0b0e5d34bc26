/*
 * Checks the game's rules one test at a time through the Play host. Each test starts a scene,
 * drives it with text lines passed to Run or with direct calls on its scripts, then reads back the
 * loaded level, PlayerPrefs keys, animator flags, audio volumes or object counts. The Play
 * constructor clears the saves before each test, so a loop over cases must reset saves or restart
 * the scene itself.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests : Play
{
    /// <summary>
    /// Puts a canvas prefab into the running scene and passes "1" to Run, so that the canvas is
    /// present before the caller clicks its buttons or reads the saves.
    /// </summary>
    static void ShowCanvas(string prefab)
    {
        Object.Instantiate(Resources.Load(prefab), new Vector3(), Quaternion.identity);
        Run("1");
    }

    [Fact]
    public void NextLevelFollowsTheTable()
    {
        // Each pair is a level and the scene its complete canvas loads next. Act1-5 and Act3-5
        // lead back to LevelSelect, while Act1-8 goes on to Act2-1.
        foreach (var (level, next) in new[] { ("Act1-1", "Act1-2"), ("Act1-5", "LevelSelect"), ("Act1-6", "Act1-7"),
                     ("Act1-8", "Act2-1"), ("Act2-7", "Act2-8"), ("Act3-4", "Act3-5"), ("Act3-5", "LevelSelect") })
        {
            Start(level);
            ShowCanvas("UI/CompleteCanvas");
            Run("click CompleteCanvas loadNextLevel");
            Assert.Equal(next, Application.loadedLevelName);
        }
        // The game over canvas is checked separately, because its loadNextLevel leads to
        // LevelSelect even from Act1-1.
        Start("Act1-1");
        ShowCanvas("UI/GameOverCanvas");
        Run("click GameOverCanvas loadNextLevel");
        Assert.Equal("LevelSelect", Application.loadedLevelName);
    }

    [Fact]
    public void AnActIsFinishedOnlyWhenAllItsGemsAndJailsAreTaken()
    {
        // Each case gives a level, the one save key left unset and the act key to check. A key is
        // built from the act digit, the area digit and an item letter, so act 2 with nothing
        // missing sets 21r through 24j, and leaving out 24j must keep 2s at 0.
        foreach (var (level, missing, act) in new[] { ("Act2-3", "", "2s"), ("Act2-3", "24j", "2s"), ("Act3-1", "", "3s"), ("Act1-2", "", "1s") })
        {
            // The loop reuses one save file, so each case clears it first.
            PlayerPrefs.DeleteAll();
            var actDigit = act.Substring(0, 1);
            foreach (var area in "1234")
                foreach (var item in "rygj")
                    if (actDigit + area + item != missing) PlayerPrefs.SetInt(actDigit + area + item, 1);
            if (level == "Act1-2") PlayerPrefs.SetInt("24r", 0); // another act's keys do not count
            Start(level);
            Place("Player", 89, 0.5f);
            Run("d 7");
            Assert.Equal(missing == "" ? 1 : 0, PlayerPrefs.GetInt(act));
            // The level key is the act digit followed by the level digit, so Act2-3 gives "23". It
            // must be set whether or not the act key is.
            Assert.Equal(1, PlayerPrefs.GetInt(level.Substring(3, 1) + level.Substring(5, 1)));
        }
    }

    [Fact]
    public void EachLevelNumberGetsItsActsTrack()
    {
        // BGM sources: 0 intro, 1 act 1, 2 act 3, 5 boss, 6 act 2
        foreach (var (level, track) in new[] { ("Act1-4", 1), ("Act1-5", 5), ("Act2-1", 6), ("Act2-5", 5), ("Act3-4", 2), ("Act3-5", 5) })
        {
            Start(level);
            Run("180");
            var sources = Sounds("BGM");
            // Exactly one of the first eight sources may have a volume above zero, and it must be
            // the expected track at 0.7.
            Assert.Equal(track, Enumerable.Range(0, 8).Single(i => sources[i].volume > 0));
            Assert.Equal(0.7f, sources[track].volume);
        }
        Start("LevelSelect");
        Run("180");
        Assert.Equal(1f, Sounds("BGM")[0].volume);
    }

    [Fact]
    public void HeartsAreCappedAndNoneLeftIsDeath()
    {
        Start("Act1-1");
        // The player holds at most three hearts. Losing two leaves only Heart1 full, and losing
        // the last one sets isDead, makes the body kinematic and plays the fifth sound.
        Player.HeartChange(1);
        Assert.Equal(3, Player.hp);
        Player.HeartChange(-2);
        Assert.Equal(new[] { true, false, false }, new[] { "Heart1", "Heart2", "Heart3" }.Select(h => Anim(h).GetBool("isFull")));
        Assert.False(Anim("Player").GetBool("isDead"));
        Player.HeartChange(-1);
        Assert.True(Anim("Player").GetBool("isDead"));
        Assert.True(Obj("Player").GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(Sounds("Player")[4].isPlaying);
        Run("d 10");
        Assert.Equal(0f, PlayerAt.x); // no moving once dead
    }

    [Fact]
    public void SpellsWaitForTheirCooldownAndRunOut()
    {
        Start("Act1-1");
        Run("r");
        Assert.Equal(0, Count("BlueSpell")); // no item, no spell
        Player.powerUp("Blue");
        Run("r");
        // Casting again within the cooldown does nothing, so "r 19" costs no item, while "r 2"
        // spends one more. With the last item gone the count text is empty, and later casts add
        // nothing to the three spells.
        Run("r 19");
        Assert.Equal("2", Items);
        Run("r 2");
        Assert.Equal("1", Items);
        Run("20");
        Run("r");
        Assert.Equal("", Items);
        Assert.True(Anim("ItemIcon").GetBool("isNoItem"));
        Run("20");
        Run("r");
        Assert.Equal(3, Engine.objects.Count(g => g.name == "BlueSpell"));
    }

    [Fact]
    public void LifebarStepsDownWithHealth()
    {
        Start("Act1-1");
        var bar = Obj("Goblin").GetComponentInChildren<HealthScript>(); // 3 hp
        var anim = bar.GetComponent<Animator>();
        foreach (var sprite in new[] { 3, 5 })
        {
            // Each 1-point hit on the 3 hp goblin moves the bar to the next sprite, first 3 and
            // then 5, while the explosion handler stays off. The third hit turns it on.
            bar.adjustCurrentHealth(1);
            Assert.True(anim.GetBool("HealthBar" + sprite));
            Assert.False(anim.GetBool("HealthBar" + (sprite + 1)));
            Assert.False(Obj("Goblin").GetComponent<ExplosionHandler>().enabled);
        }
        bar.adjustCurrentHealth(1);
        Assert.True(Obj("Goblin").GetComponent<ExplosionHandler>().enabled);
    }

    [Fact]
    public void RetryShowsAnAdOnlyOnAHandheld()
    {
        Start("Act1-1");
        ShowCanvas("UI/GameOverCanvas");
        Run("click GameOverCanvas retryGamePlay");
        // The same retry button shows an ad only when the host starts as a handheld, and it
        // reloads the current level either way.
        Assert.Equal(0, Advertisement.shownCount);
        Start("Act1-1", handheld: true);
        ShowCanvas("UI/GameOverCanvas");
        Run("click GameOverCanvas retryGamePlay");
        Assert.Equal(1, Advertisement.shownCount);
        Assert.Equal("Act1-1", Application.loadedLevelName);
    }

    [Fact]
    public void TakenGemsAreSavedUnderTheLevelsKeys()
    {
        Start("Act2-3");
        Run("d 85"); // the red gem only
        ShowCanvas("UI/CompleteCanvas");
        // Only the red gem of Act2-3 is saved, under "23r". Keys of other levels such as "11r"
        // stay at 0.
        Assert.Equal(new[] { 1, 0, 0, 0 }, "rygj".Select(k => PlayerPrefs.GetInt("23" + k)));
        Assert.Equal(0, PlayerPrefs.GetInt("11r"));
    }

    [Fact]
    public void PatrolsTurnAtTheirBoundsWhateverTheyRoll()
    {
        Start("Act1-1");
        // In Act1-1 the bat patrols between x 28 and 40, and the lizard between 58 and 62.
        foreach (var (script, left, right) in new (MonoBehaviour, float, float)[] { (Obj("Bat").GetComponent<FlyingEnemyAI>(), 28, 40), (Obj("Lizard").GetComponent<BossLizard>(), 58, 62) })
        {
            // Their physics steps alone, many of them, so that every random roll comes up.
            var step = script.GetType().GetMethod("FixedUpdate", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < 50000; i++)
            {
                // FixedUpdate is non-public, so it is called through reflection. After every step
                // the position is checked against the bounds.
                step.Invoke(script, null);
                Assert.InRange(script.transform.position.x, left - 0.15f, right + 0.15f); // a step or two past a bound at most
            }
        }
    }
}
