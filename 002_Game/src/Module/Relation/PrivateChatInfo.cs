using System.Collections.Generic;

namespace Module.Relation
{
    /// <summary>
    /// 私聊信息
    /// </summary>
    public class PrivateChatInfo
    {
        /// <summary>
        /// 名字
        /// </summary>
        public string PlayerName;
        
        /// <summary>
        /// 等级
        /// </summary>
        public int Level;
        
        /// <summary>
        /// 职业
        /// </summary>
        public EnumJob Job;
        
        /// <summary>
        /// 性别
        /// </summary>
        public EnumSex Sex;
        
        /// <summary>
        /// 头像
        /// </summary>
        public int IconId;
        
        /// <summary>
        /// 头像框id
        /// </summary>
        public int FrameId;
        
        /// <summary>
        /// 状态
        /// </summary>
        public int State;
        
        /// <summary>
        /// 头像id
        /// </summary>
        public int HairId;
        
        /// <summary>
        /// 称号
        /// </summary>
        public int SendTitleId;
        
        /// <summary>
        /// 时间
        /// </summary>
        public int SendTime;
        
        /// <summary>
        /// 聊天信息
        /// </summary>
        public List<ChatInfoClass> Chats;
    }
}
