/*
 * Checks the asynchronous lobby socket against a real local LobbyServer. Port 0 lets the system
 * pick a free port, which is read back from server.Port after Start. The first test sends a buy
 * request and pumps frames until the answer reaches its receive handler. The second starts and
 * stops a server to get a port with no listener, then expects the connect to fail.
 */
using System;
using System.Net.Sockets;
using FG_ProtocolAuth;
using GameServer;
using Lobby;
using UnityEngine;
using Xunit;

public class NetworkTests
{
    /// <summary>
    /// Sets the socket's private settings by field name, since AsyncSocket takes its address, port
    /// and waiting overlay from fields.
    /// </summary>
    static AsyncSocket Socket(int port)
    {
        AsyncSocket socket = new GameObject("socket").AddComponent<AsyncSocket>();
        LobbyScene.Set(socket, "_serverAddress", "127.0.0.1");
        LobbyScene.Set(socket, "_serverPort", port);
        LobbyScene.Set(socket, "_waitingOverlay", new GameObject("waiting"));
        return socket;
    }

    [Fact]
    public void BuyCharacterAnswerComesBackToItsRecvHandlerOnTheMainThread()
    {
        LobbyServer server = new LobbyServer(0);
        server.Start();
        AsyncSocket socket = Socket(server.Port);
        object answer = null;
        socket.AsyncProcess(recv =>
        {
            CLS_BUY_CHARACTER_REQ request = CLS_BUY_CHARACTER_REQ.CreateInstance();
            request.m_nType = 3;
            socket.Send(request, recv);
        }, received => answer = received, error => throw error);

        // Pumps frames until the answer arrives, up to 200 times 10 ms, about two seconds. The
        // receive handler runs on the main thread, so answer is set only inside Host.Frame.
        for (int frame = 0; frame < 200 && answer == null; frame++)
        {
            System.Threading.Thread.Sleep(10);
            Host.Frame(0.01f);
        }
        LSC_BUY_CHARACTER_ACK ack = Assert.IsType<LSC_BUY_CHARACTER_ACK>(answer);
        Assert.Equal("FG_ProtocolAuth.LSC_BUY_CHARACTER_ACK", ack.repository_id());
        Assert.Equal(3, ack.m_buyCharacter.m_nCharacter_type);
        Assert.True(ack.m_nResult > 0);
        server.Stop();
    }

    [Fact]
    public void WithNoServerTheErrorHandlerGetsTheException()
    {
        LobbyServer server = new LobbyServer(0);
        server.Start();
        // Stopping at once leaves a port that nothing listens on.
        server.Stop();
        bool sent = false;
        Exception failure = null;
        Socket(server.Port).AsyncProcess(recv => sent = true, received => { }, error => failure = error);
        // The error is checked right after the call, with no frames run, so the connect failure
        // reaches the error handler synchronously. The send action is never run.
        Assert.IsType<SocketException>(failure);
        Assert.False(sent);
    }
}
