/*
 * Runs the in-app exchange shop panel. Toggles switch between item groups, and BuyItem checks the
 * player's coins and medals against a row of the exchange shop table before sending a buy request
 * for it. The reply always shows popup 1062; a positive result also asks MainLobby to refresh the
 * user info.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class InAppShopPanel : MenuPanel
{
    [SerializeField] Text[] _medalItemText;
    [SerializeField] Text[] _coinItemText;
    [SerializeField] Text[] _exchangeItemText;
    [SerializeField] Text[] _medalPriceText;
    [SerializeField] Text[] _coinPriceText;
    [SerializeField] Text[] _exchangePriceText;

    [SerializeField] GameObject[] _itemBackGroup;
    [SerializeField] Toggle[] _toggleObject;

    private int MEDAL_MAX_ITEM = 6;
    private int COIN_MAX_ITEM = 6;
    private int EXCHANGE_MAX_ITEM = 5;

    public override void Show()
    {
        base.Show();
        // The first toggle is selected whenever the panel opens.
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
    }

    /// <summary>
    /// The group at index is shown or hidden to match the state of the toggle at the same index, so
    /// the two arrays must line up.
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

    public void BuyItem(int productIndex)
    {
        AsyncSocketBase.Send_Process SendMessage = null;
        AsyncSocketBase.Recv_Process RecvMessage = null;
        AsyncSocketBase.Error_Process ErrorMessage = null;

        TBL.ItemShop.ExchangeShop.Values item = TableManager.GetExchangeShopBaseProduct(productIndex);

        // Coins are checked before medals, so an item that costs too much of both reports the coin
        // popup, 1044.
        if (item.PriceCoin > UserInfoManager.Instance.m_UserInfo.m_Coin)
        {
            Utilities.Singleton<MainLobby>.s_Instance.ShowMessagePopup(1044);
            return;
        }
        else if (item.PriceMedal > UserInfoManager.Instance.m_UserInfo.m_Medal)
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
                AsyncSocket.Instance.Hide();
                FG_ProtocolAuth.LSC_BUY_ITEM_ACK answer = _protocol as FG_ProtocolAuth.LSC_BUY_ITEM_ACK;

                // This popup is shown for every acknowledgement, whatever its result.
                Utilities.Singleton<MainLobby>.s_Instance.ShowMessagePopup(1062);

                if (answer.m_nResult > 0)
                {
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
}
