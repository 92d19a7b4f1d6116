/*
 * Wraps a network PKG_BASE package so it can pass as a DataBase message.
 */
using Google.Protobuf;
using NetCmd;

public class CliData : DataBase
{
    public CliData(PKG_BASE pkg)
    {
        package = pkg;
    }

    public PKG_BASE package { get; set; }
}
