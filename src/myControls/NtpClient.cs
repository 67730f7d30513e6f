/*
 * Queries one NTP server over UDP and returns its reply as an NtpPacket. The constructor reads the
 * server address and port from the application settings and resolves the address once. GetNtpData
 * opens a fresh socket for each call, sends one request and waits for a matching reply.
 */
using System.Net.Sockets;
using System.Net;


namespace ConvertServer.myControls
{
    public class NtpClient
    {
           
        #region Field...

        private IPEndPoint _ntpServerEndPoint;

        #endregion
        #region Constructor...

        public NtpClient()
        {
            ConvertServer.Properties.Settings winformSetting = new ConvertServer.Properties.Settings();

            //NTPサーバのエンドポイントの設定
            IPAddress ntpServerIPAddress =
                Dns.Resolve(winformSetting.ntp_client_server_address).AddressList[0];
            // The first resolved address is used, and replies are later accepted only from this
            // exact address and port.
            _ntpServerEndPoint = new IPEndPoint(ntpServerIPAddress, winformSetting.ntp_client_server_port);
        }

        #endregion
        #region Method...

        /// <summary>
        /// NTPサーバとの通信を行いNTPサーバから取得したデータをNtpPacketに格納して返します。
        /// </summary>
        public NtpPacket GetNtpData()
        {
            using (Socket socket = Connect())
            {
                SendPacket(socket);

                return ReceivePacket(socket);
            }
        }

        private NtpPacket ReceivePacket(Socket socket)
        {
            // Room is left past the 48-byte NTP header; a reply shorter than 48 bytes is rejected
            // below.
            byte[] receiveBuffer = new byte[48 + 20];

            while (true)
            {
                EndPoint responceEndPoint = new IPEndPoint(IPAddress.Any, 0);

                // Each wait is limited by the 2000 ms timeout, and a timeout throws out of
                // GetNtpData. Because a stray packet restarts the wait, the total time can exceed
                // 2 seconds.
                int bytesRead = socket.ReceiveFrom(receiveBuffer, ref responceEndPoint);

                //問い合わせ先のNTPサーバ以外からの応答や長さの足りない応答は読み捨てる
                if (bytesRead >= 48 && _ntpServerEndPoint.Equals(responceEndPoint))
                {
                    return new NtpPacket(receiveBuffer);
                }
            }
        }

        private void SendPacket(Socket socket)
        {
            NtpPacket ntpSendingPacket = NtpPacket.CreateSendPacket();

            socket.SendTo(ntpSendingPacket.PacketData, _ntpServerEndPoint);
        }

        private Socket Connect()
        {
            // An unconnected UDP socket is used, so SendTo and ReceiveFrom name the endpoint on
            // each call.
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 2000);

            return socket;
        }
        #endregion
    }
}
