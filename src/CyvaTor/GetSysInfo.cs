/*
 * Gives the local network adapter, read once from AdapterInfo when the object is built, and the
 * VersionTypeID from web.config beside the executable.
 */
using System.Windows.Forms;

namespace CyvaTor
{
    /// <summary>
    /// 本机系统信息
    /// </summary>
    public class GetSysInfo
    {
        private AdapterInfo.Adapter adapter = new AdapterInfo().LocalAdapter;

        /// <summary>
        /// 本机网卡
        /// </summary>
        public AdapterInfo.Adapter Adapter { get { return adapter; } }

        /// <summary>
        /// 版本类型（web.config 中的 VersionTypeID）
        /// </summary>
        public int VersionTypeID
        {
            get
            {
                WebConfig w = new WebConfig(Application.StartupPath + "\\web.config");
                // web.config is reread on every get; a missing key gives null, which int.Parse
                // rejects with an exception.
                return int.Parse(w.GetAppSettings("VersionTypeID"));
            }
        }
    }
}
