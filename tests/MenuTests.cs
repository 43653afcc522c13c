/*
 * Drives the main menu with Harness commands and checks what it reads from and writes to
 * PlayerPrefs: starting stock, shop prices and purchases, grenade quantity, panel moves, level
 * locks and scroll, and video payouts. A null Find is taken to mean a hidden object, and printed
 * animation and sound lines are matched as substrings.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Harness;

public class MenuTests
{
    [Fact]
    public void FirstStartSeedsOneGrenadeTheBatAndTenCash()
    {
        new Harness();
        Assert.Equal(1, PlayerPrefs.GetInt("grenades"));
        Assert.Equal("1", PlayerPrefs.GetString("weapons"));
        Assert.Equal("Cash: 10 $", Text("cash"));
        Assert.Equal("10 $", Text("GrenPrize"));
    }

    /// <summary>
    /// Expected grenade price by levels completed: 3 and 4 give 15, 5 gives 10, 6 and 7 give 20, 8
    /// gives 35 and 23 gives 50.
    /// </summary>
    [Theory]
    [InlineData(3, 15)]
    [InlineData(4, 15)]
    [InlineData(5, 10)]
    [InlineData(6, 20)]
    [InlineData(7, 20)]
    [InlineData(8, 35)]
    [InlineData(23, 50)]
    public void GrenadePriceFollowsTheLevelsCompleted(int completed, int price)
    {
        new Harness(() => { PlayerPrefs.SetInt("grenades", 1); PlayerPrefs.SetInt("FirstMonthCompleted", completed); });
        Assert.Equal(price + " $", Text("GrenPrize"));
    }

    [Fact]
    public void BuyingAWeaponTakesItsPriceAndShowsItEquipped()
    {
        var h = new Harness(() => { PlayerPrefs.SetInt("grenades", 1); PlayerPrefs.SetString("weapons", "1"); PlayerPrefs.SetInt("cash", 100); });
        Assert.Null(Find("fireEquipped"));
        // Digit 4 is the fire extinguisher, priced at 30. After yes, 100 cash becomes 70, the fire
        // key is set and 4 is appended to weapons. The cash label is pinned in both spacings,
        // "Cash: 10 $" and "Cash: 70$".
        h.Do("buy 4");
        Assert.Equal("Buy fire extinguisher for 30 $", Text("AskText"));
        h.Do("yes");
        Assert.Equal(70, PlayerPrefs.GetInt("cash"));
        Assert.True(PlayerPrefs.HasKey("fire"));
        Assert.Equal("14", PlayerPrefs.GetString("weapons"));
        Assert.NotNull(Find("fireEquipped"));
        Assert.Equal("Cash: 70$", Text("cash"));
        Assert.Null(Find("confirm"));
    }

    [Fact]
    public void AWeaponThatCashDoesNotCoverOrThatIsOwnedIsNotSold()
    {
        var h = new Harness(() => { PlayerPrefs.SetInt("grenades", 1); PlayerPrefs.SetInt("cash", 40); PlayerPrefs.SetString("axe", "axe"); });
        // 40 cash is short of weapon 2's price, so no confirm panel opens and noFunds plays.
        // Weapon 3 is owned through the axe key, so no panel opens for it either.
        h.Do("buy 2");
        Assert.Null(Find("confirm"));
        Assert.Contains("animation noFunds", h.Out.ToString());
        Assert.Contains("sounds: noFunds", h.Out.ToString());
        h.Do("buy 3");
        Assert.Null(Find("confirm"));

        // Calling BuyStuff directly, without the confirm panel, must still sell neither weapon:
        // cash stays 40 and no hammers key appears.
        PlayerPrefs.SetInt("buy", 3);
        Find<MenuControl>("MenuControl").BuyStuff();
        PlayerPrefs.SetInt("buy", 2);
        Find<MenuControl>("MenuControl").BuyStuff();
        Assert.Equal(40, PlayerPrefs.GetInt("cash"));
        Assert.False(PlayerPrefs.HasKey("hammers"));
    }

    [Fact]
    public void BuyingGrenadesChargesTheQuantityChosen()
    {
        var h = new Harness(() => { PlayerPrefs.SetInt("grenades", 2); PlayerPrefs.SetInt("cash", 35); });
        // The quantity starts at 1 and each grenade costs 10. Two "more" make 3 for 30; then
        // "less" and "yes" buy 2 for 20, leaving 15 cash and 4 grenades.
        h.Do("grenades", "more", "more");
        Assert.Equal("3", Text("GrenAmount"));
        Assert.Equal("30$", Text("GrenCost"));
        h.Do("less", "yes");
        Assert.Equal(15, PlayerPrefs.GetInt("cash"));
        Assert.Equal(4, PlayerPrefs.GetInt("grenades"));
        Assert.Equal("4", Text("GrenAmountShop"));
    }

    [Fact]
    public void TheGrenadeQuantityStopsWhereCashEndsAndNeverDropsBelowOne()
    {
        var h = new Harness(() => { PlayerPrefs.SetInt("grenades", 1); PlayerPrefs.SetInt("cash", 25); });
        // "less" cannot go below 1. With 25 cash, "more" stops at 2, the most that 25 covers at 10
        // each.
        h.Do("grenades", "less");
        Assert.Equal("1", Text("GrenAmount"));
        h.Do("more", "more", "more");
        Assert.Equal("2", Text("GrenAmount"));
        Assert.Equal("20$", Text("GrenCost"));
    }

    [Fact]
    public void TheMenuMovesAfterTheirDelay()
    {
        var h = new Harness();
        var main = Find("main");
        // Play hides main only after a delay: it is still active at once and gone half a second
        // later.
        Find<MenuActions>("MenuActions").Play();
        Assert.True(main.activeSelf);
        h.Game.Run(0.5f);
        Assert.False(main.activeSelf);
        h.Do("forest");
        Assert.Null(Find("map"));
        Assert.Null(Find("cityLevels"));
        h.Do("forestback", "city");
        Assert.Null(Find("map"));
        Assert.NotNull(Find("cityLevels"));
        h.Do("cityback", "mapback");
        Assert.NotNull(Find("main"));
        Assert.NotNull(Find("map"));

        h.Do("shop", "levels");
        Assert.Contains("animation Main Camera: showShop", h.Out.ToString());
        Assert.Contains("animation shoppi: sho", h.Out.ToString());
        Assert.Contains("animation LevelPnl_2: show", h.Out.ToString());
    }

    [Fact]
    public void TheLevelSelectScrollsToProgressAndLocksLevelsNotReached()
    {
        var h = new Harness(() =>
        {
            PlayerPrefs.SetInt("grenades", 1);
            PlayerPrefs.SetInt("FirstMonthCompleted", 10);
            PlayerPrefs.SetString("sword", "sword");
        });
        // Progress 10 scrolls the panel to 8/30 and unlocks the city levels up to 11. Only the
        // sword key is set, so of the two weapons checked only the sword shows as equipped.
        Assert.Equal(8f / 30, Find<ScrollRect>("LevelPnl_2").horizontalNormalizedPosition, 3);
        Assert.NotNull(Find("swordEquipped"));
        Assert.Null(Find("rifleEquipped"));
        h.Do("play", "city");
        Assert.Null(Find("Lock11"));
        Assert.NotNull(Find("Lock12"));
        Assert.True(Game.Touchable(Find("Level11")));
        Assert.False(Game.Touchable(Find("Level12")));
    }

    /// <summary>
    /// Expected positions: no progress stored (passed as -1) or 3 give 0, 10 gives 8/30 and 20
    /// gives 22/30.
    /// </summary>
    [Theory]
    [InlineData(-1, 0f)]
    [InlineData(3, 0f)]
    [InlineData(20, 22f / 30)]
    public void TheLevelSelectScrollRule(int completed, float position)
    {
        new Harness(() => { PlayerPrefs.SetInt("grenades", 1); if (completed >= 0) PlayerPrefs.SetInt("FirstMonthCompleted", completed); });
        Assert.Equal(position, Find<ScrollRect>("LevelPnl_2").horizontalNormalizedPosition, 3);
    }

    [Fact]
    public void TheRewardedVideosPayGrenadesAndCash()
    {
        var h = new Harness(() => { PlayerPrefs.SetInt("grenades", 1); PlayerPrefs.SetInt("cash", 0); PlayerPrefs.SetInt("FirstMonthCompleted", 6); });
        Assert.Equal("WATCH A VIDEO AND EARN<color=#00ff00ff> 100 CASH</color> NOW!", Text("CashVideoText"));
        h.Do("cashvideo");
        Assert.Equal(100, PlayerPrefs.GetInt("cash"));
        Assert.Equal("Cash: 100 $", Text("cash"));
        Assert.Null(Find("CashVideo"));
        int grenades = PlayerPrefs.GetInt("grenades");
        h.Do("video");
        Assert.True(PlayerPrefs.GetInt("grenades") - grenades >= 2);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void TheGrenadeVideoPaysTwiceAtMost()
    {
        var h = new Harness();
        // CashVideo is hidden first. The grenade video's button survives the first view and is
        // gone after the second view, which adds 2 or 3 grenades.
        Find("CashVideo").SetActive(false);
        h.Do("video");
        Assert.NotNull(Find("VideoButton"));
        int grenades = PlayerPrefs.GetInt("grenades");
        h.Do("video");
        Assert.InRange(PlayerPrefs.GetInt("grenades") - grenades, 2, 3);
        Assert.Null(Find("VideoButton"));
    }

    [Theory]
    [InlineData(4, 50)]
    [InlineData(14, 200)]
    [InlineData(15, 300)]
    public void CashVideoTiers(int completed, int cash)
    {
        // Payout tiers by progress: 4 gives 50, 6 gives 100, 14 gives 200 and 15 gives 300. Cash
        // must equal the payout alone, so with the grenades key set no starting cash is written.
        var h = new Harness(() => { PlayerPrefs.SetInt("grenades", 1); PlayerPrefs.SetInt("FirstMonthCompleted", completed); });
        h.Do("cashvideo");
        Assert.Equal(cash, PlayerPrefs.GetInt("cash"));
    }

    [Fact]
    public void ALevelStartsFromItsButtonAndALockedOneDoesNot()
    {
        var h = new Harness();
        h.Do("play", "city", "level 2");
        // At zero progress the Level2 button refuses the touch. Level 1 sets curLevel to 1, loads
        // e1m1 with an OfficeAssault1 controller and shows "Level 1".
        Assert.Contains("Level2 can't be touched.", h.Out.ToString());
        h.Do("level 1");
        Assert.Equal(1, PlayerPrefs.GetInt("curLevel"));
        Assert.Equal("e1m1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.IsType<OfficeAssault1>(Find<LEVELCNTRL>("Level"));
        Assert.Equal("Level 1", Text("WaveText"));
    }

    [Fact]
    public void AfterALevelEndsTheMenuPlaysItsAnimationOnce()
    {
        var h = new Harness();
        // showAd 1 marks a level that has just ended. The first return to the menu runs the Menu
        // animator; the next return must find it disabled.
        ApplicationModel1.showAd = 1;
        h.Do("scene menu");
        Assert.True(Find<Animator>("Menu").enabled);
        h.Do("scene menu");
        Assert.False(Find<Animator>("Menu").enabled);
    }
}
