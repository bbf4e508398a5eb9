using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace TaldaLor.CityInterfaceAgent.Client
{
    /// <summary>
    /// 跟踪级别（与服务端 TaldaLor.CityInterfaceAgent.TraceType 在线路上一致）。
    /// </summary>
    [DataContract(Name = "TraceType", Namespace = "http://schemas.datacontract.org/2004/07/TaldaLor.CityInterfaceAgent")]
    public enum TraceType
    {
        [EnumMember] Off = 0,
        [EnumMember] Fatal = 1,
        [EnumMember] Error = 2,
        [EnumMember] Warn = 3,
        [EnumMember] Notice = 4,
        [EnumMember] Info = 5,
        [EnumMember] Debug = 6,
        [EnumMember] Verbose = 7
    }

    /// <summary>
    /// 跟踪消息（与服务端 TaldaLor.CityInterfaceAgent.TraceItem 在线路上一致）。
    /// </summary>
    [DataContract(Name = "TraceItem", Namespace = "http://schemas.datacontract.org/2004/07/TaldaLor.CityInterfaceAgent")]
    public class TraceItem
    {
        [DataMember(IsRequired = true)] public DateTime Time;
        [DataMember(IsRequired = true)] public TraceType Level;
        [DataMember(IsRequired = true)] public string Category;
        [DataMember(IsRequired = true)] public string Message;
    }

    [ServiceContract]
    public interface IAgentHost
    {
        [OperationContract]
        void TestAlive();

        [OperationContract]
        void StartFunction();
    }

    [ServiceContract(CallbackContract = typeof(IWatcherCallback))]
    public interface IWatcher
    {
        [OperationContract]
        void Subscribe(int processId);

        [OperationContract]
        void Unsubscribe(int processId);

        [OperationContract]
        void Welcome(int processId);
    }

    /// <summary>
    /// 监视器的回调，由监视器窗体实现。
    /// </summary>
    public interface IWatcherCallback
    {
        [OperationContract(IsOneWay = true)]
        void OnTestAlive();

        [OperationContract(IsOneWay = true)]
        void OnTrace(TraceItem item);

        [OperationContract(IsOneWay = true)]
        void OnStop();
    }

    /// <summary>
    /// 服务状态客户端，终结点见配置文件。
    /// </summary>
    public class AgentHostClient : ClientBase<IAgentHost>, IAgentHost
    {
        public void TestAlive()
        {
            Channel.TestAlive();
        }

        public void StartFunction()
        {
            Channel.StartFunction();
        }
    }

    /// <summary>
    /// 跟踪订阅客户端（双工），回调对象由 InstanceContext 提供。
    /// </summary>
    public class WatcherClient : DuplexClientBase<IWatcher>, IWatcher
    {
        public WatcherClient(InstanceContext callbackInstance)
            : base(callbackInstance)
        {
        }

        public void Subscribe(int processId)
        {
            Channel.Subscribe(processId);
        }

        public void Unsubscribe(int processId)
        {
            Channel.Unsubscribe(processId);
        }

        public void Welcome(int processId)
        {
            Channel.Welcome(processId);
        }
    }
}
