/*
 * Defines the login-server packet bodies and the message IDs of the server's replies. Each request
 * type writes its fields in wire order into the shared CliGgProto._netdata buffer from pack, and
 * each reply type reads them back in the same order from unPack, so the field order here is the
 * protocol layout. Replies that branch on a result byte (login, create, reselect) choose the body
 * type from that byte and then unpack it. Nested bodies such as the role list call unPack on their
 * children. CliGgProto.encode and decode drive these methods; none of them resets or positions the
 * buffer itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


/// <summary>
/// 登陆类消息
/// </summary>
public class LoginEvent
{
    /// <summary>
    /// Each ID is looked up in CliGgProto.MessageID when this class's static fields are
    /// initialized, so CliGgProto.init must have filled the dictionary by then; a missing key makes
    /// the dictionary indexer throw KeyNotFoundException during type initialization.
    /// </summary>
    public static int Login_ACK = CliGgProto.MessageID["GG_CLI_Login_ACK"];                     //请求登录应答
    public static int SelectRole_ACK = CliGgProto.MessageID["GG_CLI_SelectRole_ACK"];           //选择游戏角色应答
    public static int CreateRole_ACK = CliGgProto.MessageID["GG_CLI_CreateRole_ACK"];           //创建角色应答
    public static int DelRole_ACK = CliGgProto.MessageID["GG_CLI_DelRole_ACK"];                 //删除角色应答
    public static int ReselRole_ACK = CliGgProto.MessageID["GG_CLI_ReselRole_ACK"];             //重新选择角色应答
    public static int UnDelRole_ACK = CliGgProto.MessageID["GG_CLI_UnDelRole_ACK"];             //撤销删除角色应答
    public static int KickOff_NTF = CliGgProto.MessageID["GG_CLI_KickOff_NTF"];                 //服务器被他人挤掉线通知
    public static int WaitQue_NTF = CliGgProto.MessageID["GG_CLI_WaitQue_NTF"];                 //服务器排队管理通知
}

/// <summary>
/// 通用协议包体
/// </summary>
public class PKG_BASE
{
    /// <summary>
    /// Both methods do nothing by default, so a body type that overrides only one direction writes
    /// or reads zero bytes in the other.
    /// </summary>
    public virtual void pack() { }
    public virtual void unPack() { }
}

/// <summary>
/// Two-byte error code used as the failure body of several replies; unPack overwrites whatever
/// value the constructor set.
/// </summary>
public class SErrCode:PKG_BASE
{
    public SErrCode(Int16 wErrCode = 0)
        {
            _wErrCode = wErrCode;
        }

        public Int16 _wErrCode;

        public override void pack()
        {
            CliGgProto._netdata.WriteShort(_wErrCode);
    }

        public override void unPack()
        {
            _wErrCode = CliGgProto._netdata.ReadShort();
    }
}

public class PKG_CLI_GG_Login_REQ : PKG_BASE
{
    public string _szAuthAct = "";
    public string _szAuthStr = "";                   //微信或toke至
    public Int16 _wAPType;
    public int _dwClientVersion = 20250311;
    public Int16 _wClientType;
    public int _dwServerID = 0;
    public string _szInviteCode = "";
    public int _dwReserve = 0;
    public string _szClientIP = "127.0.0.1";
    public string _szGameId = ""; //玩家的游戏ID（直接发出来看平台给的）
    public string _szChannel = "";

    public override void pack()
        {
        CliGgProto._netdata.WriteString(_szAuthAct, (uint)CliGgProto.ACCOUNT_LEN);
        CliGgProto._netdata.WriteString(_szAuthStr, (uint)CliGgProto.PASSWORD_LEN);
        CliGgProto._netdata.WriteShort(_wAPType);
        CliGgProto._netdata.WriteInt(_dwClientVersion);
        CliGgProto._netdata.WriteShort(_wClientType);
        CliGgProto._netdata.WriteInt(_dwServerID);
        CliGgProto._netdata.WriteString(_szInviteCode, (uint)CliGgProto.INVITECODE_LEN);
        CliGgProto._netdata.WriteInt(_dwReserve);
        // The client IP is written with the PTID_LEN width, the same width as the game ID and
        // channel that follow it.
        CliGgProto._netdata.WriteString(_szClientIP, (uint)CliGgProto.PTID_LEN);
        CliGgProto._netdata.WriteString(_szGameId, (uint)CliGgProto.PTID_LEN);
        CliGgProto._netdata.WriteString(_szChannel, (uint)CliGgProto.PTID_LEN);
    }
}

public class LoginData : PKG_BASE
{
     public string _szInviteCode = "";               //暂时保留
     public string _szDataBuf = "";                  //暂时保留

    public Int16 _wDataLen = 0;                   //变长数据长度
    public byte _bySe = 0;                      //暂时保留
    public byte _byBa = 0;                      //暂时保留
    public byte _byCh = 0;                      //暂时保留


    /// <summary>
    /// Reads a length short and three single bytes, then two 128-byte buffers; those buffer sizes
    /// are fixed and do not depend on _wDataLen.
    /// </summary>
    public override void unPack()
    {
        _wDataLen = CliGgProto._netdata.ReadShort();
        _bySe = CliGgProto._netdata.ReadByte();
        _byBa = CliGgProto._netdata.ReadByte();
        _byCh = CliGgProto._netdata.ReadByte();
        _szInviteCode = CliGgProto._netdata.ReadBuf(128);       //暂时保留
        _szDataBuf = CliGgProto._netdata.ReadBuf(128);          //暂时保留
    }
}

public class SRoleBasicInfo:PKG_BASE
{
    public string _szRoleName = "";
    public byte _byJob;
    public byte _byHair;
    public int _dwColor;
    public Int16 _wLevel;
    public byte _bySex;
    public Int16 _wJingJie;
    public string _szDeleteTime = "";
    public byte _byDelete;
    public int _dwServerID;
    public string _szPlayerID = "";    
    public string _szCreateTime = "";  
    public string _szEquip = "";
    public string _szExpireTime = "";
    public byte _byFace = 0;


        /// <summary>
        /// Reads one role record. Every field has a fixed size (strings use the CliGgProto widths),
        /// and SRoleList reads records back to back, so adding or reordering a field here shifts
        /// every later record.
        /// </summary>
        public override void unPack()
        {
        _szRoleName = CliGgProto._netdata.ReadString(CliGgProto.ROLENAME_MAX_LEN);
        _byJob = CliGgProto._netdata.ReadByte();
        _byHair = CliGgProto._netdata.ReadByte();
        _dwColor = CliGgProto._netdata.ReadInt();
        _wLevel = CliGgProto._netdata.ReadShort();
        _bySex = CliGgProto._netdata.ReadByte();
        _wJingJie = CliGgProto._netdata.ReadShort();
        _szDeleteTime = CliGgProto._netdata.ReadString(CliGgProto.TIME_STRING_LEN);
        _byDelete = CliGgProto._netdata.ReadByte();
        _dwServerID = CliGgProto._netdata.ReadInt();
        _szPlayerID = CliGgProto._netdata.ReadString(CliGgProto.PLAYERID_STRING_LEN);
        _szCreateTime = CliGgProto._netdata.ReadString(CliGgProto.TIME_STRING_LEN);
        _szEquip = CliGgProto._netdata.ReadString(CliGgProto.EQUIP_STRING_LEN);
        _szExpireTime = CliGgProto._netdata.ReadString(CliGgProto.TIME_STRING_LEN);
        _byFace = CliGgProto._netdata.ReadByte();
    }
}

public class SRoleList:PKG_BASE
{
    public byte _bySelect;
    public byte _byRoleCount;
    public List<SRoleBasicInfo> _astRoleList = new List<SRoleBasicInfo>();


    public override void unPack()
    {
        _bySelect = CliGgProto._netdata.ReadByte();
        _byRoleCount = CliGgProto._netdata.ReadByte();
        // A count above ROLE_MAX_NUM_ALL (10) returns with an empty list and leaves the record
        // bytes unread. For a count of 3, the loop reads three consecutive SRoleBasicInfo records.
        if (_byRoleCount > CliGgProto.ROLE_MAX_NUM_ALL)
            return;

        for (int i = 0; i < _byRoleCount; i++)
        {
            SRoleBasicInfo basicInfo = new SRoleBasicInfo();
            basicInfo.unPack();
            _astRoleList.Add(basicInfo);
        }
    }
}

public class PKG_GG_CLI_Login_SUC : PKG_BASE
{
    public string _szPTID = "";
    public LoginData _stLoginData = new LoginData();
    public SRoleList _stRoleList = new SRoleList();


    /// <summary>
    /// Success body layout is the PTID string, then the LoginData block, then the role list, read
    /// strictly in that order.
    /// </summary>
    public override void unPack()
    {
        _szPTID = CliGgProto._netdata.ReadString(CliGgProto.PTID_LEN);
        _stLoginData.unPack();
        _stRoleList.unPack();
    }
}

public class PKG_GG_CLI_Login_ACK:PKG_BASE
{
    public byte _byResult;
    public PKG_BASE _stReply;

    /// <summary>
    /// PROTO_SUCCESS (1) selects the full login body and PROTO_FAILURE (0) a two-byte error code.
    /// Any other result byte leaves _stReply null, and nothing is read past the result.
    /// </summary>
    public override void unPack()
     {
         _byResult = CliGgProto._netdata.ReadByte();
         if (_byResult == CliGgProto.PROTO_SUCCESS)
         {
             _stReply = new PKG_GG_CLI_Login_SUC();
         }
         else if (_byResult == CliGgProto.PROTO_FAILURE)
         {
             _stReply = new SErrCode(0);
         }
         if (_stReply != null)
         { 
            _stReply.unPack();
         }
     }
}

public class PKG_CLI_GG_SelectRole_REQ :PKG_BASE
{
    public string _szRoleName = "";        
     public byte _loginType;

    /// <summary>
    /// Writes the role name at ROLENAME_MAX_LEN width, followed by one login-type byte.
    /// </summary>
    public override void pack()
        {
        CliGgProto._netdata.WriteString(_szRoleName, (uint)CliGgProto.ROLENAME_MAX_LEN);
        CliGgProto._netdata.WriteByte(_loginType);
    }
}

public class PKG_GG_CLI_SelectRole_ACK:PKG_BASE
{
    public Int16 _wResult;

    public override void unPack()
        {
        _wResult = CliGgProto._netdata.ReadShort();
    }
}

public class PKG_CLI_GG_CreateRole_REQ:PKG_BASE
{
    public string _szRoleName = "";
    public byte _byHair;
    public byte _byJob;
    public byte _bySex;
    public uint _dwColor;
    public string _szInvite = "";
    public byte _byFace = 0;

    /// <summary>
    /// Writes the name, hair, job, sex, a four-byte unsigned color, the invite code and the face.
    /// This puts hair before job, while SRoleBasicInfo reads job before hair.
    /// </summary>
    public override void pack()
        {
        CliGgProto._netdata.WriteString(_szRoleName, (uint)CliGgProto.ROLENAME_MAX_LEN);
        CliGgProto._netdata.WriteByte(_byHair);
        CliGgProto._netdata.WriteByte(_byJob);
        CliGgProto._netdata.WriteByte(_bySex);
        CliGgProto._netdata.WriteUInt(_dwColor);
        CliGgProto._netdata.WriteString(_szInvite, (uint)CliGgProto.INVITECODE_LEN);
        CliGgProto._netdata.WriteByte(_byFace);
    }
}

/// <summary>
/// Shared success/failure body for role operations. The result byte is passed in because the
/// enclosing reply has already read it from the buffer.
/// </summary>
public class URoleOpAck : PKG_BASE
{
    public byte _byResult;
    public PKG_BASE _stSucc;
    public PKG_BASE _stFail;

    public URoleOpAck( byte byResult)
    {
        _byResult = byResult;
    }

    /// <summary>
    /// Success reads a full SRoleList into _stSucc and failure reads a two-byte code into _stFail;
    /// any other result reads nothing and leaves both null.
    /// </summary>
    public override void unPack()
        {
        if (_byResult == CliGgProto.PROTO_SUCCESS)
        {
            _stSucc = new SRoleList();
            _stSucc.unPack();
            }

        else if (_byResult == CliGgProto.PROTO_FAILURE)
        {
            _stFail = new SErrCode(0);
            _stFail.unPack();
        }
    }
}

public class PKG_GG_CLI_CreateRole_ACK : PKG_BASE
{
    public byte _byResult;
    public URoleOpAck _stReply;

    /// <summary>
    /// Reads the result byte, then lets URoleOpAck choose and read the body based on it.
    /// </summary>
    public override void unPack()
        {
        _byResult = CliGgProto._netdata.ReadByte();
        _stReply = new URoleOpAck(_byResult);
        _stReply.unPack();
    }
}

public class PKG_CLI_GG_DelRole_REQ :PKG_BASE
{
    public string _szRoleName = "";
    public byte _byDelType;

    public override void pack()
        {
        CliGgProto._netdata.WriteString(_szRoleName, (uint)CliGgProto.ROLENAME_MAX_LEN);
        CliGgProto._netdata.WriteByte(_byDelType);
    }
}

public class PKG_GG_CLI_DelRole_ACK:PKG_BASE
{
    public Int16 _byResult;
    public PKG_BASE _stReason;
    public byte _byDelType;

    /// <summary>
    /// Unlike the create and reselect replies, this always reads an error code and the deletion
    /// type whatever the result. The layout is therefore fixed: one result byte, two code bytes,
    /// one type byte.
    /// </summary>
    public override void unPack()
        {
        _byResult = CliGgProto._netdata.ReadByte();
        _stReason = new SErrCode(0);
        _stReason.unPack();
        _byDelType = CliGgProto._netdata.ReadByte();
    }
}

public class PKG_CLI_GG_UnDelRole_REQ :PKG_BASE
{
    public string _szRoleName = "";

    public override void pack()
        {
        CliGgProto._netdata.WriteString(_szRoleName, (uint)CliGgProto.ROLENAME_MAX_LEN);
    }
}

public class PKG_GG_CLI_UnDelRole_ACK :PKG_BASE
{
    public byte _byResult;
    public PKG_BASE _stReason;

    /// <summary>
    /// Fixed layout like the delete reply: one result byte followed by a two-byte error code, read
    /// whatever the result.
    /// </summary>
    public override void unPack()
        {
        _byResult = CliGgProto._netdata.ReadByte();
        _stReason = new SErrCode(0);
        _stReason.unPack();
    }
}

public class PKG_CLI_GG_ReselRole_REQ: PKG_BASE
{
    public string _szRoleName = "";

    public override void pack()
        {
        CliGgProto._netdata.WriteString(_szRoleName, (uint)CliGgProto.ROLENAME_MAX_LEN);
    }
}

public class PKG_GG_CLI_ReselRole_ACK: PKG_BASE
{
    public byte _byResult;
    public PKG_BASE _stReply;

    /// <summary>
    /// Same branching as the login reply, but the success body is a bare role list with no PTID or
    /// login data.
    /// </summary>
    public override void unPack()
        {
        _byResult = CliGgProto._netdata.ReadByte();
        if (_byResult == CliGgProto.PROTO_SUCCESS)
        {
            _stReply = new SRoleList();
        }
        else if (_byResult == CliGgProto.PROTO_FAILURE)
         {
             _stReply = new SErrCode(0);
         }
        if (_stReply != null)
        {
            _stReply.unPack();
        }
    }
}
