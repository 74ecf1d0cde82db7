using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Priveza
{
    /// <summary>
    /// One TCP connection to a server, in SocketManager's framing (4-byte big-endian length, then
    /// UTF-8 JSON). Frames are written on the caller's thread; a thread of its own reads the answers
    /// and queues each one, and null when the connection ends, for the main thread.
    /// </summary>
    public class SocketConnection
    {
        private const int CONNECT_TIMEOUT_MS = 5000;

        private TcpClient client_;
        private NetworkStream stream_;
        private ConcurrentQueue<KeyValuePair<SocketConnection, string>> received_;

        // seq -> command code of the requests sent here and not answered yet; main thread only.
        private Dictionary<int, short> pending_ = new Dictionary<int, short>();

        public SocketConnection(ConcurrentQueue<KeyValuePair<SocketConnection, string>> received)
        {
            received_ = received;
        }

        public bool Connect(string host, int port)
        {
            client_ = new TcpClient();
            try
            {
                if (!client_.ConnectAsync(host, port).Wait(CONNECT_TIMEOUT_MS))
                {
                    client_.Close();
                    return false;
                }
            }
            catch (Exception e)
            {
                BJDebug.LogError("[SocketConnection] connect " + host + ":" + port + " failed: " + e.GetBaseException().Message);
                client_.Close();
                return false;
            }
            stream_ = client_.GetStream();
            Thread reader = new Thread(ReadLoop);
            reader.IsBackground = true;
            reader.Start();
            return true;
        }

        public bool Write(string json)
        {
            byte[] body = Encoding.UTF8.GetBytes(json);
            byte[] frame = new byte[4 + body.Length];
            frame[0] = (byte)(body.Length >> 24);
            frame[1] = (byte)(body.Length >> 16);
            frame[2] = (byte)(body.Length >> 8);
            frame[3] = (byte)body.Length;
            Buffer.BlockCopy(body, 0, frame, 4, body.Length);
            try
            {
                stream_.Write(frame, 0, frame.Length);
                return true;
            }
            catch (Exception e)
            {
                BJDebug.LogError("[SocketConnection] write failed: " + e.Message);
                Close();
                return false;
            }
        }

        public Dictionary<int, short> GetPending()
        {
            return pending_;
        }

        public void Close()
        {
            client_.Close();
        }

        private void ReadLoop()
        {
            byte[] head = new byte[4];
            try
            {
                while (ReadFully(head))
                {
                    int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
                    if (length < 0)
                    {
                        break;
                    }
                    byte[] body = new byte[length];
                    if (!ReadFully(body))
                    {
                        break;
                    }
                    received_.Enqueue(new KeyValuePair<SocketConnection, string>(this, Encoding.UTF8.GetString(body)));
                }
            }
            catch (Exception)
            {
                // Closed from this side, or reset by the server: either way the connection is over.
            }
            client_.Close();
            received_.Enqueue(new KeyValuePair<SocketConnection, string>(this, null));
        }

        private bool ReadFully(byte[] buffer)
        {
            int offset = 0;
            while (offset < buffer.Length)
            {
                int n = stream_.Read(buffer, offset, buffer.Length - offset);
                if (n <= 0)
                {
                    return false;
                }
                offset += n;
            }
            return true;
        }
    }
}
