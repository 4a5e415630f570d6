/*
 * Connect starts a background thread that opens the socket and then stays in Receive, reading
 * frames until the connection fails. Neither thread calls back directly: each result is wrapped in
 * a closure and queued with Post, and Update runs those closures on the main thread. Each queued
 * closure remembers the TcpClient it came from and checks it against mClient, so events from a
 * closed or replaced connection are dropped. Requests wait in mPending under their id until the
 * reply with that id arrives or the connection closes. Pushes go to the handlers registered for
 * their message type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using ProtoBuf.Meta;
using UnityEngine;

/// <summary>
/// 登录/游戏服务器的连接 (protobuf 请求应答).
/// 一条 TCP 连接, 两个方向每帧都是 4 字节长度 (小端) + 一个 protobuf Response:
/// 请求带新的 id, mtype 为命令的 ERequestTypes 值, bin 为命令; 应答带同一 id 和 error 或 bin;
/// id 为 0 的是服务器推送, 按 mtype 分发给注册的处理函数.
/// 网络线程只收包入队, 回调都在主线程的 Update 中执行.
/// </summary>
public class NetworkModule : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy only if it still points at this object.
    /// </summary>
    public static NetworkModule Instance { get; private set; }

    /// <summary>
    /// 未连接时请求得到的错误
    /// </summary>
    private const string NotConnected = "未连接服务器";

    private TcpClient mClient;
    private NetworkStream mStream;
    private bool mConnected;
    /// <summary>
    /// Incremented before each request; unsigned, so it wraps instead of overflowing.
    /// </summary>
    private uint mLastId;

    /// <summary>
    /// 等待应答的请求: id → 回调
    /// </summary>
    private Dictionary<uint, Action<string, Response>> mPending = new Dictionary<uint, Action<string, Response>>();

    /// <summary>
    /// 推送处理: mtype → (注册的委托, 调用)
    /// </summary>
    private Dictionary<int, List<KeyValuePair<Delegate, Action<ICommand>>>> mHandlers = new Dictionary<int, List<KeyValuePair<Delegate, Action<ICommand>>>>();

    /// <summary>
    /// 网络线程交给主线程的事件
    /// </summary>
    private Queue<Action> mEvents = new Queue<Action>();

    /// <summary>
    /// 连接打开期间为 true
    /// </summary>
    public bool Connected
    {
        get { return mConnected; }
    }

    private void Awake()
    {
        Instance = this;

        // 常驻
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        // Drains the whole queue each frame. An action that posts another action, such as a
        // request made while disconnected, has that action run in the same frame.
        while (true)
        {
            Action action;
            // The lock is held only for the dequeue, so callbacks run without it and can call
            // Post.
            lock (mEvents)
            {
                if (mEvents.Count == 0)
                    break;
                action = mEvents.Dequeue();
            }
            action();
        }
    }

    private void OnDestroy()
    {
        Close();
        if (Instance == this)
            Instance = null;
    }

    /// <summary>
    /// 连接服务器; 回调在主线程, 成功时 err 为 null, 失败时为原因
    /// </summary>
    public void Connect(string host, int port, Action<string> callback)
    {
        // Dropping the old client first means its receive thread's later events fail the mClient
        // check.
        Close();
        TcpClient client = new TcpClient();
        mClient = client;
        Thread thread = new Thread(() =>
        {
            try
            {
                client.Connect(host, port);
            }
            catch (Exception e)
            {
                // The error is posted without the mClient check, so a connect attempt that was
                // replaced still reports its failure.
                Post(() => callback(e.Message));
                return;
            }
            NetworkStream stream = client.GetStream();
            Post(() =>
            {
                // If Close or another Connect replaced this client while it was connecting, the
                // success callback is skipped.
                if (mClient != client)
                    return;
                mStream = stream;
                mConnected = true;
                callback(null);
            });
            Receive(client, stream);
        });
        // A background thread does not keep the process alive when the game quits.
        thread.IsBackground = true;
        thread.Start();
    }

    /// <summary>
    /// 创建账号 (RequestCreateAccountCmd)
    /// </summary>
    public void Create(string account, string token, Action<string> callback)
    {
        Request(new RequestCreateAccountCmd(account, token), (err, response) => callback(err));
    }

    /// <summary>
    /// 登录: RequestLoginCmd → LoginReply (校准服务器时间) → RequestLoginBaseAppCmd → PlayerData,
    /// 然后注册推送处理. 失败时回调 (错误, null)
    /// </summary>
    public void Login(string account, string token, string sdk, Action<string, PlayerData> callback)
    {
        Request<LoginReply>(new RequestLoginCmd(account, token, sdk), (err, reply) =>
        {
            if (!string.IsNullOrEmpty(err))
            {
                callback(err, null);
                return;
            }

            // The clock is calibrated before the second request, so that request and later code
            // see server time.
            TimeHelper.SetServerTime(reply.server_time, reply.server_zone);
            Request<PlayerData>(new RequestLoginBaseAppCmd(reply.accid, reply.token), (error, data) =>
            {
                if (!string.IsNullOrEmpty(error))
                {
                    callback(error, null);
                    return;
                }

                // Push handlers are registered only after PlayerData arrives. A failed login
                // leaves them unregistered.
                MessageHandler.Register();
                callback(null, data);
            });
        });
    }

    /// <summary>
    /// 发送命令; handler 为 null 时只通知, 不等应答. 错误经 UIHelper.Translate 转为文字
    /// </summary>
    public void Request(RequestCmd cmd, Action<string, Response> handler)
    {
        if (!mConnected)
        {
            // The error is queued rather than invoked, so the handler still runs later on the main
            // thread.
            if (handler != null)
                Post(() => handler(NotConnected, null));
            return;
        }

        Response request = new Response();
        // id 0 留给推送
        if (++mLastId == 0)
            ++mLastId;
        request.id = mLastId;
        // Enum.Parse throws if ERequestTypes has no member named "E" plus the class name.
        request.mtype = (int)TypeOf(cmd.GetType());
        using (MemoryStream ms = new MemoryStream())
        {
            RuntimeTypeModel.Default.Serialize(ms, cmd);
            request.bin = ms.ToArray();
        }

        // The handler is stored before writing, so a failed write reaches it through OnClosed
        // before Request returns.
        if (handler != null)
            mPending[request.id] = handler;
        try
        {
            Write(mStream, request);
        }
        catch (Exception e)
        {
            OnClosed(mClient, e.Message);
        }
    }

    /// <summary>
    /// 发送命令, 应答的 bin 解析为 T; T 为 Response 时给整个应答
    /// </summary>
    public void Request<T>(RequestCmd cmd, Action<string, T> handler) where T : ICommand
    {
        // With no handler the request is only a notification, and nothing waits in mPending.
        Action<string, Response> callback = null;
        if (handler != null)
        {
            callback = (err, response) =>
            {
                if (!string.IsNullOrEmpty(err))
                    handler(err, default(T));
                else if (typeof(T) == typeof(Response))
                    handler(null, (T)(ICommand)response);
                else
                    handler(null, response.Parse<T>());
            };
        }
        Request(cmd, callback);
    }

    /// <summary>
    /// 注册 T 类型推送的处理; 同一委托只注册一次
    /// </summary>
    public void Register<T>(Action<T> action) where T : ICommand
    {
        // The caller's delegate is the key, so registering the same method again is ignored even
        // though each call builds a new casting wrapper.
        Register(TypeOf(typeof(T)), action, cmd => action((T)cmd));
    }

    /// <summary>
    /// 按消息类型注册推送的处理; 同一委托只注册一次
    /// </summary>
    public void Register(ERequestTypes id, Action<ICommand> action)
    {
        Register(id, action, action);
    }

    private void Register(ERequestTypes id, Delegate key, Action<ICommand> call)
    {
        List<KeyValuePair<Delegate, Action<ICommand>>> handlers;
        if (!mHandlers.TryGetValue((int)id, out handlers))
        {
            handlers = new List<KeyValuePair<Delegate, Action<ICommand>>>();
            mHandlers[(int)id] = handlers;
        }
        // Delegate equality compares target and method, so a handler that is equal to one already
        // registered is skipped.
        if (!handlers.Exists(x => x.Key.Equals(key)))
            handlers.Add(new KeyValuePair<Delegate, Action<ICommand>>(key, call));
    }

    /// <summary>
    /// 消息类的类型值: "E" + 类名
    /// </summary>
    private static ERequestTypes TypeOf(Type type)
    {
        // Example: RequestLoginCmd maps to the member ERequestLoginCmd.
        return (ERequestTypes)Enum.Parse(typeof(ERequestTypes), "E" + type.Name);
    }

    /// <summary>
    /// 主线程: 应答交给等待的请求, 推送交给注册的处理
    /// </summary>
    private void OnResponse(Response response)
    {
        if (response.id != 0)
        {
            Action<string, Response> handler;
            // A reply whose id is not pending, such as one for a notification, is dropped.
            if (mPending.TryGetValue(response.id, out handler))
            {
                mPending.Remove(response.id);
                handler(string.IsNullOrEmpty(response.error) ? null : UIHelper.Translate(response.error), response);
            }
            return;
        }

        List<KeyValuePair<Delegate, Action<ICommand>>> handlers;
        if (!mHandlers.TryGetValue(response.mtype, out handlers))
            return;
        // Reverses TypeOf by stripping the leading "E" to get the class name. The payload is
        // parsed only when at least one handler exists.
        ICommand cmd = (ICommand)response.Parse(((ERequestTypes)response.mtype).ToString().Substring(1));
        // Iterates over a copy, so a handler can register more handlers without breaking the loop.
        foreach (var handler in handlers.ToArray())
            handler.Value(cmd);
    }

    /// <summary>
    /// 主线程: 连接断开, 等待中的请求都得到错误
    /// </summary>
    private void OnClosed(TcpClient client, string err)
    {
        if (mClient != client)
            return;
        Close();
        // The table is copied and cleared before the callbacks run. Callbacks that make new
        // requests see the closed state and get NotConnected.
        var pending = new List<Action<string, Response>>(mPending.Values);
        mPending.Clear();
        foreach (var handler in pending)
            handler(err, null);
    }

    private void Close()
    {
        mConnected = false;
        mStream = null;
        if (mClient != null)
        {
            // Closing the client makes the network thread's blocked read throw. The resulting
            // OnClosed is ignored because mClient is already null.
            mClient.Close();
            mClient = null;
        }
    }

    /// <summary>
    /// 网络线程: 收包直到连接断开
    /// </summary>
    private void Receive(TcpClient client, NetworkStream stream)
    {
        try
        {
            while (true)
            {
                Response response = Read(stream);
                Post(() =>
                {
                    if (mClient == client)
                        OnResponse(response);
                });
            }
        }
        catch (Exception e)
        {
            // Any failure ends the loop, including a read that fails or a frame that does not
            // parse.
            Post(() => OnClosed(client, e.Message));
        }
    }

    private void Post(Action action)
    {
        // Both threads enqueue, so every access goes through the same lock.
        lock (mEvents)
            mEvents.Enqueue(action);
    }

    private static void Write(Stream stream, Response response)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            // Four placeholder bytes are overwritten with the body length once it is known.
            // Example: a 10-byte body gives a 14-byte frame whose header holds 10, in the
            // machine's byte order from BitConverter.
            ms.Write(new byte[4], 0, 4);
            RuntimeTypeModel.Default.Serialize(ms, response);
            byte[] frame = ms.ToArray();
            Array.Copy(BitConverter.GetBytes(frame.Length - 4), frame, 4);
            stream.Write(frame, 0, frame.Length);
        }
    }

    private static Response Read(Stream stream)
    {
        byte[] head = ReadBytes(stream, 4);
        byte[] body = ReadBytes(stream, BitConverter.ToInt32(head, 0));
        using (MemoryStream ms = new MemoryStream(body))
            return (Response)RuntimeTypeModel.Default.Deserialize(ms, null, typeof(Response));
    }

    /// <summary>
    /// 读满 count 个字节; 连接断开时抛出 EndOfStreamException
    /// </summary>
    private static byte[] ReadBytes(Stream stream, int count)
    {
        byte[] buffer = new byte[count];
        int offset = 0;
        while (offset < count)
        {
            // A stream read can return fewer bytes than asked, so the loop continues until count
            // is reached.
            int read = stream.Read(buffer, offset, count - offset);
            if (read <= 0)
                throw new EndOfStreamException("Unable to read beyond the end of the stream.");
            offset += read;
        }
        return buffer;
    }
}
