/*
 * Marks a class with a file name, a DBName table and a key field name. The constructor sets all
 * three, and they are read-only from outside afterwards.
 */
using System;

/// <summary>
/// 元数据类标记：配置文件名、所属表、主键字段
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class MetaClassAttribute : Attribute
{
    /// <summary>配置文件名</summary>
    public string FileName { get; private set; }
    /// <summary>所属表</summary>
    public DBName DB { get; private set; }
    /// <summary>主键字段</summary>
    public string KeyField { get; private set; }

    public MetaClassAttribute(string fileName, DBName db, string keyField)
    {
        FileName = fileName;
        DB = db;
        KeyField = keyField;
    }
}
