using System;

namespace PopupControl
{
    internal static class NativeMethods
    {
        /// <summary>
        /// 取 32 位参数的高 16 位。
        /// </summary>
        internal static int HIWORD(IntPtr n)
        {
            return (int)((n.ToInt64() >> 16) & 0xffff);
        }
    }
}
