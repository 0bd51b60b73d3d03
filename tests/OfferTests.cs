/*
 * Checks the award and privilege-pack pages: the texts each offer type shows, what a buy click
 * does when the payment answers unpaid ("1") or paid (tests set YijiePayInternal.result to "0"
 * first), and how the back key closes them. The answer comes back at once as JSON through
 * SendMessage, so the assertions right after a click already see saved keys, moto state and page
 * visibility.
 */
using UnityEngine;
using Xunit;

public class OfferTests : GameTest {
    const string Award = "UIRoot/PageAward/Award/";
    const string Packs = "UIRoot/PagePrivilegePacks/";

    [Fact]
    public void TheGoodOfferShowsTheBeginnerGiftAndTheUnpaidAnswerUnlocksNothing() {
        Run("set Config.CurrentAwardType Good", "call PageAward ShowAward");
        Assert.True(Shown(Award + "Girls/Girl1"));
        Assert.Equal("Beginner gift", Text(Award + "Title"));
        Assert.Equal("Was 40 yuan", Text(Award + "priceList/OldPrice"));
        Assert.Equal("Now 20 yuan", Text(Award + "priceList/NowPrice"));
        Assert.Equal("x5", Text(Award + "PropCount/MissileCount"));
        Run("click " + Award + "BuyButton");
        // An unpaid answer still closes the Good offer, unlike the FirstPay offer below, which
        // stays open.
        Assert.False(Shown("UIRoot/PageAward"));
        Assert.False(GameConfig.Motos[2].Unlocked);
        Assert.Equal(0, Saved(GameDataKey.Emerald));
        Assert.Equal(Config.TagStatus.TagByNormal, Config.TestDriveTag);
    }

    [Fact]
    public void APaidGoodOfferUnlocksAndSelectsItsMotoAppliesTheGiftAndStaysShutAfter() {
        YijiePayInternal.result = "0";
        Run("set Config.CurrentAwardType Good", "call PageAward ShowAward", "click " + Award + "BuyButton");
        Assert.True(GameConfig.Motos[2].Unlocked);
        Assert.Equal(2, GameConfig.Motos.CurrentIndex);
        Assert.Equal(10, Saved(GameDataKey.Emerald));
        Assert.Equal(5, Saved(GameDataKey.Nitrogen));
        Assert.False(Shown("UIRoot/PageAward"));
        // Once it has been bought, the Good offer does not open again.
        Run("call PageAward ShowAward");
        Assert.False(Shown("UIRoot/PageAward"));
    }

    [Fact]
    public void SuperShowsTheSilverGiftAndBetterBestAndAcceptedSuccessNeverOpen() {
        foreach (string type in new[] { "Better", "Best", "AcceptedSuccess" }) {
            Run("set Config.CurrentAwardType " + type, "call PageAward ShowAward");
            Assert.False(Shown("UIRoot/PageAward"));
        }
        Run("set Config.CurrentAwardType Super", "call PageAward ShowAward");
        Assert.Equal("Super value gift", Text(Award + "Title"));
        Assert.Equal("Now 29 yuan", Text(Award + "priceList/NowPrice"));
    }

    [Fact]
    public void TheFirstPayOfferStaysOpenUnpaidAndTheBackKeyClosesIt() {
        Run("set Config.CurrentAwardType FirstPay", "call PageAward ShowAward");
        Assert.Equal("Now 6 yuan", Text("UIRoot/PageAward/FirstAward/priceList/Pro1/NowPrice"));
        Assert.Equal("x5", Text("UIRoot/PageAward/FirstAward/PropCount/NitrogenCount"));
        Run("click UIRoot/PageAward/FirstAward/PropButton/Product7");
        // When unpaid, this page stays open, so only Escape closes it.
        Assert.True(Shown("UIRoot/PageAward/FirstAward"));
        Assert.False(GameConfig.Motos[1].Unlocked);
        Run("key Escape");
        Assert.False(Shown("UIRoot/PageAward"));
        Assert.Equal(Config.TagStatus.TagByNormal, Config.TestDriveTag);
    }

