using System;

namespace SyreVik.Framework
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// The device's local date and time.
        /// </summary>
        public static DateTime GetLocalTime()
        {
            return DateTime.Now;
        }
    }
}
