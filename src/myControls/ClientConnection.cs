using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ConvertServer.myControls
{
    /// <summary>
    /// Proxyが受け付けたクライアント1件分の中継を行います。
    /// </summary>
    public class ClientConnection
    {
        public delegate void ProxyGetEventHandler(object sender, string e);
        public event ProxyGetEventHandler onGet;

        #region Field...

        private Socket _clientSocket;
        // ヘッダはバイトのまま中継するので、1バイト1文字の符号化で読み書きする
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        #endregion

        public ClientConnection(Socket clientSocket)
        {
            _clientSocket = clientSocket;
        }

        /// <summary>
        /// 中継しているクライアントのアドレスとポート
        /// </summary>
        public string RemoteAddress
        {
            get { return _clientSocket.RemoteEndPoint.ToString(); }
        }

        /// <summary>
        /// 別スレッドで中継を始め、すぐに戻ります。
        /// </summary>
        public void StartHandling()
        {
            Thread thread = new Thread(Handle);
            thread.IsBackground = true;
            thread.Start();
        }

        private void Handle()
        {
            try
            {
                NetworkStream clientStream = new NetworkStream(_clientSocket);
                string[] lines = ReadHeader(clientStream).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                // 例: GET http://host:port/path HTTP/1.1
                string[] requestLine = lines[0].Split(' ');
                Uri url = new Uri(requestLine[1]);
                if (onGet != null)
                {
                    onGet(this, requestLine[0] + " " + requestLine[1]);
                }

                // サーバへはパスだけの形で送り、応答の後に切断させる
                StringBuilder request = new StringBuilder(requestLine[0] + " " + url.PathAndQuery + " " + requestLine[2] + "\r\n");
                int contentLength = 0;
                for (int i = 1; i < lines.Length; i++)
                {
                    string name = lines[i].Split(':')[0].Trim().ToLowerInvariant();
                    if (name == "content-length")
                    {
                        contentLength = int.Parse(lines[i].Substring(lines[i].IndexOf(':') + 1).Trim());
                    }
                    if (name != "connection" && name != "proxy-connection")
                    {
                        request.Append(lines[i] + "\r\n");
                    }
                }
                request.Append("Connection: close\r\n\r\n");

                using (TcpClient server = new TcpClient(url.Host, url.Port))
                {
                    NetworkStream serverStream = server.GetStream();
                    byte[] header = Latin1.GetBytes(request.ToString());
                    serverStream.Write(header, 0, header.Length);
                    byte[] body = new byte[contentLength];
                    for (int read = 0; read < contentLength; )
                    {
                        int n = clientStream.Read(body, read, contentLength - read);
                        if (n == 0)
                        {
                            break;
                        }
                        read += n;
                    }
                    serverStream.Write(body, 0, body.Length);
                    serverStream.CopyTo(clientStream);
                }
            }
            catch (SystemException se)
            {
                Console.WriteLine(se.Message);
            }
            _clientSocket.Close();
        }

        /// <summary>
        /// 空行までを1バイトずつ読み、本文は読み残します。
        /// </summary>
        private static string ReadHeader(Stream stream)
        {
            StringBuilder header = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0)
            {
                header.Append((char)b);
                if (header.Length >= 4 && header.ToString(header.Length - 4, 4) == "\r\n\r\n")
                {
                    break;
                }
            }
            return header.ToString();
        }
    }
}
