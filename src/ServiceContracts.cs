using System.ServiceModel;

namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// 文档预览服务。
    /// </summary>
    [ServiceContract]
    public interface IFilePreview
    {
        [OperationContract]
        string GetPreview(string filePath, string previewPath, int millisecondsTimeout);
    }

    /// <summary>
    /// 服务状态与启动。
    /// </summary>
    [ServiceContract]
    public interface IAgentHost
    {
        [OperationContract]
        void TestAlive();

        [OperationContract]
        void StartFunction();
    }

    /// <summary>
    /// 监视器订阅跟踪消息。
    /// </summary>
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
    /// 监视器的回调。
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
}
