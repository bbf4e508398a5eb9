using System;
using System.Collections.Concurrent;

namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// Entry for TraceManager.WriteLogFile. The callers shown set Time, Level and Message only.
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
