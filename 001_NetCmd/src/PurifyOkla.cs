/*
 * Defines five protobuf message types for NetCmd: a per-guild settlement record, an operation
 * message holding a list of those records plus a type and return code, a two-field notice, a
 * three-value record, and a message pairing a day value with a list of three-value records. Each
 * type writes itself through WriteTo and sizes itself through CalculateSize. Both methods use the
 * same skip rules, so the size always matches the bytes written. Each type reads itself through
 * MergeFrom(CodedInputStream), whose switch maps each wire tag to one field. Zero numbers and
 * empty strings are left off the wire, so a reader cannot tell an omitted field from one set to
 * zero. Tags the switch does not know are kept in _unknownFields and written back out, so
 * re-serializing a parsed message does not drop them.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  #region Messages
  /// <summary>
  /// Holds six fields describing one guild entry. PurifyOklaOpt.Settlement parses each of its
  /// elements through this type's Parser.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class PurifyOklaSettlement : pb::IMessage<PurifyOklaSettlement> {
    /// <summary>
    /// The factory yields an empty instance, which MergeFrom then fills. PurifyOklaOpt's list codec
    /// uses this parser for each settlement it reads.
    /// </summary>
    private static readonly pb::MessageParser<PurifyOklaSettlement> _parser = new pb::MessageParser<PurifyOklaSettlement>(() => new PurifyOklaSettlement());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in. WriteTo, CalculateSize and
    /// GetHashCode each check for null before using it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<PurifyOklaSettlement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 530 is this type's position in the reflection descriptor's message list. The five
      // types here take consecutive positions 530 to 534, and each index must line up with the
      // schema order for reflection and JSON output to describe the right message.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[530]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public PurifyOklaSettlement() {
    }

    /// <summary>
    /// The string is shared rather than copied, which is harmless because strings are immutable.
    /// The unknown-field set is cloned, so later merges into the copy or the source do not affect
    /// each other.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public PurifyOklaSettlement(PurifyOklaSettlement other) : this() {
      guildId_ = other.guildId_;
      scores_ = other.scores_;
      guildName_ = other.guildName_;
      memberNum_ = other.memberNum_;
      memberCombat_ = other.memberCombat_;
      serverId_ = other.serverId_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public PurifyOklaSettlement Clone() {
      return new PurifyOklaSettlement(this);
    }

    /// <summary>
    /// Field number 1 with the varint wire type gives tag 8 (1 &lt;&lt; 3 | 0). WriteTo writes this
    /// tag and MergeFrom matches on it.
    /// </summary>
    public const int GuildIdFieldNumber = 1;
    private uint guildId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint GuildId {
      get { return guildId_; }
      set {
        guildId_ = value;
      }
    }

    public const int ScoresFieldNumber = 2;
    private uint scores_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Scores {
      get { return scores_; }
      set {
        scores_ = value;
      }
    }

    public const int GuildNameFieldNumber = 3;
    /// <summary>
    /// Starts as an empty string, not null, so the Length checks in WriteTo, CalculateSize,
    /// GetHashCode and MergeFrom never meet null.
    /// </summary>
    private string guildName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string GuildName {
      get { return guildName_; }
      set {
        // Assigning null throws ArgumentNullException, which keeps the non-null rule for
        // guildName_.
        guildName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int MemberNumFieldNumber = 4;
    private uint memberNum_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint MemberNum {
      get { return memberNum_; }
      set {
        memberNum_ = value;
      }
    }

    public const int MemberCombatFieldNumber = 5;
    /// <summary>
    /// This is the only 64-bit field in the type, so it is written and read with the UInt64
    /// methods. Its varint can take up to 10 bytes.
    /// </summary>
    private ulong memberCombat_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ulong MemberCombat {
      get { return memberCombat_; }
      set {
        memberCombat_ = value;
      }
    }

    public const int ServerIdFieldNumber = 6;
    private uint serverId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint ServerId {
      get { return serverId_; }
      set {
        serverId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as PurifyOklaSettlement);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(PurifyOklaSettlement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (GuildId != other.GuildId) return false;
      if (Scores != other.Scores) return false;
      if (GuildName != other.GuildName) return false;
      if (MemberNum != other.MemberNum) return false;
      if (MemberCombat != other.MemberCombat) return false;
      if (ServerId != other.ServerId) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (GuildId != 0) hash ^= GuildId.GetHashCode();
      if (Scores != 0) hash ^= Scores.GetHashCode();
      if (GuildName.Length != 0) hash ^= GuildName.GetHashCode();
      if (MemberNum != 0) hash ^= MemberNum.GetHashCode();
      if (MemberCombat != 0UL) hash ^= MemberCombat.GetHashCode();
      if (ServerId != 0) hash ^= ServerId.GetHashCode();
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
      if (GuildId != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(GuildId);
      }
      if (Scores != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(Scores);
      }
      if (GuildName.Length != 0) {
        // Tag 26 is field 3 with wire type 2 (3 << 3 | 2). WriteString emits the UTF-8 byte length
        // as a varint, then the bytes themselves.
        output.WriteRawTag(26);
        output.WriteString(GuildName);
      }
      if (MemberNum != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(MemberNum);
      }
      if (MemberCombat != 0UL) {
        output.WriteRawTag(40);
        output.WriteUInt64(MemberCombat);
      }
      if (ServerId != 0) {
        output.WriteRawTag(48);
        output.WriteUInt32(ServerId);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (GuildId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(GuildId);
      }
      if (Scores != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Scores);
      }
      if (GuildName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(GuildName);
      }
      if (MemberNum != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MemberNum);
      }
      if (MemberCombat != 0UL) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(MemberCombat);
      }
      if (ServerId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ServerId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(PurifyOklaSettlement other) {
      if (other == null) {
        return;
      }
      if (other.GuildId != 0) {
        GuildId = other.GuildId;
      }
      if (other.Scores != 0) {
        Scores = other.Scores;
      }
      if (other.GuildName.Length != 0) {
        GuildName = other.GuildName;
      }
      if (other.MemberNum != 0) {
        MemberNum = other.MemberNum;
      }
      if (other.MemberCombat != 0UL) {
        MemberCombat = other.MemberCombat;
      }
      if (other.ServerId != 0) {
        ServerId = other.ServerId;
      }
      // Combines both unknown-field sets; the result stays null when neither side holds any.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          // Any tag not listed goes here, including a known field number sent with a different
          // wire type (for example field 1 as tag 10). It is stored in _unknownFields instead of
          // being dropped.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            GuildId = input.ReadUInt32();
            break;
          }
          case 16: {
            Scores = input.ReadUInt32();
            break;
          }
          case 26: {
            GuildName = input.ReadString();
            break;
          }
          case 32: {
            MemberNum = input.ReadUInt32();
            break;
          }
          case 40: {
            MemberCombat = input.ReadUInt64();
            break;
          }
          case 48: {
            ServerId = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Carries an int32 operation type and return code around a list of PurifyOklaSettlement entries.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class PurifyOklaOpt : pb::IMessage<PurifyOklaOpt> {
    private static readonly pb::MessageParser<PurifyOklaOpt> _parser = new pb::MessageParser<PurifyOklaOpt>(() => new PurifyOklaOpt());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<PurifyOklaOpt> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 531 follows directly after the settlement type's index in the shared descriptor.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[531]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public PurifyOklaOpt() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public PurifyOklaOpt(PurifyOklaOpt other) : this() {
      optType_ = other.optType_;
      // The list is cloned, so adding or removing entries on the copy leaves the source list
      // unchanged.
      settlement_ = other.settlement_.Clone();
      retCode_ = other.retCode_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public PurifyOklaOpt Clone() {
      return new PurifyOklaOpt(this);
    }

    public const int OptTypeFieldNumber = 1;
    private int optType_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int OptType {
      get { return optType_; }
      set {
        optType_ = value;
      }
    }

    public const int SettlementFieldNumber = 2;
    /// <summary>
    /// Codec tag 18 is field 2 with wire type 2. Each settlement is written as its own
    /// length-prefixed record and parsed with PurifyOklaSettlement.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::NetCmd.PurifyOklaSettlement> _repeated_settlement_codec
        = pb::FieldCodec.ForMessage(18, global::NetCmd.PurifyOklaSettlement.Parser);
    /// <summary>
    /// Readonly and exposed through a getter only. Callers change its contents but cannot replace
    /// it, so it is never null.
    /// </summary>
    private readonly pbc::RepeatedField<global::NetCmd.PurifyOklaSettlement> settlement_ = new pbc::RepeatedField<global::NetCmd.PurifyOklaSettlement>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::RepeatedField<global::NetCmd.PurifyOklaSettlement> Settlement {
      get { return settlement_; }
    }

    public const int RetCodeFieldNumber = 3;
    private int retCode_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int RetCode {
      get { return retCode_; }
      set {
        retCode_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as PurifyOklaOpt);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(PurifyOklaOpt other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (OptType != other.OptType) return false;
      // RepeatedField equality compares the two lists element by element and in order, so the same
      // entries in a different order are unequal.
      if(!settlement_.Equals(other.settlement_)) return false;
      if (RetCode != other.RetCode) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (OptType != 0) hash ^= OptType.GetHashCode();
      // The list hash is mixed in every time, even when the list is empty, unlike the scalar
      // fields, which are skipped at zero.
      hash ^= settlement_.GetHashCode();
      if (RetCode != 0) hash ^= RetCode.GetHashCode();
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
      if (OptType != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(OptType);
      }
      // Writes nothing for an empty list. Otherwise it writes tag 18, the entry's length and the
      // entry's bytes, once for each entry.
      settlement_.WriteTo(output, _repeated_settlement_codec);
      if (RetCode != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(RetCode);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (OptType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(OptType);
      }
      size += settlement_.CalculateSize(_repeated_settlement_codec);
      // ComputeInt32Size returns 10 for any negative value because the value is sign-extended to
      // 64 bits. A RetCode of -1 therefore adds 11 bytes with its tag, while a RetCode of 1 adds
      // 2.
      if (RetCode != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(RetCode);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(PurifyOklaOpt other) {
      if (other == null) {
        return;
      }
      if (other.OptType != 0) {
        OptType = other.OptType;
      }
      // Appends other's entries after the existing ones instead of replacing them. Merging the
      // same message twice therefore duplicates its entries.
      settlement_.Add(other.settlement_);
      if (other.RetCode != 0) {
        RetCode = other.RetCode;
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
            OptType = input.ReadInt32();
            break;
          }
          case 18: {
            // Each tag 18 reads one length-prefixed entry and appends it to the list, so entries
            // keep their wire order.
            settlement_.AddEntriesFrom(input, _repeated_settlement_codec);
            break;
          }
          case 24: {
            RetCode = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Carries two int32 fields: Functionid under tag 8 and Res under tag 16. With both at zero and
  /// no unknown fields, it serializes to zero bytes.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class RedDotNotice : pb::IMessage<RedDotNotice> {
    private static readonly pb::MessageParser<RedDotNotice> _parser = new pb::MessageParser<RedDotNotice>(() => new RedDotNotice());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<RedDotNotice> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[532]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public RedDotNotice() {
    }

    /// <summary>
    /// Both fields are value types, so after this constructor only the cloned unknown-field set
    /// links the copy to anything.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public RedDotNotice(RedDotNotice other) : this() {
      functionid_ = other.functionid_;
      res_ = other.res_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public RedDotNotice Clone() {
      return new RedDotNotice(this);
    }

    public const int FunctionidFieldNumber = 1;
    private int functionid_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Functionid {
      get { return functionid_; }
      set {
        functionid_ = value;
      }
    }

    public const int ResFieldNumber = 2;
    private int res_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Res {
      get { return res_; }
      set {
        res_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as RedDotNotice);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(RedDotNotice other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Functionid != other.Functionid) return false;
      if (Res != other.Res) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (Functionid != 0) hash ^= Functionid.GetHashCode();
      if (Res != 0) hash ^= Res.GetHashCode();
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
      if (Functionid != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(Functionid);
      }
      if (Res != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Res);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Functionid != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Functionid);
      }
      if (Res != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Res);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(RedDotNotice other) {
      if (other == null) {
        return;
      }
      if (other.Functionid != 0) {
        Functionid = other.Functionid;
      }
      if (other.Res != 0) {
        Res = other.Res;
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
            Functionid = input.ReadInt32();
            break;
          }
          case 16: {
            Res = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Holds three int32 values at field numbers 1 to 3 (tags 8, 16 and 24). It is the element type
  /// of meAliceGift.List.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class Currency : pb::IMessage<Currency> {
    private static readonly pb::MessageParser<Currency> _parser = new pb::MessageParser<Currency>(() => new Currency());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<Currency> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[533]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public Currency() {
    }

    /// <summary>
    /// Copies the three ints by value and clones the unknown-field set.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public Currency(Currency other) : this() {
      value1_ = other.value1_;
      value2_ = other.value2_;
      value3_ = other.value3_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public Currency Clone() {
      return new Currency(this);
    }

    public const int Value1FieldNumber = 1;
    private int value1_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Value1 {
      get { return value1_; }
      set {
        value1_ = value;
      }
    }

    public const int Value2FieldNumber = 2;
    private int value2_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Value2 {
      get { return value2_; }
      set {
        value2_ = value;
      }
    }

    public const int Value3FieldNumber = 3;
    private int value3_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Value3 {
      get { return value3_; }
      set {
        value3_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as Currency);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(Currency other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Value1 != other.Value1) return false;
      if (Value2 != other.Value2) return false;
      if (Value3 != other.Value3) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (Value1 != 0) hash ^= Value1.GetHashCode();
      if (Value2 != 0) hash ^= Value2.GetHashCode();
      if (Value3 != 0) hash ^= Value3.GetHashCode();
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
      if (Value1 != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(Value1);
      }
      if (Value2 != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Value2);
      }
      if (Value3 != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Value3);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Value1 != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Value1);
      }
      if (Value2 != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Value2);
      }
      if (Value3 != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Value3);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(Currency other) {
      if (other == null) {
        return;
      }
      if (other.Value1 != 0) {
        Value1 = other.Value1;
      }
      if (other.Value2 != 0) {
        Value2 = other.Value2;
      }
      if (other.Value3 != 0) {
        Value3 = other.Value3;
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
            Value1 = input.ReadInt32();
            break;
          }
          case 16: {
            Value2 = input.ReadInt32();
            break;
          }
          case 24: {
            Value3 = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Pairs an int32 AliceGiftOpenDay under field 1 with a list of Currency entries under field 2.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class meAliceGift : pb::IMessage<meAliceGift> {
    private static readonly pb::MessageParser<meAliceGift> _parser = new pb::MessageParser<meAliceGift>(() => new meAliceGift());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<meAliceGift> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[534]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public meAliceGift() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public meAliceGift(meAliceGift other) : this() {
      aliceGiftOpenDay_ = other.aliceGiftOpenDay_;
      // The list is cloned, so changes to the copy's list do not reach the source list.
      list_ = other.list_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public meAliceGift Clone() {
      return new meAliceGift(this);
    }

    public const int AliceGiftOpenDayFieldNumber = 1;
    private int aliceGiftOpenDay_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int AliceGiftOpenDay {
      get { return aliceGiftOpenDay_; }
      set {
        aliceGiftOpenDay_ = value;
      }
    }

    public const int ListFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 with wire type 2. Each Currency entry is length-prefixed and parsed with
    /// Currency.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::NetCmd.Currency> _repeated_list_codec
        = pb::FieldCodec.ForMessage(18, global::NetCmd.Currency.Parser);
    /// <summary>
    /// Readonly, so callers fill it through Add or the merge methods; it is never null.
    /// </summary>
    private readonly pbc::RepeatedField<global::NetCmd.Currency> list_ = new pbc::RepeatedField<global::NetCmd.Currency>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::RepeatedField<global::NetCmd.Currency> List {
      get { return list_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as meAliceGift);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(meAliceGift other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (AliceGiftOpenDay != other.AliceGiftOpenDay) return false;
      // Compares the lists entry by entry and in order, using Currency's own Equals for each
      // entry.
      if(!list_.Equals(other.list_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (AliceGiftOpenDay != 0) hash ^= AliceGiftOpenDay.GetHashCode();
      hash ^= list_.GetHashCode();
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
      if (AliceGiftOpenDay != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(AliceGiftOpenDay);
      }
      list_.WriteTo(output, _repeated_list_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (AliceGiftOpenDay != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(AliceGiftOpenDay);
      }
      // Includes each entry's tag, length prefix and body. Example: two all-zero entries add 4
      // bytes.
      size += list_.CalculateSize(_repeated_list_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(meAliceGift other) {
      if (other == null) {
        return;
      }
      if (other.AliceGiftOpenDay != 0) {
        AliceGiftOpenDay = other.AliceGiftOpenDay;
      }
      // Appends other's Currency entries after the existing ones rather than replacing the list.
      list_.Add(other.list_);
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
            AliceGiftOpenDay = input.ReadInt32();
            break;
          }
          case 18: {
            // Each tag 18 appends one entry, so repeated tags build up the list in the order they
            // were read.
            list_.AddEntriesFrom(input, _repeated_list_codec);
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
