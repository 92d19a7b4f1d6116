/*
 * Carries three uint values, ConstellationType, StarIndex and Level, as a protobuf message and
 * converts it to and from the binary wire format. MergeFrom(CodedInputStream) fills the fields by
 * tag and keeps any tag it does not recognise in _unknownFields. WriteTo writes the fields in
 * field-number order and skips zeros, and CalculateSize must total the same bytes. Clone, Equals,
 * GetHashCode and both MergeFrom overloads each list all three fields, so a new field needs adding
 * to every one of them.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  /// <summary>
  /// 星座星级信息
  /// </summary>
  public sealed class ConStarInfo : pb::IMessage<ConStarInfo> {
    private static readonly pb::MessageParser<ConStarInfo> _parser = new pb::MessageParser<ConStarInfo>(() => new ConStarInfo());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<ConStarInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Entry 333 of NetcmdSunReflection's message list, which has to line up with this type's
      // place in that descriptor.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[333]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public ConStarInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public ConStarInfo(ConStarInfo other) : this() {
      constellationType_ = other.constellationType_;
      starIndex_ = other.starIndex_;
      level_ = other.level_;
      // All three fields are value types copied directly, so only the unknown-field set goes
      // through Clone.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public ConStarInfo Clone() {
      return new ConStarInfo(this);
    }

    /// <summary>Field number for the "ConstellationType" field.</summary>
    public const int ConstellationTypeFieldNumber = 1;
    private uint constellationType_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint ConstellationType {
      get { return constellationType_; }
      set {
        constellationType_ = value;
      }
    }

    /// <summary>Field number for the "StarIndex" field.</summary>
    public const int StarIndexFieldNumber = 2;
    private uint starIndex_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint StarIndex {
      get { return starIndex_; }
      set {
        starIndex_ = value;
      }
    }

    /// <summary>Field number for the "Level" field.</summary>
    public const int LevelFieldNumber = 3;
    private uint level_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint Level {
      get { return level_; }
      set {
        level_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as ConStarInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(ConStarInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ConstellationType != other.ConstellationType) return false;
      if (StarIndex != other.StarIndex) return false;
      if (Level != other.Level) return false;
      // Unknown fields count toward equality, so two messages with the same three values differ if
      // only one carried extra tags.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      // Seeded with 1, then XORed with each non-zero field's hash; StarIndex 2 and Level 2 with
      // ConstellationType 0 give 1 ^ 2 ^ 2 = 1, the same as an empty message, which Equals still
      // tells apart.
      int hash = 1;
      if (ConstellationType != 0) hash ^= ConstellationType.GetHashCode();
      if (StarIndex != 0) hash ^= StarIndex.GetHashCode();
      if (Level != 0) hash ^= Level.GetHashCode();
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
      if (ConstellationType != 0) {
        // The tags are field<<3 with wire type 0, giving 8, 16 and 24; a zero value writes
        // nothing, so a reader sees the field as absent and leaves it at 0.
        output.WriteRawTag(8);
        output.WriteUInt32(ConstellationType);
      }
      if (StarIndex != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(StarIndex);
      }
      if (Level != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(Level);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      if (ConstellationType != 0) {
        // Each field costs one tag byte plus its varint length, and varints carry seven bits per
        // byte, so Level 300 takes 1 + 2 = 3 bytes.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ConstellationType);
      }
      if (StarIndex != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(StarIndex);
      }
      if (Level != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Level);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(ConStarInfo other) {
      if (other == null) {
        return;
      }
      // A zero in other means unset, so it never overwrites a value here.
      if (other.ConstellationType != 0) {
        ConstellationType = other.ConstellationType;
      }
      if (other.StarIndex != 0) {
        StarIndex = other.StarIndex;
      }
      if (other.Level != 0) {
        Level = other.Level;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // The loop stops when ReadTag yields 0 at the end of the input; a field seen twice keeps the
      // last value read.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unmatched tags are kept rather than dropped, so re-encoding this message passes them
            // on.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            ConstellationType = input.ReadUInt32();
            break;
          }
          case 16: {
            StarIndex = input.ReadUInt32();
            break;
          }
          case 24: {
            Level = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
