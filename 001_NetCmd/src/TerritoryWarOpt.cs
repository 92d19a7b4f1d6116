/*
 * Carries a territory id, an operation type and subtype, a return code and an object id as a
 * Protocol Buffers message with five scalar fields. MergeFrom(CodedInputStream) reads tags 8
 * through 40 into those fields and keeps any other tag in _unknownFields. WriteTo writes the
 * non-zero fields in field-number order and then the unknown bytes, and CalculateSize adds up the
 * same bytes. Zero stands for unset throughout: such a field is not written, not hashed, and not
 * copied by MergeFrom(TerritoryWarOpt).
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  public sealed class TerritoryWarOpt : pb::IMessage<TerritoryWarOpt> {
    private static readonly pb::MessageParser<TerritoryWarOpt> _parser = new pb::MessageParser<TerritoryWarOpt>(() => new TerritoryWarOpt());
    /// <summary>
    /// Null until an unhandled tag is read or merged in; each user checks for null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<TerritoryWarOpt> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Takes the descriptor at a fixed position in the NetcmdSunReflection list, which has to
      // match where this message is declared there.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[362]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public TerritoryWarOpt() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public TerritoryWarOpt(TerritoryWarOpt other) : this() {
      // Every field here is a value type, so plain assignment makes an independent copy; only the
      // unknown-field set needs its own Clone call.
      territoryId_ = other.territoryId_;
      optType_ = other.optType_;
      optSubType_ = other.optSubType_;
      retCode_ = other.retCode_;
      objId_ = other.objId_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public TerritoryWarOpt Clone() {
      return new TerritoryWarOpt(this);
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
    /// <summary>
    /// This is an int, unlike the uint ids, so it can hold negative values. On the wire, a negative
    /// int32 always takes ten varint bytes.
    /// </summary>
    private int optType_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int OptType {
      get { return optType_; }
      set {
        optType_ = value;
      }
    }

    /// <summary>Field number for the "OptSubType" field.</summary>
    public const int OptSubTypeFieldNumber = 3;
    private int optSubType_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int OptSubType {
      get { return optSubType_; }
      set {
        optSubType_ = value;
      }
    }

    /// <summary>Field number for the "RetCode" field.</summary>
    public const int RetCodeFieldNumber = 4;
    /// <summary>
    /// Also a signed int; any value is accepted, and nothing here checks it.
    /// </summary>
    private int retCode_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int RetCode {
      get { return retCode_; }
      set {
        retCode_ = value;
      }
    }

    /// <summary>Field number for the "ObjId" field.</summary>
    public const int ObjIdFieldNumber = 5;
    private uint objId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint ObjId {
      get { return objId_; }
      set {
        objId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      // The `as` cast gives null for any other type, so comparing with a non-TerritoryWarOpt
      // returns false.
      return Equals(other as TerritoryWarOpt);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(TerritoryWarOpt other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (TerritoryId != other.TerritoryId) return false;
      if (OptType != other.OptType) return false;
      if (OptSubType != other.OptSubType) return false;
      if (RetCode != other.RetCode) return false;
      if (ObjId != other.ObjId) return false;
      // Unknown fields count too: two messages with equal known fields but different extra tags
      // are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only the non-zero fields. Messages that Equals treats as equal
      // have the same non-zero fields, so they get the same hash.
      int hash = 1;
      if (TerritoryId != 0) hash ^= TerritoryId.GetHashCode();
      if (OptType != 0) hash ^= OptType.GetHashCode();
      if (OptSubType != 0) hash ^= OptSubType.GetHashCode();
      if (RetCode != 0) hash ^= RetCode.GetHashCode();
      if (ObjId != 0) hash ^= ObjId.GetHashCode();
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
      // Fields are written in ascending number order. Each tag fits in one byte because field
      // numbers 1 to 5 give tags below 128.
      if (TerritoryId != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(TerritoryId);
      }
      if (OptType != 0) {
        // Tag 16 is field 2 shifted left by 3, with wire type 0 (varint).
        output.WriteRawTag(16);
        output.WriteInt32(OptType);
      }
      if (OptSubType != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(OptSubType);
      }
      if (RetCode != 0) {
        // A RetCode of 0 is not written, so a reader cannot tell 0 apart from an absent field.
        output.WriteRawTag(32);
        output.WriteInt32(RetCode);
      }
      if (ObjId != 0) {
        output.WriteRawTag(40);
        output.WriteUInt32(ObjId);
      }
      // Unknown bytes go last, after all known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (TerritoryId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(TerritoryId);
      }
      if (OptType != 0) {
        // ComputeInt32Size returns 10 for any negative value, so OptType -1 costs 11 bytes while
        // OptType 1 costs 2.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(OptType);
      }
      if (OptSubType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(OptSubType);
      }
      if (RetCode != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(RetCode);
      }
      if (ObjId != 0) {
        // Each set field adds one tag byte plus its varint. For example, TerritoryId 5 and ObjId
        // 200 give 2 + 3 = 5 bytes.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ObjId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(TerritoryWarOpt other) {
      if (other == null) {
        return;
      }
      // Only non-zero values overwrite this message, so merging cannot reset a field back to 0.
      if (other.TerritoryId != 0) {
        TerritoryId = other.TerritoryId;
      }
      if (other.OptType != 0) {
        OptType = other.OptType;
      }
      if (other.OptSubType != 0) {
        OptSubType = other.OptSubType;
      }
      if (other.RetCode != 0) {
        RetCode = other.RetCode;
      }
      if (other.ObjId != 0) {
        ObjId = other.ObjId;
      }
      // Unknown fields from both sides are combined; if other has none, this message keeps its
      // own.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // This also catches a known field number sent with another wire type. For example,
            // field 2 sent length-delimited arrives as tag 18, not 16, and is kept here as
            // unknown.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            TerritoryId = input.ReadUInt32();
            break;
          }
          case 16: {
            // If a tag repeats, each read overwrites the last, so the final value wins.
            OptType = input.ReadInt32();
            break;
          }
          case 24: {
            OptSubType = input.ReadInt32();
            break;
          }
          case 32: {
            RetCode = input.ReadInt32();
            break;
          }
          case 40: {
            ObjId = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

}
