/*
 * Holds version.json, meaning the resource version, the package version and the files keyed by
 * name, and converts between it and JSON with LitJson. Parse builds a config from text and ToJson
 * writes the same shape back. A missing package becomes an empty string, which ToJson then writes
 * out explicitly.
 */
using System.Collections.Generic;
using LitJson;

namespace LGame
{
    /// <summary>
    /// 版本配置（version.json）：资源版本号、所属安装包版本、资源清单
    /// </summary>
    public class VersionConfig
    {
        /// <summary>
        /// 资源版本号，例如 1.0.3；第一段不同时需要整包更新
        /// </summary>
        public string version = "";

        /// <summary>
        /// 安装包版本号
        /// </summary>
        public string packageVersion = "";

        /// <summary>
        /// 资源清单：文件名 -> 文件
        /// </summary>
        public Dictionary<string, ResItem> resItems = new Dictionary<string, ResItem>();

        /// <summary>
        /// 从 json 解析：{"version":"1.0.3","package":"1.0.0.0","res":[{"name":"..","md5":"..","size":123}]}
        /// </summary>
        public static VersionConfig Parse(string json)
        {
            JsonData data = JsonMapper.ToObject(json);
            VersionConfig config = new VersionConfig();
            // version is read without a ContainsKey check, unlike package and res.
            config.version = data["version"].ToString();
            config.packageVersion = data.ContainsKey("package") ? data["package"].ToString() : "";
            if (data.ContainsKey("res"))
            {
                JsonData res = data["res"];
                for (int i = 0; i < res.Count; i++)
                {
                    ResItem item = new ResItem();
                    item.name = res[i]["name"].ToString();
                    item.md5 = res[i]["md5"].ToString();
                    // Size is parsed from its string form, so a JSON number and a numeric string
                    // both work. A non-numeric value makes long.Parse throw.
                    item.size = long.Parse(res[i]["size"].ToString());
                    // Assigning through the indexer means a later entry with the same name
                    // replaces an earlier one instead of throwing.
                    config.resItems[item.name] = item;
                }
            }
            return config;
        }

        /// <summary>
        /// 转成 json，格式同 Parse
        /// </summary>
        public string ToJson()
        {
            JsonData res = new JsonData();
            // The type is set explicitly so res is an array even when resItems is empty.
            res.SetJsonType(JsonType.Array);
            foreach (ResItem item in resItems.Values)
            {
                JsonData itemData = new JsonData();
                itemData["name"] = item.name;
                itemData["md5"] = item.md5;
                itemData["size"] = item.size;
                res.Add(itemData);
            }
            JsonData data = new JsonData();
            data["version"] = version;
            data["package"] = packageVersion;
            data["res"] = res;
            return data.ToJson();
        }
    }
}
