namespace CyvaTor
{
    /// <summary>
    /// 全局设置
    /// </summary>
    public static class swq
    {
        /// <summary>
        /// 以最小化窗口启动（参数 -h）
        /// </summary>
        public static bool MinWindow = false;

        /// <summary>
        /// 默认的更新服务地址
        /// </summary>
        public static string DefaultUrl = "http://localhost:8090/UpdateService2012.asmx";

        /// <summary>
        /// 软件名称
        /// </summary>
        public const string SoftName = "CyvaTor";

        /// <summary>
        /// 主版本
        /// </summary>
        public const string GetMostlyVersion = "1";

        /// <summary>
        /// 当前版本
        /// </summary>
        public static decimal Version = 1.0m;

        /// <summary>
        /// 由字符串（网卡MAC地址）生成机器码：同一字符串在每次运行、每个平台上都相同
        /// </summary>
        public static int GetHashCode(string value)
        {
            int hash = 0;
            foreach (char c in value)
            {
                hash = unchecked(hash * 31 + c);
            }
            return hash;
        }
    }
}
