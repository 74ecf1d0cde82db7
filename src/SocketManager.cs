// The game protocol, as SocketManager speaks it over TCP:
//   frame:   a 4-byte big-endian length, then that many bytes of UTF-8 JSON (both directions).
//   request: {"code":N,"seq":M,"fields":{...}}  N = command code (short), M = request number (1, 2, ...)
//   answer:  {"code":N,"seq":M,"sc":S, ...}     S = status, 0 success, anything else an error;
//            the answer's own fields sit beside them. seq 0 is a message the server pushes itself.
// A command goes to the host/port set on it (SetHost/SetPort), else to PlatformMetaData's
// slbHost/slbPort. One connection per host:port, opened on first use and again after it drops;
// when it cannot be opened or drops, the requests waiting on it are answered with sc -1.
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;
using Priveza;

/// <summary>
/// Sends SocketNetCommands and runs their callbacks on the main thread, in Update. Every answer is
/// also broadcast as NetEvent.RESPONSE_EVENT (code, answer). A blocking command keeps the wait
/// layer open until no blocking command waits any more.
/// </summary>
public class SocketManager : MonoBehaviour
{
    /// <summary>
    /// Status written into answers made up for requests that never reached the server or lost their
    /// connection.
    /// </summary>
    private const int CONNECTION_LOST = -1;

    /// <summary>
    /// Set in Awake too, so a SocketManager placed in a scene becomes the instance; GetInstance
    /// creates one only when none exists.
    /// </summary>
    private static SocketManager instance_;

    /// <summary>
    /// Open connections keyed by "host:port"; a key is added only after Connect succeeds.
    /// </summary>
    private Dictionary<string, SocketConnection> connections_ = new Dictionary<string, SocketConnection>();
    /// <summary>
    /// Filled by the connections and by Send; drained only in Update, so callbacks run on the main
    /// thread. A null text marks a dropped connection.
    /// </summary>
    private ConcurrentQueue<KeyValuePair<SocketConnection, string>> received_ = new ConcurrentQueue<KeyValuePair<SocketConnection, string>>();
    /// <summary>
    /// Pre-incremented in Send, so requests are numbered from 1 and seq 0 stays free for server
    /// pushes.
    /// </summary>
    private int seq_;
    private LoadingMaskLayerController waitLayer_;
    // When each waiting request was sent (ms tick), for its round trip time: the ping.
    private Dictionary<int, int> sentAt_ = new Dictionary<int, int>();

    public static SocketManager GetInstance()
    {
        if (instance_ == null)
        {
            GameObject go = new GameObject("SocketManager");
            DontDestroyOnLoad(go);
            instance_ = go.AddComponent<SocketManager>();
        }
        return instance_;
    }

    void Awake()
    {
        instance_ = this;
    }

    void OnDestroy()
    {
        foreach (SocketConnection connection in connections_.Values)
        {
            // Its commands in flight get no answer now: they no longer hold the wait layer open.
            foreach (int seq in new List<int>(connection.GetPending().Keys))
            {
                ExecutionManager.GetInstance().RemoveTask(seq);
            }
            connection.Close();
        }
        connections_.Clear();
        if (instance_ == this)
        {
            instance_ = null;
        }
    }

    /// <summary>
    /// AddTask and sentAt_ come before the write, so a failed write, answered through the queue,
    /// still finds its handler and its sentAt_ entry is removed.
    /// </summary>
    public void Send(SocketNetCommand command)
    {
        int seq = ++seq_;
        short code = command.GetCommandCode();

        SimpleCallableHandler handler;
        // Only blocking commands get the handler that closes the wait layer; IsShowMask just
        // decides whether the layer opens for them.
        if (command.IsBlock())
        {
            handler = new BlockCallableHandler(command);
            if (command.IsShowMask())
            {
                OpenWaitLayer();
            }
        }
        else
        {
            handler = new SimpleCallableHandler(command);
        }
        ExecutionManager.GetInstance().AddTask(seq, handler);
        sentAt_[seq] = System.Environment.TickCount;

        JsonValue request = new JsonValue();
        request.Add("code", (int)code);
        request.Add("seq", seq);
        request.Add("fields", command.GetFields());

        // An empty host or a port of zero or less falls back to the platform's slb address.
        string host = string.IsNullOrEmpty(command.GetHost()) ? PlatformMetaData.Instance.slbHost : command.GetHost();
        int port = command.GetPort() > 0 ? command.GetPort() : PlatformMetaData.Instance.slbPort;
        SocketConnection connection = GetConnection(host, port);
        if (connection == null || !connection.Write(JsonUtility.ToString(request)))
        {
            // Answered like a dropped connection, in the next Update, as any answer is.
            received_.Enqueue(new KeyValuePair<SocketConnection, string>(null, LostAnswer(code, seq)));
            return;
        }
        // Recorded only after a successful write, so OnConnectionLost answers just the requests
        // this connection really carries.
        connection.GetPending()[seq] = code;
    }

