// Runs the scripts through the example's scene and the stand-in's frame loop, one short test a
// job first, then the rules the jobs rest on. The tests share the stand-in's static state.
using System;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests : IDisposable
{
    /// <summary>
    /// A fresh GUID name per test, so the file does not exist until a test calls Save.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

    public GameTests()
    {
        // Reset sets the cached values to null, and the first PlayerPrefs use reads this missing
        // file, so every test starts with empty prefs.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Engine.Reset();
    }

    public void Dispose()
    {
        // File.Delete does nothing for a file that was never written, which covers tests that do
        // not save.
        File.Delete(prefs);
    }

    /// <summary>
    /// The defaults match the example's default arguments. Unlike Program.cs, this does not sign
    /// the player in, so Social calls see a signed-out user unless a test authenticates first.
    /// </summary>
    static LevelScene Play(int level = 1, int lives = 3, float seconds = 60f, int backflips = 1, float air = 2f, int world = 1)
    {
        var scene = new LevelScene(level, lives, world);
        PlayerPrefs.SetInt("DoubleCoins", 0);
        scene.Ride(seconds, backflips, air);
        scene.Finish();
        return scene;
    }

    static string[] Reported()
    {
        return Social.reported.Select(r => r.id).ToArray();
    }

    [Fact]
    public void FinishingStopsTheBikeAndShowsTheLevelComplete()
    {
        // A second bike collider enters the line too; only the first one finishes.
        LevelScene scene = Play();
        scene.Finish();
        FinishScript finish = scene.finish;

        AccordController bike = finish._inputManginstance.GetComponent<AccordController>();
        Assert.False(bike.enabled);
        Assert.Equal(0f, bike.rearWheel.angularVelocity.z);
        Assert.Equal(0f, bike.frontWheel.angularVelocity.z);
        Assert.False(bike.tyreBurnoutSmokeRear.isPlaying);
        Assert.False(finish._tmins.timeDisplaying);
        // Ride runs round(60 × 64) = 3840 frames of exactly 1/64 s, which sum to 60. The six
        // seconds that Finish runs add nothing, so the timer stopped at the trigger.
        Assert.Equal(60f, finish._tmins.internalTimer);
        Assert.All(finish.psystemsEnd, p => Assert.True(p.isPlaying));
        Assert.True(finish.PannelBG.activeSelf);
        Assert.True(finish._lvComp.GetComponent<Animator>().GetBool("lvComp"));
        Assert.All(finish.disablePannel, g => Assert.False(g.activeSelf));
        Assert.Equal(1, PlayerPrefs.GetInt("streak"));
        Assert.Equal(3, finish.starsEarned);
    }

    [Fact]
    public void FinishBonusPaysHalfAndShowsOneIconAStar()
    {
        // Level 1 with a backflip and a life lost: 2 stars, 600 + 700 coins.
        FinishScript finish = Play(lives: 2).finish;

        Assert.Equal(2, finish.starsEarned);
        Assert.Equal(650, PlayerPrefs.GetInt("ca"));
        Assert.Equal(1300f, finish._totB.counter);
        Assert.Equal(700f, finish._lvCompBonus.counter);
        Assert.Equal(600f, finish._achM.counter);
        // This follows the LevelScene layout: lvc, then its first child, then the slots object.
        // Each slot's first child is the star icon that starts hidden.
        Transform slots = finish._lvComp.transform.GetChild(0).GetChild(0);
        Assert.Equal(new[] { true, true, false }, Enumerable.Range(0, 3).Select(i => slots.GetChild(i).GetChild(0).gameObject.activeSelf));
    }

    [Fact]
    public void DoubleCoinsCreditsTheOtherHalfOnce()
    {
        // Three lives and three stars give 950 coins, half of a 1900 total. Setting DoubleCoins to
        // 2 then adds the other 950 and moves the flag to 3.
        Play();
        PlayerPrefs.SetInt("DoubleCoins", 2);
        Engine.Run(1f);

        Assert.Equal(1900, PlayerPrefs.GetInt("ca"));
        Assert.Equal(3, PlayerPrefs.GetInt("DoubleCoins"));
    }

    [Fact]
    public void ProgressIsSavedAndKeptAcrossRuns()
    {
        // A fast 1-star run, then a slow 3-star run after the app was closed.
        Play(lives: 2, seconds: 50f, backflips: 0);
        PlayerPrefs.Save();
        Engine.Reset();
        // Saving the same 3 stars again adds nothing to the world total.
        Play(seconds: 70f).finish.SaveStats(3);

        // The 3 under "wones" is the world total after both runs plus the extra SaveStats(3). The
        // expected value is 3, so the 3-star level counts only once.
        Assert.Equal(1, PlayerPrefs.GetInt("16"));
        Assert.Equal(50, PlayerPrefs.GetInt("13"));
        Assert.Equal(3, PlayerPrefs.GetInt("169"));
        Assert.Equal(3, PlayerPrefs.GetInt("wones"));
        Assert.Equal(2, PlayerPrefs.GetInt("streak"));
    }

    [Fact]
    public void AchievementsAreReportedOnceWhileSignedIn()
    {
        // 28561, 130321 and 81 are 13⁴, 19⁴ and 3⁴, the unlock keys of levels 13, 19 and 3. 53 is
        // level 5's save key.
        foreach (string key in new[] { "28561", "130321", "81", "wtwo", "wthree", "53" })
        {
            PlayerPrefs.SetInt(key, 1);
        }
        PlayerPrefs.SetInt("streak", 2);
        PlayerPrefs.SetInt("ca", 10000);
        Social.localUser.Authenticate(success => { });
        FinishScript finish = Play().finish;
        finish.Achievements();

        Assert.Equal(new[] { "ACHIEVEMENT_KEEN_RIDER_ID", "ACHIEVEMENT_NAILED_IT_ID", "ACHIEVEMENT_INVINCIBLE_ID", "ACHIEVEMENT_EASY_RIDE_ID", "ACHIEVEMENT_DARING_ID", "ACHIEVEMENT_EXPERT_RIDER_ID", "ACHIEVEMENT_THRILLER_ID", "ACHIEVEMENT_JACKPOT_ID", "ACHIEVEMENT_COINED_IT_ID" }, Reported());
    }

    [Fact]
    public void EveryFinishShowsAnInterstitialAndTheNextIsLoaded()
    {
        Play();
        Assert.Equal(1, InterstitialAd.shown);

        // 0.1 s is round(6.4) = 6 frames. The first ad was used up by Show, so the second count
        // needs a newly loaded interstitial.
        Engine.Run(0.1f);
        AdMobFinal.admob_AdsInstance.showInterstitialAd();
        Assert.Equal(2, InterstitialAd.shown);
    }

    [Fact]
    public void FreeCashPaysAFinishedVideo()
    {
        PlayerPrefs.SetInt("ca", 4800);
        Social.localUser.Authenticate(success => { });
        var scene = new LevelScene(1, 3, 1);
        // One frame gives the new scene's behaviours their Start before the tap.
        Engine.Frame();
        scene.freeCash.GetComponent<Button>().onClick.Invoke();

        // 4800 plus the 200 paid for a finished video is 5000.
        Assert.Equal(5000, PlayerPrefs.GetInt("ca"));
        Assert.Equal("5000", scene.freeCash.cashText.text);
        Assert.Equal(new[] { "YOUR_COINEDIT_ACHIEVEMENT_ID" }, Reported());
    }

    // The backflips and air time come from the ride.
    [Theory]
    [InlineData(4, 3, 50f, 2, 1f, 3)]
    [InlineData(3, 2, 81f, 0, 0f, 0)]
    [InlineData(6, 2, 99f, 1, 3f, 2)]
    [InlineData(5, 2, 70f, 0, 2f, 1)]
    [InlineData(1, 0, 200f, 0, 0f, 1)]
    [InlineData(20, 2, 61f, 0, 0f, 1)]
    [InlineData(2, 2, 90f, 1, 2f, 3)]
    [InlineData(10, 3, 10f, 1, 2f, 0)]
    public void StarRules(int level, int lives, float seconds, int backflips, float air, int stars)
    {
        // With air 0, takeoff and landing fall before the same frame's Update, so no air time or
        // turn is counted. The rotation step, which divides by air, never runs.
        Assert.Equal(stars, Play(level, lives, seconds, backflips, air).finish.starsEarned);
    }

    // Level 10 has no star rule, so the coins are the life bonus alone.
    [Theory]
    [InlineData(3, 500)]
    [InlineData(2, 350)]
    [InlineData(1, 200)]
    [InlineData(0, 0)]
    public void LifeBonus(int lives, int half)
    {
        // The half credited to "ca" per life count is 500, 350, 200 and 0.
        Play(level: 10, lives: lives);
        Assert.Equal(half, PlayerPrefs.GetInt("ca"));
    }

    [Theory]
    [InlineData(3, "wthrees")]
    [InlineData(2, null)]
    public void OnlyWorldsOneAndThreeKeepATotal(int world, string total)
    {
        // LevelScene passes world as the x rotation of currentLevel, so this chooses world 3 or 2.
        Play(world: world);
        Assert.False(PlayerPrefs.HasKey("wones"));
        Assert.Equal(total != null, PlayerPrefs.HasKey("wthrees"));
    }

    [Fact]
    public void FifteenStarsInWorldOneUnlockWorldTwo()
    {
        PlayerPrefs.SetInt("wones", 12);
        // 12 stored stars plus this run's 3 stars make 15.
        Play();
        Assert.Equal(1, PlayerPrefs.GetInt("wtwo"));
    }

    [Fact]
    public void TheLastLevelUnlocksNothing()
    {
        // Level 20 would unlock level 21, whose key is 21⁴ = 441² = 194481.
        Play(level: 20);
        Assert.False(PlayerPrefs.HasKey("194481"));
    }

    [Fact]
    public void NoAchievementWhileSignedOut()
    {
        PlayerPrefs.SetInt("ca", 10000);
        // Play never authenticates, so even the 10000 coins report nothing.
        Play();
        Assert.Empty(Social.reported);
    }

    [Fact]
    public void NoInterstitialWhenAdsAreRemoved()
    {
        PlayerPrefs.SetInt("na", 1);
        Play();
        Assert.Equal(0, InterstitialAd.shown);
    }

    [Fact]
    public void ASecondAdManagerIsDestroyed()
    {
        AdMobFinal first = new GameObject().AddComponent<AdMobFinal>();
        // AddComponent runs Awake immediately, so the outcome is visible without a frame. A
        // destroyed object reads false through the implicit bool.
        AdMobFinal second = new GameObject().AddComponent<AdMobFinal>();

        Assert.True(first);
        Assert.False(second);
        Assert.Same(first, AdMobFinal.admob_AdsInstance);
    }

    [Theory]
    [InlineData(ShowResult.Skipped)]
    [InlineData(ShowResult.Failed)]
    public void AnUnfinishedVideoPaysNothing(ShowResult result)
    {
        Advertisement.nextResult = result;
        var scene = new LevelScene(1, 3, 1);
        Engine.Frame();
        scene.freeCash.GetComponent<Button>().onClick.Invoke();
        // HasKey being false shows that "ca" was not even written as 0.
        Assert.False(PlayerPrefs.HasKey("ca"));
    }

    [Fact]
    public void WithNoVideoTheToastPlaysForAMoment()
    {
        Advertisement.videoAvailable = false;
        var scene = new LevelScene(1, 3, 1);
        Engine.Frame();
        scene.freeCash.GetComponent<Button>().onClick.Invoke();
        Animator toast = scene.freeCash.toastAnim;

        Assert.True(toast.GetBool("toast"));
        // round(0.6 × 64) = 38 frames, or 0.59375 s, is enough for the toast to switch back off.
        Engine.Run(0.6f);
        Assert.False(toast.GetBool("toast"));
    }
}
