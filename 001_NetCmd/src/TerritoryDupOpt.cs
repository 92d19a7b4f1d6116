/*
 * Holds the ten scalar fields of a TerritoryDupOpt message (ids, times, a map code, flags and a
 * result code) and converts them to and from the protobuf binary wire format. WriteTo and
 * CalculateSize walk the fields in the same order and skip the same zero or empty values, so the
 * size computed first matches the bytes written afterwards. MergeFrom(CodedInputStream) decodes a
 * stream tag by tag into the current instance, while MergeFrom(TerritoryDupOpt) overlays another
 * instance's non-default values. Tags that match no field are kept in _unknownFields and written
 * back out, so they survive a decode and re-encode round trip.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class TerritoryDupOpt : pb::IMessage<TerritoryDupOpt> {
    /// <summary>
    /// Shared parser whose factory creates an empty instance for each message it parses; it is
    /// exposed through Parser.
    /// </summary>
    private static readonly pb::MessageParser<TerritoryDupOpt> _parser = new pb::MessageParser<TerritoryDupOpt>(() => new TerritoryDupOpt());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged; each method that touches it either
    /// checks for null or passes it to the UnknownFieldSet helpers.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<TerritoryDupOpt> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Looks the descriptor up by its position in the message list of NetcmdSunReflection's file
      // descriptor, so this index must stay in step with the order of message types declared
      // there.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[354]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public TerritoryDupOpt() {
      OnConstruction();
    }

    /// <summary>
    /// Partial hook called from the parameterless constructor, and so also from the copy
    /// constructor through this(); with no implementing part, the call compiles away.
    /// </summary>
    partial void OnConstruction();

    /// <summary>
    /// Copy constructor used by Clone. Every field is a value type or an immutable string, so plain
    /// assignment gives an independent copy, and only the unknown field set needs an explicit
    /// clone.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public TerritoryDupOpt(TerritoryDupOpt other) : this() {
      territoryId_ = other.territoryId_;
      optType_ = other.optType_;
      retCode_ = other.retCode_;
      guildId_ = other.guildId_;
      prepareTime_ = other.prepareTime_;
      challengeTime_ = other.challengeTime_;
      mapCode_ = other.mapCode_;
      gsNo_ = other.gsNo_;
      isFirstPass_ = other.isFirstPass_;
      serverId_ = other.serverId_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public TerritoryDupOpt Clone() {
      return new TerritoryDupOpt(this);
    }

    /// <summary>Field number for the "TerritoryId" field.</summary>
    public const int TerritoryIdFieldNumber = 1;
    private uint territoryId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint TerritoryId {
      get { return territoryId_; }
      set {
        territoryId_ = value;
      }
    }

    /// <summary>Field number for the "OptType" field.</summary>
    public const int OptTypeFieldNumber = 2;
    private int optType_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int OptType {
      get { return optType_; }
      set {
        optType_ = value;
      }
    }

    /// <summary>Field number for the "RetCode" field.</summary>
    public const int RetCodeFieldNumber = 3;
    private int retCode_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int RetCode {
      get { return retCode_; }
      set {
        retCode_ = value;
      }
    }

    /// <summary>Field number for the "GuildId" field.</summary>
    public const int GuildIdFieldNumber = 4;
    private uint guildId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint GuildId {
      get { return guildId_; }
      set {
        guildId_ = value;
      }
    }

    /// <summary>Field number for the "PrepareTime" field.</summary>
    public const int PrepareTimeFieldNumber = 5;
    private uint prepareTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint PrepareTime {
      get { return prepareTime_; }
      set {
        prepareTime_ = value;
      }
    }

    /// <summary>Field number for the "ChallengeTime" field.</summary>
    public const int ChallengeTimeFieldNumber = 6;
    private uint challengeTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint ChallengeTime {
      get { return challengeTime_; }
      set {
        challengeTime_ = value;
      }
    }

    /// <summary>Field number for the "MapCode" field.</summary>
    public const int MapCodeFieldNumber = 7;
    /// <summary>
    /// Starts as the empty string rather than null, so MapCode.Length can be read without a null
    /// check in hashing, sizing and writing.
    /// </summary>
    private string mapCode_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string MapCode {
      get { return mapCode_; }
      set {
        // Throws on null, keeping the non-null invariant the rest of the class relies on; assign
        // the empty string to clear the field.
        mapCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "GsNo" field.</summary>
    public const int GsNoFieldNumber = 8;
    private uint gsNo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint GsNo {
      get { return gsNo_; }
      set {
        gsNo_ = value;
      }
    }

    /// <summary>Field number for the "IsFirstPass" field.</summary>
    public const int IsFirstPassFieldNumber = 9;
    private uint isFirstPass_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint IsFirstPass {
      get { return isFirstPass_; }
      set {
        isFirstPass_ = value;
      }
    }

    /// <summary>Field number for the "ServerId" field.</summary>
    public const int ServerIdFieldNumber = 10;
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
      // The as cast turns any argument that is not a TerritoryDupOpt, including null, into null,
      // which the typed overload reports as unequal.
      return Equals(other as TerritoryDupOpt);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(TerritoryDupOpt other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (TerritoryId != other.TerritoryId) return false;
      if (OptType != other.OptType) return false;
      if (RetCode != other.RetCode) return false;
      if (GuildId != other.GuildId) return false;
      if (PrepareTime != other.PrepareTime) return false;
      if (ChallengeTime != other.ChallengeTime) return false;
      // String inequality is ordinal and case-sensitive, so map codes that differ only in case
      // compare unequal.
      if (MapCode != other.MapCode) return false;
      if (GsNo != other.GsNo) return false;
      if (IsFirstPass != other.IsFirstPass) return false;
      if (ServerId != other.ServerId) return false;
      // The static object.Equals treats two null sets as equal, so messages that never saw unknown
      // tags still compare equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Combines the hashes of non-default fields by XOR, starting from 1. Equal messages have the
      // same non-default fields, so they always produce equal hashes.
      int hash = 1;
      if (TerritoryId != 0) hash ^= TerritoryId.GetHashCode();
      if (OptType != 0) hash ^= OptType.GetHashCode();
      if (RetCode != 0) hash ^= RetCode.GetHashCode();
      if (GuildId != 0) hash ^= GuildId.GetHashCode();
      if (PrepareTime != 0) hash ^= PrepareTime.GetHashCode();
      if (ChallengeTime != 0) hash ^= ChallengeTime.GetHashCode();
      if (MapCode.Length != 0) hash ^= MapCode.GetHashCode();
      if (GsNo != 0) hash ^= GsNo.GetHashCode();
      if (IsFirstPass != 0) hash ^= IsFirstPass.GetHashCode();
      if (ServerId != 0) hash ^= ServerId.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      // Returns the message's JSON form from the library's diagnostic formatter, for logging and
      // debugging.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Emits each non-default field as a tag followed by its value, in ascending field number. Zero
    /// numbers and an empty MapCode are not written at all, so a reader sees them as unset and gets
    /// the default back.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      if (TerritoryId != 0) {
        // A raw tag is the field number shifted left three bits, OR'd with the wire type. For
        // TerritoryId that is 1 << 3 | 0 = 8, where wire type 0 is a varint.
        output.WriteRawTag(8);
        output.WriteUInt32(TerritoryId);
      }
      if (OptType != 0) {
        // OptType and RetCode are signed int32 values. A negative value is sign-extended and
        // encoded as a ten-byte varint, and ComputeInt32Size counts it the same way.
        output.WriteRawTag(16);
        output.WriteInt32(OptType);
      }
      if (RetCode != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(RetCode);
      }
      if (GuildId != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(GuildId);
      }
      if (PrepareTime != 0) {
        output.WriteRawTag(40);
        output.WriteUInt32(PrepareTime);
      }
      if (ChallengeTime != 0) {
        output.WriteRawTag(48);
        output.WriteUInt32(ChallengeTime);
      }
      if (MapCode.Length != 0) {
        // MapCode uses wire type 2, length-delimited: 7 << 3 | 2 = 58. The tag is followed by the
        // UTF-8 byte length and then the bytes.
        output.WriteRawTag(58);
        output.WriteString(MapCode);
      }
      if (GsNo != 0) {
        output.WriteRawTag(64);
        output.WriteUInt32(GsNo);
      }
      if (IsFirstPass != 0) {
        output.WriteRawTag(72);
        output.WriteUInt32(IsFirstPass);
      }
      if (ServerId != 0) {
        output.WriteRawTag(80);
        output.WriteUInt32(ServerId);
      }
      // Unknown fields are appended after the known ones, unchanged from how they were read.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    /// <summary>
    /// Must mirror WriteTo exactly. Each "1 +" is the tag byte: field numbers up to 15 always fit
    /// their tag in a single byte.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (TerritoryId != 0) {
        // Example: TerritoryId 300 needs a two-byte varint, so this field adds 1 + 2 = 3 bytes.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(TerritoryId);
      }
      if (OptType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(OptType);
      }
      if (RetCode != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(RetCode);
      }
      if (GuildId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(GuildId);
      }
      if (PrepareTime != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(PrepareTime);
      }
      if (ChallengeTime != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ChallengeTime);
      }
      if (MapCode.Length != 0) {
        // ComputeStringSize counts the length prefix as well as the UTF-8 bytes, so "ab" adds 1 +
        // (1 + 2) = 4.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MapCode);
      }
      if (GsNo != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(GsNo);
      }
      if (IsFirstPass != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(IsFirstPass);
      }
      if (ServerId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ServerId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// A null argument is ignored. Only non-default values overwrite, so merging can never reset a
    /// field to zero or to the empty string; existing values stay when the other side holds the
    /// default.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(TerritoryDupOpt other) {
      if (other == null) {
        return;
      }
      if (other.TerritoryId != 0) {
        TerritoryId = other.TerritoryId;
      }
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
      if (other.ChallengeTime != 0) {
        ChallengeTime = other.ChallengeTime;
      }
      if (other.MapCode.Length != 0) {
        MapCode = other.MapCode;
      }
      if (other.GsNo != 0) {
        GsNo = other.GsNo;
      }
      if (other.IsFirstPass != 0) {
        IsFirstPass = other.IsFirstPass;
      }
      if (other.ServerId != 0) {
        ServerId = other.ServerId;
      }
      // Combines the unknown fields of both sides. The result is assigned back because this side's
      // set may still be null and is then created by the helper.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Reads until ReadTag returns 0 at the end of the input. A field that appears more than once
    /// keeps its last value, and fields absent from the input keep their current values.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // An unrecognised tag is stored in the unknown field set instead of failing the
            // decode. This includes a known field number sent with a different wire type, because
            // its tag then differs from every case label.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          // Case labels are complete tags, combining field number and wire type, and match the
          // values written in WriteTo.
          case 8: {
            TerritoryId = input.ReadUInt32();
            break;
          }
          case 16: {
            OptType = input.ReadInt32();
            break;
          }
          case 24: {
            RetCode = input.ReadInt32();
            break;
          }
          case 32: {
            GuildId = input.ReadUInt32();
            break;
          }
          case 40: {
            PrepareTime = input.ReadUInt32();
            break;
          }
          case 48: {
            ChallengeTime = input.ReadUInt32();
            break;
          }
          case 58: {
            // ReadString decodes the length-prefixed UTF-8 bytes and returns the empty string for
            // zero length, so the property's null check does not throw here.
            MapCode = input.ReadString();
            break;
          }
          case 64: {
            GsNo = input.ReadUInt32();
            break;
          }
          case 72: {
            IsFirstPass = input.ReadUInt32();
            break;
          }
          case 80: {
            ServerId = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
