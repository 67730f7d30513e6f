/*
 * Sets the Windows local clock from an NTP result. Synchronize reads the packet's offset and
 * applies it only when it is larger than AdjustOverOffsetLength, which defaults to 500 ms. The
 * static SetLocalTime copies a DateTime into a SystemTime struct and passes it to the Win32
 * SetLocalTime call, turning a failed call into a Win32Exception.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Security.Principal;

namespace ConvertServer.myControls
{
    public class TimeSynchronizer
    {
        #region SystemTimeStructure...

        /// <summary>
        /// Sequential layout keeps the eight 16-bit fields in the same order as the Win32
        /// SYSTEMTIME structure, so it can be passed by reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SystemTime
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }

        #endregion


        #region Field...
        /// <summary>
        /// Measured in milliseconds and compared against the absolute offset, so early and late
        /// clocks use the same threshold.
        /// </summary>
        private int _adjustOverOffsetLength ;
        #endregion

        #region Method...

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why this call failed.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool SetLocalTime(ref SystemTime lpSystemTime);

        /// <summary>
        /// 時間同期が発動するオフセット時間。
        /// </summary>
        public int AdjustOverOffsetLength
        {
            get{ return _adjustOverOffsetLength;}
            set{ _adjustOverOffsetLength = value;}
        }

        #endregion

        #region Constructor...

        public TimeSynchronizer(){
            //時間同期が発動するオフセット時間の設定
            AdjustOverOffsetLength = 500;
        }

        #endregion

        /// <summary>
        /// OSに登録されている時刻を変更します。
        /// </summary>
        public static void SetLocalTime(DateTime dateTime)
        {
            // wDayOfWeek is left at zero; SetLocalTime does not use it.
            SystemTime systemTime = new SystemTime();
            //SystemTime構造体に日付を設定する
            systemTime.wYear = (ushort)dateTime.Year;
            systemTime.wMonth = (ushort)dateTime.Month;
            systemTime.wDay = (ushort)dateTime.Day;
            systemTime.wHour = (ushort)dateTime.Hour;
            systemTime.wMinute = (ushort)dateTime.Minute;
            systemTime.wSecond = (ushort)dateTime.Second;
            systemTime.wMilliseconds = (ushort)dateTime.Millisecond;

            // A false result, such as when the process lacks the right to change the system time,
            // becomes a Win32Exception carrying that error code.
            if (!SetLocalTime(ref systemTime))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        /// <summary>
        /// Returns true only when the clock was changed. Exceptions from SetLocalTime reach the
        /// caller.
        /// </summary>
        public bool Synchronize(NtpPacket ntpData)
        {
            // 最新の時間を設定する
            TimeSpan differentTimeSpan = ntpData.DifferentTimeSpan;
            // An offset of AdjustOverOffsetLength milliseconds or less leaves the clock alone.
            if (Math.Abs(differentTimeSpan.TotalMilliseconds) <= AdjustOverOffsetLength)
            {
                return false;
            }
            // The offset is added to the current local time. For example, an offset of +1200 ms
            // exceeds the 500 ms threshold and moves the clock 1.2 seconds ahead, while -300 ms
            // leaves it alone.
            SetLocalTime(DateTime.Now.Add(differentTimeSpan));
            return true;
        }
    }
}
