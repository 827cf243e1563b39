/*
 * Runs the item shop panel: it draws the price of each of 16 shop rows and marks the inventory
 * slots that already hold counts, timers or a special pack. Purchases are checked against the
 * player's coins and medals, then sent through AsyncSocket. A successful reply replaces
 * UserInfoManager's inventory and redraws the panel. An ad reward request is passed straight to
 * AdmobManager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ItemShopPanel : MenuPanel
{
    [SerializeField] Text[] _shopTitle;
    [SerializeField] Text[] _buttonText;
    [SerializeField] Text[] _disableInfo;

    [SerializeField] GameObject[] _countObject;
    [SerializeField] GameObject[] _itemBackGroup;
    [SerializeField] Toggle[] _toggleObject;

    /// <summary>
    /// Number of shop buttons drawn. Table rows are 1-based, so the buttons cover rows 1 to 16, and
    /// _buttonText needs at least 16 entries.
    /// </summary>
    private int SHOP_MAX_ITEM = 16;

    public override void Show()
    {
        base.Show();
        SettingSHopInfo();
        _toggleObject[0].Select();
    }

    public override bool Hide()
    {
        base.Hide();
        return true;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SettingSHopInfo()
    {
        for (int i = 0; i < SHOP_MAX_ITEM; ++i)
        {
            int priceMedal = TableManager.GetItemShopBase(i + 1).PriceMedal;
            int priceCoin = TableManager.GetItemShopBase(i + 1).PriceCoin;

            // When an item has both prices, the coin price is written second and is the one shown.
            if (priceMedal > 0)
            {
                _buttonText[i].text = priceMedal.ToString();
            }
            if (priceCoin > 0)
            {
                _buttonText[i].text = priceCoin.ToString();
            }
        }

        // Slots 0 to 3 are hp, power, shield and coin. Each shows its count with an "EA" suffix.
        if (UserInfoManager.Instance.m_InventoryInfo.m_HpCount > 0)
        {
            _countObject[0].SetActive(true);
            _disableInfo[0].text = UserInfoManager.Instance.m_InventoryInfo.m_HpCount.ToString() + "EA";
        }
        if (UserInfoManager.Instance.m_InventoryInfo.m_PowerCount > 0)
        {
            _countObject[1].SetActive(true);
            _disableInfo[1].text = UserInfoManager.Instance.m_InventoryInfo.m_PowerCount.ToString() + "EA";
        }
        if (UserInfoManager.Instance.m_InventoryInfo.m_ShieldCount > 0)
        {
            _countObject[2].SetActive(true);
            _disableInfo[2].text = UserInfoManager.Instance.m_InventoryInfo.m_ShieldCount.ToString() + "EA";
        }
        if (UserInfoManager.Instance.m_InventoryInfo.m_CoinCount > 0)
        {
            _countObject[3].SetActive(true);
            _disableInfo[3].text = UserInfoManager.Instance.m_InventoryInfo.m_CoinCount.ToString() + "EA";
        }
        // Remaining times are checked after counts, so when a slot has both, its minute timer
        // replaces the count text.
        if (UserInfoManager.Instance.m_InventoryInfo.m_HpRemainTime > 0)
        {
            _countObject[0].SetActive(true);
            _disableInfo[0].text = UserInfoManager.Instance.m_InventoryInfo.m_HpRemainTime.ToString() + "minute";
        }
        if (UserInfoManager.Instance.m_InventoryInfo.m_PowerRemainTime > 0)
        {
            _countObject[1].SetActive(true);
            _disableInfo[1].text = UserInfoManager.Instance.m_InventoryInfo.m_PowerRemainTime.ToString() + "minute";
        }
        if (UserInfoManager.Instance.m_InventoryInfo.m_ShieldRemainTime > 0)
        {
            _countObject[2].SetActive(true);
            _disableInfo[2].text = UserInfoManager.Instance.m_InventoryInfo.m_ShieldRemainTime.ToString() + "minute";
        }
        if (UserInfoManager.Instance.m_InventoryInfo.m_CoinRemainTime > 0)
        {
            _countObject[3].SetActive(true);
            _disableInfo[3].text = UserInfoManager.Instance.m_InventoryInfo.m_CoinRemainTime.ToString() + "minute";
        }
        // A special pack overrides all five slots, including slot 4, with localized text 1092. The
        // count arrays therefore need at least five entries.
        if (UserInfoManager.Instance.m_InventoryInfo.m_SpecailPack > 0)
        {
            _countObject[0].SetActive(true);
            _countObject[1].SetActive(true);
            _countObject[2].SetActive(true);
            _countObject[3].SetActive(true);
            _countObject[4].SetActive(true);
            _disableInfo[0].text = TableManager.GetLocalBase(1092).Text;
            _disableInfo[1].text = TableManager.GetLocalBase(1092).Text;
            _disableInfo[2].text = TableManager.GetLocalBase(1092).Text;
            _disableInfo[3].text = TableManager.GetLocalBase(1092).Text;
            _disableInfo[4].text = TableManager.GetLocalBase(1092).Text;
        }
    }

    /// <summary>
    /// The group at index follows the toggle at the same index.
    /// </summary>
    public void ChangeToggleGroup(int index)
    {
        if (_toggleObject[index].isOn)
        {
            _itemBackGroup[index].SetActive(true);
        }
        else
        {
            _itemBackGroup[index].SetActive(false);
        }
    }

    /// <summary>
    /// Forwards the product index to AdmobManager, which handles the ad reward.
    /// </summary>
    public void RequestADRewardItem(int productIndex)
    {
        Utilities.Singleton<AdmobManager>.s_Instance.SetAdReward(productIndex);
    }

    public void BuyItem(int productIndex)
    {
        AsyncSocketBase.Send_Process SendMessage = null;
        AsyncSocketBase.Recv_Process RecvMessage = null;
        AsyncSocketBase.Error_Process ErrorMessage = null;

        // Products come from the item shop's product list table, which differs from the table
        // SettingSHopInfo reads.
        TBL.ItemShop.ProductList.Values item = TableManager.GetItemProduct(productIndex);

        if(item.PriceCoin > UserInfoManager.Instance.m_UserInfo.m_Coin)
        {
            Utilities.Singleton<MainLobby>.s_Instance.ShowMessagePopup(1044);
            return;
        }
        else if(item.PriceMedal > UserInfoManager.Instance.m_UserInfo.m_Medal)
        {
            Utilities.Singleton<MainLobby>.s_Instance.ShowMessagePopup(1045);
            return;
        }

        AsyncSocket.Instance.Show();

        //Item Info Send
        SendMessage = (AsyncSocketBase.Recv_Process recv_proc) =>
        {
            FG_ProtocolAuth.CLS_BUY_ITEM_REQ request = FG_ProtocolAuth.CLS_BUY_ITEM_REQ.CreateInstance();
            request.m_nProductID = productIndex;
            AsyncSocket.Instance.Send(request, recv_proc);
        };

        //Item Packet Recv
        RecvMessage = (object protocol) =>
        {
            ReaL.Protocol _protocol = (ReaL.Protocol)protocol;
            AsyncSocket.Instance.disconnected = null;
            if (_protocol.repository_id() == "FG_ProtocolAuth.LSC_BUY_ITEM_ACK")
            {
                FG_ProtocolAuth.LSC_BUY_ITEM_ACK answer = _protocol as FG_ProtocolAuth.LSC_BUY_ITEM_ACK;
                AsyncSocket.Instance.Hide();
                // On success the server's inventory replaces the local one before SettingSHopInfo
                // redraws the slots. The early return keeps the failure popup 1301 from showing as
                // well.
                if(answer.m_nResult > 0)
                {
                    Utilities.Singleton<MainLobby>.s_Instance.ShowMessagePopup(1300);
                    UserInfoManager.Instance.m_InventoryInfo = answer.m_InventoryInfo;
                    SettingSHopInfo();

                    Utilities.Singleton<MainLobby>.s_Instance.RequestUserInfo(false);
                    return;
                }

                Utilities.Singleton<MainLobby>.s_Instance.ShowMessagePopup(1301);
            }
        };

        //Error Packet Recv
        ErrorMessage = (System.Exception error) =>
        {
        };

        AsyncSocket.Instance.AsyncProcess(SendMessage, RecvMessage, ErrorMessage);
    }
}
