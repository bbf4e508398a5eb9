using System;

namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// 定时请求日志。
    /// </summary>
    public class TimerRequestLog
    {
        public DateTime Time;

        public int SiteID;

        public string SiteName;

        public string SiteBindings;

        public string SiteSubfolder;

        public string SiteSolution;

        public string RequestName;

        public string RequestMethod;

        public string RequestUrl;

        public string RequestStatus;

        public byte[] PostData;

        public byte[] ResultData;

        public string ResultText;

        /// <summary>
        /// 耗时，毫秒。
        /// </summary>
        public double Cost;
    }
}
