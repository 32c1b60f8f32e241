// Stand-in for the public plain-HTTP time service that GameManager.time_ac_cn reads: a small HTTP server on
// 127.0.0.1, used as the http proxy, that answers every plain GET with the phone's local time (the machine's clock
// moved on by Offset seconds, which the host sets) in that service's XML form (<ntsc><time><year/>..<minite/><second/></time></ntsc>). CONNECT (https through the proxy)
// is answered 502 and closed, so https requests fail at once.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class TimeServiceStandIn
{
    private static TcpListener s_Listener;
    private static int s_Port;

    /// <summary>Seconds the phone's clock runs ahead of the machine's.</summary>
    public static double Offset;

    /// <summary>Starts serving on port (0 picks a free one) and returns the bound port; if it already
    /// serves, returns the port it serves on.</summary>
    public static int Start(int port)
    {
        lock (typeof(TimeServiceStandIn))
        {
            if (s_Listener != null)
            {
                return s_Port;
            }
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            s_Listener = listener;
            s_Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(() => Serve(listener)) { IsBackground = true, Name = "TimeServiceStandIn" }.Start();
            return s_Port;
        }
    }

    public static void Stop()
    {
        lock (typeof(TimeServiceStandIn))
        {
            if (s_Listener != null)
            {
                s_Listener.Stop();
                s_Listener = null;
            }
        }
    }

    private static void Serve(TcpListener listener)
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = listener.AcceptTcpClient();
            }
            catch (Exception)
            {
                return;
            }
            ThreadPool.QueueUserWorkItem(_ => Answer(client));
        }
    }

    private static void Answer(TcpClient client)
    {
        using (client)
        {
            try
            {
                client.ReceiveTimeout = 5000;
                NetworkStream stream = client.GetStream();
                string head = ReadHead(stream);
                string method = head.Split(' ')[0];
                string reply;
                if (method == "GET")
                {
                    DateTime now = DateTime.Now.AddSeconds(Offset);
                    string body = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><ntsc><time><year>" + now.Year + "</year><month>" + now.Month
                        + "</month><day>" + now.Day + "</day><hour>" + now.Hour + "</hour><minite>" + now.Minute
                        + "</minite><second>" + now.Second + "</second></time></ntsc>";
                    reply = "HTTP/1.1 200 OK\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: " + Encoding.UTF8.GetByteCount(body)
                        + "\r\nConnection: close\r\n\r\n" + body;
                }
                else if (method == "CONNECT")
                {
                    reply = "HTTP/1.1 502 Bad Gateway\r\nContent-Length: 0\r\nConnection: close\r\n\r\n";
                }
                else
                {
                    reply = "HTTP/1.1 405 Method Not Allowed\r\nContent-Length: 0\r\nConnection: close\r\n\r\n";
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                stream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>Reads the request line and headers, up to the blank line (at most 16 KB).</summary>
    private static string ReadHead(NetworkStream stream)
    {
        var head = new StringBuilder();
        int b;
        while (head.Length < 16384 && (b = stream.ReadByte()) >= 0)
        {
            head.Append((char)b);
            if (head.Length >= 4 && head[head.Length - 1] == '\n' && head.ToString(head.Length - 4, 4) == "\r\n\r\n")
            {
                break;
            }
        }
        return head.ToString();
    }
}
