using System;
using System.Collections.Concurrent;

namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// One trace line, written by TraceManager.WriteLogFile and pushed to subscribers.
    /// </summary>
    [Serializable]
    public class TraceItem
    {
        public DateTime Time;
        public TraceType Level;
        public string Category;
        public string Message;
    }
}
