// Stand-in for the game's login and game server (GameServer): one client connection. Each frame, both ways, is a
// 4-byte little-endian length and a protobuf Response; requests are handed to the server one at a time.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using ProtoBuf.Meta;

public class Session
{
    private GameServer mServer;
    private TcpClient mClient;
    private NetworkStream mStream;
    private TypeModel mModel;

    /// <summary>The account logged in on this connection (RequestLoginBaseAppCmd), or null.</summary>
    public Account Account;

    public Session(GameServer server, TcpClient client, TypeModel model)
    {
        mServer = server;
        mClient = client;
        mStream = client.GetStream();
        mModel = model;
    }

    public void Start()
    {
        Thread thread = new Thread(Receive);
        thread.IsBackground = true;
        thread.Start();
    }

    public void Close()
    {
        mClient.Close();
    }

    public void Send(Response response)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            ms.Write(new byte[4], 0, 4);
            mModel.Serialize(ms, response);
            byte[] frame = ms.ToArray();
            BinaryPrimitives.WriteInt32LittleEndian(frame, frame.Length - 4);
            lock (this)
                mStream.Write(frame, 0, frame.Length);
        }
    }

    private void Receive()
    {
        try
        {
            byte[] head = new byte[4];
            while (true)
            {
                mStream.ReadExactly(head, 0, 4);
                byte[] body = new byte[BinaryPrimitives.ReadInt32LittleEndian(head)];
                mStream.ReadExactly(body, 0, body.Length);
                Response request;
                using (MemoryStream ms = new MemoryStream(body))
                    request = (Response)mModel.Deserialize(ms, null, typeof(Response));
                mServer.Handle(this, request);
            }
        }
        catch (Exception)
        {
            // the client went away (or the server stopped)
        }
        finally
        {
            mServer.Remove(this);
            mClient.Close();
        }
    }
}
