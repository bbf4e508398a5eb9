using System;
using Newtonsoft.Json;

namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// 定时请求的配置：整张列表以 JSON 文本保存在文件预览配置的注册表项下（值 TimerRequests）。
    /// </summary>
    public static class TimerRequestConfig
    {
        public static readonly string ValueName = "TimerRequests";

        /// <summary>
        /// 保存的原文，服务据此判断配置是否改变。
        /// </summary>
        public static string StoredText
        {
            get { return FilePreviewConfig.GetValue(ValueName); }
        }

        public static TimerRequestInfo[] Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return new TimerRequestInfo[0];
            return JsonConvert.DeserializeObject<TimerRequestInfo[]>(text) ?? new TimerRequestInfo[0];
        }

        public static TimerRequestInfo[] Load()
        {
            return Parse(StoredText);
        }

        public static void Save(TimerRequestInfo[] requests)
        {
            FilePreviewConfig.SetValue(ValueName, JsonConvert.SerializeObject(requests, Formatting.Indented));
        }
    }
}
