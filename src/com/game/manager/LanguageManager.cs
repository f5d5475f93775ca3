using System.Collections.Generic;
using System.Xml;

namespace com.game.manager
{
    /// <summary>
    /// 语言管理：语言文件里每个 &lt;word key="..."&gt; 是一个词条
    /// </summary>
    public class LanguageManager
    {
        private static readonly Dictionary<string, string> words = new Dictionary<string, string>();

        public static void SetUp(string text)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);
            words.Clear();
            foreach (XmlElement word in doc.GetElementsByTagName("word"))
            {
                words[word.GetAttribute("key")] = word.InnerText;
            }
        }

        /// <summary>
        /// 没有这个词条时返回键本身
        /// </summary>
        public static string GetWord(string key)
        {
            string word;
            return words.TryGetValue(key, out word) ? word : key;
        }
    }
}
