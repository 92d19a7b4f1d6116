/*
 * Carries two uint fields, ConstellationType and StarIndex, as a protobuf message with its binary
 * encoding and decoding. These fields use the same numbers and tags, 8 and 16, as the first two
 * fields of ConStarInfo and UpConstellationStarAck. MergeFrom(CodedInputStream) fills the fields
 * and keeps unknown tags. WriteTo and CalculateSize skip zero values and must agree on size.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  /// <summary>
  /// 升级某个星座晶体 200919
  /// </summary>
  public sealed class UpConstellationStar : pb::IMessage<UpConstellationStar> {
    private static readonly pb::MessageParser<UpConstellationStar> _parser = new pb::MessageParser<UpConstellationStar>(() => new UpConstellationStar());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<UpConstellationStar> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Index 334 in NetcmdSunReflection's message list; the position must match this message's
      // place in that descriptor.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[334]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public UpConstellationStar() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public UpConstellationStar(UpConstellationStar other) : this() {
      constellationType_ = other.constellationType_;
      starIndex_ = other.starIndex_;
      // Both fields are uints copied by value, and UnknownFieldSet.Clone handles the unknown-field
      // set.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public UpConstellationStar Clone() {
      return new UpConstellationStar(this);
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

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      // The as cast yields null for any other type, which the typed Equals rejects.
      return Equals(other as UpConstellationStar);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(UpConstellationStar other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ConstellationType != other.ConstellationType) return false;
      if (StarIndex != other.StarIndex) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      // Seeded with 1, then XORed with each non-zero field's hash; ConstellationType 4 and
      // StarIndex 4 cancel out to 1, the same as an empty message, a collision that Equals still
      // resolves.
      int hash = 1;
      if (ConstellationType != 0) hash ^= ConstellationType.GetHashCode();
      if (StarIndex != 0) hash ^= StarIndex.GetHashCode();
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
        // 8 = 1<<3 with the varint wire type, and field 2 gives 16; an all-zero message with no
        // unknown fields writes zero bytes.
        output.WriteRawTag(8);
        output.WriteUInt32(ConstellationType);
      }
      if (StarIndex != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(StarIndex);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      if (ConstellationType != 0) {
        // Matches WriteTo with one tag byte plus the varint size for each non-zero field;
        // ConstellationType 1 and StarIndex 200 give (1 + 1) + (1 + 2) = 5.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ConstellationType);
      }
      if (StarIndex != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(StarIndex);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(UpConstellationStar other) {
      if (other == null) {
        return;
      }
      // Only non-zero values are copied, so a merge cannot clear either field back to 0.
      if (other.ConstellationType != 0) {
        ConstellationType = other.ConstellationType;
      }
      if (other.StarIndex != 0) {
        StarIndex = other.StarIndex;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Reads until ReadTag returns 0; unmatched tags, including field 1 or 2 sent with a
      // non-varint wire type, go to _unknownFields.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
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
        }
      }
    }

  }

}

#endregion Designer generated code
