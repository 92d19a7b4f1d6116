/*
 * Holds ConstellationType, StarIndex and Ret, all uint, as a protobuf message. It uses the same
 * fields and tags as UpConstellationStar, plus Ret at tag 24. Parsing runs through
 * MergeFrom(CodedInputStream), which assigns fields by tag and keeps unknown ones in
 * _unknownFields. WriteTo emits the non-zero fields in field-number order, and CalculateSize
 * predicts exactly those bytes. Clone, Equals, GetHashCode and both MergeFrom overloads each name
 * all three fields and must be kept in step.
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
  public sealed class UpConstellationStarAck : pb::IMessage<UpConstellationStarAck> {
    private static readonly pb::MessageParser<UpConstellationStarAck> _parser = new pb::MessageParser<UpConstellationStarAck>(() => new UpConstellationStarAck());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<UpConstellationStarAck> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Picks entry 335 from NetcmdSunReflection's descriptor; a wrong index would hand this type
      // another message's descriptor.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[335]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public UpConstellationStarAck() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public UpConstellationStarAck(UpConstellationStarAck other) : this() {
      constellationType_ = other.constellationType_;
      starIndex_ = other.starIndex_;
      // Ret is copied like the other uints; a Ret of 0 cannot be told apart on the wire from no
      // Ret at all, since zero is never written.
      ret_ = other.ret_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public UpConstellationStarAck Clone() {
      return new UpConstellationStarAck(this);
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

    /// <summary>Field number for the "ret" field.</summary>
    public const int RetFieldNumber = 3;
    private uint ret_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint Ret {
      get { return ret_; }
      set {
        ret_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as UpConstellationStarAck);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(UpConstellationStarAck other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ConstellationType != other.ConstellationType) return false;
      if (StarIndex != other.StarIndex) return false;
      // Ret takes part in equality, so two messages that match in every other field but differ in
      // Ret are unequal.
      if (Ret != other.Ret) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      // The hash is 1 XORed with each non-zero field's hash, so Ret 5 alone gives 1 ^ 5 = 4.
      int hash = 1;
      if (ConstellationType != 0) hash ^= ConstellationType.GetHashCode();
      if (StarIndex != 0) hash ^= StarIndex.GetHashCode();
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
      if (ConstellationType != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(ConstellationType);
      }
      if (StarIndex != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(StarIndex);
      }
      if (Ret != 0) {
        // 24 = 3<<3 | 0, the varint tag for field 3.
        output.WriteRawTag(24);
        output.WriteUInt32(Ret);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      if (ConstellationType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ConstellationType);
      }
      if (StarIndex != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(StarIndex);
      }
      if (Ret != 0) {
        // A Ret of uint.MaxValue needs 5 varint bytes, so its entry costs 6, while a zero Ret
        // costs nothing.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Ret);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(UpConstellationStarAck other) {
      if (other == null) {
        return;
      }
      if (other.ConstellationType != 0) {
        ConstellationType = other.ConstellationType;
      }
      if (other.StarIndex != 0) {
        StarIndex = other.StarIndex;
      }
      // As with the other fields, a zero Ret in other leaves this Ret unchanged.
      if (other.Ret != 0) {
        Ret = other.Ret;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // The loop ends when ReadTag returns 0, and if Ret arrives twice the later value wins.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Tags other than 8, 16 and 24 are stored so that WriteTo can pass them on.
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
            Ret = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
