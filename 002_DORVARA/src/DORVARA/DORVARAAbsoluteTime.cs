using System;
using System.Globalization;
using System.IO;

namespace DORVARA
{
    /// <summary>
    /// Clock for stamina and timed items. The cpu time is the device's uptime in seconds: it keeps
    /// counting while the app is closed and ignores changes of the wall clock, but starts again
    /// from 0 after a reboot. The system time is Unix time, which the player can change.
    /// </summary>
    public class DORVARAAbsoluteTime
    {
        private const string UPTIME_FILE = "/proc/uptime";

        private static DORVARAAbsoluteTime instance;

        public static DORVARAAbsoluteTime Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DORVARAAbsoluteTime();
                }
                return instance;
            }
        }

        /// <summary>
        /// Seconds since the device started, read from /proc/uptime ("12345.67 ..."); where that
        /// file cannot be read, the system tick count is used, which also counts from boot.
        /// </summary>
        public long CurrentCUPTime()
        {
            try
            {
                string text = File.ReadAllText(UPTIME_FILE);
                string seconds = text.Split(' ')[0];
                return (long)double.Parse(seconds, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return Environment.TickCount64 / 1000;
            }
        }

        /// <summary>
        /// Unix time of now, in seconds, or in milliseconds when inSeconds is false.
        /// </summary>
        public long GetTimeStamp(bool inSeconds)
        {
            DateTimeOffset now = DateTimeOffset.UtcNow;
            return inSeconds ? now.ToUnixTimeSeconds() : now.ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// Seconds passed since a saved pair of times. The cpu clock is trusted while it has not
        /// gone back (no reboot since the pair was saved); after a reboot the system clock is
        /// used. A clock that went back gives 0, never a negative time.
        /// </summary>
        public long CheckAbsoluteTime(long systemTime, long cpuTime)
        {
            long currentCpuTime = CurrentCUPTime();
            long passTime;
            if (currentCpuTime >= cpuTime)
            {
                passTime = currentCpuTime - cpuTime;
            }
            else
            {
                passTime = GetTimeStamp(true) - systemTime;
            }
            return passTime > 0 ? passTime : 0;
        }
    }
}
