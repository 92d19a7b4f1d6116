/*
 * Holds the login-server protocol constants, the name-to-ID table, and the single static buffer
 * through which every packet is built and parsed. init must run before the IDs are used; it
 * numbers them CLIGGPROTO_MSGID_OFFSET + 1 to + 17, so valid IDs run from 20 to 36. encode writes
 * a six-byte header, lets the body pack itself, then patches in the body length; decode loads the
 * received bytes and picks a reply type by ID. Because encode, decode and beatHeart all reset the
 * same _netdata, each call must finish before another starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 大厅登陆服
/// </summary>
public class CliGgProto
{
    //玩家自定义名字
    public static int ROLENAME_MAX_LEN = 32;
    //最多10个角色
    public static int ROLE_MAX_NUM_ALL = 10;

    public static int PROTO_SUCCESS = 1;
    public static int PROTO_FAILURE = 0;

    public static int TIME_STRING_LEN = 20;
    public static int PLAYERID_STRING_LEN = 21;    /* PlayerID 长度           */
    public static int PTID_LEN = 33;
    public static int PASSWORD_LEN = 33;	/* 密码串长度              */
    public static int ACCOUNT_LEN = 33;     /* 账号长度                */
    public static int LOGIN_MY = 1;      /* 密码登录                */
    public static int LOGIN_AP = 2;      /* aoolepay微信登录         */
    public static int INVITECODE_LEN = 12;
    public static int EQUIP_STRING_LEN = 1024;

    /// <summary>
    /// An ID must be above OFFSET and at most RANGE, so only 20 to 36 pass the checks in encode and
    /// decode.
    /// </summary>
    public static int CLIGGPROTO_MSGID_OFFSET = 19;
    public static int CLIGGPROTO_MSGID_RANGE = 36;

    /// <summary>
    /// Every pack and unPack in the login packet classes reads or writes this buffer directly,
    /// without receiving it as an argument.
    /// </summary>
    public static ExByteBuffer _netdata = new ExByteBuffer();

    /// <summary>
    /// 登陆服协议
    /// </summary>
    public static Dictionary<string, int> MessageID = new Dictionary<string, int>();

    /// <summary>
    /// 原来的 ClientCliGgProtoInit
    /// </summary>
    public static void init()
    {
        MessageID["CLI_GG_Login_REQ"] = CLIGGPROTO_MSGID_OFFSET + 1;
            MessageID["GG_CLI_Login_ACK"] = CLIGGPROTO_MSGID_OFFSET + 2;
            MessageID["CLI_GG_SelectRole_REQ"] = CLIGGPROTO_MSGID_OFFSET + 3;
            MessageID["GG_CLI_SelectRole_ACK"] = CLIGGPROTO_MSGID_OFFSET + 4;
            MessageID["CLI_GG_CreateRole_REQ"] = CLIGGPROTO_MSGID_OFFSET + 5;
            MessageID["GG_CLI_CreateRole_ACK"] = CLIGGPROTO_MSGID_OFFSET + 6;
            MessageID["CLI_GG_DelRole_REQ"] = CLIGGPROTO_MSGID_OFFSET + 7;
            MessageID["GG_CLI_DelRole_ACK"] = CLIGGPROTO_MSGID_OFFSET + 8;
            MessageID["CLI_GG_ReselRole_REQ"] = CLIGGPROTO_MSGID_OFFSET + 9;
            MessageID["GG_CLI_ReselRole_ACK"] = CLIGGPROTO_MSGID_OFFSET + 10;
            MessageID["CLI_GG_UnDelRole_REQ"] = CLIGGPROTO_MSGID_OFFSET + 11;
            MessageID["GG_CLI_UnDelRole_ACK"] = CLIGGPROTO_MSGID_OFFSET + 12;
            MessageID["GG_CLI_KickOff_NTF"] = CLIGGPROTO_MSGID_OFFSET + 13;
            MessageID["CLI_GG_Logout_NTF"] = CLIGGPROTO_MSGID_OFFSET + 14;
            MessageID["GG_CLI_WaitQue_NTF"] = CLIGGPROTO_MSGID_OFFSET + 15;
            MessageID["CLI_GG_GS_MSG"] = CLIGGPROTO_MSGID_OFFSET + 16;
            MessageID["GS_GG_CLI_MSG"] = CLIGGPROTO_MSGID_OFFSET + 17;
        }

    #region 编解码函数

    public static byte[] encode(Int16 MsgID, PKG_BASE msgData)
    {
        if (MsgID <= CLIGGPROTO_MSGID_OFFSET || MsgID > CLIGGPROTO_MSGID_RANGE)
            return _netdata.ToBytes();

        _netdata.Reset();

        _netdata.WriteShort(MsgID);
        _netdata.WriteShort(0);
        _netdata.WriteByte(0);
        _netdata.WriteByte(0);

        //压入包体
        msgData.pack();

        //回填包体大小
        byte[] data = _netdata.ToBytes();
        // The body length excludes the six header bytes. Bits 8 to 15 go to index 2 and bits 0 to
        // 7 go to index 3, so the length is stored high byte first; for a 40-byte packet, nDataLen
        // is 34 and the two bytes are 0x00 and 0x22.
        UInt16 nDataLen = (UInt16)(_netdata.getLength() - 6);
        byte lowbyte = (byte)(nDataLen >> 8 & 0xff);
        byte highbyte = (byte)(nDataLen & 0xff);
        data[2] = lowbyte;
        data[3] = highbyte;
       
        return data;
    }

    public static PKG_BASE decode(int msgId, byte[] msg, int msgLen)
    {
        if (msgId <= CLIGGPROTO_MSGID_OFFSET || msgId > CLIGGPROTO_MSGID_RANGE)
            return null;

        _netdata.Reset();
        _netdata.Prepare(msg, msgLen);

        PKG_BASE data = null;

        // Case labels must be constants, so they repeat OFFSET + 2, 4, 6, 8, 10 and 12 by value
        // (21 to 31) and must be updated if the offset changes. ID 32, the kick-off notice,
        // returns null without reading; other in-range IDs such as 34 are logged and also return
        // null.
        switch (msgId)
        {
            case 21:
                data = new PKG_GG_CLI_Login_ACK();
                data.unPack();
                break;  
            case 23:
                data = new PKG_GG_CLI_SelectRole_ACK();
                data.unPack();
                break;
            case 25:
                data = new PKG_GG_CLI_CreateRole_ACK();
                data.unPack();
                break;
            case 27:
                data = new PKG_GG_CLI_DelRole_ACK();
                data.unPack();
                break;
            case 29:
                data = new PKG_GG_CLI_ReselRole_ACK();
                data.unPack();
                break;
            case 31:
                data = new PKG_GG_CLI_UnDelRole_ACK();
                data.unPack();
                break;
            case 32:
                break;
            default:
                Logger.LogError($"未处理unPack:{msgId}");
                break;
        }       
        return data;
    }

    public static Byte[] beatHeart()
    {
        // The heartbeat is a header only: ID 20000, which lies outside the login range, and a zero
        // body length.
        _netdata.Reset();

        _netdata.WriteShort(20000);
        _netdata.WriteShort(0);
        _netdata.WriteByte(0);
        _netdata.WriteByte(0);

        return _netdata.ToBytes();
    }

    #endregion
}
