/*
 * Probes each entry of the [Services] section of services.ini by requesting the default service
 * URL with that entry's host and port, and keeps the URL that answered fastest. The whole probe
 * runs synchronously in the constructor; Found and FastHostUrl only read its result. With no ini
 * file, or with no host answering, FastHostUrl stays null.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace CyvaTor
{
    /// <summary>
    /// 从 services.ini 列出的更新服务器中选出响应最快的一个
    /// </summary>
    public class SelectServer
    {
        private string fastHostUrl = null;

        /// <param name="defaultUrl">默认的更新服务地址，其中的主机和端口换成各服务器的</param>
        /// <param name="iniPath">services.ini：[Services] 节中 HostN=主机:端口</param>
        public SelectServer(string defaultUrl, string iniPath)
        {
            if (!File.Exists(iniPath))
                return;
            Uri uri = new Uri(defaultUrl);
            long fastest = long.MaxValue;
            string section = "";
            foreach (string line in File.ReadAllLines(iniPath))
            {
                string text = line.Trim();
                // Any line starting with [ opens a section; lines outside [Services], or without
                // =, are ignored.
                if (text.StartsWith("["))
                {
                    section = text;
                    continue;
                }
                int eq = text.IndexOf('=');
                if (section != "[Services]" || eq < 0)
                    continue;
                string url = uri.Scheme + "://" + text.Substring(eq + 1).Trim() + uri.PathAndQuery;
                Stopwatch watch = Stopwatch.StartNew();
                try
                {
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                    req.Timeout = 5000;
                    req.GetResponse().Close();
                }
                catch
                {
                    // A host that fails, or takes more than 5 s, is skipped without affecting the
                    // current best.
                    continue;
                }
                // The strict less-than keeps the earlier of two hosts with equal times.
                if (watch.ElapsedMilliseconds < fastest)
                {
                    fastest = watch.ElapsedMilliseconds;
                    fastHostUrl = url;
                }
            }
        }

        /// <summary>
        /// 是否找到可用的服务器
        /// </summary>
        public bool Found { get { return fastHostUrl != null; } }

        /// <summary>
        /// 响应最快的服务器的更新服务地址
        /// </summary>
        public string FastHostUrl { get { return fastHostUrl; } }
    }
}
