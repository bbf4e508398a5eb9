namespace MyFaultServices
{
    /// <summary>
    /// 站点下的一个微服务，由控制器的 JSON 应答给出。
    /// </summary>
    public class ServiceBean
    {
        public string name;
        public int port;
        public int pid;
        public string startTime;
        /// <summary>
        /// 运行中、已停止、已禁用
        /// </summary>
        public string state;
        public string cpu;
        public string memory;
        public string guid;
        /// <summary>
        /// 服务的 jar 文件路径
        /// </summary>
        public string path;
    }
}
