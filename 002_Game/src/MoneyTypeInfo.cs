using UnityEngine;
/// <summary>
/// Plain data holder. Strings and ParseInfo start null, and numbers start at 0.
/// </summary>
public class ChatInfoClass
{
    // 聊天类型
    public int ChatType;
    // 是否不是我说  ---银屏上的信息
    public bool IsCopy;
    //---是不是自己说的
    public bool IsMine; 
    //---是不是 服务器 发的聊天
    public bool IsSystem; 
    //--队伍Id
    public int TeamId;
    ////----解析到的聊天数据
    public ChatData ParseInfo; 
    //----聊天对象的名字[tip聊天用]
    public string reciveMan;  
    //--发送者的等级
    public int SendLevel;
    //----消息发送者的名字 
    public string SendMan; 
    //-----发送者的特权等级
    public int SendTeQuanLevel;
    //----发送时间
    public int SendTime;  
    //公会名
    public string GuildName ;
    //积分
    public int Scoring;
    //聊天是否显示方向、
    public bool IsDupDirect;
    //工会职务
    public int guildDuty;
    //玩家id
    public int ID;
    //玩家公会名
    public string SendGuildName;
    //区服标识
    public EnumSceneType SceneType;
    
}
public class ChatData
{
    //--要显示的聊天数据
    public string ChatShow;
    //--可点击编辑和输出的聊天内容 
    public string ChatEdit; 
    //聊天数据中的   职业
    public EnumJob Job;
    //聊天数据中的   性别
    public EnumSex Sex;
    //聊天数据中的   图标
    public int IconId;
    //聊天数据中的   聊天框
    public int FrameId;
    //聊天数据中的   聊天气泡
    public int BubbleId;
    //聊天数据中的   发型
    public int HairId;
    //聊天数据中的   称号
    public int SendTitleId;
    //是否是个人聊天
    public bool IsPerson;
    //聊天数据中的   发送ID					
    public string SendPlayerId;
    //聊天数据  需要翻译的聊天内容
    public string chatShowTrans; 
}
/// <summary>
/// RoomMemberList starts null, not empty, so assign it or null-check it before iterating. RoomId
/// and RoomMemberMaxNum start at 0.
/// </summary>
public class ChatRoomInfoClass
{
    // 聊天室ID
    public uint RoomId = 0;
    //--一个聊天室的人数
	public  uint RoomMemberMaxNum = 0; 
    //聊天室名称
    public string RoomName;
    //聊天室玩家列表
    public System.Collections.Generic.List<RoomMemberInfoClass> RoomMemberList;
    /// <summary>
    /// Host is an int that defaults to 0 until it is set.
    /// </summary>
    public class RoomMemberInfoClass
    {
        //是否房主
        public int Host = 0;
        //玩家名字
        public string PlayerName;
        //玩家的ID
        public string PlayerId;
    }
}
