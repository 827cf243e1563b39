using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's connection to the game server, at the address and port that the scene sets. The
/// answers come in the order of the requests, and each is handed to the recv handler of its Send,
/// on the main thread, in Update.
/// </summary>
public class AsyncSocket : AsyncSocketBase
{
    public static AsyncSocket Instance;

    [SerializeField] string _serverAddress;
    [SerializeField] int _serverPort;
    [SerializeField] GameObject _waitingOverlay;

    public Action disconnected;
    readonly Queue<Recv_Process> _recvProcesses = new Queue<Recv_Process>();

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
        _recvProcesses.Enqueue(recv);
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
                _recvProcesses.Dequeue()(protocol);
                continue;
            }

            Close();
            _recvProcesses.Clear();
            if (disconnected != null) disconnected();
        }
    }
}
