/*
 * Defines two protobuf messages. ALLEverydaySignInfo carries an int32 Month and two repeated lists
 * of EverydaySignInfo sub-messages. QuickTrans carries three scalar fields. Each class reads
 * itself from a CodedInputStream by switching on wire tags in MergeFrom, writes itself in WriteTo,
 * and reports its encoded length in CalculateSize, so these three must agree on tags and on
 * skipping default values. Tags the class does not recognise are kept in _unknownFields and
 * written back out after the known fields, so such data survives a read and write cycle.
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
/// Holds Month (field 1) and the lists Daysignlist (field 2) and Extrasignlist (field 3), whose
/// elements are EverydaySignInfo messages encoded and parsed by that type's own Parser.
/// </summary>
public sealed class ALLEverydaySignInfo : pb::IMessage<ALLEverydaySignInfo> {
  /// <summary>
  /// Shared, stateless parser; its factory makes a fresh empty instance for every parse, so parsed
  /// messages never share state.
  /// </summary>
  private static readonly pb::MessageParser<ALLEverydaySignInfo> _parser = new pb::MessageParser<ALLEverydaySignInfo>(() => new ALLEverydaySignInfo());
  /// <summary>
  /// Stays null until an unrecognised tag is read or merged in, which is why every use of it below
  /// is guarded by a null check.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  /// <summary>Field number for the "Month" field.</summary>
  public const int MonthFieldNumber = 1;
  /// <summary>
  /// Zero is the proto3 default: a zero Month is not written, adds no bytes to the size and does
  /// not overwrite a value during a merge.
  /// </summary>
  private int month_;

  /// <summary>Field number for the "daysignlist" field.</summary>
  public const int DaysignlistFieldNumber = 2;
  /// <summary>
  /// Tag 18 is field 2 with wire type 2 (2 &lt;&lt; 3 | 2), so every list element is written as its
  /// own length-delimited record rather than as one packed block.
  /// </summary>
  private static readonly pb::FieldCodec<global::NetCmd.EverydaySignInfo> _repeated_daysignlist_codec
      = pb::FieldCodec.ForMessage(18, global::NetCmd.EverydaySignInfo.Parser);
  /// <summary>
  /// Readonly, and replaced only by the copy constructor; callers change the list in place through
  /// Daysignlist.
  /// </summary>
  private readonly pbc::RepeatedField<global::NetCmd.EverydaySignInfo> daysignlist_ = new pbc::RepeatedField<global::NetCmd.EverydaySignInfo>();

  /// <summary>Field number for the "extrasignlist" field.</summary>
  public const int ExtrasignlistFieldNumber = 3;
  /// <summary>
  /// Tag 26 is field 3 with wire type 2 (3 &lt;&lt; 3 | 2); elements are encoded the same way as in
  /// daysignlist.
  /// </summary>
  private static readonly pb::FieldCodec<global::NetCmd.EverydaySignInfo> _repeated_extrasignlist_codec
      = pb::FieldCodec.ForMessage(26, global::NetCmd.EverydaySignInfo.Parser);
  private readonly pbc::RepeatedField<global::NetCmd.EverydaySignInfo> extrasignlist_ = new pbc::RepeatedField<global::NetCmd.EverydaySignInfo>();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<ALLEverydaySignInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Position of this message in the reflection descriptor's message list; reflection and
    // JsonFormatter output use this entry to find the message's fields.
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[283]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public ALLEverydaySignInfo() {
  }

  /// <summary>
  /// Deep copy: both lists and the unknown fields are cloned, so later edits to either instance do
  /// not show up in the other.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public ALLEverydaySignInfo(ALLEverydaySignInfo other) : this() {
    month_ = other.month_;
    daysignlist_ = other.daysignlist_.Clone();
    extrasignlist_ = other.extrasignlist_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public ALLEverydaySignInfo Clone() {
    return new ALLEverydaySignInfo(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int Month {
    get { return month_; }
    set {
      month_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public pbc::RepeatedField<global::NetCmd.EverydaySignInfo> Daysignlist {
    get { return daysignlist_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public pbc::RepeatedField<global::NetCmd.EverydaySignInfo> Extrasignlist {
    get { return extrasignlist_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as ALLEverydaySignInfo);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(ALLEverydaySignInfo other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Lists compare element by element in order, so the same entries in a different order make the
    // messages unequal.
    if (Month != other.Month) return false;
    if(!daysignlist_.Equals(other.daysignlist_)) return false;
    if(!extrasignlist_.Equals(other.extrasignlist_)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    int hash = 1;
    if (Month != 0) hash ^= Month.GetHashCode();
    hash ^= daysignlist_.GetHashCode();
    hash ^= extrasignlist_.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override string ToString() {
    // Renders the message as JSON through the library's diagnostic formatter, for logs and
    // debugging.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void WriteTo(pb::CodedOutputStream output) {
    // Writes tag 8 (field 1, varint) then the value. Month 12 costs two bytes. A negative Month is
    // sign-extended to a ten-byte varint.
    if (Month != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(Month);
    }
    // Writes each element as tag 18, a length, then the element's bytes; an empty list writes
    // nothing.
    daysignlist_.WriteTo(output, _repeated_daysignlist_codec);
    extrasignlist_.WriteTo(output, _repeated_extrasignlist_codec);
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    int size = 0;
    if (Month != 0) {
      // The 1 is the tag byte; field numbers up to 15 always fit in one tag byte. This total must
      // match what WriteTo emits, because it is used for length prefixes of enclosing messages.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Month);
    }
    size += daysignlist_.CalculateSize(_repeated_daysignlist_codec);
    size += extrasignlist_.CalculateSize(_repeated_extrasignlist_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(ALLEverydaySignInfo other) {
    if (other == null) {
      return;
    }
    // Only a non-zero Month from other overwrites, so a merge can never reset Month to 0.
    if (other.Month != 0) {
      Month = other.Month;
    }
    // Appends other's elements after the existing ones instead of replacing the list.
    daysignlist_.Add(other.daysignlist_);
    extrasignlist_.Add(other.extrasignlist_);
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag returns 0 at the end of the input or of the current length-limited message, which
    // ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Covers every tag not listed, including a known field number arriving with a
            // different wire type; it is stored rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            // If tag 8 appears more than once, each read overwrites the last, so the final Month
            // in the input wins.
            Month = input.ReadInt32();
            break;
          }
          case 18: {
            // Each tag 18 record adds one element, so the list keeps the order of the input and
            // grows across repeated merges.
            daysignlist_.AddEntriesFrom(input, _repeated_daysignlist_codec);
            break;
          }
          case 26: {
            extrasignlist_.AddEntriesFrom(input, _repeated_extrasignlist_codec);
            break;
          }
        }
    }
  }
}

/// <summary>
///快速跳转
/// </summary>
public sealed class QuickTrans : pb::IMessage<QuickTrans> {
  private static readonly pb::MessageParser<QuickTrans> _parser = new pb::MessageParser<QuickTrans>(() => new QuickTrans());
  private pb::UnknownFieldSet _unknownFields;

  /// <summary>Field number for the "TransID" field.</summary>
  public const int TransIDFieldNumber = 1;
  /// <summary>
  /// TransID and CostType are unsigned varints; Result is signed, so only Result can hold a
  /// negative value.
  /// </summary>
  private uint transID_;

  /// <summary>Field number for the "Result" field.</summary>
  public const int ResultFieldNumber = 2;
  private int result_;

  /// <summary>Field number for the "CostType" field.</summary>
  public const int CostTypeFieldNumber = 3;
  private uint costType_;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<QuickTrans> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Entry for this message in the same descriptor list; it follows the ALLEverydaySignInfo
    // entry.
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[284]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public QuickTrans() {
  }

  /// <summary>
  /// All three fields are value types, so a field-by-field copy plus a clone of the unknown fields
  /// makes the copy fully independent.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public QuickTrans(QuickTrans other) : this() {
    transID_ = other.transID_;
    result_ = other.result_;
    costType_ = other.costType_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public QuickTrans Clone() {
    return new QuickTrans(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint TransID {
    get { return transID_; }
    set {
      transID_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int Result {
    get { return result_; }
    set {
      result_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint CostType {
    get { return costType_; }
    set {
      costType_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as QuickTrans);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(QuickTrans other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (TransID != other.TransID) return false;
    if (Result != other.Result) return false;
    if (CostType != other.CostType) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    int hash = 1;
    if (TransID != 0) hash ^= TransID.GetHashCode();
    if (Result != 0) hash ^= Result.GetHashCode();
    if (CostType != 0) hash ^= CostType.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void WriteTo(pb::CodedOutputStream output) {
    // Tags 8, 16 and 24 are fields 1, 2 and 3 with varint wire type, and each is left out when
    // zero. For example, TransID 300 writes tag 8 and the two-byte varint of 300, three bytes in
    // all.
    if (TransID != 0) {
      output.WriteRawTag(8);
      output.WriteUInt32(TransID);
    }
    if (Result != 0) {
      output.WriteRawTag(16);
      output.WriteInt32(Result);
    }
    if (CostType != 0) {
      output.WriteRawTag(24);
      output.WriteUInt32(CostType);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    int size = 0;
    if (TransID != 0) {
      // ComputeUInt32Size returns the varint length, 1 to 5 bytes. Result uses ComputeInt32Size,
      // which returns 10 for any negative value.
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(TransID);
    }
    if (Result != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Result);
    }
    if (CostType != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(CostType);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(QuickTrans other) {
    if (other == null) {
      return;
    }
    // Only non-zero values from other overwrite, so merging cannot set any of these fields back to
    // 0.
    if (other.TransID != 0) {
      TransID = other.TransID;
    }
    if (other.Result != 0) {
      Result = other.Result;
    }
    if (other.CostType != 0) {
      CostType = other.CostType;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unknown tags are collected here and written again by WriteTo after the three known
            // fields.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            TransID = input.ReadUInt32();
            break;
          }
          case 16: {
            Result = input.ReadInt32();
            break;
          }
          case 24: {
            CostType = input.ReadUInt32();
            break;
          }
        }
    }
  }
}

#endregion
}

#endregion Designer generated code
