/*
 * Loads an advertising word list from a text file and checks chat text against it. The file is
 * re-read only when its UTC last-write time changes. If the file is missing, the list is emptied.
 * Matching is a case-insensitive substring search that returns 1 or 0.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LGame
{
    /// <summary>
    /// 聊天广告检测：广告词表为热更目录下 advertising_words.txt（每行一个词），文件变化后由 UpdateAdvertisingWorlds 重新读取
    /// </summary>
    public static class AdvertisingCheck
    {
        private static List<string> _words = new List<string>();
        /// <summary>
        /// The UTC write time of the last file loaded; MinValue means no file has been loaded.
        /// </summary>
        private static DateTime _fileTime = DateTime.MinValue;

        /// <summary>
        /// 广告词表文件
        /// </summary>
        public static string WordsFilePath
        {
            get => $"{CommonPathUtils.PERSISTENT_DATA_PATH}/advertising_words.txt";
        }

        /// <summary>
        /// 词表文件有变化时重新读取
        /// </summary>
        public static void UpdateAdvertisingWorlds()
        {
            if (!File.Exists(WordsFilePath))
            {
                // If the file is removed, the list is cleared, so later checks return 0.
                _words.Clear();
                _fileTime = DateTime.MinValue;
                return;
            }
            DateTime fileTime = File.GetLastWriteTimeUtc(WordsFilePath);
            // An unchanged timestamp skips re-reading the file.
            if (fileTime == _fileTime)
            {
                return;
            }
            _fileTime = fileTime;
            _words.Clear();
            foreach (string line in File.ReadAllLines(WordsFilePath))
            {
                // Lines are trimmed and blank lines are dropped, so an empty word can never match
                // everything.
                string word = line.Trim();
                if (word.Length > 0)
                {
                    _words.Add(word);
                }
            }
        }

        /// <summary>
        /// 文本是否含广告词：1 含有，0 不含
        /// </summary>
        public static int FindAdvertisingWords(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }
            for (int i = 0; i < _words.Count; i++)
            {
                // An ordinal, case-insensitive substring test; the word "abc" matches "xABCy".
                if (text.IndexOf(_words[i], StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// 检查聊天内容：1 含广告词，0 正常
        /// </summary>
        /// <param name="text">聊天内容</param>
        /// <param name="isPrivate">是否私聊</param>
        public static int CheckAdvertisingChat(string text, bool isPrivate)
        {
            // Gives the same 1 or 0 result as FindAdvertisingWords for this text.
            return FindAdvertisingWords(text);
        }
    }
}
