/*
 * Plain data holders for the server list: each ServerInfo describes one server entry, and
 * ServerGroupInfo gathers entries under a tag, group id and name.
 */
using System.Collections.Generic;

public class ServerInfo
{
    public int id; //唯一id
    public string showName = "";
    public string grayscaleVersion = "";
    public int status; //0维护中,1爆满,2最佳,3推荐,4等待中
    public int serverId;
    public string ip = "";
    public uint startTime;
    public uint showTime;
    public int tag;
    public int port;
}

public class ServerGroupInfo //客户端构造
{
    public int tag;
    public int groupId;
    public string groupName;
    public List<ServerInfo> listServerInfo;
}
