using System.Collections.Generic;
using System.Linq;
using Lobby;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test builds the scene that the start builds, with its own stand-in server.
public class LobbyTests
{
    readonly LobbyScene scene = new LobbyScene();
    FG_Struct.UserInfo User { get { return UserInfoManager.Instance.m_UserInfo; } }

    /// <summary>
    /// Applies the clicks in order and returns the screen only after the last one.
    /// </summary>
    Dictionary<string, string> Click(params string[] clicks)
    {
        foreach (string click in clicks) scene.Click(click);
        return scene.Screen();
    }

    [Fact]
    public void StagesWrapBothWaysWithTheButtonSound()
    {
        // Host.Device records device-side outputs as strings. Counting before and after shows that
        // exactly three button sounds were added by the three clicks.
        int sounds = Host.Device.Count(shown => shown == "sound button");
        // From the first stage, Prev wraps to stage 5, and Next from 5 wraps back to 1.
        Assert.Equal("stage5", Click("LobbyPanel.StagePrev")["StageImage"]);
        Assert.Equal(5, MainLobby.s_Instance.selectStage);
        Assert.Equal("stage1", Click("LobbyPanel.StageNext")["StageImage"]);
        Assert.Equal("stage2", Click("LobbyPanel.StageNext")["StageImage"]);
        Assert.Equal(sounds + 3, Host.Device.Count(shown => shown == "sound button"));
        Assert.True(scene.Admob.bannerShown);
    }

    [Fact]
    public void GarageShowsOwnedTanksStatsUpgradePricesAndBuyPanels()
    {
        Dictionary<string, string> screen = Click("GaragePanel.Show");
        Assert.Equal("Tiger", screen["TankName"]);
        Assert.Equal(new[] { "0.75", "0.6", "0.55", "0.4", "0.5" }, Enumerable.Range(0, 5).Select(i => screen["Stat" + i]));
        Assert.Equal(("Lv.0", "100"), (screen["UpgradeLevel0"], screen["UpgradePrice0"]));
        Assert.False(screen.ContainsKey("TankPrice") || screen.ContainsKey("FreeBuy"));
        // Tank 1 is already owned, so its box is hidden. Tank 3 is not owned, so its box is shown.
        Assert.False(scene.Garage.renderTankList[1].BoxInstance.activeSelf);
        Assert.True(scene.Garage.renderTankList[3].BoxInstance.activeSelf);

        screen = Click("Scroll.currentIndex 1", "GaragePanel.ShowUpgradeUi 1");
        // Tank 1 starts with its first stat at Lv.3, so both its stat and its next price differ
        // from the base tank. A stat at Lv.10 shows MAX instead of a price.
        Assert.Equal("0.892", screen["Stat0"]);
        Assert.Equal(("Lv.3", "400"), (screen["UpgradeLevel0"], screen["UpgradePrice0"]));
        Assert.Equal(("Lv.10", "MAX"), (screen["UpgradeLevel1"], screen["UpgradePrice1"]));

        screen = Click("Scroll.currentIndex 9", "GaragePanel.ShowUpgradeUi 9");
        // Tank 9 is free. A free, unowned tank shows FreeBuy but no price and no upgrade rows.
        Assert.Equal("Free", screen["FreeBuy"]);
        Assert.False(screen.ContainsKey("TankPrice") || screen.ContainsKey("UpgradeLevel0"));
        screen = Click("Scroll.currentIndex 3", "GaragePanel.ShowUpgradeUi 3");
        Assert.Equal("150", screen["TankPrice"]);
        Assert.False(screen.ContainsKey("FreeBuy"));
    }

    [Fact]
    public void SelectingATankKeepsItAndReturnsToTheLobby()
    {
        Click("GaragePanel.Show", "Scroll.currentIndex 1", "GaragePanel.SetSelectIndex");
        Assert.Equal(1, MainLobby.s_Instance.selectTankType);
        Assert.Equal(1, UserInfoManager.Instance.m_selectTank);
        Assert.False(scene.Garage.gameObject.activeSelf);
        Assert.True(scene.Lobby.gameObject.activeSelf);

        Dictionary<string, string> screen = Click("GaragePanel.Show");
        Assert.Equal(("Selected", "selected"), (screen["SelectText"], screen["SelectImage"]));
        screen = Click("Scroll.currentIndex 0", "GaragePanel.ShowUpgradeUi 0");
        Assert.Equal("Select", screen["SelectText"]);
        Assert.False(screen.ContainsKey("SelectImage"));
    }

    [Fact]
    public void BuyingATankTakesMedalsOrSaysTheyAreShort()
    {
        Click("GaragePanel.Show", "Scroll.currentIndex 3", "GaragePanel.BuyTank");
        // Tank 3 costs 150 and 50 medals remain, so the user started with 200. The owned list
        // grows from two to three.
        scene.Settle(() => User.m_Medal == 50);
        Assert.Equal(50, User.m_Medal);
        Assert.Equal(3, UserInfoManager.Instance.m_CharacterList.elementVector.Count);
        Assert.True(scene.Garage.renderTankList[3].IsBuyTank());
        Assert.False(scene.Garage.renderTankList[3].BoxInstance.activeSelf);
        Assert.Equal("Lv.0", scene.Screen()["UpgradeLevel0"]);

        Dictionary<string, string> screen = Click("Scroll.currentIndex 8", "GaragePanel.BuyTank");
        Assert.Equal("Not enough medals", screen["Message"]);
        // Tank 8 is not affordable, so the server's list stays at three.
        Assert.Equal(3, scene.Server.Characters.elementVector.Count);
    }

