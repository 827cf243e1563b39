using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// The socket work under AsyncSocket. On the socket a message is its packet's length (4 bytes),
/// then the packet; answers are read on a background thread into a queue that the main thread
/// empties.
/// </summary>
public class AsyncSocketBase : MonoBehaviour
{
    public delegate void Send_Process(Recv_Process recv_proc);
    public delegate void Recv_Process(object protocol);
    public delegate void Error_Process(Exception error);

    TcpClient _client;

    // A null entry marks the end of the connection.
    protected readonly ConcurrentQueue<ReaL.Protocol> _received = new ConcurrentQueue<ReaL.Protocol>();

    protected bool IsConnected { get { return _client != null; } }

    protected void Connect(string address, int port)
    {
        TcpClient client = new TcpClient();
        client.Connect(address, port);
        _client = client;
        Thread receiver = new Thread(() => Receive(client.GetStream()));
        receiver.IsBackground = true;
        receiver.Start();
    }

    protected void Close()
    {
        if (_client != null) _client.Close();
        _client = null;
    }

    protected void SendPacket(ReaL.Packet packet)
    {
        WriteFrame(_client.GetStream(), packet);
    }

    void Receive(Stream stream)
    {
        try
        {
            while (true) _received.Enqueue(ReadFrame(stream));
        }
        catch (Exception)
        {
            _received.Enqueue(null);
        }
    }

    public static void WriteFrame(Stream stream, ReaL.Packet packet)
    {
        byte[] data = packet.ToArray();
        stream.Write(BitConverter.GetBytes(data.Length), 0, 4);
        stream.Write(data, 0, data.Length);
    }

    /// <summary>
    /// Reads one framed packet and turns it into the message its header names.
    /// </summary>
    public static ReaL.Protocol ReadFrame(Stream stream)
    {
        byte[] length = new byte[4];
        stream.ReadExactly(length);
        byte[] data = new byte[BitConverter.ToInt32(length, 0)];
        stream.ReadExactly(data);
        return ReaL.ProtocolBroker.Read(new ReaL.Packet(data));
    }
}