    [Fact]
    public void TheFirstPaidProduct7AddsTheFirstPurchasePropsAndUnlocksTheSecondMoto() {
        YijiePayInternal.result = "0";
        Run("set Config.CurrentAwardType FirstPay", "call PageAward ShowAward", "click UIRoot/PageAward/FirstAward/PropButton/Product7");
        Assert.True(GameConfig.Motos[1].Unlocked);
        Assert.Equal(1, GameConfig.Motos.CurrentIndex);
        // GetBool's default of true means the flag reads true until the first purchase writes
        // false.
        Assert.False(PlayerGameStatusSys.GetBool(GameDataKey.IsFirstPurchase.ToString(), true));
        // Success applies the product, and the first purchase's callback applies it again.
        Assert.Equal(5 + 2 * 3, Saved(GameDataKey.Nitrogen));
        // Product7's 30 emeralds are applied twice, like the nitrogen above.
        Assert.Equal(2 * 30, Saved(GameDataKey.Emerald));
    }

    [Fact]
    public void APrivilegePackShowsTheSpecialPriceUntilOneIsBoughtAndUnpaidResumesTheGame() {
        // A paused state is set first, so that the test can see an unpaid buy restore timeScale to
        // 1 and unpause audio.
        Time.timeScale = 0;
        AudioListener.pause = true;
        Run("call PagePrivilegePacks ShowPropSuit Missile");
        Assert.Equal("btn_prop_missile", Host.Find(Packs + "Props/Prop1/Sprite").GetComponent<UISprite>().spriteName);
        Assert.Equal("x10", Text(Packs + "Props/Prop1/Count"));
        Assert.Equal("Privilege pack", Text(Packs + "Title"));
        Assert.Equal("Now 1 yuan", Text(Packs + "NowPrice"));
        Run("click " + Packs + "BuyButton");
        Assert.False(Shown("UIRoot/PagePrivilegePacks"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);
        // With IsPrivilegePacks false, as a paid pack leaves it in the next test, the missile pack
        // shows at its normal 10 yuan instead of the 1 yuan special.
        Run("call PlayerGameStatusSys SetBool IsPrivilegePacks false", "call PagePrivilegePacks ShowPropSuit Missile");
        Assert.Equal("Missile pack", Text(Packs + "Title"));
        Assert.Equal("Now 10 yuan", Text(Packs + "NowPrice"));
    }

    [Fact]
    public void APaidPrivilegePackIsSaved() {
        YijiePayInternal.result = "0";
        Run("call PagePrivilegePacks ShowPropSuit Nitrogen", "click " + Packs + "BuyButton");
        Assert.False(PlayerGameStatusSys.GetBool(GameDataKey.IsPrivilegePacks.ToString(), true));
        Assert.False(Shown("UIRoot/PagePrivilegePacks"));
    }

    [Fact]
    public void TheBackKeyClosesOnlyThePageThatHookedLast() {
        // The award page hooks the back key first and the pack page hooks it last, so
        // UIPageBase.Back reaches the pack; the second Escape reaching the award shows that the
        // closed pack unhooked itself.
        Run("set Config.CurrentAwardType Good", "call PageAward ShowAward", "call PagePrivilegePacks ShowPropSuit Invincible", "key Escape");
        Assert.False(Shown("UIRoot/PagePrivilegePacks"));
        Assert.True(Shown("UIRoot/PageAward"));
        Run("key Escape");
        Assert.False(Shown("UIRoot/PageAward"));
    }

    [Fact]
    public void RefitPaysForTheMissingEmeraldsThenTopsTheMotoUp() {
        Run("set Config.successBuyMotoIndex 3", "open UIRoot/PageAward", "click UIRoot/PageAward/TipMessage/RefitButton");
        // An unpaid refit leaves moto 2 at level 1 and still closes the page.
        Assert.Equal(1, GameConfig.Motos[2].Level);
        Assert.False(Shown("UIRoot/PageAward"));
        YijiePayInternal.result = "0";
        Run("set Config.successBuyMotoIndex 3", "open UIRoot/PageAward", "click UIRoot/PageAward/TipMessage/RefitButton");
        // The 30 emeralds needed buy Product4, the cheapest pack that gives them, and 30 of its 40 are spent.
        Assert.Equal(5, GameConfig.Motos[2].Level);
        // 40 − 30 leaves 10 emeralds, and the moto goes from level 1 to level 5.
        Assert.Equal(10, Saved(GameDataKey.Emerald));
    }
}
