using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace DORVARA
{
    /// <summary>
    /// Clock for stamina and timed items. The cpu time is the device's uptime in seconds: it keeps
    /// counting while the app is closed and ignores changes of the wall clock, but starts again
    /// from 0 after a reboot. The system time is Unix time, which the player can change. Both are
    /// read from the device once, at the first use, and then run on with Time.realtimeSinceStartup.
    /// </summary>
    public class DORVARAAbsoluteTime
    {
        private const string UPTIME_FILE = "/proc/uptime";

        private static DORVARAAbsoluteTime instance;

        private bool started;
        private double startUptime;
        private double startUnixTime;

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
        /// Seconds since the device started.
        /// </summary>
        public long CurrentCUPTime()
        {
            Start();
            return (long)(startUptime + Time.realtimeSinceStartup);
        }

        /// <summary>
        /// Unix time of now, in seconds, or in milliseconds when inSeconds is false.
        /// </summary>
        public long GetTimeStamp(bool inSeconds)
        {
            Start();
            double now = startUnixTime + Time.realtimeSinceStartup;
            return inSeconds ? (long)now : (long)(now * 1000);
        }

        /// <summary>
        /// Reads the device's uptime from /proc/uptime ("12345.67 ..."), or where that file cannot
        /// be read from the system tick count, which also counts from boot; and the Unix time.
        /// </summary>
        private void Start()
        {
            if (started)
            {
                return;
            }
            started = true;
            try
            {
                string text = File.ReadAllText(UPTIME_FILE);
                startUptime = double.Parse(text.Split(' ')[0], CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                startUptime = Environment.TickCount64 / 1000.0;
            }
            startUnixTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0;
            startUptime -= Time.realtimeSinceStartup;
            startUnixTime -= Time.realtimeSinceStartup;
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
