/*
 * Defines two protobuf message classes for territory data. SingleTerritoryCollecting pairs a
 * territory id with a list of TerritoryCollecting entries. TerritoryOpt carries an operation type,
 * a result code, a territory list, bid values, guild details and two lists of
 * SingleTerritoryCollecting. Each class writes itself with WriteTo, measures that encoding with
 * CalculateSize, and rebuilds from bytes with MergeFrom(CodedInputStream), which its static Parser
 * runs on a fresh instance. The tags in the write and read paths must agree field for field,
 * because a tag with no matching case is kept in _unknownFields and written back unchanged.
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
  /// 单个领地的采集宝物
  /// </summary>
  public sealed partial class SingleTerritoryCollecting : pb::IMessage<SingleTerritoryCollecting> {
    /// <summary>
    /// Shared parser whose factory builds an empty instance for each parse. TerritoryOpt's codecs
    /// for fields 16 and 17 reuse it through the Parser property.
    /// </summary>
    private static readonly pb::MessageParser<SingleTerritoryCollecting> _parser = new pb::MessageParser<SingleTerritoryCollecting>(() => new SingleTerritoryCollecting());
    /// <summary>
    /// Holds tags the read loop did not recognise, so data from a newer schema survives a
    /// read-then-write round trip; it stays null until the first unknown tag arrives.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<SingleTerritoryCollecting> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 357 selects this message's entry from NetcmdSunReflection's descriptor message list;
      // it has to match this message's position there, or reflection and JSON formatting would
      // describe a different type.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[357]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public SingleTerritoryCollecting() {
    }

    /// <summary>
    /// Copy constructor behind Clone: the scalar id is copied by value, while the list and the
    /// unknown fields go through their own Clone calls so the copy does not share those containers
    /// with the source.
    /// </summary>
    public SingleTerritoryCollecting(SingleTerritoryCollecting other) : this() {
      territoryId_ = other.territoryId_;
      collectings_ = other.collectings_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public SingleTerritoryCollecting Clone() {
      return new SingleTerritoryCollecting(this);
    }

    /// <summary>Field number for the "territoryId" field.</summary>
    public const int TerritoryIdFieldNumber = 1;
    private uint territoryId_;
    /// <summary>
    /// 领地id
    /// </summary>
    public uint TerritoryId {
      get { return territoryId_; }
      set {
        territoryId_ = value;
      }
    }

    /// <summary>Field number for the "collectings" field.</summary>
    public const int CollectingsFieldNumber = 2;
    /// <summary>
    /// Codec for field 2. Its tag 18 is (2 &lt;&lt; 3) | 2, field number 2 with the
    /// length-delimited wire type, so each element is written as tag, byte length, then the nested
    /// message.
    /// </summary>
    private static readonly pb::FieldCodec<global::NetCmd.TerritoryCollecting> _repeated_collectings_codec
        = pb::FieldCodec.ForMessage(18, global::NetCmd.TerritoryCollecting.Parser);
    /// <summary>
    /// Readonly and exposed without a setter: callers change the contents through Add, Clear and
    /// similar calls, never by replacing the list.
    /// </summary>
    private readonly pbc::RepeatedField<global::NetCmd.TerritoryCollecting> collectings_ = new pbc::RepeatedField<global::NetCmd.TerritoryCollecting>();
    /// <summary>
    /// 采集宝物列表
    /// </summary>
    public pbc::RepeatedField<global::NetCmd.TerritoryCollecting> Collectings {
      get { return collectings_; }
    }

    public override bool Equals(object other) {
      return Equals(other as SingleTerritoryCollecting);
    }

    /// <summary>
    /// Checks null and identity first, then compares fields in declaration order. The list
    /// comparison is element by element, and unknown fields count too, so two messages that differ
    /// only in unrecognised data are not equal.
    /// </summary>
    public bool Equals(SingleTerritoryCollecting other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (TerritoryId != other.TerritoryId) return false;
      if(!collectings_.Equals(other.collectings_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in each non-default field, skipping a zero id so an unset id adds
    /// nothing; a uint hashes to its own value, so TerritoryId 7 contributes 7 to the XOR.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (TerritoryId != 0) hash ^= TerritoryId.GetHashCode();
      hash ^= collectings_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    /// <summary>
    /// Renders the message as JSON text for logs and debugging, not in the wire format.
    /// </summary>
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Writes fields in field-number order and skips the id when it is 0, the proto3 default, so a
    /// reader sees a missing id and an id of 0 the same way.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      if (TerritoryId != 0) {
        // Tag 8 is (1 << 3) | 0: field 1 with the varint wire type.
        output.WriteRawTag(8);
        output.WriteUInt32(TerritoryId);
      }
      // Writes nothing for an empty list; otherwise each element gets its own tag 18 and length
      // prefix.
      collectings_.WriteTo(output, _repeated_collectings_codec);
      // Unknown fields are written last, after all known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    /// <summary>
    /// Must count exactly the bytes WriteTo emits. The 1 is the single-byte tag 8; for TerritoryId
    /// 300 the varint takes 2 bytes, so this field adds 3.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (TerritoryId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(TerritoryId);
      }
      // The codec adds each element's tag, length prefix and body.
      size += collectings_.CalculateSize(_repeated_collectings_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Merges another message into this one: a non-zero id overwrites the current one, a zero id
    /// leaves it as is, list entries are appended after the existing ones, and a null argument does
    /// nothing.
    /// </summary>
    public void MergeFrom(SingleTerritoryCollecting other) {
      if (other == null) {
        return;
      }
      if (other.TerritoryId != 0) {
        TerritoryId = other.TerritoryId;
      }
      // Appends rather than replaces, so merging the same message twice duplicates its entries.
      collectings_.Add(other.collectings_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0 at the end of input. When a field arrives twice, the
    /// scalar keeps the last value while list entries accumulate.
    /// </summary>
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Any tag with no case here is copied into _unknownFields instead of being dropped,
          // including a known field number sent with a different wire type.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          TerritoryId = input.ReadUInt32();
          break;
        }
        case 18: {
          // Each tag-18 record adds one TerritoryCollecting built by that type's Parser.
          collectings_.AddEntriesFrom(input, _repeated_collectings_codec);
          break;
        }
      }
      }
    }
  }

  /// <summary>
  /// 领土战
  /// </summary>
  public sealed partial class TerritoryOpt : pb::IMessage<TerritoryOpt> {
    /// <summary>
    /// Same parser pattern as SingleTerritoryCollecting: a fresh TerritoryOpt for each parse, then
    /// MergeFrom on the input.
    /// </summary>
    private static readonly pb::MessageParser<TerritoryOpt> _parser = new pb::MessageParser<TerritoryOpt>(() => new TerritoryOpt());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<TerritoryOpt> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 358 picks this message's entry from the same descriptor list, just after
      // SingleTerritoryCollecting's 357.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[358]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public TerritoryOpt() {
    }

    /// <summary>
    /// Copies all seventeen fields plus the unknown fields. The strings are shared as references,
    /// which is harmless because strings are immutable, and the three lists are cloned so the copy
    /// owns its own containers.
    /// </summary>
    public TerritoryOpt(TerritoryOpt other) : this() {
      optType_ = other.optType_;
      territoryId_ = other.territoryId_;
      retCode_ = other.retCode_;
      territoryList_ = other.territoryList_.Clone();
      bid_ = other.bid_;
      seasonId_ = other.seasonId_;
      playerID_ = other.playerID_;
      guildId_ = other.guildId_;
      guildName_ = other.guildName_;
      guildFlag_ = other.guildFlag_;
      guildFlagColor_ = other.guildFlagColor_;
      attackerSvrId_ = other.attackerSvrId_;
      oldGuildId_ = other.oldGuildId_;
      oldGuildName_ = other.oldGuildName_;
      oldBid_ = other.oldBid_;
      guildCollectings_ = other.guildCollectings_.Clone();
      playerCollectings_ = other.playerCollectings_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public TerritoryOpt Clone() {
      return new TerritoryOpt(this);
    }

    /// <summary>Field number for the "optType" field.</summary>
    public const int OptTypeFieldNumber = 1;
    /// <summary>
    /// Signed int32 field: negative values encode as ten-byte varints, because ComputeInt32Size and
    /// WriteInt32 sign-extend them to 64 bits.
    /// </summary>
    private int optType_;
    /// <summary>
    /// 操作类型
    /// </summary>
    public int OptType {
      get { return optType_; }
      set {
        optType_ = value;
      }
    }

    /// <summary>Field number for the "territoryId" field.</summary>
    public const int TerritoryIdFieldNumber = 2;
    private uint territoryId_;
    /// <summary>
    /// 领地id
    /// </summary>
    public uint TerritoryId {
      get { return territoryId_; }
      set {
        territoryId_ = value;
      }
    }

    /// <summary>Field number for the "retCode" field.</summary>
    public const int RetCodeFieldNumber = 3;
    /// <summary>
    /// Uses the same int32 encoding as OptType: RetCode -1 costs 1 tag byte plus 10 value bytes in
    /// CalculateSize, while RetCode 1 costs 2 bytes in total.
    /// </summary>
    private int retCode_;
    /// <summary>
    /// 错误码
    /// </summary>
    public int RetCode {
      get { return retCode_; }
      set {
        retCode_ = value;
      }
    }

    /// <summary>Field number for the "territoryList" field.</summary>
    public const int TerritoryListFieldNumber = 4;
    /// <summary>
    /// Tag 34 is (4 &lt;&lt; 3) | 2: field 4 as a length-delimited nested TerritoryInfo.
    /// </summary>
    private static readonly pb::FieldCodec<global::NetCmd.TerritoryInfo> _repeated_territoryList_codec
        = pb::FieldCodec.ForMessage(34, global::NetCmd.TerritoryInfo.Parser);
    private readonly pbc::RepeatedField<global::NetCmd.TerritoryInfo> territoryList_ = new pbc::RepeatedField<global::NetCmd.TerritoryInfo>();
    /// <summary>
    /// 领地列表
    /// </summary>
    public pbc::RepeatedField<global::NetCmd.TerritoryInfo> TerritoryList {
      get { return territoryList_; }
    }

    /// <summary>Field number for the "bid" field.</summary>
    public const int BidFieldNumber = 5;
    private uint bid_;
    /// <summary>
    /// 出价当前值
    /// </summary>
    public uint Bid {
      get { return bid_; }
      set {
        bid_ = value;
      }
    }

    /// <summary>Field number for the "seasonId" field.</summary>
    public const int SeasonIdFieldNumber = 6;
    private uint seasonId_;
    /// <summary>
    /// 当前赛季Id
    /// </summary>
    public uint SeasonId {
      get { return seasonId_; }
      set {
        seasonId_ = value;
      }
    }

    /// <summary>Field number for the "playerID" field.</summary>
    public const int PlayerIDFieldNumber = 7;
    /// <summary>
    /// The only 64-bit field in the message; it is compared against 0UL and written as a uint64
    /// varint, which can take up to 10 bytes.
    /// </summary>
    private ulong playerID_;
    public ulong PlayerID {
      get { return playerID_; }
      set {
        playerID_ = value;
      }
    }

    /// <summary>Field number for the "guildId" field.</summary>
    public const int GuildIdFieldNumber = 8;
    private uint guildId_;
    public uint GuildId {
      get { return guildId_; }
      set {
        guildId_ = value;
      }
    }

    /// <summary>Field number for the "guildName" field.</summary>
    public const int GuildNameFieldNumber = 9;
    /// <summary>
    /// Strings start empty rather than null, which lets Equals, GetHashCode and the Length checks
    /// run without null tests.
    /// </summary>
    private string guildName_ = "";
    public string GuildName {
      get { return guildName_; }
      set {
        // The setter passes the value through CheckNotNull, which throws on null, so the field
        // never holds null and empty is the only unset value.
        guildName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "guildFlag" field.</summary>
    public const int GuildFlagFieldNumber = 10;
    private uint guildFlag_;
    public uint GuildFlag {
      get { return guildFlag_; }
      set {
        guildFlag_ = value;
      }
    }

    /// <summary>Field number for the "guildFlagColor" field.</summary>
    public const int GuildFlagColorFieldNumber = 11;
    private uint guildFlagColor_;
    public uint GuildFlagColor {
      get { return guildFlagColor_; }
      set {
        guildFlagColor_ = value;
      }
    }

    /// <summary>Field number for the "attackerSvrId" field.</summary>
    public const int AttackerSvrIdFieldNumber = 12;
    private uint attackerSvrId_;
    public uint AttackerSvrId {
      get { return attackerSvrId_; }
      set {
        attackerSvrId_ = value;
      }
    }

    /// <summary>Field number for the "oldGuildId" field.</summary>
    public const int OldGuildIdFieldNumber = 13;
    private uint oldGuildId_;
    public uint OldGuildId {
      get { return oldGuildId_; }
      set {
        oldGuildId_ = value;
      }
    }

    /// <summary>Field number for the "oldGuildName" field.</summary>
    public const int OldGuildNameFieldNumber = 14;
    private string oldGuildName_ = "";
    public string OldGuildName {
      get { return oldGuildName_; }
      set {
        oldGuildName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "oldBid" field.</summary>
    public const int OldBidFieldNumber = 15;
    private uint oldBid_;
    public uint OldBid {
      get { return oldBid_; }
      set {
        oldBid_ = value;
      }
    }

    /// <summary>Field number for the "guild_collectings" field.</summary>
    public const int GuildCollectingsFieldNumber = 16;
    /// <summary>
    /// Field 16's tag is (16 &lt;&lt; 3) | 2 = 130. Because that exceeds 127, the tag needs two
    /// varint bytes, which the codec counts in CalculateSize instead of the constant 1 used for
    /// fields 1 to 15.
    /// </summary>
    private static readonly pb::FieldCodec<global::NetCmd.SingleTerritoryCollecting> _repeated_guildCollectings_codec
        = pb::FieldCodec.ForMessage(130, global::NetCmd.SingleTerritoryCollecting.Parser);
    private readonly pbc::RepeatedField<global::NetCmd.SingleTerritoryCollecting> guildCollectings_ = new pbc::RepeatedField<global::NetCmd.SingleTerritoryCollecting>();
    /// <summary>
    /// 采集宝物
    /// </summary>
    public pbc::RepeatedField<global::NetCmd.SingleTerritoryCollecting> GuildCollectings {
      get { return guildCollectings_; }
    }

    /// <summary>Field number for the "player_collectings" field.</summary>
    public const int PlayerCollectingsFieldNumber = 17;
    /// <summary>
    /// Field 17's tag is (17 &lt;&lt; 3) | 2 = 138, also two bytes on the wire. It shares
    /// SingleTerritoryCollecting's parser with field 16, but its entries stay in a separate list.
    /// </summary>
    private static readonly pb::FieldCodec<global::NetCmd.SingleTerritoryCollecting> _repeated_playerCollectings_codec
        = pb::FieldCodec.ForMessage(138, global::NetCmd.SingleTerritoryCollecting.Parser);
    private readonly pbc::RepeatedField<global::NetCmd.SingleTerritoryCollecting> playerCollectings_ = new pbc::RepeatedField<global::NetCmd.SingleTerritoryCollecting>();
    public pbc::RepeatedField<global::NetCmd.SingleTerritoryCollecting> PlayerCollectings {
      get { return playerCollectings_; }
    }

    public override bool Equals(object other) {
      return Equals(other as TerritoryOpt);
    }

    /// <summary>
    /// Compares every field in declaration order and returns on the first difference. Strings use
    /// ordinal ==, lists compare element by element, and unknown fields must match as well.
    /// </summary>
    public bool Equals(TerritoryOpt other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (OptType != other.OptType) return false;
      if (TerritoryId != other.TerritoryId) return false;
      if (RetCode != other.RetCode) return false;
      if(!territoryList_.Equals(other.territoryList_)) return false;
      if (Bid != other.Bid) return false;
      if (SeasonId != other.SeasonId) return false;
      if (PlayerID != other.PlayerID) return false;
      if (GuildId != other.GuildId) return false;
      if (GuildName != other.GuildName) return false;
      if (GuildFlag != other.GuildFlag) return false;
      if (GuildFlagColor != other.GuildFlagColor) return false;
      if (AttackerSvrId != other.AttackerSvrId) return false;
      if (OldGuildId != other.OldGuildId) return false;
      if (OldGuildName != other.OldGuildName) return false;
      if (OldBid != other.OldBid) return false;
      if(!guildCollectings_.Equals(other.guildCollectings_)) return false;
      if(!playerCollectings_.Equals(other.playerCollectings_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// XORs only non-default fields into a seed of 1. Because XOR cancels equal values, GuildId 5
    /// together with GuildFlag 5 gives the same hash as a message with neither field set, so equal
    /// hashes do not imply equal messages.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (OptType != 0) hash ^= OptType.GetHashCode();
      if (TerritoryId != 0) hash ^= TerritoryId.GetHashCode();
      if (RetCode != 0) hash ^= RetCode.GetHashCode();
      hash ^= territoryList_.GetHashCode();
      if (Bid != 0) hash ^= Bid.GetHashCode();
      if (SeasonId != 0) hash ^= SeasonId.GetHashCode();
      if (PlayerID != 0UL) hash ^= PlayerID.GetHashCode();
      if (GuildId != 0) hash ^= GuildId.GetHashCode();
      if (GuildName.Length != 0) hash ^= GuildName.GetHashCode();
      if (GuildFlag != 0) hash ^= GuildFlag.GetHashCode();
      if (GuildFlagColor != 0) hash ^= GuildFlagColor.GetHashCode();
      if (AttackerSvrId != 0) hash ^= AttackerSvrId.GetHashCode();
      if (OldGuildId != 0) hash ^= OldGuildId.GetHashCode();
      if (OldGuildName.Length != 0) hash ^= OldGuildName.GetHashCode();
      if (OldBid != 0) hash ^= OldBid.GetHashCode();
      hash ^= guildCollectings_.GetHashCode();
      hash ^= playerCollectings_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Emits fields in ascending field number. A scalar is skipped when it holds its default (0 or
    /// an empty string), so defaults never appear on the wire and read back as defaults anyway.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      if (OptType != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(OptType);
      }
      if (TerritoryId != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(TerritoryId);
      }
      if (RetCode != 0) {
        // Tag 24 is (3 << 3) | 0 for field 3; the other scalar tags follow the same rule, for
        // example 120 for field 15.
        output.WriteRawTag(24);
        output.WriteInt32(RetCode);
      }
      territoryList_.WriteTo(output, _repeated_territoryList_codec);
      if (Bid != 0) {
        output.WriteRawTag(40);
        output.WriteUInt32(Bid);
      }
      if (SeasonId != 0) {
        output.WriteRawTag(48);
        output.WriteUInt32(SeasonId);
      }
      if (PlayerID != 0UL) {
        output.WriteRawTag(56);
        output.WriteUInt64(PlayerID);
      }
      if (GuildId != 0) {
        output.WriteRawTag(64);
        output.WriteUInt32(GuildId);
      }
      if (GuildName.Length != 0) {
        // Tag 74 is (9 << 3) | 2: strings are length-delimited, written as UTF-8 bytes after a
        // length prefix.
        output.WriteRawTag(74);
        output.WriteString(GuildName);
      }
      if (GuildFlag != 0) {
        output.WriteRawTag(80);
        output.WriteUInt32(GuildFlag);
      }
      if (GuildFlagColor != 0) {
        output.WriteRawTag(88);
        output.WriteUInt32(GuildFlagColor);
      }
      if (AttackerSvrId != 0) {
        output.WriteRawTag(96);
        output.WriteUInt32(AttackerSvrId);
      }
      if (OldGuildId != 0) {
        output.WriteRawTag(104);
        output.WriteUInt32(OldGuildId);
      }
      if (OldGuildName.Length != 0) {
        output.WriteRawTag(114);
        output.WriteString(OldGuildName);
      }
      if (OldBid != 0) {
        output.WriteRawTag(120);
        output.WriteUInt32(OldBid);
      }
      // The two collecting lists are written back to back under their own tags, 130 then 138.
      guildCollectings_.WriteTo(output, _repeated_guildCollectings_codec);
      playerCollectings_.WriteTo(output, _repeated_playerCollectings_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    /// <summary>
    /// Must mirror WriteTo byte for byte. Every scalar here has a field number of 15 or less, so
    /// its tag costs the constant 1, and ComputeStringSize covers both the length prefix and the
    /// UTF-8 bytes.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (OptType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(OptType);
      }
      if (TerritoryId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(TerritoryId);
      }
      if (RetCode != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(RetCode);
      }
      size += territoryList_.CalculateSize(_repeated_territoryList_codec);
      if (Bid != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Bid);
      }
      if (SeasonId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SeasonId);
      }
      if (PlayerID != 0UL) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(PlayerID);
      }
      if (GuildId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(GuildId);
      }
      if (GuildName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(GuildName);
      }
      if (GuildFlag != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(GuildFlag);
      }
      if (GuildFlagColor != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(GuildFlagColor);
      }
      if (AttackerSvrId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(AttackerSvrId);
      }
      if (OldGuildId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(OldGuildId);
      }
      if (OldGuildName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(OldGuildName);
      }
      if (OldBid != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(OldBid);
      }
      // The list codecs include each element's two-byte tag.
      size += guildCollectings_.CalculateSize(_repeated_guildCollectings_codec);
      size += playerCollectings_.CalculateSize(_repeated_playerCollectings_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Overwrites a scalar only when the other side holds a non-default value, so a merge can never
    /// reset a field to 0 or empty. The three lists are appended in order, and a null argument is
    /// ignored.
    /// </summary>
    public void MergeFrom(TerritoryOpt other) {
      if (other == null) {
        return;
      }
      if (other.OptType != 0) {
        OptType = other.OptType;
      }
      if (other.TerritoryId != 0) {
        TerritoryId = other.TerritoryId;
      }
      if (other.RetCode != 0) {
        RetCode = other.RetCode;
      }
      // Appends the other message's TerritoryInfo entries after the existing ones.
      territoryList_.Add(other.territoryList_);
      if (other.Bid != 0) {
        Bid = other.Bid;
      }
      if (other.SeasonId != 0) {
        SeasonId = other.SeasonId;
      }
      if (other.PlayerID != 0UL) {
        PlayerID = other.PlayerID;
      }
      if (other.GuildId != 0) {
        GuildId = other.GuildId;
      }
      if (other.GuildName.Length != 0) {
        GuildName = other.GuildName;
      }
      if (other.GuildFlag != 0) {
        GuildFlag = other.GuildFlag;
      }
      if (other.GuildFlagColor != 0) {
        GuildFlagColor = other.GuildFlagColor;
      }
      if (other.AttackerSvrId != 0) {
        AttackerSvrId = other.AttackerSvrId;
      }
      if (other.OldGuildId != 0) {
        OldGuildId = other.OldGuildId;
      }
      if (other.OldGuildName.Length != 0) {
        OldGuildName = other.OldGuildName;
      }
      if (other.OldBid != 0) {
        OldBid = other.OldBid;
      }
      guildCollectings_.Add(other.guildCollectings_);
      playerCollectings_.Add(other.playerCollectings_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Read loop matching WriteTo's tags. Fields may arrive in any order; later scalar values
    /// replace earlier ones, and repeated entries accumulate.
    /// </summary>
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Unrecognised tags go to _unknownFields so that WriteTo can emit them again.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          OptType = input.ReadInt32();
          break;
        }
        case 16: {
          TerritoryId = input.ReadUInt32();
          break;
        }
        case 24: {
          RetCode = input.ReadInt32();
          break;
        }
        case 34: {
          territoryList_.AddEntriesFrom(input, _repeated_territoryList_codec);
          break;
        }
        case 40: {
          Bid = input.ReadUInt32();
          break;
        }
        case 48: {
          SeasonId = input.ReadUInt32();
          break;
        }
        case 56: {
          PlayerID = input.ReadUInt64();
          break;
        }
        case 64: {
          GuildId = input.ReadUInt32();
          break;
        }
        case 74: {
          GuildName = input.ReadString();
          break;
        }
        case 80: {
          GuildFlag = input.ReadUInt32();
          break;
        }
        case 88: {
          GuildFlagColor = input.ReadUInt32();
          break;
        }
        case 96: {
          AttackerSvrId = input.ReadUInt32();
          break;
        }
        case 104: {
          OldGuildId = input.ReadUInt32();
          break;
        }
        case 114: {
          OldGuildName = input.ReadString();
          break;
        }
        case 120: {
          OldBid = input.ReadUInt32();
          break;
        }
        // Tag 130 comes back from ReadTag as a single uint, even though it spans two bytes on the
        // wire.
        case 130: {
          guildCollectings_.AddEntriesFrom(input, _repeated_guildCollectings_codec);
          break;
        }
        // Entries under tag 138 are added to playerCollectings_, never to guildCollectings_,
        // although both lists hold the same message type.
        case 138: {
          playerCollectings_.AddEntriesFrom(input, _repeated_playerCollectings_codec);
          break;
        }
      }
      }
    }
  }

  #endregion

}

#endregion Designer generated code
