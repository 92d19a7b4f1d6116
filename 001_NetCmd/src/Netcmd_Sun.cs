/*
 * Defines three Google.Protobuf message classes for rank data: one ranked entry, a list of those
 * entries with list-level numbers, and a request or reply that carries a target player id with two
 * integers. Each class reads from the wire in MergeFrom(CodedInputStream), which its static Parser
 * calls on a new empty instance. Each writes with WriteTo, and CalculateSize must predict
 * WriteTo's byte count exactly. Fields that hold their default value (0 or an empty string) are
 * never written, and tags the parse switch does not recognise are kept in _unknownFields and
 * written back out. The only shared state is static and read-only: the parsers, the item codec,
 * and the descriptor lookups into NetcmdSunReflection.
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
/// One ranked entry with nine scalar fields. A field holding 0 or "" is left out of the output, so
/// a reader cannot tell it apart from a field that was never set.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed class CombatAndShineRankItem : pb::IMessage<CombatAndShineRankItem> {
  /// <summary>
  /// A single static parser serves every thread; its factory lambda builds a fresh empty instance
  /// for each parse, so no parsed state is shared between calls.
  /// </summary>
  private static readonly pb::MessageParser<CombatAndShineRankItem> _parser = new pb::MessageParser<CombatAndShineRankItem>(() => new CombatAndShineRankItem());
  /// <summary>
  /// Stays null until a tag that the MergeFrom switch does not match is read; it then keeps those
  /// raw fields so that WriteTo can emit them again unchanged.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<CombatAndShineRankItem> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Index 261 must be this message's position in the NetcmdSunReflection message list;
    // reordering messages there would hand back another type's descriptor.
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[261]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public CombatAndShineRankItem() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public CombatAndShineRankItem(CombatAndShineRankItem other) : this() {
    // Scalars and immutable strings are copied by assignment, and the unknown-field set is cloned,
    // so later changes to one instance do not show up in the other.
    no_ = other.no_;
    name_ = other.name_;
    job_ = other.job_;
    level_ = other.level_;
    sex_ = other.sex_;
    guildName_ = other.guildName_;
    value_ = other.value_;
    uid_ = other.uid_;
    belike_ = other.belike_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public CombatAndShineRankItem Clone() {
    return new CombatAndShineRankItem(this);
  }

  /// <summary>Field number for the "No" field.</summary>
  public const int NoFieldNumber = 1;
  private int no_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int No {
    get { return no_; }
    set {
      no_ = value;
    }
  }

  /// <summary>Field number for the "Name" field.</summary>
  public const int NameFieldNumber = 2;
  /// <summary>
  /// Starts as "" rather than null, and the setter below rejects null, so the Length checks in
  /// GetHashCode, WriteTo, CalculateSize and MergeFrom never dereference null.
  /// </summary>
  private string name_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public string Name {
    get { return name_; }
    set {
      // CheckNotNull throws ArgumentNullException for null, so callers must pass "" to clear the
      // field.
      name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "Job" field.</summary>
  public const int JobFieldNumber = 3;
  private int job_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int Job {
    get { return job_; }
    set {
      job_ = value;
    }
  }

  /// <summary>Field number for the "Level" field.</summary>
  public const int LevelFieldNumber = 4;
  private int level_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int Level {
    get { return level_; }
    set {
      level_ = value;
    }
  }

  /// <summary>Field number for the "Sex" field.</summary>
  public const int SexFieldNumber = 5;
  private int sex_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int Sex {
    get { return sex_; }
    set {
      sex_ = value;
    }
  }

  /// <summary>Field number for the "GuildName" field.</summary>
  public const int GuildNameFieldNumber = 6;
  private string guildName_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public string GuildName {
    get { return guildName_; }
    set {
      guildName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "Value" field.</summary>
  public const int ValueFieldNumber = 7;
  /// <summary>
  /// Unsigned, so it is written with WriteUInt32; a value such as 200 takes a two-byte varint.
  /// </summary>
  private uint value_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint Value {
    get { return value_; }
    set {
      value_ = value;
    }
  }

  /// <summary>Field number for the "uid" field.</summary>
  public const int UidFieldNumber = 8;
  private string uid_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public string Uid {
    get { return uid_; }
    set {
      uid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "belike" field.</summary>
  public const int BelikeFieldNumber = 9;
  private uint belike_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint Belike {
    get { return belike_; }
    set {
      belike_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as CombatAndShineRankItem);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(CombatAndShineRankItem other) {
    // Null is never equal and the same reference always is; otherwise fields are compared one by
    // one, with strings compared by ordinal value. The unknown fields are compared last through
    // the static object.Equals, so two null sets count as equal.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (No != other.No) return false;
    if (Name != other.Name) return false;
    if (Job != other.Job) return false;
    if (Level != other.Level) return false;
    if (Sex != other.Sex) return false;
    if (GuildName != other.GuildName) return false;
    if (Value != other.Value) return false;
    if (Uid != other.Uid) return false;
    if (Belike != other.Belike) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    // Starts at 1 and XORs in the hash of each non-default field, so two instances that Equals
    // calls equal also produce the same hash.
    int hash = 1;
    if (No != 0) hash ^= No.GetHashCode();
    if (Name.Length != 0) hash ^= Name.GetHashCode();
    if (Job != 0) hash ^= Job.GetHashCode();
    if (Level != 0) hash ^= Level.GetHashCode();
    if (Sex != 0) hash ^= Sex.GetHashCode();
    if (GuildName.Length != 0) hash ^= GuildName.GetHashCode();
    if (Value != 0) hash ^= Value.GetHashCode();
    if (Uid.Length != 0) hash ^= Uid.GetHashCode();
    if (Belike != 0) hash ^= Belike.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    // Returns the message rendered as JSON, for logs and debugging, not for the wire.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    // Each field is a one-byte tag, (field number << 3) | wire type, followed by its value. No is
    // field 1 as a varint (type 0), giving 1<<3|0 = 8; Name is field 2, length-delimited (type 2),
    // giving 2<<3|2 = 18. Fields go out in ascending number order.
    if (No != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(No);
    }
    if (Name.Length != 0) {
      output.WriteRawTag(18);
      output.WriteString(Name);
    }
    if (Job != 0) {
      output.WriteRawTag(24);
      output.WriteInt32(Job);
    }
    if (Level != 0) {
      output.WriteRawTag(32);
      output.WriteInt32(Level);
    }
    if (Sex != 0) {
      output.WriteRawTag(40);
      output.WriteInt32(Sex);
    }
    if (GuildName.Length != 0) {
      output.WriteRawTag(50);
      output.WriteString(GuildName);
    }
    if (Value != 0) {
      output.WriteRawTag(56);
      output.WriteUInt32(Value);
    }
    if (Uid.Length != 0) {
      // Uid is field 8, length-delimited: 8<<3|2 = 66. Belike below is field 9, varint: 9<<3|0 =
      // 72. Every field number here is 15 or less, which is why every tag fits in one byte.
      output.WriteRawTag(66);
      output.WriteString(Uid);
    }
    if (Belike != 0) {
      output.WriteRawTag(72);
      output.WriteUInt32(Belike);
    }
    // Unknown fields are written last, so a message parsed and written back out still carries
    // fields this class has no property for.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    // Mirrors WriteTo field by field: 1 for the tag byte plus the encoded value size. For example,
    // No = 300 needs a 2-byte varint, so it adds 3; a negative Int32 is sign-extended and always
    // takes 10 bytes plus its tag. Adding a field to WriteTo without adding it here would make the
    // size disagree with the written bytes.
    int size = 0;
    if (No != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(No);
    }
    if (Name.Length != 0) {
      // A string costs a varint length prefix plus its UTF-8 byte count; "abc" gives 1 + 3 = 4,
      // plus 1 for the tag, for 5 bytes.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
    }
    if (Job != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Job);
    }
    if (Level != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Level);
    }
    if (Sex != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Sex);
    }
    if (GuildName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(GuildName);
    }
    if (Value != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Value);
    }
    if (Uid.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
    }
    if (Belike != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Belike);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(CombatAndShineRankItem other) {
    // A null source is ignored. Only non-default values in other overwrite this instance, so a
    // default can never clear a field: with this.Level = 10 and other.Level = 0, Level stays 10.
    if (other == null) {
      return;
    }
    if (other.No != 0) {
      No = other.No;
    }
    if (other.Name.Length != 0) {
      Name = other.Name;
    }
    if (other.Job != 0) {
      Job = other.Job;
    }
    if (other.Level != 0) {
      Level = other.Level;
    }
    if (other.Sex != 0) {
      Sex = other.Sex;
    }
    if (other.GuildName.Length != 0) {
      GuildName = other.GuildName;
    }
    if (other.Value != 0) {
      Value = other.Value;
    }
    if (other.Uid.Length != 0) {
      Uid = other.Uid;
    }
    if (other.Belike != 0) {
      Belike = other.Belike;
    }
    // Unknown fields from both sides are combined rather than replaced, so neither side's
    // unrecognised data is lost.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, or at the end of the length limit for a nested
    // message, which ends the loop. A scalar that appears twice keeps the last value read. A known
    // field number with an unexpected wire type, such as field 1 with tag 10, does not match any
    // case and is stored as unknown.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // MergeFieldFrom consumes the whole unrecognised field, which leaves the stream
          // positioned at the next tag and keeps the bytes for re-serialisation.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          No = input.ReadInt32();
          break;
        }
        case 18: {
          Name = input.ReadString();
          break;
        }
        case 24: {
          Job = input.ReadInt32();
          break;
        }
        case 32: {
          Level = input.ReadInt32();
          break;
        }
        case 40: {
          Sex = input.ReadInt32();
          break;
        }
        case 50: {
          GuildName = input.ReadString();
          break;
        }
        case 56: {
          Value = input.ReadUInt32();
          break;
        }
        case 66: {
          Uid = input.ReadString();
          break;
        }
        case 72: {
          Belike = input.ReadUInt32();
          break;
        }
      }
    }
  }

}

/// <summary>
/// Holds a repeated list of CombatAndShineRankItem entries followed by seven scalar fields
/// (MessageTypes[262]); encoding follows the same default-skipping rules as the item class.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed class CombatAndShineRankList : pb::IMessage<CombatAndShineRankList> {
  private static readonly pb::MessageParser<CombatAndShineRankList> _parser = new pb::MessageParser<CombatAndShineRankList>(() => new CombatAndShineRankList());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<CombatAndShineRankList> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[262]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public CombatAndShineRankList() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public CombatAndShineRankList(CombatAndShineRankList other) : this() {
    // The repeated field is cloned rather than shared, so adding items to or removing items from
    // the copy leaves the original's list unchanged.
    items_ = other.items_.Clone();
    rankId_ = other.rankId_;
    myNo_ = other.myNo_;
    myCombat_ = other.myCombat_;
    myShine_ = other.myShine_;
    version_ = other.version_;
    res_ = other.res_;
    belike_ = other.belike_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public CombatAndShineRankList Clone() {
    return new CombatAndShineRankList(this);
  }

  /// <summary>Field number for the "items" field.</summary>
  public const int ItemsFieldNumber = 1;
  /// <summary>
  /// Tag 10 is field 1, length-delimited (1&lt;&lt;3|2). This one codec is used by WriteTo,
  /// CalculateSize and MergeFrom, which keeps all three in agreement about how each item is framed.
  /// </summary>
  private static readonly pb::FieldCodec<global::NetCmd.CombatAndShineRankItem> _repeated_items_codec
      = pb::FieldCodec.ForMessage(10, global::NetCmd.CombatAndShineRankItem.Parser);
  /// <summary>
  /// The field is read-only and the Items property has no setter, so callers fill or clear this
  /// list in place; it is never null.
  /// </summary>
  private readonly pbc::RepeatedField<global::NetCmd.CombatAndShineRankItem> items_ = new pbc::RepeatedField<global::NetCmd.CombatAndShineRankItem>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public pbc::RepeatedField<global::NetCmd.CombatAndShineRankItem> Items {
    get { return items_; }
  }

  /// <summary>Field number for the "rankId" field.</summary>
  public const int RankIdFieldNumber = 2;
  private int rankId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int RankId {
    get { return rankId_; }
    set {
      rankId_ = value;
    }
  }

  /// <summary>Field number for the "myNo" field.</summary>
  public const int MyNoFieldNumber = 3;
  private int myNo_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int MyNo {
    get { return myNo_; }
    set {
      myNo_ = value;
    }
  }

  /// <summary>Field number for the "myCombat" field.</summary>
  public const int MyCombatFieldNumber = 4;
  private uint myCombat_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint MyCombat {
    get { return myCombat_; }
    set {
      myCombat_ = value;
    }
  }

  /// <summary>Field number for the "myShine" field.</summary>
  public const int MyShineFieldNumber = 5;
  private uint myShine_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint MyShine {
    get { return myShine_; }
    set {
      myShine_ = value;
    }
  }

  /// <summary>Field number for the "Version" field.</summary>
  public const int VersionFieldNumber = 6;
  private int version_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int Version {
    get { return version_; }
    set {
      version_ = value;
    }
  }

  /// <summary>Field number for the "res" field.</summary>
  public const int ResFieldNumber = 7;
  private int res_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int Res {
    get { return res_; }
    set {
      res_ = value;
    }
  }

  /// <summary>Field number for the "belike" field.</summary>
  public const int BelikeFieldNumber = 8;
  /// <summary>
  /// Here Belike is field 8 with tag 64, while in CombatAndShineRankItem it is field 9 with tag 72,
  /// so the two cannot be encoded with the same tag.
  /// </summary>
  private uint belike_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint Belike {
    get { return belike_; }
    set {
      belike_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as CombatAndShineRankList);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(CombatAndShineRankList other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // The repeated-field comparison requires the same count and equal items in the same order.
    if(!items_.Equals(other.items_)) return false;
    if (RankId != other.RankId) return false;
    if (MyNo != other.MyNo) return false;
    if (MyCombat != other.MyCombat) return false;
    if (MyShine != other.MyShine) return false;
    if (Version != other.Version) return false;
    if (Res != other.Res) return false;
    if (Belike != other.Belike) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    // The list's hash is always mixed in, even when the list is empty, unlike the scalar fields
    // below.
    hash ^= items_.GetHashCode();
    if (RankId != 0) hash ^= RankId.GetHashCode();
    if (MyNo != 0) hash ^= MyNo.GetHashCode();
    if (MyCombat != 0) hash ^= MyCombat.GetHashCode();
    if (MyShine != 0) hash ^= MyShine.GetHashCode();
    if (Version != 0) hash ^= Version.GetHashCode();
    if (Res != 0) hash ^= Res.GetHashCode();
    if (Belike != 0) hash ^= Belike.GetHashCode();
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
    // Writes each item as its own tag-10 record with a length prefix; an empty list writes nothing
    // at all.
    items_.WriteTo(output, _repeated_items_codec);
    if (RankId != 0) {
      output.WriteRawTag(16);
      output.WriteInt32(RankId);
    }
    if (MyNo != 0) {
      output.WriteRawTag(24);
      output.WriteInt32(MyNo);
    }
    if (MyCombat != 0) {
      output.WriteRawTag(32);
      output.WriteUInt32(MyCombat);
    }
    if (MyShine != 0) {
      output.WriteRawTag(40);
      output.WriteUInt32(MyShine);
    }
    if (Version != 0) {
      output.WriteRawTag(48);
      output.WriteInt32(Version);
    }
    if (Res != 0) {
      output.WriteRawTag(56);
      output.WriteInt32(Res);
    }
    if (Belike != 0) {
      output.WriteRawTag(64);
      output.WriteUInt32(Belike);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    // Adds, for every item, one tag byte, the varint length prefix and that item's own
    // CalculateSize.
    size += items_.CalculateSize(_repeated_items_codec);
    if (RankId != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(RankId);
    }
    if (MyNo != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(MyNo);
    }
    if (MyCombat != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MyCombat);
    }
    if (MyShine != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MyShine);
    }
    if (Version != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Version);
    }
    if (Res != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Res);
    }
    if (Belike != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Belike);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(CombatAndShineRankList other) {
    if (other == null) {
      return;
    }
    // Appends other's items to the end of this list instead of replacing it, so merging the same
    // source twice lists its entries twice.
    items_.Add(other.items_);
    if (other.RankId != 0) {
      RankId = other.RankId;
    }
    if (other.MyNo != 0) {
      MyNo = other.MyNo;
    }
    if (other.MyCombat != 0) {
      MyCombat = other.MyCombat;
    }
    if (other.MyShine != 0) {
      MyShine = other.MyShine;
    }
    if (other.Version != 0) {
      Version = other.Version;
    }
    if (other.Res != 0) {
      Res = other.Res;
    }
    if (other.Belike != 0) {
      Belike = other.Belike;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // Same loop as the item parser, except that tag 10 is repeated: every occurrence adds entries
    // instead of overwriting.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 10: {
          // Reads one length-delimited item per tag-10 record and appends it, so item records
          // interleaved with other fields are still all collected in order.
          items_.AddEntriesFrom(input, _repeated_items_codec);
          break;
        }
        case 16: {
          RankId = input.ReadInt32();
          break;
        }
        case 24: {
          MyNo = input.ReadInt32();
          break;
        }
        case 32: {
          MyCombat = input.ReadUInt32();
          // MyCombat and MyShine are unsigned varints (tags 32 and 40), while Version and Res
          // below are signed Int32 (tags 48 and 56).
          break;
        }
        case 40: {
          MyShine = input.ReadUInt32();
          break;
        }
        case 48: {
          Version = input.ReadInt32();
          break;
        }
        case 56: {
          Res = input.ReadInt32();
          break;
        }
        case 64: {
          Belike = input.ReadUInt32();
          break;
        }
      }
    }
  }

}

/// <summary>
/// Three fields (MessageTypes[263]): a string player id and two Int32 values, with the same null
/// and default rules as the other classes.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed class CSRankClickLike : pb::IMessage<CSRankClickLike> {
  private static readonly pb::MessageParser<CSRankClickLike> _parser = new pb::MessageParser<CSRankClickLike>(() => new CSRankClickLike());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<CSRankClickLike> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[263]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public CSRankClickLike() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public CSRankClickLike(CSRankClickLike other) : this() {
    dstPlayerId_ = other.dstPlayerId_;
    rankid_ = other.rankid_;
    res_ = other.res_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public CSRankClickLike Clone() {
    return new CSRankClickLike(this);
  }

  /// <summary>Field number for the "DstPlayerId" field.</summary>
  public const int DstPlayerIdFieldNumber = 1;
  /// <summary>
  /// Field 1 is length-delimited, tag 10; it starts as "" and the setter rejects null, so the
  /// Length checks below are always safe.
  /// </summary>
  private string dstPlayerId_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public string DstPlayerId {
    get { return dstPlayerId_; }
    set {
      dstPlayerId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "rankid" field.</summary>
  public const int RankidFieldNumber = 2;
  /// <summary>
  /// The property is spelled Rankid here, while the list class uses RankId; in both it is field 2,
  /// an Int32 with tag 16.
  /// </summary>
  private int rankid_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int Rankid {
    get { return rankid_; }
    set {
      rankid_ = value;
    }
  }

  /// <summary>Field number for the "res" field.</summary>
  public const int ResFieldNumber = 3;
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
    return Equals(other as CSRankClickLike);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(CSRankClickLike other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (DstPlayerId != other.DstPlayerId) return false;
    if (Rankid != other.Rankid) return false;
    if (Res != other.Res) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (DstPlayerId.Length != 0) hash ^= DstPlayerId.GetHashCode();
    if (Rankid != 0) hash ^= Rankid.GetHashCode();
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
    // An empty DstPlayerId is not written, so the receiver gets "" for it by default.
    if (DstPlayerId.Length != 0) {
      output.WriteRawTag(10);
      output.WriteString(DstPlayerId);
    }
    if (Rankid != 0) {
      output.WriteRawTag(16);
      output.WriteInt32(Rankid);
    }
    if (Res != 0) {
      output.WriteRawTag(24);
      output.WriteInt32(Res);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (DstPlayerId.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(DstPlayerId);
    }
    if (Rankid != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Rankid);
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
  public void MergeFrom(CSRankClickLike other) {
    // As in the other classes, a null source is ignored and only non-default fields in it
    // overwrite this one.
    if (other == null) {
      return;
    }
    if (other.DstPlayerId.Length != 0) {
      DstPlayerId = other.DstPlayerId;
    }
    if (other.Rankid != 0) {
      Rankid = other.Rankid;
    }
    if (other.Res != 0) {
      Res = other.Res;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // Tags 10, 16 and 24 map to fields 1 to 3; any other tag, including a known field number sent
    // with another wire type, goes to _unknownFields.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 10: {
          DstPlayerId = input.ReadString();
          break;
        }
        case 16: {
          Rankid = input.ReadInt32();
          break;
        }
        case 24: {
          Res = input.ReadInt32();
          break;
        }
      }
    }
  }

}

#endregion

}

#endregion Designer generated code