    [Fact]
    public void AFreeTankOpensItsLink()
    {
        Click("GaragePanel.Show", "Scroll.currentIndex 10", "GaragePanel.BuyTank");
        // A free tank opens its link on the device and is then counted as bought.
        Assert.Equal("url https://www.youtube.com/channel/CHANNEL_ID_2", Host.Device.Last(shown => shown.StartsWith("url")));
        Assert.True(scene.Garage.renderTankList[10].IsBuyTank());
    }

    [Fact]
    public void UpgradingTakesCoinsOrSaysTheyAreShort()
    {
        // Upgrading stat 2 of the current tank costs 80 coins (the total drops to 2920) and moves
        // it to Lv.1, where the next price is 160.
        Click("GaragePanel.Show", "GaragePanel.UpGradeTankState 2");
        scene.Settle(() => User.m_Coin == 2920);
        Dictionary<string, string> screen = scene.Screen();
        Assert.Equal(("Lv.1", "160"), (screen["UpgradeLevel2"], screen["UpgradePrice2"]));
        Assert.Equal(2920, User.m_Coin);

        User.m_Coin = 50;
        Assert.Equal("Not enough coins", Click("GaragePanel.UpGradeTankState 0")["Message"]);
        // With only 50 coins the upgrade is refused, and stat 0, which the server stores as
        // m_nUpgradeFuel, stays at 0.
        Assert.Equal(0, scene.Server.Characters.elementVector[0].m_nUpgradeFuel);
    }

    [Fact]
    public void ItemShopShowsPricesCountsAndMinutes()
    {
        Dictionary<string, string> screen = Click("ItemShopPanel.Show");
        Assert.Equal(("100", "900", "20", "50"), (screen["ItemPrice0"], screen["ItemPrice4"], screen["ItemPrice8"], screen["ItemPrice15"]));
        Assert.Equal(("2EA", "30minute"), (screen["ItemInfo0"], screen["ItemInfo2"]));
        // ItemInfo1 is hidden while its count is zero. Timed items such as item 2 show minutes
        // instead of a count.
        Assert.False(screen.ContainsKey("ItemInfo1"));
    }

    [Fact]
    public void BuyingItemsShowsTheNewCountsAndTheSpecialPack()
    {
        Dictionary<string, string> screen = Click("ItemShopPanel.Show", "ItemShopPanel.BuyItem 6");
        // Buying item 6 raises the count shown in slot 1. Item 13 is a pack, so slots 0 to 4 all
        // show its label.
        Assert.Equal(("Purchase complete", "10EA"), (screen["Message"], screen["ItemInfo1"]));
        screen = Click("ItemShopPanel.BuyItem 13");
        Assert.All(Enumerable.Range(0, 5), i => Assert.Equal("Special pack", screen["ItemInfo" + i]));

        User.m_Coin = 0;
        Assert.Equal("Not enough coins", Click("ItemShopPanel.BuyItem 1")["Message"]);
        // The refused purchase leaves the server's HP count unchanged.
        Assert.Equal(2, scene.Server.Inventory.m_HpCount);
    }

    [Fact]
    public void AnAdRewardIsHandedToTheAdServiceAndGrantsNothing()
    {
        Click("ItemShopPanel.Show", "ItemShopPanel.RequestADRewardItem 3");
        // The ad service only records which reward was requested, and the server inventory is not
        // changed at this point.
        Assert.Equal(3, scene.Admob.rewardProductIndex);
        Assert.Equal(0, scene.Server.Inventory.m_ShieldCount);
    }

    [Fact]
    public void InAppShopSwitchesTabsAndExchangesMedalsForCoins()
    {
        Click("InAppShopPanel.Show");
        // The toggles are set before ChangeToggleGroup is clicked, because which group is shown
        // depends on which toggle is on.
        scene.Find("InAppTab0").GetComponent<Toggle>().isOn = false;
        scene.Find("InAppTab2").GetComponent<Toggle>().isOn = true;
        Click("InAppShopPanel.ChangeToggleGroup 0", "InAppShopPanel.ChangeToggleGroup 2");
        Assert.False(scene.Find("InAppGroup0").activeSelf);
        Assert.True(scene.Find("InAppGroup2").activeSelf);

        Assert.Equal("Exchange complete", Click("InAppShopPanel.BuyItem 101")["Message"]);
        scene.Settle(() => User.m_Coin == 4000);
        // Product 101 exchanges 10 medals for coins, leaving 4000 coins and 190 medals.
        Assert.Equal((4000, 190), (User.m_Coin, User.m_Medal));
    }
}
