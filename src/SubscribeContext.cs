using System.ServiceModel;

namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// WCF订阅者对象
    /// </summary>
    public class SubscribeContext
    {
        /// <summary>
        /// This pairs the subscriber's process ID with the WCF callback used to reach it.
        /// </summary>
        public int ProcessID; // 进程ID
        public IWatcherCallback Callback; // WCF回调对象
    }
}
