namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// 微服务控制器的应答：resultCode 大于 0 表示成功。
    /// </summary>
    public class ResultWithoutData
    {
        public int resultCode;
        public string resultMessage;

        public ResultWithoutData failed(string msg)
        {
            resultCode = -1;
            resultMessage = msg;
            return this;
        }

        public ResultWithoutData success(string msg)
        {
            resultCode = 1;
            resultMessage = msg;
            return this;
        }
    }
}
