/*
 * Plays the game through the same command lines the host reads, then checks scene objects, saved
 * settings and console output. Every test calls Start, which clears saved settings, sends Console
 * output into this instance's writer, registers the scenes and opens the menu. Do, Aim and Until
 * move time forward, either with "wait" commands or frame by frame with Engine.Step. Engine,
 * PlayerPrefs and Console are static and shared, so tests run one at a time.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the host does and types what a player would.
public class GameTests
{
    /// <summary>
    /// Holds everything written to Console since Start. Count splits it into lines and counts those
    /// containing the text, so a count covers the whole test.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    // A fresh start on the menu; with coins, they are saved and Play loads the battle.
    void Start(int? coins = null)
    {
        // Wiping saved settings makes every test a first run, which is where the 1000 starting
        // coins in the first test come from.
        PlayerPrefs.DeleteAll();
        // Redirected before Engine.Start so start-up lines such as the menu music are captured.
        Console.SetOut(log);
        Scenes.Register();
        Engine.Start("Menu");
        if (coins == null) return;
        // Written after the menu has started, so it replaces the coins a first start saves; the
        // battle loaded by Play then reads this value.
        PlayerPrefs.SetInt("Coin", coins.Value);
        Do("click Home_Screen.On_Clk_HomeBtns Play", "wait 0.04");
    }

    /// <summary>
    /// Each string is one host command: "click Target.Method arg", "down x y", "up" or "wait
    /// seconds".
    /// </summary>
    static void Do(params string[] lines)
    {
        foreach (var line in lines) Program.Run(line);
    }

    /// <summary>
    /// Presses at p and waits so the game sees the held pointer; invariant culture keeps "." as the
    /// decimal mark. The pointer stays down until an "up".
    /// </summary>
    static void Aim(Vector3 p) => Do(string.Format(CultureInfo.InvariantCulture, "down {0} {1}", p.x, p.y), "wait 0.1");
    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// The on-screen count, which can differ from the saved value while a count is running.
    /// </summary>
    static string Coins => Find("Coin").GetComponent<Text>().text;
    int Count(string text) => log.ToString().Split('\n').Count(l => l.Contains(text));

    static void Until(Func<bool> done, float seconds)
    {
        // Steps at most seconds / FrameTime frames and stops early once done holds; the final
        // assert fails the test if time ran out first.
        for (int i = 0; i < seconds / Engine.FrameTime && !done(); i++) Engine.Step();
        Assert.True(done());
    }

    /// <summary>
    /// Direction in degrees measured from +x. A point 10 units right gives 0, and 10 units up gives
    /// 90.
    /// </summary>
    static float Degrees(Vector3 from, Vector3 to) => (float)(Math.Atan2(to.y - from.y, to.x - from.x) * 180 / Math.PI);

    [Fact]
    public void FirstStartGivesCoinsAndPlaysTheMenuMusic()
    {
        Start();
        Assert.Equal(1000, PlayerPrefs.GetInt("Coin"));
        Assert.Contains("Music plays menu music (muted)", log.ToString());
    }

    [Fact]
    public void PopupsOpenAndCloseOverTheDarkLayer()
    {
        Start();
        foreach (var popup in new[] { "Setting", "Shop" })
        {
            Do("click Home_Screen.On_Clk_HomeBtns " + popup, "wait 0.2");
            Assert.Equal(1f, Find(popup).transform.localScale.x);
            Assert.NotNull(Find("Blk_layer"));
            Do("click Home_Screen.On_Clk_Close " + popup, "wait 0.2");
            Assert.Equal(0f, Find(popup).transform.localScale.y);
            Assert.Null(Find("Blk_layer"));
        }
    }

    [Fact]
    public void PlayLoadsTheBattleAndRateAndPrivacyOpenTheirPages()
    {
        Start();
        Do("click Home_Screen.On_Clk_HomeBtns Rate", "click Home_Screen.On_Clk_Privacy", "click Home_Screen.On_Clk_HomeBtns Play", "wait 0.1");
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=" + Application.identifier, log.ToString());
        Assert.Contains("OpenURL https://policy-pages.example/game/", log.ToString());
        Assert.NotNull(Find("Game_UI"));
        Assert.Null(Find("Home_Screen"));
    }

    [Fact]
    public void TogglesAreSavedMuteTheSourcesAndShowTheOffIcons()
    {
        Start();
        Do("click Home_Screen.OnClkPause_Options M", "click Home_Screen.OnClkPause_Options S", "wait 0.1");
        // & gives 1 only when both keys are 1, so one click of each toggle from a first run must
        // leave both on and both sources unmuted.
        Assert.Equal(1, PlayerPrefs.GetInt("Music") & PlayerPrefs.GetInt("Sound"));
        Assert.False(SoundManager.Inst.BGAudio.mute || SoundManager.Inst.SFXAudio.mute);
        Assert.Null(Find("M_off") ?? Find("S_off"));
        // The second S click turns sound back off. Music stays on, so the battle line must end
        // straight after "battle music", with no "(muted)".
        Do("click Home_Screen.OnClkPause_Options S", "wait 0.1", "click Home_Screen.On_Clk_HomeBtns Play", "wait 0.1");
        Assert.Contains("Music plays battle music" + Environment.NewLine, log.ToString());
        Assert.True(SoundManager.Inst.SFXAudio.mute);
        Do("click Game_UI.On_Clk_Option Home", "wait 0.1");
        Assert.Null(Find("M_off"));
        Assert.NotNull(Find("S_off"));
    }

    [Fact]
    public void HanumanWalksAcrossTurnsAndWalksBackAgain()
    {
        Start();
        var hanuman = Find("hanuman").transform;
        Do("wait 10.5");
        // After 10.5 s Hanuman is at 463 and turned (y strictly between 1 and 179). Eleven seconds
        // later he is at -527, and 1.5 s after that he faces y 0 and is moving right again.
        Assert.Equal(463f, hanuman.localPosition.x, 1);
        Assert.InRange(hanuman.eulerAngles.y, 1f, 179f);
        Do("wait 11");
        Assert.Equal(-527f, hanuman.localPosition.x, 1);
        Do("wait 1.5");
        Assert.Equal(0f, hanuman.eulerAngles.y, 1);
        Assert.True(hanuman.localPosition.x > -527f);
    }

    [Fact]
    public void DdolSurvivesSceneLoadsStaysSingleAndShowsTheInterstitialOnce()
    {
        Start();
        var ddol = Find("DDOL");
        Do("click Home_Screen.On_Clk_HomeBtns Play", "wait 0.1", "click Game_UI.On_Clk_Option Home", "wait 0.1");
        // After returning to the menu there must be exactly one DDOL, and it must be the object
        // from the first start.
        Assert.Same(ddol, Assert.Single(Engine.Scene, g => g.name == "DDOL"));
        // Counted over the whole test, so loading the battle and the menu again adds no second
        // interstitial.
        Assert.Equal(1, Count("interstitial"));
    }

    [Fact]
    public void BuyingCoinsIsRefusedUnpaidAndAddsTenThousandWhenPaid()
    {
        Start();
        Do("click IAPManager.Buy10000Coin");
        Assert.Equal(1000, PlayerPrefs.GetInt("Coin"));
        // Pays is static, so finally sets it back before the next test runs.
        StandInStore.Pays = true;
        try { Do("click IAPManager.Buy10000Coin"); }
        finally { StandInStore.Pays = false; }
        Assert.Equal(11000, PlayerPrefs.GetInt("Coin"));
    }

    [Fact]
    public void TheBattleShowsTheSavedCoinsAndPlaysItsMusic()
    {
        Start(coins: 1234);
        Assert.Equal("1234", Coins);
        Assert.Contains("Music plays battle music", log.ToString());
    }

    [Fact]
    public void RavanShootsFromAHeadEveryThreeSecondsAndStopsWhilePaused()
    {
        Start(coins: 1000);
        var arrows = AI.Inst.AI_Arrows;
        // The opening shot starts at one of Ravan's head positions.
        Assert.Contains(arrows.Single().transform.position, AI.Inst.Head_List);
        Do("wait 6.1");
        // Shots at 0, 3 and 6 seconds make three arrows by 6.1 s; five paused seconds add none.
        Assert.Equal(3, arrows.Count);
        Do("click Game_UI.On_Clk_Btns Pause", "wait 5");
        Assert.Equal(3, arrows.Count);
    }

    [Fact]
    public void AnArrowThatHitsRamCosts25Coins()
    {
        Start(coins: 1000);
        Do("wait 11");
        // 1000 - 25 = 975, in the saved value and the on-screen text alike.
        Assert.Equal(975, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("975", Coins);
        Assert.Equal("-25", Find("Ram_PopUp_Text").GetComponent<Text>().text);
        Assert.Equal(1, Count("ram animation plays"));
    }

    [Fact]
    public void HoldingThePointerAimsWithinTheLimitsAndTheReleaseShootsAlongIt()
    {
        Start(coins: 1000);
        var bow = Find("Bow").transform;
        var head = Scenes.HeadPosition(2);
        Aim(head);
        // The bow turns to the aim direction minus 30. Aiming straight right or straight up leaves
        // it unchanged, so both fall outside the allowed range.
        Assert.Equal(Degrees(Scenes.Bow, head) - 30, bow.eulerAngles.z, 2);
        Aim(Scenes.Bow + new Vector3(10, 0, 0));
        Aim(Scenes.Bow + new Vector3(0, 10, 0));
        Assert.Equal(Degrees(Scenes.Bow, head) - 30, bow.eulerAngles.z, 2);
        Do("up", "wait 2");
        // After release the arrow lies on the line from the bow to the head, within 0.05 degrees.
        Assert.Equal(Degrees(Scenes.Bow, head), Degrees(Scenes.Bow, Find("Player").transform.position), 0.05f);
    }

    [Fact]
    public void PauseAndShopFreezeArrowsCloseAndResumeGoOnHomeAndReloadLoad()
    {
        Start(coins: 1000);
        var arrow = AI.Inst.AI_Arrows[0].transform;
        foreach (var (open, close) in new[] { ("Pause", "click Game_UI.On_Clk_Option Resume"), ("Shop", "click Game_UI.On_Clk_Close Shop") })
        {
            Do("click Game_UI.On_Clk_Btns " + open);
            var at = arrow.position;
            Do("wait 1");
            // An unchanged position after a second shows the arrow is frozen; after closing and
            // 0.6 s it must have moved.
            Assert.Equal(at, arrow.position);
            Do(close, "wait 0.6");
            Assert.NotEqual(at, arrow.position);
            Aim(Scenes.HeadPosition(0));
            Do("up", "wait 0.1");
            Assert.NotNull(Find("Player"));
            // Renamed so the next pass's Find("Player") finds only the new arrow.
            Find("Player").name = "Fired";
        }
        var shots = AI.Inst.AI_Arrows.Count;
        Do("wait 6");
        // Six more seconds add two shots, so opening and closing the popups did not stop Ravan's
        // three-second cycle.
        Assert.Equal(shots + 2, AI.Inst.AI_Arrows.Count);
        var ui = Game_UI.Inst;
        Do("click Game_UI.On_Clk_Option Reload", "wait 0.1");
        // Reload must create a new Game_UI instance.
        Assert.NotSame(ui, Game_UI.Inst);
        Do("click Game_UI.On_Clk_Option Home", "wait 0.1");
        Assert.NotNull(Find("Home_Screen"));
    }

    [Fact]
    public void BuyingAPowerCountsCoinsDownClosesTheShopAndTheArrowFliesOnRelease()
    {
        Start(coins: 1000);
        Do("click Game_UI.On_Clk_Btns Shop", "wait 0.2", "click Game_UI.On_Clk_Power 3", "wait 1");
        // Partway through the count the text sits strictly between 1 and 999. Four seconds later
        // the saved value has fallen from 1000 to 0.
        Assert.InRange(int.Parse(Coins), 1, 999);
        Assert.Equal(0f, Find("Shop").transform.localScale.x);
        var power = Find("Player_Power").transform;
        var at = power.position;
        Do("wait 4");
        Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
        // The power arrow stays still until the pointer is released.
        Assert.Equal(at, power.position);
        Aim(at);
        Do("up", "wait 1");
        Assert.NotEqual(at, power.position);
        Assert.False(Game_UI.Inst.isShopOpen);
    }

    [Theory]
    [InlineData(1, 999)]
    [InlineData(10, 9999)]
    public void TooFewCoinsShowsNotEnoughForHalfASecond(int power, int coins)
    {
        Start(coins);
        Do("click Game_UI.On_Clk_Btns Shop", "click Game_UI.On_Clk_Power " + power);
        // Not_Enough_Pos is indexed from 0 and powers from 1, hence power - 1.
        Assert.Equal(Game_UI.Inst.Not_Enough_Pos[power - 1], Find("Not_Enough").transform.localPosition);
        Do("wait 0.6");
        Assert.Null(Find("Not_Enough"));
        Assert.Null(Find("Player_Power") ?? Find("Player_Power_Main"));
        // Each case starts with too few coins for its power, so the saved count must stay as
        // given.
        Assert.Equal(coins, PlayerPrefs.GetInt("Coin"));
    }

    [Fact]
    public void APowerArrowBurnsTheSideHeadItStrikesAndTheGroundRemovesIt()
    {
        Start(coins: 1000);
        Do("click Game_UI.On_Clk_Btns Shop", "click Game_UI.On_Clk_Power 5", "wait 1");
        Aim(Scenes.HeadPosition(7));
        Do("up");
        Until(() => Find("Flame(Clone)") != null, 8);
        // Aiming at HeadPosition(7) burns Head_7, and its flame sits at POs_Aag[6], one index
        // lower.
        Assert.Equal(AI.Inst.POs_Aag[6], Find("Flame(Clone)").transform.position);
        Assert.Null(Find("Player_Power"));
        Do("wait 1.1");
        Assert.Null(Find("Head_7") ?? Find("Flame(Clone)"));
        // At least one neighbouring head survives.
        Assert.NotNull(Find("Head_6") ?? Find("Head_8"));
    }

    [Fact]
    public void ThePowerTenArrowOnTheMainHeadWins()
    {
        Start(coins: 10000);
        Do("click Game_UI.On_Clk_Btns Shop", "click Game_UI.On_Clk_Power 10", "wait 1");
        Aim(Scenes.HeadPosition(4));
        Do("up");
        Until(() => Find("Win") != null, 8);
        Assert.NotNull(Find("Win_Can"));
        Assert.Null(Find("Btns"));
        Assert.Equal(1, Count("Sound plays once win"));
        // One interstitial from the menu start, plus one for the win.
        Assert.Equal(2, Count("interstitial"));
        // Uses a == null rather than Assert.Null, because destroyed objects compare equal to null
        // only through ==.
        Assert.All(AI.Inst.AI_Arrows.Concat(Clk.Inst.PLayer_Arrows), a => Assert.True(a == null));
        int shot = AI.Inst.AI_Arrows.Count;
        Do("wait 4");
        // Ravan fires nothing more after the win.
        Assert.Equal(shot, AI.Inst.AI_Arrows.Count);
    }

    [Fact]
    public void TheRewardButtonAsksForARewardedVideo()
    {
        Start(coins: 0);
        Do("click Game_UI.OnCLk_Reward");
        Assert.Equal(1, Count("rewarded video"));
    }

    [Theory]
    [InlineData("minus", 25, 995, 975)]
    [InlineData("plus", 120, 1050, 1100)]
    [InlineData("plus_25", 25, 1005, 1025)]
    public void UpdateCoinCountsInStepsAndSavesAtTheEnd(string how, int n, int firstStep, int saved)
    {
        Start(coins: 1000);
        AI.Inst.StartCoroutine(AI.Inst.Update_Coin(n, how));
        // The first step shows at once: minus 25 gives 995 (steps of 5), plus 120 gives 1050 (50),
        // plus_25 gives 1005 (5).
        Assert.Equal(firstStep.ToString(), Coins);
        // Nothing is saved until the count finishes, within 0.2 s: 975, 1100 or 1025.
        Assert.Equal(1000, PlayerPrefs.GetInt("Coin"));
        Do("wait 0.2");
        Assert.Equal(saved, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(saved.ToString(), Coins);
    }

    [Fact]
    public void MaterialFactoryMakesOneMaterialPerShaderAndDisposeDestroysThem()
    {
        Engine.IncludeShader("Hidden/Post FX/Bloom");
        var factory = new MaterialFactory();
        var bloom = factory.Get("Hidden/Post FX/Bloom");
        // Asking for the same name twice returns the cached material.
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        Assert.Equal("PostFX - Bloom", bloom.name);
        // A shader that was never included cannot be found, so Get throws.
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Missing"));
        factory.Dispose();
        // A frame must pass before the destroyed material compares equal to null.
        Engine.Step();
        Assert.True(bloom == null);
        // After Dispose the cache is empty, so Get builds a new material.
        Assert.NotSame(bloom, factory.Get("Hidden/Post FX/Bloom"));
    }
}
