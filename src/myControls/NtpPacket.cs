using System;

namespace ConvertServer.myControls
{
    /// <summary>
    /// NTPパケット(RFC 5905)。時刻はすべてUTCで扱う。
    /// </summary>
    public class NtpPacket
    {
        #region Field...

        private static readonly DateTime Epoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private byte[] _packetData;
        // 応答を受け取った時刻(T4)
        private DateTime _receivedTime;

        #endregion
        #region Constructor...

        public NtpPacket(byte[] packetData)
        {
            _receivedTime = DateTime.UtcNow;
            _packetData = packetData;
        }

        #endregion
        #region Property...

        public byte[] PacketData
        {
            get { return _packetData; }
        }

        /// <summary>
        /// 時計のずれ ((T2 - T1) + (T3 - T4)) / 2。正ならこのPCの時計が遅れている。
        /// </summary>
        public TimeSpan DifferentTimeSpan
        {
            get
            {
                long t1 = ReadTimestamp(24).Ticks;
                long t2 = ReadTimestamp(32).Ticks;
                long t3 = ReadTimestamp(40).Ticks;
                long t4 = _receivedTime.Ticks;
                return new TimeSpan(((t2 - t1) + (t3 - t4)) / 2);
            }
        }

        #endregion
        #region Method...

        /// <summary>
        /// クライアント要求(モード3、バージョン4)を作り、送信時刻を書き込みます。
        /// </summary>
        public static NtpPacket CreateSendPacket()
        {
            byte[] data = new byte[48];
            data[0] = 0x23;
            long ticks = (DateTime.UtcNow - Epoch).Ticks;
            ulong seconds = (ulong)(ticks / TimeSpan.TicksPerSecond);
            ulong fraction = (ulong)(ticks % TimeSpan.TicksPerSecond) * 0x100000000UL / TimeSpan.TicksPerSecond;
            ulong timestamp = (seconds << 32) | fraction;
            for (int i = 0; i < 8; i++)
            {
                data[40 + i] = (byte)(timestamp >> (56 - 8 * i));
            }
            return new NtpPacket(data);
        }

        private DateTime ReadTimestamp(int offset)
        {
            ulong timestamp = 0;
            for (int i = 0; i < 8; i++)
            {
                timestamp = (timestamp << 8) | _packetData[offset + i];
            }
            ulong fractionTicks = (timestamp & 0xFFFFFFFFUL) * TimeSpan.TicksPerSecond >> 32;
            return Epoch.AddTicks((long)(timestamp >> 32) * TimeSpan.TicksPerSecond + (long)fractionTicks);
        }

        #endregion
    }
}
