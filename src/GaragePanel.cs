/*
 * Runs the garage menu: it shows one 3D tank model per garage button, a stat and upgrade readout
 * for the tank at the scroll's current index, and server requests to buy or upgrade that tank.
 * Start fills renderTankList from the buttons under _GarageRoot. Show then copies the owned
 * characters from UserInfoManager into those entries and draws the UI for the current index.
 * Buying and upgrading both go through AsyncSocket: a send closure builds the request, and a
 * receive closure writes the acknowledged character into renderTankList and UserInfoManager,
 * redraws the panel and asks MainLobby for fresh user info.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GaragePanel : MenuPanel
{
    [SerializeField] Text _tankName;
    [SerializeField] GameObject _garageBox;
    [SerializeField] GameObject _garageProp;
    [SerializeField] Transform _GarageRoot;

    [SerializeField] Scroll _scroll;

    [SerializeField] GameObject _TankName;
    [SerializeField] GameObject _StatImage;
    [SerializeField] GameObject _SelectButton;
    [SerializeField] GameObject _SelectImage;

    [SerializeField] GameObject _UpgradeUi;
    [SerializeField] GameObject _BuyUi;
    [SerializeField] GameObject _FreeBuyUi;

    [SerializeField] Image[] _UpgradeImageList;
    [SerializeField] Text[] _UpgradeLevelTextList;
    [SerializeField] Text[] _UpgradePriceTextList;
    [SerializeField] Text _tankPriceText;
    [SerializeField] Text _SelectText;

    [SerializeField] GameObject _GarageBack;
    private Button[] GarageList;

    /// <summary>
    /// Indexed by tank type, which is the same number as the scroll index and the garage button
    /// order. The entries are filled in Start, so the array's size must already cover every button
    /// under _GarageRoot.
    /// </summary>
    public RenderTank[] renderTankList;
    /// <summary>
    /// Highest upgrade level of each stat; the price lookups and upgrade requests stop once a stat
    /// equals it.
    /// </summary>
    private int MAXLEVEL = 10;

    /// <summary>
    /// Stores the scrolled-to tank as the selection in both MainLobby and UserInfoManager, and
    /// switches back to the lobby panel.
    /// </summary>
    public void SetSelectIndex()
    {
        Utilities.Singleton<MainLobby>.s_Instance.selectTankType = _scroll.currentIndex;
        Utilities.Singleton<MainMenuUI>.s_Instance.ShowLobbyPanel();
        UserInfoManager.Instance.m_selectTank = _scroll.currentIndex;
    }

    /// <summary>
    /// Draws the panel for one tank. An owned tank shows its upgrade levels, prices and the select
    /// button; a tank not yet owned shows a buy UI instead. Indices past renderTankList are
    /// ignored.
    /// </summary>
    public void ShowUpgradeUi(int scrollindex)
    {
        if (scrollindex >= renderTankList.Length) return;

        SettingStat(scrollindex);
        _TankName.SetActive(true);

        // IsBuyTank is true once SettingTankUpgradeInfo or a buy acknowledgement has called
        // SetBuyTank(true) on this entry.
        if (renderTankList[scrollindex].IsBuyTank())
        {
            SettingUpgrade(scrollindex);

            _UpgradeUi.SetActive(true);
            _BuyUi.SetActive(false);
            _FreeBuyUi.SetActive(false);
            _SelectButton.SetActive(true);
            _StatImage.SetActive(true);

            return;
        }

        _UpgradeUi.SetActive(false);

        // Scroll indices 9 to 12 get the separate free-buy UI; BuyTank treats the same four
        // indices specially.
        if(scrollindex == 9 || scrollindex == 10 || scrollindex == 11 || scrollindex == 12)
        {
            _FreeBuyUi.SetActive(true);
            _BuyUi.SetActive(false);
        }
        else
        {
            _FreeBuyUi.SetActive(false);
            _BuyUi.SetActive(true);
        }
    }

    /// <summary>
    /// Each stat is the unit table value, plus the bonus for the player's level, plus the upgrade
    /// level times a fixed step: 50 for fuel, 5 for power, 0.1 for speed, -50 for reload and 0.05
    /// for range.
    /// </summary>
    public void SettingStat(int tankType)
    {
        TBL.Unit.Sheet1.Values _unitbaseData = TableManager.GetUnitBase(tankType);
        _tankName.text = TableManager.GetLocalBase(_unitbaseData.Name).Text;

        TBL.UserLevel.Base.Values _userLevelBaseData = TableManager.GetUserLevelBase(UserInfoManager.Instance.m_UserInfo.m_Level);

        float f_hp = _unitbaseData.Hp + _userLevelBaseData.Fuel + renderTankList[tankType].m_CharacterInfo.m_nUpgradeFuel* 50;
        float f_attack = _unitbaseData.Power + _userLevelBaseData.Damage + renderTankList[tankType].m_CharacterInfo.m_nUpgradePower * 5;
        float f_Speed = _unitbaseData.Speed + _userLevelBaseData.Speed + renderTankList[tankType].m_CharacterInfo.m_nUpgradeSpeed * 0.1f;
        float f_Reload = _unitbaseData.Reload + _userLevelBaseData.Reload + renderTankList[tankType].m_CharacterInfo.m_nUpgradeReload * -50;
        float f_Range = _unitbaseData.Range + _userLevelBaseData.Range + renderTankList[tankType].m_CharacterInfo.m_nUpgradeRange * 0.05f;

        // Each bar is the stat divided by a fixed full-scale value. For example, 600 hp fills half
        // of 1200; Unity clamps fillAmount to 0..1, so larger values show a full bar.
        _UpgradeImageList[0].fillAmount = f_hp / 1200f;
        _UpgradeImageList[1].fillAmount = f_attack / 200f;
        _UpgradeImageList[2].fillAmount = f_Speed / 10f;
        // Reload is inverted so that a shorter reload gives a longer bar: a reload of 1000 gives
        // (4000-1000)/4000 = 0.75.
        _UpgradeImageList[3].fillAmount = (4000f - f_Reload) / 4000f;
        _UpgradeImageList[4].fillAmount = f_Range / 3f;

        _tankPriceText.text = _unitbaseData.Price.ToString();

        // The select label and marker reflect whether this tank is the one stored by
        // SetSelectIndex.
        if (UserInfoManager.Instance.m_selectTank == tankType)
        {
            _SelectText.text = TableManager.GetLocalBase(1040).Text;
            _SelectImage.SetActive(true);
        }
        else
        {
            _SelectText.text = TableManager.GetLocalBase(1041).Text;
            _SelectImage.SetActive(false);
        }
    }

    /// <summary>
    /// The five list slots follow the order fuel, power, speed, reload, range. This is the same
    /// order as the bars in SettingStat and the type codes in UpGradeTankState.
    /// </summary>
    public void SettingUpgrade(int tankType)
    {
        int n_Fuel = renderTankList[tankType].m_CharacterInfo.m_nUpgradeFuel;
        int n_Power = renderTankList[tankType].m_CharacterInfo.m_nUpgradePower;
        int n_Speed = renderTankList[tankType].m_CharacterInfo.m_nUpgradeSpeed;
        int n_Reload = renderTankList[tankType].m_CharacterInfo.m_nUpgradeReload;
        int n_Range = renderTankList[tankType].m_CharacterInfo.m_nUpgradeRange;

        _UpgradeLevelTextList[0].text = "Lv." + n_Fuel.ToString();
        _UpgradeLevelTextList[1].text = "Lv." + n_Power.ToString();
        _UpgradeLevelTextList[2].text = "Lv." + n_Speed.ToString();
        _UpgradeLevelTextList[3].text = "Lv." + n_Reload.ToString();
        _UpgradeLevelTextList[4].text = "Lv." + n_Range.ToString();

        // A stat at MAXLEVEL shows localized text instead of a price, and no upgrade table row is
        // read for it.
        if (n_Fuel == MAXLEVEL)
        {
            _UpgradePriceTextList[0].text = TableManager.GetLocalBase(1035).Text;
        }
        else
        {
            // The upgrade table row is keyed by tank type times 100 plus the current level, so
            // tank 3 at level 4 reads row 304. Each stat then reads its own column from that row.
            TBL.Upgrade.Sheet1.Values upgradeInfo = TableManager.GetUpgrade(tankType * 100 + n_Fuel);
            _UpgradePriceTextList[0].text = upgradeInfo.Fuel.ToString();
        }

        if (n_Power == MAXLEVEL)
        {
            _UpgradePriceTextList[1].text = TableManager.GetLocalBase(1036).Text;
        }
        else
        {
            TBL.Upgrade.Sheet1.Values upgradeInfo = TableManager.GetUpgrade(tankType * 100 + n_Power);
            _UpgradePriceTextList[1].text = upgradeInfo.Power.ToString();
        }

        if (n_Speed == MAXLEVEL)
        {
            _UpgradePriceTextList[2].text = TableManager.GetLocalBase(1037).Text;
        }
        else
        {
            TBL.Upgrade.Sheet1.Values upgradeInfo = TableManager.GetUpgrade(tankType * 100 + n_Speed);
            _UpgradePriceTextList[2].text = upgradeInfo.Speed.ToString();
        }

        if (n_Reload == MAXLEVEL)
        {
            _UpgradePriceTextList[3].text = TableManager.GetLocalBase(1038).Text;
        }
        else
        {
            TBL.Upgrade.Sheet1.Values upgradeInfo = TableManager.GetUpgrade(tankType * 100 + n_Reload);
            _UpgradePriceTextList[3].text = upgradeInfo.Reload.ToString();
        }

        if (n_Range == MAXLEVEL)
        {
            _UpgradePriceTextList[4].text = TableManager.GetLocalBase(1039).Text;
        }
        else
        {
            TBL.Upgrade.Sheet1.Values upgradeInfo = TableManager.GetUpgrade(tankType * 100 + n_Range);
            _UpgradePriceTextList[4].text = upgradeInfo.Range.ToString();
        }
    }

    private void Start()
    {
        // Garage buttons are taken in hierarchy order, and button i gets prefab LobbyTank_(i+1),
        // so the first button holds LobbyTank_1.
        GarageList = _GarageRoot.GetComponentsInChildren<Button>();

        for(int i = 0; i < GarageList.Length; ++i)
        {
            GameObject _tankInstance = (GameObject)Instantiate(Resources.Load("Prefab/RenderTank/LobbyTank_" + (i + 1).ToString()));
            _tankInstance.transform.SetParent(GarageList[i].transform);
            // The tank sits 25 units above its button and is tilted -30 degrees on X. The prop and
            // box below share that tilt but stay at the button's origin.
            _tankInstance.transform.localPosition = new Vector3(0, 25, 0);
            _tankInstance.transform.localRotation = Quaternion.Euler(new Vector3(-30, 0, 0));

            RenderTank instanceTankScript = _tankInstance.GetComponent<RenderTank>();

            renderTankList[i] = instanceTankScript;

            GameObject _propInstance = Instantiate(_garageProp);
            _propInstance.transform.SetParent(GarageList[i].transform);
            _propInstance.transform.localPosition = Vector3.zero;
            _propInstance.transform.localRotation = Quaternion.Euler(new Vector3(-30, 0, 0));
            // The box instance is handed to the RenderTank script, which keeps the reference.
            instanceTankScript.BoxInstance = Instantiate(_garageBox);
            instanceTankScript.BoxInstance.transform.SetParent(GarageList[i].transform);
            instanceTankScript.BoxInstance.transform.localPosition = Vector3.zero;
            instanceTankScript.BoxInstance.transform.localRotation = Quaternion.Euler(new Vector3(-30, 0, 0));
        }
    }

    /// <summary>
    /// Marks every tank the user owns. The character type is used directly as the index into
    /// renderTankList, so this must run after Start has filled the list.
    /// </summary>
    public void SettingTankUpgradeInfo()
    {
        for(int i = 0; i < UserInfoManager.Instance.m_CharacterList.elementVector.Count; ++i)
        {
            FG_Struct.CharacterInfo characterInfo = UserInfoManager.Instance.m_CharacterList.elementVector[i];
            renderTankList[characterInfo.m_nCharacter_type].m_CharacterInfo = characterInfo;
            renderTankList[characterInfo.m_nCharacter_type].SetBuyTank(true);
        }
    }

    public void HideUpgradeUi()
    {
        _SelectButton.SetActive(false);
        _StatImage.SetActive(false);
        _TankName.SetActive(false);
    }

    //Buy Tank Scroll Index
    public void BuyTank()
    {
        if (_scroll.currentIndex == 9)
        {
            Application.OpenURL("https://www.youtube.com/channel/CHANNEL_ID_1");
        }
        else if (_scroll.currentIndex == 10)
        {
            Application.OpenURL("https://www.youtube.com/channel/CHANNEL_ID_2");
        }
        else if (_scroll.currentIndex == 11)
        {
            Application.OpenURL("https://www.youtube.com/channel/CHANNEL_ID_3");
        }
        else if (_scroll.currentIndex == 12)
        {
            Application.OpenURL("https://www.youtube.com/channel/CHANNEL_ID_4");
        }

        if (_scroll.currentIndex >= renderTankList.Length) return;

        TBL.Unit.Sheet1.Values _unitbaseData = TableManager.GetUnitBase(_scroll.currentIndex);

        // Tanks are priced in medals; when the price is too high, popup 1045 is shown and no
        // request is sent.
        if(_unitbaseData.Price > UserInfoManager.Instance.m_UserInfo.m_Medal)
        {
            Utilities.Singleton<MainLobby>.s_Instance.ShowMessagePopup(1045);
            return;
        }

        AsyncSocketBase.Send_Process SendMessage = null;
        AsyncSocketBase.Recv_Process RecvMessage = null;
        AsyncSocketBase.Error_Process ErrorMessage = null;

        // Shows the socket's busy state. The receive closure hides it again only when the expected
        // acknowledgement arrives.
        AsyncSocket.Instance.Show();

        //Buy Info Send
        SendMessage = (AsyncSocketBase.Recv_Process recv_proc) =>
        {
            FG_ProtocolAuth.CLS_BUY_CHARACTER_REQ request = FG_ProtocolAuth.CLS_BUY_CHARACTER_REQ.CreateInstance();
            // The scroll index goes out as the tank type and is narrowed to a byte.
            request.m_nType = (byte)_scroll.currentIndex;
            AsyncSocket.Instance.Send(request, recv_proc);
        };

        //Buy Packet Recv
        RecvMessage = (object protocol) =>
        {
            ReaL.Protocol _protocol = (ReaL.Protocol)protocol;
            // Clears the socket's disconnected handler before the reply is processed.
            AsyncSocket.Instance.disconnected = null;
            if (_protocol.repository_id() == "FG_ProtocolAuth.LSC_BUY_CHARACTER_ACK")
            {
                FG_ProtocolAuth.LSC_BUY_CHARACTER_ACK answer = _protocol as FG_ProtocolAuth.LSC_BUY_CHARACTER_ACK;
                AsyncSocket.Instance.Hide();
                if (answer.m_nResult > 0)
                {
                    // On success, the new character is appended to the user's list and applied to
                    // its render tank. The UI is then redrawn so the panel switches from the buy
                    // view to the upgrade view.
                    UserInfoManager.Instance.m_CharacterList.elementVector.Add(answer.m_buyCharacter);
                    renderTankList[answer.m_buyCharacter.m_nCharacter_type].m_CharacterInfo = answer.m_buyCharacter;
                    renderTankList[answer.m_buyCharacter.m_nCharacter_type].SetBuyTank(true);
                    ShowUpgradeUi(_scroll.currentIndex);

                    Utilities.Singleton<MainLobby>.s_Instance.RequestUserInfo(false);
                }
            }
        };

        //Error Packet Recv
        ErrorMessage = (System.Exception error) =>
        {
        };

        AsyncSocket.Instance.AsyncProcess(SendMessage, RecvMessage, ErrorMessage);
    }

    /// <summary>
    /// type picks the stat: 0 fuel, 1 power, 2 speed, 3 reload, 4 range. The current level selects
    /// the price from the same tankType*100+level row that SettingUpgrade displays.
    /// </summary>
    public void UpGradeTankState(int type)
    {
        if (_scroll.currentIndex >= renderTankList.Length) return;

        int itemPrice = 0;

        if(type == 0)
        {
            int n_fuel = renderTankList[_scroll.currentIndex].m_CharacterInfo.m_nUpgradeFuel;

            if (n_fuel == MAXLEVEL) return;

            TBL.Upgrade.Sheet1.Values upGradeState = TableManager.GetUpgrade(_scroll.currentIndex * 100 + n_fuel);
            itemPrice = upGradeState.Fuel;
        }
        else if(type == 1)
        {
            int n_power = renderTankList[_scroll.currentIndex].m_CharacterInfo.m_nUpgradePower;

            if (n_power == MAXLEVEL) return;

            TBL.Upgrade.Sheet1.Values upGradeState = TableManager.GetUpgrade(_scroll.currentIndex * 100 + n_power);
            itemPrice = upGradeState.Power;
        }
        else if(type == 2)
        {
            int n_speed = renderTankList[_scroll.currentIndex].m_CharacterInfo.m_nUpgradeSpeed;

            if (n_speed == MAXLEVEL) return;

            TBL.Upgrade.Sheet1.Values upGradeState = TableManager.GetUpgrade(_scroll.currentIndex * 100 + n_speed);
            itemPrice = upGradeState.Speed;
        }
        else if(type == 3)
        {
            int n_reload = renderTankList[_scroll.currentIndex].m_CharacterInfo.m_nUpgradeReload;

            if (n_reload == MAXLEVEL) return;

            TBL.Upgrade.Sheet1.Values upGradeState = TableManager.GetUpgrade(_scroll.currentIndex * 100 + n_reload);
            itemPrice = upGradeState.Reload;
        }
        else if(type == 4)
        {
            int n_range = renderTankList[_scroll.currentIndex].m_CharacterInfo.m_nUpgradeRange;

            if (n_range == MAXLEVEL) return;

            TBL.Upgrade.Sheet1.Values upGradeState = TableManager.GetUpgrade(_scroll.currentIndex * 100 + n_range);
            itemPrice = upGradeState.Range;
        }

        // Upgrades are priced in coins, unlike tank purchases, which use medals.
        if (itemPrice > UserInfoManager.Instance.m_UserInfo.m_Coin)
        {
            Utilities.Singleton<MainLobby>.s_Instance.ShowMessagePopup(1044);
            return;
        }

        AsyncSocketBase.Send_Process SendMessage = null;
        AsyncSocketBase.Recv_Process RecvMessage = null;
        AsyncSocketBase.Error_Process ErrorMessage = null;

        AsyncSocket.Instance.Show();

        //Upgrade Info Send
        SendMessage = (AsyncSocketBase.Recv_Process recv_proc) =>
        {
            FG_ProtocolAuth.CLS_UPGRADE_CHARACTER_REQ request = FG_ProtocolAuth.CLS_UPGRADE_CHARACTER_REQ.CreateInstance();
            // The server identifies the tank by its character key, not by the scroll index.
            request.m_charSeq = renderTankList[_scroll.currentIndex].m_CharacterInfo.m_nCharacter_key;
            request.m_nType = (byte)type;
            AsyncSocket.Instance.Send(request, recv_proc);
        };

        //Upgrade Packet Recv
        RecvMessage = (object protocol) =>
        {
            ReaL.Protocol _protocol = (ReaL.Protocol)protocol;
            AsyncSocket.Instance.disconnected = null;
            if (_protocol.repository_id() == "FG_ProtocolAuth.LSC_UPGRADE_CHARACTER_ACK")
            {
                FG_ProtocolAuth.LSC_UPGRADE_CHARACTER_ACK answer = _protocol as FG_ProtocolAuth.LSC_UPGRADE_CHARACTER_ACK;
                AsyncSocket.Instance.Hide();
                if(answer.m_nResult > 0)
                {
                    renderTankList[answer.m_buyCharacter.m_nCharacter_type].m_CharacterInfo = answer.m_buyCharacter;

                    // Replaces the stored entry that has the same character key, so
                    // UserInfoManager stays in step with renderTankList.
                    for(int i = 0; i < UserInfoManager.Instance.m_CharacterList.elementVector.Count; ++i)
                    {
                        if(UserInfoManager.Instance.m_CharacterList.elementVector[i].m_nCharacter_key == answer.m_buyCharacter.m_nCharacter_key)
                        {
                            UserInfoManager.Instance.m_CharacterList.elementVector[i] = answer.m_buyCharacter;
                        }
                    }

                    ShowUpgradeUi(_scroll.currentIndex);
                    Utilities.Singleton<MainLobby>.s_Instance.RequestUserInfo(false);
                }
            }
        };

        //Error Packet Recv
        ErrorMessage = (System.Exception error) =>
        {
        };

        AsyncSocket.Instance.AsyncProcess(SendMessage, RecvMessage, ErrorMessage);
    }

    /// <summary>
    /// The owned-tank data is refreshed before drawing, so the panel reflects purchases reported by
    /// UserInfoManager.
    /// </summary>
    public override void Show()
    {
        base.Show();
        SettingTankUpgradeInfo();
        ShowUpgradeUi(_scroll.currentIndex);
        _GarageBack.SetActive(true);
    }

    public override bool Hide()
    {
        base.Hide();
        _GarageBack.SetActive(false);
        return true;
    }
}
