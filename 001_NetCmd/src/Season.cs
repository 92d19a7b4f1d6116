/*
 * Three message types (season data, a season shop purchase, and a guild season operation) are
 * defined here, each following the same Protocol Buffers pattern. Every field is a uint, int or
 * string, and a field that holds its default value (0 or "") is treated as unset. WriteTo and
 * CalculateSize emit only non-default fields, and the two must agree byte for byte, because
 * callers size the buffer before writing. MergeFrom(CodedInputStream) reads tags until the input
 * ends, and keeps any unrecognised tag in _unknownFields so it is written back out unchanged. Each
 * type's static Parser builds an empty instance and fills it through that merge.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  /// <summary>
  ///赛季信息
  /// </summary>
  public sealed class SeasonInfo : pb::IMessage<SeasonInfo> {
    /// <summary>
    /// Collects wire fields whose tags this class does not recognise. It stays null until the first
    /// such field arrives, so hashing, sizing and writing each check for null before using it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Shared static parser. Its parse methods create a fresh SeasonInfo through the factory held
    /// in _parser, then fill it by calling MergeFrom(CodedInputStream).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<SeasonInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // The descriptor is found by its position in the shared file descriptor's message list. The
      // index 351 must match SeasonInfo's slot there, and the next two classes use 352 and 353.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[351]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Explicit interface member that hands back the static descriptor, so reflection works from
      // a plain IMessage reference.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public SeasonInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public SeasonInfo(SeasonInfo other) : this() {
      // Copies field by field. Copying string references is enough, because .NET strings cannot be
      // changed in place.
      beginTime_ = other.beginTime_;
      nextBeginTime_ = other.nextBeginTime_;
      nextSvrMatchList_ = other.nextSvrMatchList_;
      seasonId_ = other.seasonId_;
      seasonStageId_ = other.seasonStageId_;
      nextNoticeTime_ = other.nextNoticeTime_;
      brawlBeginTime_ = other.brawlBeginTime_;
      // The unknown-field set is cloned rather than shared, so merging more unknown data into the
      // copy does not alter the source message.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public SeasonInfo Clone() {
      // Returns a new instance through the copy constructor, so the result equals this message but
      // is a separate object.
      return new SeasonInfo(this);
    }

    /// <summary>Field number for the "BeginTime" field.</summary>
    public const int BeginTimeFieldNumber = 1;
    private uint beginTime_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint BeginTime {
      get { return beginTime_; }
      set {
        // Accepts any uint with no check. Setting 0 is the same as leaving the field unset, and
        // WriteTo will then skip it.
        beginTime_ = value;
      }
    }

    /// <summary>Field number for the "NextBeginTime" field.</summary>
    public const int NextBeginTimeFieldNumber = 2;
    private string nextBeginTime_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string NextBeginTime {
      get { return nextBeginTime_; }
      set {
        // CheckNotNull throws ArgumentNullException on null, so this field is never null. That is
        // why later code can call .Length on it without a null test; an empty string means unset.
        nextBeginTime_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "NextSvrMatchList" field.</summary>
    public const int NextSvrMatchListFieldNumber = 3;
    private string nextSvrMatchList_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string NextSvrMatchList {
      get { return nextSvrMatchList_; }
      set {
        nextSvrMatchList_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "SeasonId" field.</summary>
    public const int SeasonIdFieldNumber = 4;
    private uint seasonId_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint SeasonId {
      get { return seasonId_; }
      set {
        seasonId_ = value;
      }
    }

    /// <summary>Field number for the "SeasonStageId" field.</summary>
    public const int SeasonStageIdFieldNumber = 5;
    private uint seasonStageId_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint SeasonStageId {
      get { return seasonStageId_; }
      set {
        seasonStageId_ = value;
      }
    }

    /// <summary>Field number for the "NextNoticeTime" field.</summary>
    public const int NextNoticeTimeFieldNumber = 6;
    private string nextNoticeTime_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string NextNoticeTime {
      get { return nextNoticeTime_; }
      set {
        nextNoticeTime_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "BrawlBeginTime" field.</summary>
    public const int BrawlBeginTimeFieldNumber = 7;
    private uint brawlBeginTime_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint BrawlBeginTime {
      get { return brawlBeginTime_; }
      set {
        brawlBeginTime_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      // The cast uses "as", so a null or a non-SeasonInfo object becomes null, and the typed
      // overload then returns false.
      return Equals(other as SeasonInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(SeasonInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared by value in declaration order, and the first difference returns false.
      // The string != operator compares content, not references.
      if (BeginTime != other.BeginTime) return false;
      if (NextBeginTime != other.NextBeginTime) return false;
      if (NextSvrMatchList != other.NextSvrMatchList) return false;
      if (SeasonId != other.SeasonId) return false;
      if (SeasonStageId != other.SeasonStageId) return false;
      if (NextNoticeTime != other.NextNoticeTime) return false;
      if (BrawlBeginTime != other.BrawlBeginTime) return false;
      // Static object.Equals treats two null sets as equal and a null set against a non-null set
      // as different, so a stray unknown field breaks equality.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      // The hash starts at 1 and XORs in only the fields that are not default. For example,
      // BeginTime 5 with all else unset gives 1 ^ 5 = 4, since a uint hashes to its own value.
      int hash = 1;
      if (BeginTime != 0) hash ^= BeginTime.GetHashCode();
      if (NextBeginTime.Length != 0) hash ^= NextBeginTime.GetHashCode();
      if (NextSvrMatchList.Length != 0) hash ^= NextSvrMatchList.GetHashCode();
      if (SeasonId != 0) hash ^= SeasonId.GetHashCode();
      if (SeasonStageId != 0) hash ^= SeasonStageId.GetHashCode();
      if (NextNoticeTime.Length != 0) hash ^= NextNoticeTime.GetHashCode();
      if (BrawlBeginTime != 0) hash ^= BrawlBeginTime.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      // Produces JSON text for logs and debugging; this is not the wire format.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      // Tag 8 is field 1 shifted left three bits with wire type 0 (varint). A zero value writes
      // nothing, which is how proto3 encodes the default.
      if (BeginTime != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(BeginTime);
      }
      if (NextBeginTime.Length != 0) {
        // Tag 18 is field 2 with wire type 2 (length-delimited). WriteString emits a length prefix
        // followed by the UTF-8 bytes.
        output.WriteRawTag(18);
        output.WriteString(NextBeginTime);
      }
      if (NextSvrMatchList.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(NextSvrMatchList);
      }
      if (SeasonId != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(SeasonId);
      }
      if (SeasonStageId != 0) {
        output.WriteRawTag(40);
        output.WriteUInt32(SeasonStageId);
      }
      if (NextNoticeTime.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(NextNoticeTime);
      }
      if (BrawlBeginTime != 0) {
        output.WriteRawTag(56);
        output.WriteUInt32(BrawlBeginTime);
      }
      // Unknown fields go after all known ones, so data this class does not understand still makes
      // the round trip.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      // Must match WriteTo exactly. Each known field costs one tag byte, because every field
      // number here is below 16, plus its value size. For example, BeginTime 300 is a two-byte
      // varint, so it adds 3.
      int size = 0;
      if (BeginTime != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(BeginTime);
      }
      if (NextBeginTime.Length != 0) {
        // The string size includes its length prefix. For example, "abc" counts 1 + 3 = 4, so with
        // the tag byte this field adds 5.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(NextBeginTime);
      }
      if (NextSvrMatchList.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(NextSvrMatchList);
      }
      if (SeasonId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SeasonId);
      }
      if (SeasonStageId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SeasonStageId);
      }
      if (NextNoticeTime.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(NextNoticeTime);
      }
      if (BrawlBeginTime != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(BrawlBeginTime);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(SeasonInfo other) {
      // A null source is ignored rather than treated as an error.
      if (other == null) {
        return;
      }
      // Only non-default source values overwrite, so a merge can never reset a field here to 0 or
      // to the empty string.
      if (other.BeginTime != 0) {
        BeginTime = other.BeginTime;
      }
      if (other.NextBeginTime.Length != 0) {
        NextBeginTime = other.NextBeginTime;
      }
      if (other.NextSvrMatchList.Length != 0) {
        NextSvrMatchList = other.NextSvrMatchList;
      }
      if (other.SeasonId != 0) {
        SeasonId = other.SeasonId;
      }
      if (other.SeasonStageId != 0) {
        SeasonStageId = other.SeasonStageId;
      }
      if (other.NextNoticeTime.Length != 0) {
        NextNoticeTime = other.NextNoticeTime;
      }
      if (other.BrawlBeginTime != 0) {
        BrawlBeginTime = other.BrawlBeginTime;
      }
      // Unknown fields from the source are added to this message's set, which is created if it was
      // null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop. If a tag repeats, each case
      // simply assigns, so the last value read wins.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed below lands here and is stored, not dropped. This includes a
            // known field number sent with a different wire type: field 1 sent length-delimited
            // arrives as tag 10.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            BeginTime = input.ReadUInt32();
            break;
          }
          case 18: {
            // Assigned through the property setter. ReadString does not return null, so the
            // not-null rule on the field holds.
            NextBeginTime = input.ReadString();
            break;
          }
          case 26: {
            NextSvrMatchList = input.ReadString();
            break;
          }
          case 32: {
            SeasonId = input.ReadUInt32();
            break;
          }
          case 40: {
            SeasonStageId = input.ReadUInt32();
            break;
          }
          case 50: {
            NextNoticeTime = input.ReadString();
            break;
          }
          case 56: {
            BrawlBeginTime = input.ReadUInt32();
            break;
          }
        }
      }
    }

    /// <summary>
    /// The factory passed to the parser builds an empty message, which parsing then fills by
    /// merging.
    /// </summary>
    private static readonly pb::MessageParser<SeasonInfo> _parser = new pb::MessageParser<SeasonInfo>(() => new SeasonInfo());
  }

  /// <summary>
  /// A purchase message with three uint fields and one signed int field, Res. It uses the same
  /// encode, decode and merge pattern as SeasonInfo.
  /// </summary>
  public sealed class BuySeasonShopItem : pb::IMessage<BuySeasonShopItem> {
    /// <summary>
    /// Null until an unrecognised tag is read. It is then kept and written back out by WriteTo.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<BuySeasonShopItem> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Index 352 in the same shared message list; it must stay in step with that list.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[352]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public BuySeasonShopItem() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public BuySeasonShopItem(BuySeasonShopItem other) : this() {
      // Every field is a value type, so plain assignment copies it fully. Only the unknown-field
      // set needs its own clone.
      id_ = other.id_;
      num_ = other.num_;
      limitBuyNum_ = other.limitBuyNum_;
      res_ = other.res_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public BuySeasonShopItem Clone() {
      return new BuySeasonShopItem(this);
    }

    /// <summary>Field number for the "Id" field.</summary>
    public const int IdFieldNumber = 1;
    private uint id_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint Id {
      get { return id_; }
      set {
        id_ = value;
      }
    }

    /// <summary>Field number for the "Num" field.</summary>
    public const int NumFieldNumber = 2;
    private uint num_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint Num {
      get { return num_; }
      set {
        num_ = value;
      }
    }

    /// <summary>Field number for the "LimitBuyNum" field.</summary>
    public const int LimitBuyNumFieldNumber = 3;
    private uint limitBuyNum_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint LimitBuyNum {
      get { return limitBuyNum_; }
      set {
        limitBuyNum_ = value;
      }
    }

    /// <summary>Field number for the "Res" field.</summary>
    public const int ResFieldNumber = 4;
    /// <summary>
    /// Res is the one signed field in this class, which changes how it is encoded; see WriteTo and
    /// CalculateSize.
    /// </summary>
    private int res_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int Res {
      get { return res_; }
      set {
        res_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as BuySeasonShopItem);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(BuySeasonShopItem other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Id != other.Id) return false;
      if (Num != other.Num) return false;
      if (LimitBuyNum != other.LimitBuyNum) return false;
      // Res is compared as a signed value, so -1 and 1 count as different.
      if (Res != other.Res) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      int hash = 1;
      // Because the hash is an XOR, equal values cancel each other out. Id 3 with Num 3 hashes to
      // 1 ^ 3 ^ 3 = 1, the same as an empty message, while Equals still tells the two apart.
      if (Id != 0) hash ^= Id.GetHashCode();
      if (Num != 0) hash ^= Num.GetHashCode();
      if (LimitBuyNum != 0) hash ^= LimitBuyNum.GetHashCode();
      if (Res != 0) hash ^= Res.GetHashCode();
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
      if (Id != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(Id);
      }
      if (Num != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(Num);
      }
      if (LimitBuyNum != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(LimitBuyNum);
      }
      // Any non-zero Res is written, including negative values. WriteInt32 sign-extends a negative
      // number to a ten-byte varint.
      if (Res != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(Res);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      if (Id != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Id);
      }
      if (Num != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Num);
      }
      if (LimitBuyNum != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(LimitBuyNum);
      }
      if (Res != 0) {
        // ComputeInt32Size returns 10 for any negative input. So Res -1 adds 11 bytes, while Res 1
        // adds 2.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Res);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(BuySeasonShopItem other) {
      // A null source leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Zero values in the source are skipped, so merging cannot clear Id, Num, LimitBuyNum or
      // Res.
      if (other.Id != 0) {
        Id = other.Id;
      }
      if (other.Num != 0) {
        Num = other.Num;
      }
      if (other.LimitBuyNum != 0) {
        LimitBuyNum = other.LimitBuyNum;
      }
      if (other.Res != 0) {
        Res = other.Res;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // The loop reads until ReadTag returns 0. Tag 32 is field 4 as a varint, and ReadInt32 turns
      // the ten-byte form back into the negative value.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // A tag that is not listed, including one with an unexpected wire type, is stored in
            // the unknown-field set.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            Id = input.ReadUInt32();
            break;
          }
          case 16: {
            Num = input.ReadUInt32();
            break;
          }
          case 24: {
            LimitBuyNum = input.ReadUInt32();
            break;
          }
          case 32: {
            Res = input.ReadInt32();
            break;
          }
        }
      }
    }

    /// <summary>
    /// The shared parser factory creates an empty instance for each parse.
    /// </summary>
    private static readonly pb::MessageParser<BuySeasonShopItem> _parser = new pb::MessageParser<BuySeasonShopItem>(() => new BuySeasonShopItem());
  }

  /// <summary>
  ///公会副本
  /// </summary>
  public sealed class GuildSeasonDupOpt : pb::IMessage<GuildSeasonDupOpt> {
    /// <summary>
    /// Holds unrecognised fields read from the wire. It is created lazily on the first unknown tag.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<GuildSeasonDupOpt> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Index 353 in the shared message list. It must stay aligned with that list, as with the two
      // classes above.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[353]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public GuildSeasonDupOpt() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public GuildSeasonDupOpt(GuildSeasonDupOpt other) : this() {
      // Copies the eight fields by assignment. The single string, mapCode_, can be shared because
      // strings cannot be modified.
      optType_ = other.optType_;
      retCode_ = other.retCode_;
      guildId_ = other.guildId_;
      prepareTime_ = other.prepareTime_;
      mapCode_ = other.mapCode_;
      gsNo_ = other.gsNo_;
      challengeTime_ = other.challengeTime_;
      guildDupId_ = other.guildDupId_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public GuildSeasonDupOpt Clone() {
      return new GuildSeasonDupOpt(this);
    }

    /// <summary>Field number for the "OptType" field.</summary>
    public const int OptTypeFieldNumber = 1;
    /// <summary>
    /// OptType and RetCode are signed ints. A negative value in either takes eleven bytes on the
    /// wire with its tag.
    /// </summary>
    private int optType_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int OptType {
      get { return optType_; }
      set {
        optType_ = value;
      }
    }

    /// <summary>Field number for the "RetCode" field.</summary>
    public const int RetCodeFieldNumber = 2;
    private int retCode_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int RetCode {
      get { return retCode_; }
      set {
        retCode_ = value;
      }
    }

    /// <summary>Field number for the "GuildId" field.</summary>
    public const int GuildIdFieldNumber = 3;
    private uint guildId_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint GuildId {
      get { return guildId_; }
      set {
        guildId_ = value;
      }
    }

    /// <summary>Field number for the "PrepareTime" field.</summary>
    public const int PrepareTimeFieldNumber = 4;
    private uint prepareTime_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint PrepareTime {
      get { return prepareTime_; }
      set {
        prepareTime_ = value;
      }
    }

    /// <summary>Field number for the "MapCode" field.</summary>
    public const int MapCodeFieldNumber = 5;
    private string mapCode_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string MapCode {
      get { return mapCode_; }
      set {
        // Rejects null with ArgumentNullException, so MapCode always has a usable Length; an empty
        // string means unset.
        mapCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "GsNo" field.</summary>
    public const int GsNoFieldNumber = 6;
    private uint gsNo_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint GsNo {
      get { return gsNo_; }
      set {
        gsNo_ = value;
      }
    }

    /// <summary>Field number for the "ChallengeTime" field.</summary>
    public const int ChallengeTimeFieldNumber = 7;
    private uint challengeTime_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint ChallengeTime {
      get { return challengeTime_; }
      set {
        challengeTime_ = value;
      }
    }

    /// <summary>Field number for the "GuildDupId" field.</summary>
    public const int GuildDupIdFieldNumber = 8;
    private uint guildDupId_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint GuildDupId {
      get { return guildDupId_; }
      set {
        guildDupId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as GuildSeasonDupOpt);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(GuildSeasonDupOpt other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Every one of the eight fields must match before the unknown-field sets are compared.
      if (OptType != other.OptType) return false;
      if (RetCode != other.RetCode) return false;
      if (GuildId != other.GuildId) return false;
      if (PrepareTime != other.PrepareTime) return false;
      if (MapCode != other.MapCode) return false;
      if (GsNo != other.GsNo) return false;
      if (ChallengeTime != other.ChallengeTime) return false;
      if (GuildDupId != other.GuildDupId) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      int hash = 1;
      // XOR of the non-default fields, starting from 1. For example, OptType 2 alone gives 1 ^ 2 =
      // 3, since an int hashes to its own value.
      if (OptType != 0) hash ^= OptType.GetHashCode();
      if (RetCode != 0) hash ^= RetCode.GetHashCode();
      if (GuildId != 0) hash ^= GuildId.GetHashCode();
      if (PrepareTime != 0) hash ^= PrepareTime.GetHashCode();
      if (MapCode.Length != 0) hash ^= MapCode.GetHashCode();
      if (GsNo != 0) hash ^= GsNo.GetHashCode();
      if (ChallengeTime != 0) hash ^= ChallengeTime.GetHashCode();
      if (GuildDupId != 0) hash ^= GuildDupId.GetHashCode();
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
      // Fields are written in field-number order, each only when non-default. Tag 8 is field 1 as
      // a varint.
      if (OptType != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(OptType);
      }
      if (RetCode != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(RetCode);
      }
      if (GuildId != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(GuildId);
      }
      if (PrepareTime != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(PrepareTime);
      }
      if (MapCode.Length != 0) {
        // Tag 42 is field 5 shifted left three bits with wire type 2 (length-delimited), since
        // MapCode is a string.
        output.WriteRawTag(42);
        output.WriteString(MapCode);
      }
      if (GsNo != 0) {
        output.WriteRawTag(48);
        output.WriteUInt32(GsNo);
      }
      if (ChallengeTime != 0) {
        output.WriteRawTag(56);
        output.WriteUInt32(ChallengeTime);
      }
      if (GuildDupId != 0) {
        // Tag 64 is field 8 with wire type 0. It still fits in one byte because field numbers up
        // to 15 give tags below 128.
        output.WriteRawTag(64);
        output.WriteUInt32(GuildDupId);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      // Adds one tag byte plus the encoded value for each non-default field. This sum must equal
      // what WriteTo produces.
      int size = 0;
      if (OptType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(OptType);
      }
      if (RetCode != 0) {
        // A negative RetCode counts 10 bytes for its value, matching the sign-extended form that
        // WriteInt32 emits.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(RetCode);
      }
      if (GuildId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(GuildId);
      }
      if (PrepareTime != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(PrepareTime);
      }
      if (MapCode.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MapCode);
      }
      if (GsNo != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(GsNo);
      }
      if (ChallengeTime != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ChallengeTime);
      }
      if (GuildDupId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(GuildDupId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(GuildSeasonDupOpt other) {
      // A null source is ignored.
      if (other == null) {
        return;
      }
      // Only non-default source values are copied. A source with OptType 0 leaves this message's
      // OptType as it was.
      if (other.OptType != 0) {
        OptType = other.OptType;
      }
      if (other.RetCode != 0) {
        RetCode = other.RetCode;
      }
      if (other.GuildId != 0) {
        GuildId = other.GuildId;
      }
      if (other.PrepareTime != 0) {
        PrepareTime = other.PrepareTime;
      }
      // An empty MapCode in the source does not clear this message's MapCode.
      if (other.MapCode.Length != 0) {
        MapCode = other.MapCode;
      }
      if (other.GsNo != 0) {
        GsNo = other.GsNo;
      }
      if (other.ChallengeTime != 0) {
        ChallengeTime = other.ChallengeTime;
      }
      if (other.GuildDupId != 0) {
        GuildDupId = other.GuildDupId;
      }
      // Unknown fields from both messages are combined into this message's set.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // The loop ends when ReadTag returns 0 at the end of input. Fields may arrive in any order,
      // and a repeated tag overwrites the earlier value.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unlisted tags are kept in _unknownFields, so WriteTo can emit them again after the
            // known fields.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            OptType = input.ReadInt32();
            break;
          }
          case 16: {
            RetCode = input.ReadInt32();
            break;
          }
          case 24: {
            GuildId = input.ReadUInt32();
            break;
          }
          case 32: {
            PrepareTime = input.ReadUInt32();
            break;
          }
          case 42: {
            // Goes through the MapCode setter, so the not-null check applies to decoded data too.
            MapCode = input.ReadString();
            break;
          }
          case 48: {
            GsNo = input.ReadUInt32();
            break;
          }
          case 56: {
            ChallengeTime = input.ReadUInt32();
            break;
          }
          case 64: {
            // Tag 64 is field 8 as a varint, matching what WriteTo emits for GuildDupId.
            GuildDupId = input.ReadUInt32();
            break;
          }
        }
      }
    }

    /// <summary>
    /// Shared parser whose factory creates an empty GuildSeasonDupOpt for each parse, then fills it
    /// by merging from the input.
    /// </summary>
    private static readonly pb::MessageParser<GuildSeasonDupOpt> _parser = new pb::MessageParser<GuildSeasonDupOpt>(() => new GuildSeasonDupOpt());
  }

}

#endregion Designer generated code