    /// <summary>
    /// Keeps at most one layer: a second call while one is open does nothing.
    /// </summary>
    public void OpenWaitLayer()
    {
        if (waitLayer_ == null)
        {
            waitLayer_ = LoadingMaskLayerController.Create();
        }
    }

    public void CloseWaitLayer()
    {
        if (waitLayer_ != null)
        {
            waitLayer_.End();
            waitLayer_ = null;
        }
    }

    /// <summary>
    /// Handles everything queued so far each frame, in arrival order.
    /// </summary>
    void Update()
    {
        KeyValuePair<SocketConnection, string> item;
        while (received_.TryDequeue(out item))
        {
            if (item.Value == null)
            {
                OnConnectionLost(item.Key);
            }
            else
            {
                Dispatch(item.Key, JsonUtility.ToObject(item.Value));
            }
        }
    }

    /// <summary>
    /// A failed Connect is not stored, so the next Send to that address tries again.
    /// </summary>
    private SocketConnection GetConnection(string host, int port)
    {
        string key = host + ":" + port;
        SocketConnection connection;
        if (connections_.TryGetValue(key, out connection))
        {
            return connection;
        }
        connection = new SocketConnection(received_);
        if (!connection.Connect(host, port))
        {
            return null;
        }
        connections_[key] = connection;
        return connection;
    }

    /// <summary>
    /// The connection is null for made-up answers: then nothing is removed from a pending map and
    /// no ping is recorded.
    /// </summary>
    private void Dispatch(SocketConnection connection, JsonValue answer)
    {
        NetResponse response = new NetResponse(answer);
        if (connection != null)
        {
            connection.GetPending().Remove(response.GetSeq());
        }
        EventNotificationCenter.GetInstance().Broadcast<int, JsonValue>(NetEvent.RESPONSE_EVENT, response.GetCode(), answer);

        // Removing the task before Call lets BlockCallableHandler see the answered command as
        // gone.
        SimpleCallableHandler handler = ExecutionManager.GetInstance().RemoveTask(response.GetSeq());
        int sentAt;
        if (sentAt_.TryGetValue(response.GetSeq(), out sentAt))
        {
            sentAt_.Remove(response.GetSeq());
            if (connection != null && handler != null)
            {
                // TickCount is in milliseconds and int subtraction wraps, so sent at 1000 and
                // answered at 1250 gives 250 ms even across a wrap.
                handler.GetCommand().spanTime = System.Environment.TickCount - sentAt;
                NetPingManager.GetInstance().AddPing(handler.GetCommand().spanTime);
            }
        }
        if (handler != null)
        {
            handler.Call(response);
        }
        // After the callbacks: what shows the player's counts (CurrencyShowController) reads them again.
        EventNotificationCenter.GetInstance().Broadcast<int>(SceneEvent.GUIDE_NETWORK_EVENT, response.GetCode());
    }

    private void OnConnectionLost(SocketConnection connection)
    {
        foreach (KeyValuePair<string, SocketConnection> pair in connections_)
        {
            if (pair.Value == connection)
            {
                // Breaking right after Remove keeps the loop from stepping on with a changed
                // dictionary.
                connections_.Remove(pair.Key);
                break;
            }
        }
        // Copied and cleared before dispatching, so each waiting request is answered exactly once,
        // with sc -1.
        List<KeyValuePair<int, short>> pending = new List<KeyValuePair<int, short>>(connection.GetPending());
        connection.GetPending().Clear();
        foreach (KeyValuePair<int, short> request in pending)
        {
            Dispatch(null, JsonUtility.ToObject(LostAnswer(request.Value, request.Key)));
        }
    }

    /// <summary>
    /// Builds the same JSON shape as a server answer, e.g. code 12 and seq 7 give
    /// {"code":12,"seq":7,"sc":-1}.
    /// </summary>
    private static string LostAnswer(short code, int seq)
    {
        return "{\"code\":" + code + ",\"seq\":" + seq + ",\"sc\":" + CONNECTION_LOST + "}";
    }
}
