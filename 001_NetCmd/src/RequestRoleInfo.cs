/*
 * Defines the RequestRoleInfo protobuf message. It has three strings, five int32 values, three
 * nested messages (ObjProperty, EquipItem, AllEquipPosAtt) and two int-to-int maps.
 * MergeFrom(CodedInputStream) fills it by switching on wire tags. WriteTo emits fields in
 * field-number order and skips zero numbers, zero-length strings and null messages, and
 * CalculateSize must add up exactly those bytes. The string setters reject null and the maps are
 * readonly, so Length checks and map calls need no null guards. Unrecognised tags are kept in
 * _unknownFields and written back after the known fields.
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
/// Field numbers run from 1 to 12. String fields use wire type 2, int32 fields use varints, nested
/// messages use wire type 2, and the maps use repeated entry records.
/// </summary>
public sealed class RequestRoleInfo : pb::IMessage<RequestRoleInfo> {
  private static readonly pb::MessageParser<RequestRoleInfo> _parser = new pb::MessageParser<RequestRoleInfo>(() => new RequestRoleInfo());
  /// <summary>
  /// Null until an unknown tag is read or merged in; every use is guarded by a null check.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  /// <summary>Field number for the "TargetName" field.</summary>
  public const int TargetNameFieldNumber = 1;

  /// <summary>Field number for the "RequestType" field.</summary>
  public const int RequestTypeFieldNumber = 2;
  private int requestType_;

  /// <summary>Field number for the "PlayerId" field.</summary>
  public const int PlayerIdFieldNumber = 3;

  /// <summary>Field number for the "ProperCode" field.</summary>
  public const int ProperCodeFieldNumber = 4;
  private int properCode_;

  /// <summary>Field number for the "Result" field.</summary>
  public const int ResultFieldNumber = 5;
  private int result_;

  /// <summary>Field number for the "TargetPlayerId" field.</summary>
  public const int TargetPlayerIdFieldNumber = 6;

  /// <summary>Field number for the "Prop" field.</summary>
  public const int PropFieldNumber = 7;
  /// <summary>
  /// Null means the field is absent: WriteTo, CalculateSize and GetHashCode skip it, and Equals
  /// treats two nulls as equal.
  /// </summary>
  private global::NetCmd.ObjProperty prop_;

  /// <summary>Field number for the "Equip" field.</summary>
  public const int EquipFieldNumber = 8;
  private global::NetCmd.EquipItem equip_;

  /// <summary>Field number for the "IsOfflineData" field.</summary>
  public const int IsOfflineDataFieldNumber = 9;
  private int isOfflineData_;

  /// <summary>Field number for the "AllPosAtt" field.</summary>
  public const int AllPosAttFieldNumber = 10;
  private global::NetCmd.AllEquipPosAtt allPosAtt_;

  /// <summary>Field number for the "GoldEquipStrengthenLevel" field.</summary>
  public const int GoldEquipStrengthenLevelFieldNumber = 11;
  /// <summary>
  /// Each map entry is one record under tag 90 (field 11, wire type 2) that holds the key under tag
  /// 8 and the value under tag 16, both int32 varints.
  /// </summary>
  private static readonly pbc::MapField<int, int>.Codec _map_goldEquipStrengthenLevel_codec
      = new pbc::MapField<int, int>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForInt32(16), 90);

  /// <summary>Field number for the "ChallengerEquipStrengthenLevel" field.</summary>
  public const int ChallengerEquipStrengthenLevelFieldNumber = 12;
  /// <summary>
  /// Same entry layout as the gold map, but under tag 98 (field 12, wire type 2).
  /// </summary>
  private static readonly pbc::MapField<int, int>.Codec _map_challengerEquipStrengthenLevel_codec
      = new pbc::MapField<int, int>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForInt32(16), 98);

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<RequestRoleInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Index of this message in the reflection descriptor's list, used by reflection and the JSON
    // formatter.
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[285]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }
  /// <summary>
  /// Strings start empty rather than null, and the setters keep them non-null, so the Length tests
  /// below never meet a null.
  /// </summary>
  private string targetName_ = "";
  private string playerId_ = "";
  private string targetPlayerId_ = "";
  /// <summary>
  /// Readonly maps are changed only in place through their properties; only the copy constructor
  /// assigns them.
  /// </summary>
  private readonly pbc::MapField<int, int> goldEquipStrengthenLevel_ = new pbc::MapField<int, int>();
  private readonly pbc::MapField<int, int> challengerEquipStrengthenLevel_ = new pbc::MapField<int, int>();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public RequestRoleInfo() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public RequestRoleInfo(RequestRoleInfo other) : this() {
    targetName_ = other.targetName_;
    requestType_ = other.requestType_;
    playerId_ = other.playerId_;
    properCode_ = other.properCode_;
    result_ = other.result_;
    targetPlayerId_ = other.targetPlayerId_;
    // Nested messages are cloned when present, so the copy shares no mutable objects. Strings are
    // immutable and copied by reference.
    prop_ = other.prop_ != null ? other.prop_.Clone() : null;
    equip_ = other.equip_ != null ? other.equip_.Clone() : null;
    isOfflineData_ = other.isOfflineData_;
    allPosAtt_ = other.allPosAtt_ != null ? other.allPosAtt_.Clone() : null;
    // Maps are cloned, so adding to or removing from one instance's map leaves the other
    // unchanged.
    goldEquipStrengthenLevel_ = other.goldEquipStrengthenLevel_.Clone();
    challengerEquipStrengthenLevel_ = other.challengerEquipStrengthenLevel_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public RequestRoleInfo Clone() {
    return new RequestRoleInfo(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string TargetName {
    get { return targetName_; }
    set {
      // CheckNotNull throws ArgumentNullException on null, which keeps the non-null string
      // invariant. The same applies to PlayerId and TargetPlayerId.
      targetName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int RequestType {
    get { return requestType_; }
    set {
      requestType_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string PlayerId {
    get { return playerId_; }
    set {
      playerId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int ProperCode {
    get { return properCode_; }
    set {
      properCode_ = value;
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
  public string TargetPlayerId {
    get { return targetPlayerId_; }
    set {
      targetPlayerId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::NetCmd.ObjProperty Prop {
    get { return prop_; }
    set {
      // Unlike the string setters, these message setters accept null, which clears the field so it
      // is no longer written.
      prop_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::NetCmd.EquipItem Equip {
    get { return equip_; }
    set {
      equip_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int IsOfflineData {
    get { return isOfflineData_; }
    set {
      isOfflineData_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::NetCmd.AllEquipPosAtt AllPosAtt {
    get { return allPosAtt_; }
    set {
      allPosAtt_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public pbc::MapField<int, int> GoldEquipStrengthenLevel {
    get { return goldEquipStrengthenLevel_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public pbc::MapField<int, int> ChallengerEquipStrengthenLevel {
    get { return challengerEquipStrengthenLevel_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as RequestRoleInfo);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(RequestRoleInfo other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Strings compare by value. Nested messages go through object.Equals, which handles null on
    // either side before calling their own Equals.
    if (TargetName != other.TargetName) return false;
    if (RequestType != other.RequestType) return false;
    if (PlayerId != other.PlayerId) return false;
    if (ProperCode != other.ProperCode) return false;
    if (Result != other.Result) return false;
    if (TargetPlayerId != other.TargetPlayerId) return false;
    if (!object.Equals(Prop, other.Prop)) return false;
    if (!object.Equals(Equip, other.Equip)) return false;
    if (IsOfflineData != other.IsOfflineData) return false;
    if (!object.Equals(AllPosAtt, other.AllPosAtt)) return false;
    // Map equality compares key-value pairs regardless of insertion order.
    if (!GoldEquipStrengthenLevel.Equals(other.GoldEquipStrengthenLevel)) return false;
    if (!ChallengerEquipStrengthenLevel.Equals(other.ChallengerEquipStrengthenLevel)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    int hash = 1;
    if (TargetName.Length != 0) hash ^= TargetName.GetHashCode();
    if (RequestType != 0) hash ^= RequestType.GetHashCode();
    if (PlayerId.Length != 0) hash ^= PlayerId.GetHashCode();
    if (ProperCode != 0) hash ^= ProperCode.GetHashCode();
    if (Result != 0) hash ^= Result.GetHashCode();
    if (TargetPlayerId.Length != 0) hash ^= TargetPlayerId.GetHashCode();
    // Nested messages add to the hash only when present, so a message with no nested parts hashes
    // on its scalars, maps and unknown fields alone.
    if (prop_ != null) hash ^= Prop.GetHashCode();
    if (equip_ != null) hash ^= Equip.GetHashCode();
    if (IsOfflineData != 0) hash ^= IsOfflineData.GetHashCode();
    if (allPosAtt_ != null) hash ^= AllPosAtt.GetHashCode();
    hash ^= GoldEquipStrengthenLevel.GetHashCode();
    hash ^= ChallengerEquipStrengthenLevel.GetHashCode();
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
    // Tag 10 is field 1 with wire type 2: the string is written as a varint length followed by its
    // UTF-8 bytes.
    if (TargetName.Length != 0) {
      output.WriteRawTag(10);
      output.WriteString(TargetName);
    }
    if (RequestType != 0) {
      output.WriteRawTag(16);
      output.WriteInt32(RequestType);
    }
    if (PlayerId.Length != 0) {
      output.WriteRawTag(26);
      output.WriteString(PlayerId);
    }
    if (ProperCode != 0) {
      output.WriteRawTag(32);
      output.WriteInt32(ProperCode);
    }
    if (Result != 0) {
      output.WriteRawTag(40);
      output.WriteInt32(Result);
    }
    if (TargetPlayerId.Length != 0) {
      output.WriteRawTag(50);
      output.WriteString(TargetPlayerId);
    }
    // Tag 58 is field 7, length-delimited: WriteMessage writes the nested message's size, then its
    // fields.
    if (prop_ != null) {
      output.WriteRawTag(58);
      output.WriteMessage(Prop);
    }
    if (equip_ != null) {
      output.WriteRawTag(66);
      output.WriteMessage(Equip);
    }
    if (IsOfflineData != 0) {
      output.WriteRawTag(72);
      output.WriteInt32(IsOfflineData);
    }
    if (allPosAtt_ != null) {
      output.WriteRawTag(82);
      output.WriteMessage(AllPosAtt);
    }
    // Each map entry becomes one tagged record, after all scalar and message fields; an empty map
    // writes nothing.
    goldEquipStrengthenLevel_.WriteTo(output, _map_goldEquipStrengthenLevel_codec);
    challengerEquipStrengthenLevel_.WriteTo(output, _map_challengerEquipStrengthenLevel_codec);
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    int size = 0;
    if (TargetName.Length != 0) {
      // ComputeStringSize counts the length prefix plus the UTF-8 byte count. For example, "abc"
      // costs 1 + 3, so with the tag byte TargetName adds 5 bytes.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(TargetName);
    }
    if (RequestType != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(RequestType);
    }
    if (PlayerId.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(PlayerId);
    }
    if (ProperCode != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(ProperCode);
    }
    if (Result != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Result);
    }
    if (TargetPlayerId.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(TargetPlayerId);
    }
    if (prop_ != null) {
      // ComputeMessageSize adds the nested message's own CalculateSize to the size of its length
      // prefix, so nested trees are sized recursively.
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Prop);
    }
    if (equip_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Equip);
    }
    if (IsOfflineData != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(IsOfflineData);
    }
    if (allPosAtt_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(AllPosAtt);
    }
    // Adds the size of every entry record, tags and lengths included; this must match what WriteTo
    // writes for the maps.
    size += goldEquipStrengthenLevel_.CalculateSize(_map_goldEquipStrengthenLevel_codec);
    size += challengerEquipStrengthenLevel_.CalculateSize(_map_challengerEquipStrengthenLevel_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(RequestRoleInfo other) {
    if (other == null) {
      return;
    }
    // Strings and numbers from other replace this instance's values only when they are non-empty
    // or non-zero, so a merge never clears a field.
    if (other.TargetName.Length != 0) {
      TargetName = other.TargetName;
    }
    if (other.RequestType != 0) {
      RequestType = other.RequestType;
    }
    if (other.PlayerId.Length != 0) {
      PlayerId = other.PlayerId;
    }
    if (other.ProperCode != 0) {
      ProperCode = other.ProperCode;
    }
    if (other.Result != 0) {
      Result = other.Result;
    }
    if (other.TargetPlayerId.Length != 0) {
      TargetPlayerId = other.TargetPlayerId;
    }
    // Nested messages are merged field by field rather than replaced. An empty instance is created
    // first if this side has none, so other's object is never shared.
    if (other.prop_ != null) {
      if (prop_ == null) {
        prop_ = new global::NetCmd.ObjProperty();
      }
      Prop.MergeFrom(other.Prop);
    }
    if (other.equip_ != null) {
      if (equip_ == null) {
        equip_ = new global::NetCmd.EquipItem();
      }
      Equip.MergeFrom(other.Equip);
    }
    if (other.IsOfflineData != 0) {
      IsOfflineData = other.IsOfflineData;
    }
    if (other.allPosAtt_ != null) {
      if (allPosAtt_ == null) {
        allPosAtt_ = new global::NetCmd.AllEquipPosAtt();
      }
      AllPosAtt.MergeFrom(other.AllPosAtt);
    }
    // Entries of other's two maps are added into this instance's maps.
    goldEquipStrengthenLevel_.Add(other.goldEquipStrengthenLevel_);
    challengerEquipStrengthenLevel_.Add(other.challengerEquipStrengthenLevel_);
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // Reading stops when ReadTag returns 0, at the end of the input or of the enclosing
    // length-limited message.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Covers tags not listed below, including known field numbers sent with an unexpected
            // wire type; they are kept, not discarded.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            // ReadString decodes UTF-8, and the setter then applies its null check.
            TargetName = input.ReadString();
            break;
          }
          case 16: {
            RequestType = input.ReadInt32();
            break;
          }
          case 26: {
            PlayerId = input.ReadString();
            break;
          }
          case 32: {
            ProperCode = input.ReadInt32();
            break;
          }
          case 40: {
            Result = input.ReadInt32();
            break;
          }
          case 50: {
            TargetPlayerId = input.ReadString();
            break;
          }
          case 58: {
            // A second tag 58 in the input merges into the existing ObjProperty instead of
            // replacing it. Equip and AllPosAtt behave the same way.
            if (prop_ == null) {
              prop_ = new global::NetCmd.ObjProperty();
            }
            input.ReadMessage(prop_);
            break;
          }
          case 66: {
            if (equip_ == null) {
              equip_ = new global::NetCmd.EquipItem();
            }
            input.ReadMessage(equip_);
            break;
          }
          case 72: {
            IsOfflineData = input.ReadInt32();
            break;
          }
          case 82: {
            if (allPosAtt_ == null) {
              allPosAtt_ = new global::NetCmd.AllEquipPosAtt();
            }
            input.ReadMessage(allPosAtt_);
            break;
          }
          case 90: {
            // Each tag 90 record carries one key-value pair. A later entry with a key already
            // present replaces the earlier value.
            goldEquipStrengthenLevel_.AddEntriesFrom(input, _map_goldEquipStrengthenLevel_codec);
            break;
          }
          case 98: {
            challengerEquipStrengthenLevel_.AddEntriesFrom(input, _map_challengerEquipStrengthenLevel_codec);
            break;
          }
        }
    }
  }
}
#endregion
}

#endregion Designer generated code
