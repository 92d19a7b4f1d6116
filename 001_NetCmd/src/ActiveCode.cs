#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  /// <summary>
  /// 激活码操作
  /// </summary>
  public sealed class ActiveCode : pb::IMessage<ActiveCode>
      , pb::IDeepCloneable<ActiveCode> {
    /// <summary>
    /// The factory builds an empty ActiveCode for each parse, so Parser.ParseFrom starts from
    /// all-default fields and fills them through MergeFrom(CodedInputStream).
    /// </summary>
    private static readonly pb::MessageParser<ActiveCode> _parser = new pb::MessageParser<ActiveCode>(() => new ActiveCode());
    /// <summary>
    /// Stays null until a tag this class does not handle is read, which is why every method that
    /// uses it checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<ActiveCode> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Position 197 in the shared MessageTypes list must match this message's place in the
      // schema; a shifted index would give reflection and JSON formatting another message's
      // descriptor.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[197]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // The explicit interface member returns the static descriptor, so type-level and
      // instance-level access yield the same object.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public ActiveCode() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public ActiveCode(ActiveCode other) : this() {
      // Strings are immutable and the other fields are value types, so plain assignment gives an
      // independent copy; only the unknown field set needs its own Clone.
      code_ = other.code_;
      clienttype_ = other.clienttype_;
      sendtype_ = other.sendtype_;
      result_ = other.result_;
      errMsg_ = other.errMsg_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public ActiveCode Clone() {
      // Satisfies IDeepCloneable by routing through the copy constructor.
      return new ActiveCode(this);
    }

    /// <summary>Field number for the "code" field.</summary>
    public const int CodeFieldNumber = 1;
    /// <summary>
    /// Starts as the empty string rather than null, and the setter rejects null, so the Length
    /// checks in WriteTo, CalculateSize and GetHashCode never meet a null.
    /// </summary>
    private string code_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string Code {
      get { return code_; }
      set {
        // CheckNotNull throws ArgumentNullException on null, so an unset string is always
        // represented as "", which is never put on the wire.
        code_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "clienttype" field.</summary>
    public const int ClienttypeFieldNumber = 2;
    /// <summary>
    /// Zero is both the default and the "not sent" value: WriteTo skips it, so after a round trip
    /// an explicit 0 and an unset field cannot be told apart.
    /// </summary>
    private int clienttype_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int Clienttype {
      get { return clienttype_; }
      set {
        clienttype_ = value;
      }
    }

    /// <summary>Field number for the "sendtype" field.</summary>
    public const int SendtypeFieldNumber = 3;
    private int sendtype_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int Sendtype {
      get { return sendtype_; }
      set {
        sendtype_ = value;
      }
    }

    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 4;
    private int result_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int Result {
      get { return result_; }
      set {
        result_ = value;
      }
    }

    /// <summary>Field number for the "errMsg" field.</summary>
    public const int ErrMsgFieldNumber = 5;
    private string errMsg_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string ErrMsg {
      get { return errMsg_; }
      set {
        errMsg_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      // The as cast yields null for null or for any other type, and the typed overload turns that
      // null into false.
      return Equals(other as ActiveCode);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(ActiveCode other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // String != compares by value, so two separately parsed messages with the same text are
      // equal.
      if (Code != other.Code) return false;
      if (Clienttype != other.Clienttype) return false;
      if (Sendtype != other.Sendtype) return false;
      if (Result != other.Result) return false;
      if (ErrMsg != other.ErrMsg) return false;
      // The static object.Equals returns true when both sets are null and otherwise defers to the
      // set's own Equals, so unknown wire data also takes part in equality.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only non-default fields, mirroring what WriteTo sends. Because
      // int.GetHashCode returns the value itself, Clienttype 3 and Sendtype 3 cancel each other
      // and yield 1, the same hash as an empty message; Equals still tells them apart.
      int hash = 1;
      if (Code.Length != 0) hash ^= Code.GetHashCode();
      if (Clienttype != 0) hash ^= Clienttype.GetHashCode();
      if (Sendtype != 0) hash ^= Sendtype.GetHashCode();
      if (Result != 0) hash ^= Result.GetHashCode();
      if (ErrMsg.Length != 0) hash ^= ErrMsg.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      // Renders the message as JSON text through the library's diagnostic formatter, meant for
      // logs and debugging rather than for the wire.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      // Tag 10 is field 1 shifted left by 3 with wire type 2, length-delimited: (1 << 3) | 2 = 10.
      // The string follows as a length prefix and its UTF-8 bytes.
      if (Code.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Code);
      }
      if (Clienttype != 0) {
        // Tag 16 is (2 << 3) | 0, a varint. A negative Int32 is sign-extended and takes 10 bytes
        // on the wire.
        output.WriteRawTag(16);
        output.WriteInt32(Clienttype);
      }
      if (Sendtype != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Sendtype);
      }
      if (Result != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(Result);
      }
      if (ErrMsg.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(ErrMsg);
      }
      // Unknown fields are written after the known ones, so known fields always leave in ascending
      // field-number order, whatever order they arrived in.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      // Must agree condition for condition with WriteTo, or a caller that sizes a buffer first
      // will get a short or padded buffer. Each leading 1 is the one-byte tag, valid because every
      // field number here is below 16. Example: Code "ab" gives ComputeStringSize 1 length byte +
      // 2 = 3, plus the tag, 4 bytes.
      int size = 0;
      if (Code.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Code);
      }
      if (Clienttype != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Clienttype);
      }
      if (Sendtype != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Sendtype);
      }
      if (Result != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Result);
      }
      if (ErrMsg.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ErrMsg);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(ActiveCode other) {
      // Merging null is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // Only non-default values overwrite, so merging a message whose Result is 0 keeps this
      // Result; MergeFrom can never reset a field to its default.
      if (other.Code.Length != 0) {
        Code = other.Code;
      }
      if (other.Clienttype != 0) {
        Clienttype = other.Clienttype;
      }
      if (other.Sendtype != 0) {
        Sendtype = other.Sendtype;
      }
      if (other.Result != 0) {
        Result = other.Result;
      }
      if (other.ErrMsg.Length != 0) {
        ErrMsg = other.ErrMsg;
      }
      // Combines both unknown sets into the result, which still works when this side is null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. A tag seen twice is simply
      // assigned again, so the last value wins.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // A known field number sent with another wire type has a different tag, for example
            // field 1 as a varint is tag 8 rather than 10, so it falls here and is kept as unknown
            // instead of being misread.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            // ReadString reads a varint length and then that many UTF-8 bytes, assigning through
            // the property so the not-null rule holds.
            Code = input.ReadString();
            break;
          }
          case 16: {
            Clienttype = input.ReadInt32();
            break;
          }
          case 24: {
            Sendtype = input.ReadInt32();
            break;
          }
          case 32: {
            Result = input.ReadInt32();
            break;
          }
          case 42: {
            ErrMsg = input.ReadString();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// 发送端转业务ID
  /// </summary>
  public sealed class TransMap : pb::IMessage<TransMap>
      , pb::IDeepCloneable<TransMap> {
    /// <summary>
    /// Same parser pattern as ActiveCode: each parse starts from a fresh, all-default TransMap.
    /// </summary>
    private static readonly pb::MessageParser<TransMap> _parser = new pb::MessageParser<TransMap>(() => new TransMap());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<TransMap> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Index 198 must follow the schema order of the shared descriptor, just like the other
      // classes here.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[198]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public TransMap() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public TransMap(TransMap other) : this() {
      // TransID is a value type, so assignment copies it; the unknown set is cloned so the two
      // instances share no mutable state.
      transID_ = other.transID_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public TransMap Clone() {
      return new TransMap(this);
    }

    /// <summary>Field number for the "TransID" field.</summary>
    public const int TransIDFieldNumber = 1;
    /// <summary>
    /// Unsigned 32-bit value encoded as a plain varint, with no sign extension.
    /// </summary>
    private uint transID_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint TransID {
      get { return transID_; }
      set {
        transID_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as TransMap);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(TransMap other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (TransID != other.TransID) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      int hash = 1;
      // uint.GetHashCode returns the same bits as an int, so the hash is 1 XOR TransID whenever
      // TransID is non-zero and there are no unknown fields.
      if (TransID != 0) hash ^= TransID.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      if (TransID != 0) {
        // Tag 8 is (1 << 3) | 0: field 1 as a varint.
        output.WriteRawTag(8);
        output.WriteUInt32(TransID);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      if (TransID != 0) {
        // Example: TransID 300 needs 9 bits, so its varint takes 2 bytes; with the tag, the size
        // is 3.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(TransID);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(TransMap other) {
      if (other == null) {
        return;
      }
      // A TransID of 0 in the source never overwrites a non-zero TransID here.
      if (other.TransID != 0) {
        TransID = other.TransID;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            // Only tag 8 maps to TransID; any other tag, including field 1 with another wire type,
            // goes to the unknown set.
            TransID = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// 后台登录信息
  /// </summary>
  public sealed class LogonInfo : pb::IMessage<LogonInfo>
      , pb::IDeepCloneable<LogonInfo> {
    /// <summary>
    /// Each parse starts from an empty LogonInfo whose four strings are "" and whose flag is false.
    /// </summary>
    private static readonly pb::MessageParser<LogonInfo> _parser = new pb::MessageParser<LogonInfo>(() => new LogonInfo());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<LogonInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Index 199 in the shared descriptor list.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[199]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public LogonInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public LogonInfo(LogonInfo other) : this() {
      // Four immutable strings and a bool are copied by assignment; only the unknown set needs a
      // Clone.
      packInfo_ = other.packInfo_;
      userType_ = other.userType_;
      areaName_ = other.areaName_;
      deviceId_ = other.deviceId_;
      isSendMoveToSelf_ = other.isSendMoveToSelf_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public LogonInfo Clone() {
      return new LogonInfo(this);
    }

    /// <summary>Field number for the "packInfo" field.</summary>
    public const int PackInfoFieldNumber = 1;
    /// <summary>
    /// Like all the string fields in this class, it starts as "" and the setter refuses null, so
    /// the Length checks never dereference null.
    /// </summary>
    private string packInfo_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string PackInfo {
      get { return packInfo_; }
      set {
        packInfo_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "userType" field.</summary>
    public const int UserTypeFieldNumber = 2;
    private string userType_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string UserType {
      get { return userType_; }
      set {
        userType_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "areaName" field.</summary>
    public const int AreaNameFieldNumber = 3;
    private string areaName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string AreaName {
      get { return areaName_; }
      set {
        areaName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "deviceId" field.</summary>
    public const int DeviceIdFieldNumber = 4;
    private string deviceId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string DeviceId {
      get { return deviceId_; }
      set {
        deviceId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "isSendMoveToSelf" field.</summary>
    public const int IsSendMoveToSelfFieldNumber = 5;
    /// <summary>
    /// False is both the default and the "not sent" value, so a false flag never appears on the
    /// wire.
    /// </summary>
    private bool isSendMoveToSelf_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool IsSendMoveToSelf {
      get { return isSendMoveToSelf_; }
      set {
        isSendMoveToSelf_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as LogonInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(LogonInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (PackInfo != other.PackInfo) return false;
      if (UserType != other.UserType) return false;
      if (AreaName != other.AreaName) return false;
      if (DeviceId != other.DeviceId) return false;
      if (IsSendMoveToSelf != other.IsSendMoveToSelf) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      int hash = 1;
      if (PackInfo.Length != 0) hash ^= PackInfo.GetHashCode();
      if (UserType.Length != 0) hash ^= UserType.GetHashCode();
      if (AreaName.Length != 0) hash ^= AreaName.GetHashCode();
      if (DeviceId.Length != 0) hash ^= DeviceId.GetHashCode();
      // Skipping false keeps the hash equal for an unset and an explicitly false flag, matching
      // Equals, which sees both as false.
      if (IsSendMoveToSelf != false) hash ^= IsSendMoveToSelf.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      if (PackInfo.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(PackInfo);
      }
      if (UserType.Length != 0) {
        // Tags 18, 26 and 34 are fields 2, 3 and 4 with wire type 2: (2 << 3) | 2 = 18, (3 << 3) |
        // 2 = 26, (4 << 3) | 2 = 34.
        output.WriteRawTag(18);
        output.WriteString(UserType);
      }
      if (AreaName.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(AreaName);
      }
      if (DeviceId.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(DeviceId);
      }
      if (IsSendMoveToSelf != false) {
        // Tag 40 is (5 << 3) | 0: field 5 as a varint holding 1 for true.
        output.WriteRawTag(40);
        output.WriteBool(IsSendMoveToSelf);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      if (PackInfo.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PackInfo);
      }
      if (UserType.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(UserType);
      }
      if (AreaName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AreaName);
      }
      if (DeviceId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DeviceId);
      }
      if (IsSendMoveToSelf != false) {
        // A true bool is always one tag byte plus one value byte, so no size call is needed.
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(LogonInfo other) {
      if (other == null) {
        return;
      }
      if (other.PackInfo.Length != 0) {
        PackInfo = other.PackInfo;
      }
      if (other.UserType.Length != 0) {
        UserType = other.UserType;
      }
      if (other.AreaName.Length != 0) {
        AreaName = other.AreaName;
      }
      if (other.DeviceId.Length != 0) {
        DeviceId = other.DeviceId;
      }
      // Merging can turn the flag on but never back off, since a false source is skipped.
      if (other.IsSendMoveToSelf != false) {
        IsSendMoveToSelf = other.IsSendMoveToSelf;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            // Each string case assigns through its property, so a decoded value still passes the
            // not-null check.
            PackInfo = input.ReadString();
            break;
          }
          case 18: {
            UserType = input.ReadString();
            break;
          }
          case 26: {
            AreaName = input.ReadString();
            break;
          }
          case 34: {
            DeviceId = input.ReadString();
            break;
          }
          case 40: {
            // ReadBool reads a varint and treats any non-zero value as true.
            IsSendMoveToSelf = input.ReadBool();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// 复活返回信息
  /// </summary>
  public sealed class PlayerRelive : pb::IMessage<PlayerRelive>
      , pb::IDeepCloneable<PlayerRelive> {
    /// <summary>
    /// Each parse starts from a PlayerRelive whose three numbers are all zero.
    /// </summary>
    private static readonly pb::MessageParser<PlayerRelive> _parser = new pb::MessageParser<PlayerRelive>(() => new PlayerRelive());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<PlayerRelive> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Index 200 in the shared descriptor list.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[200]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public PlayerRelive() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public PlayerRelive(PlayerRelive other) : this() {
      // All three fields are value types, so assignment yields an independent copy; the unknown
      // set is cloned separately.
      objID_ = other.objID_;
      type_ = other.type_;
      ret_ = other.ret_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public PlayerRelive Clone() {
      return new PlayerRelive(this);
    }

    /// <summary>Field number for the "ObjID" field.</summary>
    public const int ObjIDFieldNumber = 1;
    /// <summary>
    /// ObjID is unsigned and written as a plain varint; Type and Ret are signed Int32 values.
    /// </summary>
    private uint objID_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint ObjID {
      get { return objID_; }
      set {
        objID_ = value;
      }
    }

    /// <summary>Field number for the "Type" field.</summary>
    public const int TypeFieldNumber = 2;
    private int type_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int Type {
      get { return type_; }
      set {
        type_ = value;
      }
    }

    /// <summary>Field number for the "Ret" field.</summary>
    public const int RetFieldNumber = 3;
    private int ret_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int Ret {
      get { return ret_; }
      set {
        ret_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as PlayerRelive);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(PlayerRelive other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ObjID != other.ObjID) return false;
      if (Type != other.Type) return false;
      if (Ret != other.Ret) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      int hash = 1;
      // Each non-zero field is XORed in. Equal Type and Ret values cancel out, which is allowed
      // because Equals makes the final decision.
      if (ObjID != 0) hash ^= ObjID.GetHashCode();
      if (Type != 0) hash ^= Type.GetHashCode();
      if (Ret != 0) hash ^= Ret.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      if (ObjID != 0) {
        // Tags 8, 16 and 24 are fields 1, 2 and 3, each with wire type 0: (n << 3) | 0.
        output.WriteRawTag(8);
        output.WriteUInt32(ObjID);
      }
      if (Type != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Type);
      }
      if (Ret != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Ret);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      // Mirrors WriteTo. Example: ObjID 5, Type 0, Ret -1 gives 1+1 for ObjID, nothing for Type,
      // and 1+10 for Ret, because a negative Int32 varint is 10 bytes: 13 in total.
      if (ObjID != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ObjID);
      }
      if (Type != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Type);
      }
      if (Ret != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Ret);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(PlayerRelive other) {
      if (other == null) {
        return;
      }
      if (other.ObjID != 0) {
        ObjID = other.ObjID;
      }
      if (other.Type != 0) {
        Type = other.Type;
      }
      // A Ret of 0 in the source leaves this Ret unchanged, so a zero result cannot be merged over
      // a non-zero one.
      if (other.Ret != 0) {
        Ret = other.Ret;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          // Each case matches the exact tag WriteTo emits, so WriteTo followed by MergeFrom
          // restores every non-default field.
          case 8: {
            ObjID = input.ReadUInt32();
            break;
          }
          case 16: {
            Type = input.ReadInt32();
            break;
          }
          case 24: {
            Ret = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// 删除物件
  /// </summary>
  public sealed class DeleteItem : pb::IMessage<DeleteItem>
      , pb::IDeepCloneable<DeleteItem> {
    /// <summary>
    /// Each parse starts from a DeleteItem with ItemobjID 0.
    /// </summary>
    private static readonly pb::MessageParser<DeleteItem> _parser = new pb::MessageParser<DeleteItem>(() => new DeleteItem());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<DeleteItem> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Index 201 in the shared descriptor list.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[201]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public DeleteItem() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public DeleteItem(DeleteItem other) : this() {
      // The one value field is copied by assignment and the unknown set by Clone.
      itemobjID_ = other.itemobjID_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public DeleteItem Clone() {
      return new DeleteItem(this);
    }

    /// <summary>Field number for the "ItemobjID" field.</summary>
    public const int ItemobjIDFieldNumber = 1;
    private uint itemobjID_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint ItemobjID {
      get { return itemobjID_; }
      set {
        itemobjID_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as DeleteItem);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(DeleteItem other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ItemobjID != other.ItemobjID) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      int hash = 1;
      // With ItemobjID 0 and no unknown fields the hash stays 1, the same as for a freshly built
      // instance.
      if (ItemobjID != 0) hash ^= ItemobjID.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      if (ItemobjID != 0) {
        // Tag 8 is field 1 as a varint, the same encoding TransMap uses for its single field.
        output.WriteRawTag(8);
        output.WriteUInt32(ItemobjID);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      if (ItemobjID != 0) {
        // The size is 0 when ItemobjID is 0 and no unknown fields exist, so such a message is sent
        // as zero bytes.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ItemobjID);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(DeleteItem other) {
      if (other == null) {
        return;
      }
      // Only a non-zero ItemobjID replaces the current one.
      if (other.ItemobjID != 0) {
        ItemobjID = other.ItemobjID;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            // A repeated tag 8 overwrites the earlier value, so the last ItemobjID on the wire is
            // the one kept.
            ItemobjID = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
