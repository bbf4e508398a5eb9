namespace MyFaultServices
{
    /// <summary>
    /// 微服务控制器管理的站点（API网关），由控制器的 JSON 应答给出。
    /// </summary>
    public class SiteBean
    {
        public string name;
        public int gatewayPort;
        /// <summary>
        /// 站点在磁盘上的路径
        /// </summary>
        public string path;

        /// <summary>
        /// 站点在树中的图标（imageListSiteTree 的键名）；服务状态载入后再换成 normal/warn/error。
        /// </summary>
        public string getImageKey()
        {
            return "Site";
        }
    }
}
