/*
 * Defines two message types that serialize to and from the protocol-buffer wire format: ChatInfo,
 * with seventeen single-valued fields and three lists, and SetChatInfo, with four integers. Each
 * type writes itself with WriteTo, predicts its encoded length with CalculateSize, and rebuilds
 * itself from a CodedInputStream through MergeFrom. A number or string left at zero or empty is
 * skipped by writing, sizing, hashing and object merging, so on the wire an unset field looks the
 * same as one set to its default. Tags that neither type recognizes are kept in an UnknownFieldSet
 * and written back out, so a read followed by a write keeps them. WriteTo and CalculateSize must
 * agree field by field, because length-prefixed output relies on the computed size matching the
 * bytes actually written.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  /// <summary>
  /// Chat record whose field numbers 1 to 17 hold single values and 18 to 20 hold lists; each
  /// number appears both in its FieldNumber constant and in the raw tags inside WriteTo,
  /// CalculateSize and MergeFrom, so renumbering a field means changing all of these together.
  /// </summary>
  public sealed class ChatInfo : pb::IMessage<ChatInfo> {
    /// <summary>
    /// Shared parser whose factory builds an empty ChatInfo; parsing creates one through this
    /// factory and then fills it with MergeFrom(CodedInputStream).
    /// </summary>
    private static readonly pb::MessageParser<ChatInfo> _parser = new pb::MessageParser<ChatInfo>(() => new ChatInfo());
    /// <summary>
    /// Stays null until an unrecognized tag is read or merged in, which is why hashing, writing and
    /// sizing check it for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<ChatInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Reads entry 178 of the message list in NetcmdSunReflection's file descriptor; the index
      // must match this type's position there, or reflection and ToString would describe a
      // different message.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[178]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChatInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChatInfo(ChatInfo other) : this() {
      chatType_ = other.chatType_;
      fontColor_ = other.fontColor_;
      chatMsg_ = other.chatMsg_;
      sendMan_ = other.sendMan_;
      recieveMan_ = other.recieveMan_;
      sendLevel_ = other.sendLevel_;
      sendTeQuanLevel_ = other.sendTeQuanLevel_;
      chatAnnexe_ = other.chatAnnexe_;
      presys_ = other.presys_;
      mapid_ = other.mapid_;
      dupDirectType_ = other.dupDirectType_;
      sendTime_ = other.sendTime_;
      guildDuty_ = other.guildDuty_;
      sendPlayerID_ = other.sendPlayerID_;
      sendGuildName_ = other.sendGuildName_;
      sendGuildID_ = other.sendGuildID_;
      msgID_ = other.msgID_;
      argList_ = other.argList_.Clone();
      guildIDs_ = other.guildIDs_.Clone();
      playerIDs_ = other.playerIDs_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChatInfo Clone() {
      return new ChatInfo(this);
    }

    /// <summary>聊天类型</summary>
    public const int ChatTypeFieldNumber = 1;
    private int chatType_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int ChatType {
      get { return chatType_; }
      set {
        chatType_ = value;
      }
    }

    /// <summary>聊天字体颜色</summary>
    public const int FontColorFieldNumber = 2;
    private uint fontColor_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint FontColor {
      get { return fontColor_; }
      set {
        fontColor_ = value;
      }
    }

    /// <summary>聊天消息内容</summary>
    public const int ChatMsgFieldNumber = 3;
    private string chatMsg_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string ChatMsg {
      get { return chatMsg_; }
      set {
        // CheckNotNull throws on null, so every string field here holds at least an empty string;
        // the Length checks used in hashing, writing, sizing and merging depend on that.
        chatMsg_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>发送者名称</summary>
    public const int SendManFieldNumber = 4;
    private string sendMan_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string SendMan {
      get { return sendMan_; }
      set {
        sendMan_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>
    /// Wire tag for this field is 5 &lt;&lt; 3 | 2 = 42, meaning length-delimited, as used in
    /// WriteTo and MergeFrom.
    /// </summary>
    public const int RecieveManFieldNumber = 5;
    private string recieveMan_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string RecieveMan {
      get { return recieveMan_; }
      set {
        recieveMan_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>发送者等级</summary>
    public const int SendLevelFieldNumber = 6;
    private int sendLevel_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int SendLevel {
      get { return sendLevel_; }
      set {
        sendLevel_ = value;
      }
    }

    /// <summary>
    /// Encoded as a varint with tag 7 &lt;&lt; 3 | 0 = 56.
    /// </summary>
    public const int SendTeQuanLevelFieldNumber = 7;
    private int sendTeQuanLevel_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int SendTeQuanLevel {
      get { return sendTeQuanLevel_; }
      set {
        sendTeQuanLevel_ = value;
      }
    }

    /// <summary>
    /// Length-delimited string whose tag is 8 &lt;&lt; 3 | 2 = 66.
    /// </summary>
    public const int ChatAnnexeFieldNumber = 8;
    private string chatAnnexe_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string ChatAnnexe {
      get { return chatAnnexe_; }
      set {
        chatAnnexe_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>
    /// Varint field with tag 9 &lt;&lt; 3 = 72.
    /// </summary>
    public const int PresysFieldNumber = 9;
    private int presys_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Presys {
      get { return presys_; }
      set {
        presys_ = value;
      }
    }

    /// <summary>地图ID</summary>
    public const int MapidFieldNumber = 10;
    private string mapid_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Mapid {
      get { return mapid_; }
      set {
        mapid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>
    /// Varint field with tag 11 &lt;&lt; 3 = 88.
    /// </summary>
    public const int DupDirectTypeFieldNumber = 11;
    private int dupDirectType_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int DupDirectType {
      get { return dupDirectType_; }
      set {
        dupDirectType_ = value;
      }
    }

    /// <summary>发送时间</summary>
    public const int SendTimeFieldNumber = 12;
    private uint sendTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint SendTime {
      get { return sendTime_; }
      set {
        sendTime_ = value;
      }
    }

    /// <summary>
    /// Varint field with tag 13 &lt;&lt; 3 = 104, the last field number with a one-byte tag apart
    /// from 14 and 15.
    /// </summary>
    public const int GuildDutyFieldNumber = 13;
    private int guildDuty_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int GuildDuty {
      get { return guildDuty_; }
      set {
        guildDuty_ = value;
      }
    }

    /// <summary>角色UID</summary>
    public const int SendPlayerIDFieldNumber = 14;
    private ulong sendPlayerID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ulong SendPlayerID {
      get { return sendPlayerID_; }
      set {
        sendPlayerID_ = value;
      }
    }

    /// <summary>公会名称</summary>
    public const int SendGuildNameFieldNumber = 15;
    private string sendGuildName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string SendGuildName {
      get { return sendGuildName_; }
      set {
        sendGuildName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>发送方公会id</summary>
    public const int SendGuildIDFieldNumber = 16;
    private uint sendGuildID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint SendGuildID {
      get { return sendGuildID_; }
      set {
        sendGuildID_ = value;
      }
    }

    /// <summary>
    /// Field 17 needs a two-byte tag, written as bytes 136, 1 and read back by ReadTag as the
    /// single value 136.
    /// </summary>
    public const int MsgIDFieldNumber = 17;
    private uint msgID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint MsgID {
      get { return msgID_; }
      set {
        msgID_ = value;
      }
    }

    public const int ArgListFieldNumber = 18;
    /// <summary>
    /// The value 146 is 18 &lt;&lt; 3 | 2; strings cannot be packed, so every list element is
    /// written as its own tag, length and bytes.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_argList_codec
        = pb::FieldCodec.ForString(146);
    /// <summary>
    /// Readonly, with a getter and no setter, so callers change the live list in place and the copy
    /// constructor must clone it rather than share it.
    /// </summary>
    private readonly pbc::RepeatedField<string> argList_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::RepeatedField<string> ArgList {
      get { return argList_; }
    }

    /// <summary>公会id</summary>
    public const int GuildIDsFieldNumber = 19;
    /// <summary>
    /// The value 154 is 19 &lt;&lt; 3 | 2, the packed form, so WriteTo emits all ids as one
    /// length-prefixed block of varints instead of one tag per id.
    /// </summary>
    private static readonly pb::FieldCodec<uint> _repeated_guildIDs_codec
        = pb::FieldCodec.ForUInt32(154);
    private readonly pbc::RepeatedField<uint> guildIDs_ = new pbc::RepeatedField<uint>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::RepeatedField<uint> GuildIDs {
      get { return guildIDs_; }
    }

    /// <summary>角色UID</summary>
    public const int PlayerIDsFieldNumber = 20;
    /// <summary>
    /// The value 162 is 20 &lt;&lt; 3 | 2; these ulong ids are written packed, like the guild ids.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_playerIDs_codec
        = pb::FieldCodec.ForUInt64(162);
    private readonly pbc::RepeatedField<ulong> playerIDs_ = new pbc::RepeatedField<ulong>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::RepeatedField<ulong> PlayerIDs {
      get { return playerIDs_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      // The as-cast turns null or any object of another type into null, which the typed overload
      // then reports as unequal.
      return Equals(other as ChatInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(ChatInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // String fields use ==, which compares contents, not references.
      if (ChatType != other.ChatType) return false;
      if (FontColor != other.FontColor) return false;
      if (ChatMsg != other.ChatMsg) return false;
      if (SendMan != other.SendMan) return false;
      if (RecieveMan != other.RecieveMan) return false;
      if (SendLevel != other.SendLevel) return false;
      if (SendTeQuanLevel != other.SendTeQuanLevel) return false;
      if (ChatAnnexe != other.ChatAnnexe) return false;
      if (Presys != other.Presys) return false;
      if (Mapid != other.Mapid) return false;
      if (DupDirectType != other.DupDirectType) return false;
      if (SendTime != other.SendTime) return false;
      if (GuildDuty != other.GuildDuty) return false;
      if (SendPlayerID != other.SendPlayerID) return false;
      if (SendGuildName != other.SendGuildName) return false;
      if (SendGuildID != other.SendGuildID) return false;
      if (MsgID != other.MsgID) return false;
      // Lists compare element by element in order, so the same ids in a different order make two
      // messages unequal.
      if(!argList_.Equals(other.argList_)) return false;
      if(!guildIDs_.Equals(other.guildIDs_)) return false;
      if(!playerIDs_.Equals(other.playerIDs_)) return false;
      // The static object.Equals counts two null unknown sets as equal, so messages without
      // unknown data compare on their known fields alone.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each field that is not at its default. Since
      // Int32.GetHashCode returns the value itself, a message whose only non-default field is
      // ChatType = 3 hashes to 1 ^ 3 = 2.
      int hash = 1;
      if (ChatType != 0) hash ^= ChatType.GetHashCode();
      if (FontColor != 0) hash ^= FontColor.GetHashCode();
      if (ChatMsg.Length != 0) hash ^= ChatMsg.GetHashCode();
      if (SendMan.Length != 0) hash ^= SendMan.GetHashCode();
      if (RecieveMan.Length != 0) hash ^= RecieveMan.GetHashCode();
      if (SendLevel != 0) hash ^= SendLevel.GetHashCode();
      if (SendTeQuanLevel != 0) hash ^= SendTeQuanLevel.GetHashCode();
      if (ChatAnnexe.Length != 0) hash ^= ChatAnnexe.GetHashCode();
      if (Presys != 0) hash ^= Presys.GetHashCode();
      if (Mapid.Length != 0) hash ^= Mapid.GetHashCode();
      if (DupDirectType != 0) hash ^= DupDirectType.GetHashCode();
      if (SendTime != 0) hash ^= SendTime.GetHashCode();
      if (GuildDuty != 0) hash ^= GuildDuty.GetHashCode();
      if (SendPlayerID != 0UL) hash ^= SendPlayerID.GetHashCode();
      if (SendGuildName.Length != 0) hash ^= SendGuildName.GetHashCode();
      if (SendGuildID != 0) hash ^= SendGuildID.GetHashCode();
      if (MsgID != 0) hash ^= MsgID.GetHashCode();
      // Lists are mixed in even when empty, with no default check like the one the scalar fields
      // use.
      hash ^= argList_.GetHashCode();
      hash ^= guildIDs_.GetHashCode();
      hash ^= playerIDs_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      // Produces JSON through the descriptor, so a wrong Descriptor index would also garble this
      // text.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // Fields are written in ascending number order, and each is written only when it differs
      // from its default. A one-byte tag is field << 3 | wire type: 8 means field 1 as a varint,
      // and 26 means field 3 as length-delimited.
      if (ChatType != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(ChatType);
      }
      if (FontColor != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(FontColor);
      }
      if (ChatMsg.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(ChatMsg);
      }
      if (SendMan.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(SendMan);
      }
      if (RecieveMan.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(RecieveMan);
      }
      if (SendLevel != 0) {
        output.WriteRawTag(48);
        output.WriteInt32(SendLevel);
      }
      if (SendTeQuanLevel != 0) {
        output.WriteRawTag(56);
        output.WriteInt32(SendTeQuanLevel);
      }
      if (ChatAnnexe.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(ChatAnnexe);
      }
      if (Presys != 0) {
        output.WriteRawTag(72);
        output.WriteInt32(Presys);
      }
      if (Mapid.Length != 0) {
        output.WriteRawTag(82);
        output.WriteString(Mapid);
      }
      if (DupDirectType != 0) {
        output.WriteRawTag(88);
        output.WriteInt32(DupDirectType);
      }
      if (SendTime != 0) {
        output.WriteRawTag(96);
        output.WriteUInt32(SendTime);
      }
      if (GuildDuty != 0) {
        output.WriteRawTag(104);
        output.WriteInt32(GuildDuty);
      }
      if (SendPlayerID != 0UL) {
        output.WriteRawTag(112);
        output.WriteUInt64(SendPlayerID);
      }
      if (SendGuildName.Length != 0) {
        output.WriteRawTag(122);
        output.WriteString(SendGuildName);
      }
      if (SendGuildID != 0) {
        // Field 16 gives 16 << 3 = 128, which needs more than seven bits, so the tag is a two-byte
        // varint: 0x80 with its continuation bit set, followed by 0x01.
        output.WriteRawTag(128, 1);
        output.WriteUInt32(SendGuildID);
      }
      if (MsgID != 0) {
        output.WriteRawTag(136, 1);
        output.WriteUInt32(MsgID);
      }
      // Lists come after all single fields, and an empty list writes nothing.
      argList_.WriteTo(output, _repeated_argList_codec);
      guildIDs_.WriteTo(output, _repeated_guildIDs_codec);
      playerIDs_.WriteTo(output, _repeated_playerIDs_codec);
      // Unknown fields are written last, so data this type did not recognize survives
      // re-serialization, placed after the known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      // Mirrors WriteTo one field at a time. Fields 1 to 15 pay one tag byte plus the value's
      // varint size; ChatType 300 costs 1 + 2 = 3 bytes, and a negative int32 such as -1 costs 1 +
      // 10, because negatives are sign-extended to 64 bits before encoding.
      int size = 0;
      if (ChatType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ChatType);
      }
      if (FontColor != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(FontColor);
      }
      if (ChatMsg.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ChatMsg);
      }
      if (SendMan.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SendMan);
      }
      if (RecieveMan.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(RecieveMan);
      }
      if (SendLevel != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(SendLevel);
      }
      if (SendTeQuanLevel != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(SendTeQuanLevel);
      }
      if (ChatAnnexe.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ChatAnnexe);
      }
      if (Presys != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Presys);
      }
      if (Mapid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Mapid);
      }
      if (DupDirectType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(DupDirectType);
      }
      if (SendTime != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SendTime);
      }
      if (GuildDuty != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(GuildDuty);
      }
      if (SendPlayerID != 0UL) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(SendPlayerID);
      }
      if (SendGuildName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SendGuildName);
      }
      if (SendGuildID != 0) {
        // The 2 counts the two-byte tag that WriteTo emits for fields 16 and 17.
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(SendGuildID);
      }
      if (MsgID != 0) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(MsgID);
      }
      // Each list's size already includes its tags and, for the packed lists, the length prefix.
      size += argList_.CalculateSize(_repeated_argList_codec);
      size += guildIDs_.CalculateSize(_repeated_guildIDs_codec);
      size += playerIDs_.CalculateSize(_repeated_playerIDs_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(ChatInfo other) {
      // Merging null does nothing. A non-default value from other overwrites this one, so a merge
      // can never reset a field to zero or empty.
      if (other == null) {
        return;
      }
      if (other.ChatType != 0) {
        ChatType = other.ChatType;
      }
      if (other.FontColor != 0) {
        FontColor = other.FontColor;
      }
      if (other.ChatMsg.Length != 0) {
        ChatMsg = other.ChatMsg;
      }
      if (other.SendMan.Length != 0) {
        SendMan = other.SendMan;
      }
      if (other.RecieveMan.Length != 0) {
        RecieveMan = other.RecieveMan;
      }
      if (other.SendLevel != 0) {
        SendLevel = other.SendLevel;
      }
      if (other.SendTeQuanLevel != 0) {
        SendTeQuanLevel = other.SendTeQuanLevel;
      }
      if (other.ChatAnnexe.Length != 0) {
        ChatAnnexe = other.ChatAnnexe;
      }
      if (other.Presys != 0) {
        Presys = other.Presys;
      }
      if (other.Mapid.Length != 0) {
        Mapid = other.Mapid;
      }
      if (other.DupDirectType != 0) {
        DupDirectType = other.DupDirectType;
      }
      if (other.SendTime != 0) {
        SendTime = other.SendTime;
      }
      if (other.GuildDuty != 0) {
        GuildDuty = other.GuildDuty;
      }
      if (other.SendPlayerID != 0UL) {
        SendPlayerID = other.SendPlayerID;
      }
      if (other.SendGuildName.Length != 0) {
        SendGuildName = other.SendGuildName;
      }
      if (other.SendGuildID != 0) {
        SendGuildID = other.SendGuildID;
      }
      if (other.MsgID != 0) {
        MsgID = other.MsgID;
      }
      // Lists are appended, not replaced, so merging the same message twice duplicates its list
      // entries.
      argList_.Add(other.argList_);
      guildIDs_.Add(other.guildIDs_);
      playerIDs_.Add(other.playerIDs_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop. For a single-valued field the last occurrence wins, while lists keep accumulating.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          // Any tag not listed below, including a known field number arriving with an unexpected
          // wire type (for example 10, which is field 1 as length-delimited), is stored as an
          // unknown field rather than dropped.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            ChatType = input.ReadInt32();
            break;
          }
          case 16: {
            FontColor = input.ReadUInt32();
            break;
          }
          case 26: {
            ChatMsg = input.ReadString();
            break;
          }
          case 34: {
            SendMan = input.ReadString();
            break;
          }
          case 42: {
            RecieveMan = input.ReadString();
            break;
          }
          case 48: {
            SendLevel = input.ReadInt32();
            break;
          }
          case 56: {
            SendTeQuanLevel = input.ReadInt32();
            break;
          }
          case 66: {
            ChatAnnexe = input.ReadString();
            break;
          }
          case 72: {
            Presys = input.ReadInt32();
            break;
          }
          case 82: {
            Mapid = input.ReadString();
            break;
          }
          case 88: {
            DupDirectType = input.ReadInt32();
            break;
          }
          case 96: {
            SendTime = input.ReadUInt32();
            break;
          }
          case 104: {
            GuildDuty = input.ReadInt32();
            break;
          }
          case 112: {
            SendPlayerID = input.ReadUInt64();
            break;
          }
          case 122: {
            SendGuildName = input.ReadString();
            break;
          }
          // This is the two-byte tag 128, 1 from WriteTo, which ReadTag decodes to 128.
          case 128: {
            SendGuildID = input.ReadUInt32();
            break;
          }
          case 136: {
            MsgID = input.ReadUInt32();
            break;
          }
          // Only the length-delimited tag appears here, since each string entry arrives with its
          // own tag.
          case 146: {
            argList_.AddEntriesFrom(input, _repeated_argList_codec);
            break;
          }
          // Both 152 (field 19 as a single varint) and 154 (field 19 as a packed block) are
          // accepted; AddEntriesFrom chooses how to read from the tag's wire type, so either
          // encoding is understood.
          case 152:
          case 154: {
            guildIDs_.AddEntriesFrom(input, _repeated_guildIDs_codec);
            break;
          }
          // Like the guild ids, 160 reads one unpacked ulong and 162 reads a packed block.
          case 160:
          case 162: {
            playerIDs_.AddEntriesFrom(input, _repeated_playerIDs_codec);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Four int32 fields numbered 1 to 4, with no lists, handled by the same write, size, merge and
  /// parse pattern as ChatInfo.
  /// </summary>
  public sealed class SetChatInfo : pb::IMessage<SetChatInfo> {
    private static readonly pb::MessageParser<SetChatInfo> _parser = new pb::MessageParser<SetChatInfo>(() => new SetChatInfo());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<SetChatInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Entry 179, the next one after ChatInfo's, in the same descriptor list.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[179]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public SetChatInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public SetChatInfo(SetChatInfo other) : this() {
      headIcon_ = other.headIcon_;
      frameIcon_ = other.frameIcon_;
      bubbleId_ = other.bubbleId_;
      result_ = other.result_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public SetChatInfo Clone() {
      return new SetChatInfo(this);
    }

    /// <summary>头像</summary>
    public const int HeadIconFieldNumber = 1;
    private int headIcon_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int HeadIcon {
      get { return headIcon_; }
      set {
        headIcon_ = value;
      }
    }

    /// <summary>头像框</summary>
    public const int FrameIconFieldNumber = 2;
    private int frameIcon_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int FrameIcon {
      get { return frameIcon_; }
      set {
        frameIcon_ = value;
      }
    }

    /// <summary>聊天泡泡</summary>
    public const int BubbleIdFieldNumber = 3;
    private int bubbleId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int BubbleId {
      get { return bubbleId_; }
      set {
        bubbleId_ = value;
      }
    }

    /// <summary>
    /// Varint field with tag 4 &lt;&lt; 3 = 32, the last of the four tags in WriteTo.
    /// </summary>
    public const int ResultFieldNumber = 4;
    private int result_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Result {
      get { return result_; }
      set {
        result_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as SetChatInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(SetChatInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (HeadIcon != other.HeadIcon) return false;
      if (FrameIcon != other.FrameIcon) return false;
      if (BubbleId != other.BubbleId) return false;
      if (Result != other.Result) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Uses the same XOR scheme as ChatInfo; with all four fields zero and no unknown data, the
      // hash stays 1.
      int hash = 1;
      if (HeadIcon != 0) hash ^= HeadIcon.GetHashCode();
      if (FrameIcon != 0) hash ^= FrameIcon.GetHashCode();
      if (BubbleId != 0) hash ^= BubbleId.GetHashCode();
      if (Result != 0) hash ^= Result.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // Tags 8, 16, 24 and 32 are fields 1 to 4 as varints; a message with all four at zero and no
      // unknown fields writes no bytes at all.
      if (HeadIcon != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(HeadIcon);
      }
      if (FrameIcon != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(FrameIcon);
      }
      if (BubbleId != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(BubbleId);
      }
      if (Result != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(Result);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      // Each field set to a value from 0 to 127 costs two bytes, one for the tag and one for the
      // value; HeadIcon = 5 with the rest at zero gives a size of 2.
      int size = 0;
      if (HeadIcon != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(HeadIcon);
      }
      if (FrameIcon != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(FrameIcon);
      }
      if (BubbleId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(BubbleId);
      }
      if (Result != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Result);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(SetChatInfo other) {
      // Zero in other is treated as unset, so merging cannot clear a value already set here.
      if (other == null) {
        return;
      }
      if (other.HeadIcon != 0) {
        HeadIcon = other.HeadIcon;
      }
      if (other.FrameIcon != 0) {
        FrameIcon = other.FrameIcon;
      }
      if (other.BubbleId != 0) {
        BubbleId = other.BubbleId;
      }
      if (other.Result != 0) {
        Result = other.Result;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Reads until ReadTag returns 0; the four known tags overwrite their fields, and anything
      // else goes to the unknown set.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            HeadIcon = input.ReadInt32();
            break;
          }
          case 16: {
            FrameIcon = input.ReadInt32();
            break;
          }
          case 24: {
            BubbleId = input.ReadInt32();
            break;
          }
          case 32: {
            Result = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
