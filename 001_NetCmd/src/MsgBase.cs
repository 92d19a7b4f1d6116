/*
 * Defines four protobuf message classes in the NetCmd namespace. EnterGsNotify carries a server
 * time, a version, an open-time string, several uint ids and counters, a signed time-zone offset
 * and a clientip string. ServerTime wraps a single ulong. ActivityInfo pairs a file name with a
 * byte payload and an int flag, and ActivityUpdate groups a list of ActivityInfo records under an
 * activity id. All four follow the same proto3 pattern: WriteTo and CalculateSize skip
 * default-valued fields and append preserved unknown fields, and MergeFrom(CodedInputStream) reads
 * tags until end of input. ActivityUpdate reads and writes its list through ActivityInfo.Parser,
 * so the two types change together.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

#region Messages
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed partial class EnterGsNotify : pb::IMessage<EnterGsNotify>
{
  /// <summary>
  /// Holds fields read from the wire whose tags this class does not recognise. They are kept so
  /// that re-serialising passes them through unchanged. Null means none were seen; every method
  /// here checks for null before use.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public EnterGsNotify Clone() {
    // Delegates to the copy constructor, so the clone has its own field values and its own copy of
    // the unknown-field set.
    return new EnterGsNotify(this);
  }

  /// <summary>Field number for the "server_time" field.</summary>
  public const int ServerTimeFieldNumber = 1;
  /// <summary>
  /// Proto3 scalar with no presence tracking: zero means "not set" and is never written to the
  /// wire.
  /// </summary>
  private ulong serverTime_;

  /// <summary>Field number for the "server_version" field.</summary>
  public const int ServerVersionFieldNumber = 2;
  private uint serverVersion_;

  /// <summary>Field number for the "server_open_time" field.</summary>
  public const int ServerOpenTimeFieldNumber = 3;
  /// <summary>
  /// Starts as the empty string rather than null, because Length is read without a null check in
  /// GetHashCode, WriteTo, CalculateSize and MergeFrom.
  /// </summary>
  private string serverOpenTime_ = "";

  /// <summary>Field number for the "clientfuncswitch" field.</summary>
  public const int ClientfuncswitchFieldNumber = 4;
  private uint clientfuncswitch_;

  /// <summary>Field number for the "mer_server_count" field.</summary>
  public const int MerServerCountFieldNumber = 5;
  private uint merServerCount_;

  /// <summary>Field number for the "server_id" field.</summary>
  public const int ServerIdFieldNumber = 6;
  private uint serverId_;

  /// <summary>Field number for the "kf_server_id" field.</summary>
  public const int KfServerIdFieldNumber = 7;
  private uint kfServerId_;

  /// <summary>Field number for the "time_zone_offset" field.</summary>
  public const int TimeZoneOffsetFieldNumber = 8;
  private int timeZoneOffset_;

  /// <summary>Field number for the "clientip" field.</summary>
  public const int ClientipFieldNumber = 9;
  private string clientip_ = "";

  /// <summary>
  /// One shared parser per type. Its factory builds an empty message, which the parser then fills
  /// through MergeFrom(CodedInputStream).
  /// </summary>
  private static readonly pb::MessageParser<EnterGsNotify> _parser = new pb::MessageParser<EnterGsNotify>(() => new EnterGsNotify());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<EnterGsNotify> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Reads entry 5 of the MessageTypes list in the shared NetcmdSunReflection file descriptor.
    get { return NetcmdSunReflection.Descriptor.MessageTypes[5]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public EnterGsNotify() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public EnterGsNotify(EnterGsNotify other) : this() {
    serverTime_ = other.serverTime_;
    serverVersion_ = other.serverVersion_;
    serverOpenTime_ = other.serverOpenTime_;
    clientfuncswitch_ = other.clientfuncswitch_;
    merServerCount_ = other.merServerCount_;
    serverId_ = other.serverId_;
    kfServerId_ = other.kfServerId_;
    timeZoneOffset_ = other.timeZoneOffset_;
    clientip_ = other.clientip_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ulong ServerTime {
    get { return serverTime_; }
    set {
      serverTime_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint ServerVersion {
    get { return serverVersion_; }
    set {
      serverVersion_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public string ServerOpenTime {
    get { return serverOpenTime_; }
    set {
      // Throws ArgumentNullException on null, which keeps the non-null invariant that the Length
      // checks rely on; assign "" to clear the field.
      serverOpenTime_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint Clientfuncswitch {
    get { return clientfuncswitch_; }
    set {
      clientfuncswitch_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint MerServerCount {
    get { return merServerCount_; }
    set {
      merServerCount_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint ServerId {
    get { return serverId_; }
    set {
      serverId_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint KfServerId {
    get { return kfServerId_; }
    set {
      kfServerId_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int TimeZoneOffset {
    get { return timeZoneOffset_; }
    set {
      timeZoneOffset_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public string Clientip {
    get { return clientip_; }
    set {
      clientip_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    // A cast with as turns any object of another type into null, so the typed overload returns
    // false for it.
    return Equals(other as EnterGsNotify);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(EnterGsNotify other) {
    // Null is never equal. The reference check that follows is only a shortcut for comparing an
    // instance with itself.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Compares field by field and stops at the first difference. Unknown fields take part too, so
    // two messages that differ only in unrecognised wire data are unequal.
    if (ServerTime != other.ServerTime) return false;
    if (ServerVersion != other.ServerVersion) return false;
    if (ServerOpenTime != other.ServerOpenTime) return false;
    if (Clientfuncswitch != other.Clientfuncswitch) return false;
    if (MerServerCount != other.MerServerCount) return false;
    if (ServerId != other.ServerId) return false;
    if (KfServerId != other.KfServerId) return false;
    if (TimeZoneOffset != other.TimeZoneOffset) return false;
    if (Clientip != other.Clientip) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    // Starts at 1 and XORs in the hash of each non-default field. Skipping defaults keeps the hash
    // consistent with Equals, since a zero field and an unset field hold the same value.
    int hash = 1;
    if (ServerTime != 0UL) hash ^= ServerTime.GetHashCode();
    if (ServerVersion != 0) hash ^= ServerVersion.GetHashCode();
    if (ServerOpenTime.Length != 0) hash ^= ServerOpenTime.GetHashCode();
    if (Clientfuncswitch != 0) hash ^= Clientfuncswitch.GetHashCode();
    if (MerServerCount != 0) hash ^= MerServerCount.GetHashCode();
    if (ServerId != 0) hash ^= ServerId.GetHashCode();
    if (KfServerId != 0) hash ^= KfServerId.GetHashCode();
    if (TimeZoneOffset != 0) hash ^= TimeZoneOffset.GetHashCode();
    if (Clientip.Length != 0) hash ^= Clientip.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    // Produces the JSON diagnostic form of the message, meant for logs and debugging, not for wire
    // exchange.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    // Each tag byte is the field number shifted left by three, ORed with the wire type. Field 1 as
    // a varint gives (1<<3)|0 = 8. Fields with their default value are omitted entirely.
    if (ServerTime != 0UL) {
      output.WriteRawTag(8);
      output.WriteUInt64(ServerTime);
    }
    if (ServerVersion != 0) {
      output.WriteRawTag(16);
      output.WriteUInt32(ServerVersion);
    }
    if (ServerOpenTime.Length != 0) {
      // Tag 26 is field 3 with wire type 2, (3<<3)|2. WriteString then emits the UTF-8 byte length
      // followed by the bytes.
      output.WriteRawTag(26);
      output.WriteString(ServerOpenTime);
    }
    if (Clientfuncswitch != 0) {
      output.WriteRawTag(32);
      output.WriteUInt32(Clientfuncswitch);
    }
    if (MerServerCount != 0) {
      output.WriteRawTag(40);
      output.WriteUInt32(MerServerCount);
    }
    if (ServerId != 0) {
      output.WriteRawTag(48);
      output.WriteUInt32(ServerId);
    }
    if (KfServerId != 0) {
      output.WriteRawTag(56);
      output.WriteUInt32(KfServerId);
    }
    if (TimeZoneOffset != 0) {
      // WriteInt32 sign-extends a negative value to 64 bits before varint encoding; a
      // TimeZoneOffset of -1 produces ten bytes after the tag byte 64.
      output.WriteRawTag(64);
      output.WriteInt32(TimeZoneOffset);
    }
    if (Clientip.Length != 0) {
      output.WriteRawTag(74);
      output.WriteString(Clientip);
    }
    // Unknown fields go last, after every known field, whatever order they arrived in.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    // Must agree byte for byte with WriteTo, since callers size buffers from it. Each known field
    // adds one tag byte, because every field number here is at most 15, plus its encoded value.
    int size = 0;
    if (ServerTime != 0UL) {
      // Example: a ServerTime of 300 needs a two-byte varint, so it adds 1 + 2 = 3 bytes.
      size += 1 + pb::CodedOutputStream.ComputeUInt64Size(ServerTime);
    }
    if (ServerVersion != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ServerVersion);
    }
    if (ServerOpenTime.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(ServerOpenTime);
    }
    if (Clientfuncswitch != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Clientfuncswitch);
    }
    if (MerServerCount != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MerServerCount);
    }
    if (ServerId != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ServerId);
    }
    if (KfServerId != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(KfServerId);
    }
    if (TimeZoneOffset != 0) {
      // Counts 10 bytes for any negative offset, matching the sign-extended encoding in WriteTo.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(TimeZoneOffset);
    }
    if (Clientip.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Clientip);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(EnterGsNotify other) {
    // A null source is ignored rather than rejected.
    if (other == null) {
      return;
    }
    // Copies only non-default values from other. A field cannot be reset to zero or "" through a
    // merge, and set values in this instance survive where other holds the default.
    if (other.ServerTime != 0UL) {
      ServerTime = other.ServerTime;
    }
    if (other.ServerVersion != 0) {
      ServerVersion = other.ServerVersion;
    }
    if (other.ServerOpenTime.Length != 0) {
      ServerOpenTime = other.ServerOpenTime;
    }
    if (other.Clientfuncswitch != 0) {
      Clientfuncswitch = other.Clientfuncswitch;
    }
    if (other.MerServerCount != 0) {
      MerServerCount = other.MerServerCount;
    }
    if (other.ServerId != 0) {
      ServerId = other.ServerId;
    }
    if (other.KfServerId != 0) {
      KfServerId = other.KfServerId;
    }
    if (other.TimeZoneOffset != 0) {
      TimeZoneOffset = other.TimeZoneOffset;
    }
    if (other.Clientip.Length != 0) {
      Clientip = other.Clientip;
    }
    // Merges rather than replaces the unknown-field sets, so fields preserved from both messages
    // are kept.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop. A field that appears more
    // than once is overwritten, so the last value wins.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Any unmatched tag, including a known field number sent with an unexpected wire type,
          // is stored in the unknown-field set instead of failing.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          ServerTime = input.ReadUInt64();
          break;
        }
        case 16: {
          ServerVersion = input.ReadUInt32();
          break;
        }
        case 26: {
          // ReadString decodes UTF-8; the property setter then applies its non-null check to the
          // result.
          ServerOpenTime = input.ReadString();
          break;
        }
        case 32: {
          Clientfuncswitch = input.ReadUInt32();
          break;
        }
        case 40: {
          MerServerCount = input.ReadUInt32();
          break;
        }
        case 48: {
          ServerId = input.ReadUInt32();
          break;
        }
        case 56: {
          KfServerId = input.ReadUInt32();
          break;
        }
        case 64: {
          TimeZoneOffset = input.ReadInt32();
          break;
        }
        case 74: {
          Clientip = input.ReadString();
          break;
        }
      }
    }
  }

}

[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed partial class ServerTime : pb::IMessage<ServerTime>
{
  /// <summary>
  /// Same unknown-field handling as EnterGsNotify: null until an unrecognised tag is read.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ServerTime Clone() {
    return new ServerTime(this);
  }

  /// <summary>Field number for the "time" field.</summary>
  public const int TimeFieldNumber = 1;
  private ulong time_;

  private static readonly pb::MessageParser<ServerTime> _parser = new pb::MessageParser<ServerTime>(() => new ServerTime());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<ServerTime> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Reads entry 6 of the shared descriptor's MessageTypes list.
    get { return NetcmdSunReflection.Descriptor.MessageTypes[6]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ServerTime() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ServerTime(ServerTime other) : this() {
    // Copies the single ulong; the unknown-field set is cloned so the two messages do not share
    // it.
    time_ = other.time_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ulong Time {
    get { return time_; }
    set {
      time_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as ServerTime);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(ServerTime other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // A Time of 0 and an unset Time compare equal, because proto3 does not tell them apart.
    if (Time != other.Time) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (Time != 0UL) hash ^= Time.GetHashCode();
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
    if (Time != 0UL) {
      // Tag 8 is field 1 as a varint. A Time of 0 produces no output at all, so an empty
      // ServerTime serialises to zero bytes.
      output.WriteRawTag(8);
      output.WriteUInt64(Time);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (Time != 0UL) {
      // Example: a Time of 1 adds 1 tag byte plus 1 value byte, for 2 bytes.
      size += 1 + pb::CodedOutputStream.ComputeUInt64Size(Time);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(ServerTime other) {
    if (other == null) {
      return;
    }
    // A zero Time in other leaves the current value in place.
    if (other.Time != 0UL) {
      Time = other.Time;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          // Each occurrence of tag 8 overwrites Time, so a repeated field keeps only its last
          // value.
          Time = input.ReadUInt64();
          break;
        }
      }
    }
  }

}

/// <summary>
/// 客户端标准文件数据结构
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed partial class ActivityInfo : pb::IMessage<ActivityInfo>
{
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ActivityInfo Clone() {
    return new ActivityInfo(this);
  }

  /// <summary>Field number for the "FileName" field.</summary>
  public const int FileNameFieldNumber = 1;
  /// <summary>
  /// Defaults to "" so that the Length checks elsewhere never see null.
  /// </summary>
  private string fileName_ = "";

  /// <summary>Field number for the "Content" field.</summary>
  public const int ContentFieldNumber = 2;
  /// <summary>
  /// Starts as the shared empty ByteString. ByteString is immutable, so sharing this instance
  /// across messages is harmless.
  /// </summary>
  private pb::ByteString content_ = pb::ByteString.Empty;

  /// <summary>Field number for the "EncodeFlag" field.</summary>
  public const int EncodeFlagFieldNumber = 3;
  private int encodeFlag_;

  private static readonly pb::MessageParser<ActivityInfo> _parser = new pb::MessageParser<ActivityInfo>(() => new ActivityInfo());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<ActivityInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Reads entry 7 of the shared descriptor's MessageTypes list.
    get { return NetcmdSunReflection.Descriptor.MessageTypes[7]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ActivityInfo() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ActivityInfo(ActivityInfo other) : this() {
    fileName_ = other.fileName_;
    // Shares the ByteString reference; because ByteString cannot be changed after creation, the
    // copy and the source cannot affect each other.
    content_ = other.content_;
    encodeFlag_ = other.encodeFlag_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public string FileName {
    get { return fileName_; }
    set {
      fileName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public pb::ByteString Content {
    get { return content_; }
    set {
      // Rejects null with ArgumentNullException; assign ByteString.Empty to clear the payload.
      content_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int EncodeFlag {
    get { return encodeFlag_; }
    set {
      encodeFlag_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as ActivityInfo);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(ActivityInfo other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (FileName != other.FileName) return false;
    // ByteString overloads != to compare contents, so two payloads with equal bytes are equal even
    // as separate instances.
    if (Content != other.Content) return false;
    if (EncodeFlag != other.EncodeFlag) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (FileName.Length != 0) hash ^= FileName.GetHashCode();
    // An empty payload is skipped, just as WriteTo skips it, so an empty Content and the default
    // hash the same.
    if (Content.Length != 0) hash ^= Content.GetHashCode();
    if (EncodeFlag != 0) hash ^= EncodeFlag.GetHashCode();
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
    if (FileName.Length != 0) {
      // Tag 10 is field 1 with wire type 2, (1<<3)|2, a length-prefixed string.
      output.WriteRawTag(10);
      output.WriteString(FileName);
    }
    if (Content.Length != 0) {
      output.WriteRawTag(18);
      // Tag 18 is field 2 with wire type 2. The raw bytes are written with a varint length prefix
      // and are not reinterpreted.
      output.WriteBytes(Content);
    }
    if (EncodeFlag != 0) {
      output.WriteRawTag(24);
      // Tag 24 is field 3 as a varint. A negative EncodeFlag costs ten value bytes, as with any
      // int32.
      output.WriteInt32(EncodeFlag);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (FileName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(FileName);
    }
    if (Content.Length != 0) {
      // ComputeBytesSize counts the length prefix plus the data. Example: a 200-byte Content takes
      // a 2-byte length prefix, so the field adds 1 + 2 + 200 = 203 bytes.
      size += 1 + pb::CodedOutputStream.ComputeBytesSize(Content);
    }
    if (EncodeFlag != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(EncodeFlag);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(ActivityInfo other) {
    if (other == null) {
      return;
    }
    if (other.FileName.Length != 0) {
      FileName = other.FileName;
    }
    // A non-empty payload in other replaces this one as a whole. Bytes are never appended or
    // concatenated.
    if (other.Content.Length != 0) {
      Content = other.Content;
    }
    if (other.EncodeFlag != 0) {
      EncodeFlag = other.EncodeFlag;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 10: {
          FileName = input.ReadString();
          break;
        }
        case 18: {
          // ReadBytes returns a new ByteString holding a copy of the length-prefixed data from the
          // stream.
          Content = input.ReadBytes();
          break;
        }
        case 24: {
          EncodeFlag = input.ReadInt32();
          break;
        }
      }
    }
  }

}

/// <summary>
/// 通用活动更新结构
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed partial class ActivityUpdate : pb::IMessage<ActivityUpdate>
{
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ActivityUpdate Clone() {
    return new ActivityUpdate(this);
  }

  /// <summary>Field number for the "ActivityID" field.</summary>
  public const int ActivityIDFieldNumber = 1;
  private uint activityID_;

  /// <summary>Field number for the "InfoList" field.</summary>
  public const int InfoListFieldNumber = 2;
  /// <summary>
  /// The codec writes each element with tag 18 (field 2, wire type 2) and reads each one through
  /// ActivityInfo.Parser, which ties this list to ActivityInfo's wire format.
  /// </summary>
  private static readonly pb::FieldCodec<global::NetCmd.ActivityInfo> _repeated_infoList_codec
      = pb::FieldCodec.ForMessage(18, global::NetCmd.ActivityInfo.Parser);
  /// <summary>
  /// Readonly and created up front, so InfoList is never null. Callers change its contents in
  /// place; they cannot swap the list.
  /// </summary>
  private readonly pbc::RepeatedField<global::NetCmd.ActivityInfo> infoList_ = new pbc::RepeatedField<global::NetCmd.ActivityInfo>();

  private static readonly pb::MessageParser<ActivityUpdate> _parser = new pb::MessageParser<ActivityUpdate>(() => new ActivityUpdate());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<ActivityUpdate> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Reads entry 8 of the shared descriptor's MessageTypes list.
    get { return NetcmdSunReflection.Descriptor.MessageTypes[8]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ActivityUpdate() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ActivityUpdate(ActivityUpdate other) : this() {
    activityID_ = other.activityID_;
    // Clones the RepeatedField, so adding to or removing from the copy's list leaves the source's
    // list unchanged.
    infoList_ = other.infoList_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint ActivityID {
    get { return activityID_; }
    set {
      activityID_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public pbc::RepeatedField<global::NetCmd.ActivityInfo> InfoList {
    // No setter: the list is replaced only by clearing it and adding entries to this same
    // instance.
    get { return infoList_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as ActivityUpdate);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(ActivityUpdate other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (ActivityID != other.ActivityID) return false;
    // Compares the lists element by element and in order. The same records in another order make
    // the messages unequal.
    if(!infoList_.Equals(other.infoList_)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (ActivityID != 0) hash ^= ActivityID.GetHashCode();
    // Always XORed in, even when the list is empty, because the list object itself is always
    // present.
    hash ^= infoList_.GetHashCode();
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
    if (ActivityID != 0) {
      output.WriteRawTag(8);
      output.WriteUInt32(ActivityID);
    }
    // Each element is written as its own tag-18 entry, holding that ActivityInfo's size followed
    // by its bytes; an empty list writes nothing.
    infoList_.WriteTo(output, _repeated_infoList_codec);
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (ActivityID != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ActivityID);
    }
    // Adds one tag byte, one length prefix and the ActivityInfo's own CalculateSize for every
    // element.
    size += infoList_.CalculateSize(_repeated_infoList_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(ActivityUpdate other) {
    if (other == null) {
      return;
    }
    if (other.ActivityID != 0) {
      ActivityID = other.ActivityID;
    }
    // Appends other's entries after the existing ones rather than replacing the list. Merging a
    // message with 3 records into one with 2 leaves 5.
    infoList_.Add(other.infoList_);
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          ActivityID = input.ReadUInt32();
          break;
        }
        case 18: {
          // Each tag-18 entry parses one ActivityInfo and appends it. Entries split across the
          // stream build up in arrival order, and reading the same input twice doubles the list.
          infoList_.AddEntriesFrom(input, _repeated_infoList_codec);
          break;
        }
      }
    }
  }

}

#endregion

}

#endregion Designer generated code
