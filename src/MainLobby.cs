using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby scene's state: the chosen tank and stage, the message popup, and the user's info,
/// asked from the server once at start and again after each purchase.
/// </summary>
public class MainLobby : Utilities.Singleton<MainLobby>
{
    [SerializeField] GameObject _messagePopup;
    [SerializeField] Text _messageText;

    public int selectTankType = 0;
    public int selectStage = 1;

    void Start()
    {
        RequestUserInfo(true);
    }

    public void ShowMessagePopup(int localId)
    {
        _messageText.text = TableManager.GetLocalBase(localId).Text;
        _messagePopup.SetActive(true);
    }

    /// <summary>
    /// Stores the answer in UserInfoManager; showWaiting shows the waiting overlay until it comes.
    /// </summary>
    public void RequestUserInfo(bool showWaiting)
    {
        AsyncSocketBase.Send_Process SendMessage = null;
        AsyncSocketBase.Recv_Process RecvMessage = null;
        AsyncSocketBase.Error_Process ErrorMessage = null;

        if (showWaiting)
            AsyncSocket.Instance.Show();

        //User Info Send
        SendMessage = (AsyncSocketBase.Recv_Process recv_proc) =>
        {
            AsyncSocket.Instance.Send(FG_ProtocolAuth.CLS_USER_INFO_REQ.CreateInstance(), recv_proc);
        };

        //User Info Recv
        RecvMessage = (object protocol) =>
        {
            ReaL.Protocol _protocol = (ReaL.Protocol)protocol;
            AsyncSocket.Instance.disconnected = null;
            if (_protocol.repository_id() == "FG_ProtocolAuth.LSC_USER_INFO_ACK")
            {
                FG_ProtocolAuth.LSC_USER_INFO_ACK answer = _protocol as FG_ProtocolAuth.LSC_USER_INFO_ACK;
                AsyncSocket.Instance.Hide();
                UserInfoManager.Instance.m_UserInfo = answer.m_UserInfo;
                UserInfoManager.Instance.m_CharacterList = answer.m_CharacterList;
                UserInfoManager.Instance.m_InventoryInfo = answer.m_InventoryInfo;
            }
        };

        //Error Packet Recv
        ErrorMessage = (System.Exception error) =>
        {
        };

        AsyncSocket.Instance.AsyncProcess(SendMessage, RecvMessage, ErrorMessage);
    }
}
