using System;
using UnityEngine;

/// <summary>
/// The scene's connection to the game server, at the address and port that the scene sets. Each
/// answer is handed to the recv handler of the last Send, on the main thread, in Update.
/// </summary>
public class AsyncSocket : AsyncSocketBase
{
    public static AsyncSocket Instance;

    [SerializeField] string _serverAddress;
    [SerializeField] int _serverPort;
    [SerializeField] GameObject _waitingOverlay;

    public Action disconnected;
    Recv_Process _recvProcess;

    void Awake()
    {
        Instance = this;
        FG_ProtocolAuth.Module.Init();
    }

    public void Show()
    {
        _waitingOverlay.SetActive(true);
    }

    public void Hide()
    {
        _waitingOverlay.SetActive(false);
    }

    /// <summary>
    /// Connects when not connected, then calls send with recv; error gets what fails.
    /// </summary>
    public void AsyncProcess(Send_Process send, Recv_Process recv, Error_Process error)
    {
        try
        {
            if (!IsConnected)
                Connect(_serverAddress, _serverPort);
            send(recv);
        }
        catch (Exception e)
        {
            error(e);
        }
    }

    public void Send(ReaL.Protocol protocol, Recv_Process recv)
    {
        _recvProcess = recv;
        ReaL.Packet packet = new ReaL.Packet();
        protocol.WritePacket(packet);
        SendPacket(packet);
    }

    void Update()
    {
        ReaL.Protocol protocol;
        while (_received.TryDequeue(out protocol))
        {
            if (protocol != null)
            {
                if (_recvProcess != null) _recvProcess(protocol);
                continue;
            }

            Close();
            if (disconnected != null) disconnected();
        }
    }
}
