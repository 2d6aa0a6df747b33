/*
 * Plays new saves into the shop along the two routes in the class summary, LoginShop and
 * BattleShop, and checks buying, equipping and prices through the text tree returned by Game.Show.
 * Label returns the quoted value on the first tree line for a UI path, and Equipped reads whether
 * an item's equip toggle is on. Most tests capture Game.User or GlobalDataBase values before
 * clicking and compare against differences from them, so they do not depend on the starting
 * balance. The GlobalDataBase queries check that the archive agrees with the labels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop, reached as a player reaches it: from login main's start button, or in battle after the
/// first day's reward.
/// </summary>
public class ShopTests
{
    [Fact]
    public void BuyingAWeaponPaysOwnsAndEquipsItAloneInItsGroup()
    {
        Game game = LoginShop();
        int coins = Game.User.Coin, diamonds = Game.User.Diamond;

        // The three purchases together cost 4000 coins and 200 diamonds. Rifle WPN010501 ends up
        // not equipped after legendWeapon is bought, while the starting knife WPN010101 stays
        // equipped.
        game.Run("click shopPistol/WPN010202/goBtnBuy", "click shopRifle/WPN010501/goBtnBuy", "click legendWeapon/goBtnBuy");

        Assert.Equal((coins - 4000).ToString(), Label(game, "coinLabel"));
        Assert.Equal((diamonds - 200).ToString(), Label(game, "diamondLabel"));
        // A newly bought pistol shows a full load of 28/28.
        Assert.Equal("28/28", Label(game, "shopPistol/WPN010202/bulletAmountLabel"));
        Assert.True(Equipped(game, "WPN010202") && Equipped(game, "legendWeapon") && Equipped(game, "WPN010101"));
        Assert.False(Equipped(game, "WPN010201") || Equipped(game, "WPN010501"));

        // These two clicks add 5000 coins to the total spent. WPN010401 gets no archive record and
        // an empty bullet label, while WPN010601 ends up equipped.
        game.Run("click shopRifle/WPN010601/goBtnBuy", "click shopRifle/WPN010401/goBtnBuy");

        Assert.Equal((coins - 9000).ToString(), Label(game, "coinLabel"));
        Assert.Equal("", Label(game, "shopRifle/WPN010401/bulletAmountLabel"));
        Assert.Null(GlobalDataBase.Instance.QueryWeaponDataInArchive("WPN010401"));
        Assert.True(Equipped(game, "WPN010601"));
    }

    [Fact]
    public void EquippingAnOwnedWeaponUnequipsTheOtherInItsGroup()
    {
        Game game = LoginShop();
        game.Run("click shopPistol/WPN010202/goBtnBuy");
        int coins = Game.User.Coin;

        // Equipping an owned pistol costs nothing and unequips the other pistol. WPN010401 is not
        // owned, so it shows no goHave node.
        game.Run("click shopPistol/WPN010201/goHave/goBtnEquip");

        Assert.True(Equipped(game, "WPN010201"));
        Assert.False(Equipped(game, "WPN010202"));
        Assert.Equal(coins, Game.User.Coin);
        Assert.DoesNotContain("WPN010401/goHave", game.Show());
    }

    [Fact]
    public void BulletsBuyOneMagazineThenAFullLoad()
    {
        // The battle shop starts the pistol at 0/48. Here a magazine of 12 costs 12 and the full
        // 48 costs 48.
        Game game = BattleShop();
        int coins = Game.User.Coin;
        Assert.Equal("0/48", Label(game, "shopPistol/WPN010201/bulletAmountLabel"));
        Assert.Equal("12", Label(game, "shopPistol/WPN010201/priceOneMagLabel"));
        Assert.Equal("48", Label(game, "shopPistol/WPN010201/priceFullMagLabel"));

        game.Run("click shopPistol/WPN010201/goBtnOneMag");

        Assert.Equal("12/48", Label(game, "shopPistol/WPN010201/bulletAmountLabel"));
        // After one magazine, 12/48, the full-load price falls to 36, the cost of the 36 missing
        // bullets.
        Assert.Equal("36", Label(game, "shopPistol/WPN010201/priceFullMagLabel"));
        Assert.Equal((coins - 12).ToString(), Label(game, "coinLabel"));

        game.Run("click shopPistol/WPN010201/goBtnMaxMag");

        Assert.Equal("48/48", Label(game, "shopPistol/WPN010201/bulletAmountLabel"));
        // With the weapon full, the one-magazine price shows 0. The archive also holds 48 bullets.
        Assert.Equal("0", Label(game, "shopPistol/WPN010201/priceOneMagLabel"));
        Assert.Equal(coins - 48, Game.User.Coin);
        Assert.Equal(48, GlobalDataBase.Instance.QueryWeaponDataInArchive("WPN010201").Bullet);
    }

    [Fact]
    public void SuppliesAreBoughtUpToTheirCap()
    {
        Game game = LoginShop();
        int coins = Game.User.Coin, diamonds = Game.User.Diamond;

        // Six rounds push WPN010702 past its cap of 5 and WPN010703 past its cap of 1, and the
        // clicks beyond each cap charge nothing. Expected cost: 5×300 coins for WPN010702, 3×200
        // coins for WPN010701, and 10 diamonds for the single WPN010703.
        for (int i = 0; i < 6; i++)
        {
            game.Run("click shopSupply/WPN010702/goBtnBuy", "click shopSupply/WPN010703/goBtnBuy");
        }
        game.Run("click shopSupply/WPN010701/goBtnBuy", "click shopSupply/WPN010701/goBtnBuy", "click shopSupply/WPN010701/goBtnBuy");

        Assert.Equal("3/99", Label(game, "shopSupply/WPN010701/hasAmountLabel"));
        Assert.Equal("5/5", Label(game, "shopSupply/WPN010702/hasAmountLabel"));
        Assert.Equal("1/1", Label(game, "shopSupply/WPN010703/hasAmountLabel"));
        Assert.Equal((coins - 5 * 300 - 3 * 200).ToString(), Label(game, "coinLabel"));
        Assert.Equal((diamonds - 10).ToString(), Label(game, "diamondLabel"));
    }

    [Fact]
    public void MercenariesAreBoughtAndEquippedOneAtATime()
    {
        Game game = LoginShop();
        int coins = Game.User.Coin, diamonds = Game.User.Diamond;

        // Two mercenaries together cost 1000 coins and 50 diamonds. Only the one bought last stays
        // equipped.
        game.Run("click shopMercenary/MRC000001/goBtnBuy", "click shopMercenary/MRC000002/goBtnBuy");

        Assert.True(Equipped(game, "MRC000002"));
        Assert.False(Equipped(game, "MRC000001"));
        Assert.Equal((coins - 1000).ToString(), Label(game, "coinLabel"));
        Assert.Equal((diamonds - 50).ToString(), Label(game, "diamondLabel"));

        game.Run("click shopMercenary/MRC000001/goHave/goBtnEquip");

        Assert.True(Equipped(game, "MRC000001"));
        Assert.False(Equipped(game, "MRC000002"));

        // Buying an owned mercenary twice more raises its amount to 3, and exactly one mercenary
        // in the archive stays equipped.
        game.Run("click shopMercenary/MRC000001/goBtnBuy", "click shopMercenary/MRC000001/goBtnBuy");

        Assert.Equal(3, GlobalDataBase.Instance.QueryPropAmount("MRC000001"));
        Assert.Equal("MRC000001", Assert.Single(GlobalDataBase.Instance.QueryMercDatasInArchive(), merc => merc.IsEquiped).ID);
    }

    [Fact]
    public void AWatchedVideoGrantsTheFreeItemWithAToast()
    {
        Game game = LoginShop();
        // The expected text is computed before the free coins are added, because Label compares
        // strings.
        string coins = (Game.User.Coin + 500).ToString();

        game.Run("click freeCoin/goBtnBuy", "frames 5");

        Assert.Equal(coins, Label(game, "coinLabel"));
        Assert.Equal("Coin", Label(game, "tostLabelTitle1"));
        Assert.Equal("+500", Label(game, "tostLabelTitle2"));

        // The free grenade adds 1 grenade and shows a +1 toast without changing the coin label.
        game.Run("click freeGrenade/goBtnBuy", "frames 5");

        Assert.Equal("+1", Label(game, "tostLabelTitle2"));
        Assert.Equal(1, GlobalDataBase.Instance.QueryPropAmount(PropData.PROP_ID_GRENADE));
        Assert.Equal(coins, Label(game, "coinLabel"));
    }

    [Fact]
    public void CategoryTogglesRefreshTheirCategories()
    {
        Game game = LoginShop();
        // The grenade is granted, but the supply row still reads 0/99 until its category toggle
        // refreshes it.
        game.Run("click freeGrenade/goBtnBuy", "frames 5");
        Assert.Equal("0/99", Label(game, "shopSupply/WPN010701/hasAmountLabel"));

        game.Run("click toggle_shopSupply");

        Assert.Equal("1/99", Label(game, "shopSupply/WPN010701/hasAmountLabel"));
    }

    [Fact]
    public void BattleShopShowsAnInterstitialThenAsksForARatingOnTheConfiguredDay()
    {
        Game game = BattleShop();
        Assert.Contains("显示页面插屏广告", Engine.Log);
        Assert.DoesNotContain("PanelRate(Clone)", game.Show());
        Engine.Log.Clear();

        // After the shop, the next day runs to its reward. Coming back to the shop should show the
        // rate panel and log no new interstitial.
        game.Run("click PanelShop(Clone)/goBtnStartGame", "frames 700", "kill", "kill", "kill", "frames 600", "click panelPassReward/goBtnOK", "frames 10");

        Assert.Contains("PanelShop(Clone)", game.Show());
        Assert.Contains("PanelRate(Clone)", game.Show());
        Assert.DoesNotContain("显示页面插屏广告", Engine.Log);
    }

    [Fact]
    public void EquipClearsOnlyItsSlotGroup()
    {
        Game game = LoginShop();
        // These four weapons share one equip group. After each buy, only that weapon in the group
        // is equipped, and the starting pistol and knife stay equipped.
        string[] group = { "WPN010301", "WPN010401", "legendWeapon", "WPN010601" };

        foreach (string weapon in group)
        {
            game.Run(weapon == "legendWeapon" ? "click legendWeapon/goBtnBuy" : "click shopRifle/" + weapon + "/goBtnBuy");

            Assert.Equal(new[] { weapon }, group.Where(other => Equipped(game, other)));
            Assert.True(Equipped(game, "WPN010201") && Equipped(game, "WPN010101"));
        }

        // Equipping the knife leaves the group's WPN010601 equipped.
        game.Run("click shopKnife/WPN010101/goHave/goBtnEquip");

        Assert.True(Equipped(game, "WPN010101") && Equipped(game, "WPN010201") && Equipped(game, "WPN010601"));
    }

    [Fact]
    public void MagazineSkillRaisesCapacityAndBulletPrices()
    {
        Game game = LoginShop();
        // Expected balance after the 2500-coin rifle bought below.
        int coins = Game.User.Coin - 2500;
        // Leaves the shop for the skill panel, upgrades SKL000002 twice, and comes back to the
        // shop from login main.
        game.Run("click shopRifle/WPN010501/goBtnBuy", "click PanelShop(Clone)/goBtnMainMenu", "frames 10", "click goBtnSkill", "frames 10",
            "click SKL000002", "click goBtnUpgrade", "click goBtnUpgrade", "click goBtnContinue", "frames 10",
            "click panelLoginMainUI/goBtnStartGame", "frames 10");

        // With capacity raised to 180 and 120 owned, one magazine costs 60 and filling the missing
        // 60 bullets costs 120.
        Assert.Equal("120/180", Label(game, "shopRifle/WPN010501/bulletAmountLabel"));
        Assert.Equal("60", Label(game, "shopRifle/WPN010501/priceOneMagLabel"));
        Assert.Equal("120", Label(game, "shopRifle/WPN010501/priceFullMagLabel"));

        game.Run("click shopRifle/WPN010501/goBtnMaxMag");

        Assert.Equal("180/180", Label(game, "shopRifle/WPN010501/bulletAmountLabel"));
        // Filling to 180/180 charges the 120 shown as the full-load price.
        Assert.Equal((coins - 120).ToString(), Label(game, "coinLabel"));
    }

    [Fact]
    public void NothingIsGrantedWhenMoneyIsShort()
    {
        Game game = BattleShop();
        // 11 coins is one short of the cheapest item tried, the 12-coin magazine.
        Game.User.Coin = 11;

        game.Run("click shopPistol/WPN010201/goBtnOneMag", "click shopPistol/WPN010202/goBtnBuy", "click shopSupply/WPN010701/goBtnBuy",
            "click shopMercenary/MRC000001/goBtnBuy");

        Assert.Equal(11, Game.User.Coin);
        Assert.Equal("0/48", Label(game, "shopPistol/WPN010201/bulletAmountLabel"));
        Assert.Equal("0/99", Label(game, "shopSupply/WPN010701/hasAmountLabel"));
        Assert.Null(GlobalDataBase.Instance.QueryWeaponDataInArchive("WPN010202"));
        Assert.Null(GlobalDataBase.Instance.QueryMercDataInArchive("MRC000001"));
        // WPN010202 was not bought, so the starting pistol stays equipped.
        Assert.True(Equipped(game, "WPN010201"));
    }

    // ---- helpers ----

    /// <summary>A new save played to its first death, back at login main, then the shop.</summary>
    private static Game LoginShop()
    {
        Game game = new Game();
        // The new save dies in battle, 200 damage, exits from the death panel, continues to login
        // main, then opens the shop.
        game.Run("click goBtnOk", "frames 200", "click goBtnContinue", "frames 600", "hurt 200", "frames 300",
            "click panelDie/goBtnExit", "frames 100", "click goBtnContinue", "frames 300",
            "click panelLoginMainUI/goBtnStartGame", "frames 10");
        return game;
    }

    /// <summary>A new save's first day won, its reward (and rank-up) accepted: the battle's shop.</summary>
    private static Game BattleShop()
    {
        Game game = new Game();
        game.Run("click goBtnOk", "frames 200", "click goBtnContinue", "frames 400", "kill", "kill", "frames 600",
            "click panelPassReward/goBtnOK", "frames 10");
        // The rank-up panel is shown only on some runs, so it is dismissed only when it is
        // present.
        if (game.Show().Contains("panelRankUpgrade"))
        {
            game.Run("click panelRankUpgrade/goBtnOK", "frames 10");
        }
        return game;
    }

    private static string Label(Game game, string path)
    {
        // Tree lines look like `  /coinLabel = "500"`. The prefix runs up to the opening quote,
        // and Substring drops the closing quote, giving 500. Returns null if no line has the
        // prefix.
        string head = "  /" + path + " = \"";
        // TrimEnd('\r') lets the closing-quote trim work with CRLF line endings too.
        string line = game.Show().Split('\n').Select(text => text.TrimEnd('\r')).FirstOrDefault(text => text.StartsWith(head));
        return line == null ? null : line.Substring(head.Length, line.Length - head.Length - 1);
    }

    private static bool Equipped(Game game, string item)
    {
        // Checks for the item's goHave equip toggle with toggle=True, so items that are not owned
        // never count as equipped.
        return game.Show().Contains("/" + item + "/goHave/goBtnEquip toggle=True");
    }
}
