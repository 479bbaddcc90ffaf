/*
 * Loads an XML config file once in the constructor, then looks up appSettings add elements by
 * their key attribute.
 */
using System.Xml;

namespace CyvaTor
{
    /// <summary>
    /// 读取配置文件（web.config）
    /// </summary>
    public class WebConfig
    {
        private XmlDocument doc = new XmlDocument();

        public WebConfig(string path)
        {
            doc.Load(path);
        }

        /// <summary>
        /// 读取 appSettings 中的值，没有该键时返回 null
        /// </summary>
        public string GetAppSettings(string key)
        {
            // Only the first add with a matching key counts; a matching element without a value
            // attribute gives an empty string, not null.
            foreach (XmlElement add in doc.SelectNodes("configuration/appSettings/add"))
            {
                if (add.GetAttribute("key") == key)
                {
                    return add.GetAttribute("value");
                }
            }
            return null;
        }
    }
}
