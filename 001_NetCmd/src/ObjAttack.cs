/*
 * Defines two protobuf message types. ObjAttack holds fifteen scalar fields. UseSkillAck holds
 * nine int fields plus a repeated list of UINT_32 messages. Each type writes itself through
 * WriteTo, with CalculateSize predicting the same byte count field for field. It rebuilds itself
 * through MergeFrom(CodedInputStream), which the static Parser runs on a fresh empty instance.
 * Fields follow proto3 rules: zero is the default, is never written, and never overwrites a value
 * in MergeFrom(other). Tags the readers don't recognise are kept in _unknownFields and written
 * back after the known fields, so such data survives a read-then-write round trip.
 */
namespace NetCmd {
  public sealed class ObjAttack : Google.Protobuf.IMessage<ObjAttack> {
    /// <summary>
    /// Shared parser whose factory builds an empty ObjAttack; parsing merges the input into that
    /// blank instance, so any field absent from the bytes stays zero.
    /// </summary>
    private static readonly Google.Protobuf.MessageParser<ObjAttack> _parser = new Google.Protobuf.MessageParser<ObjAttack>(() => new ObjAttack());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in; every method that touches it
    /// either null-checks it or hands it to an UnknownFieldSet helper that accepts null.
    /// </summary>
    private Google.Protobuf.UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Google.Protobuf.MessageParser<ObjAttack> Parser { get { return _parser; } }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
      // Takes entry 18 of the message types in NetcmdSunReflection's file descriptor, so that
      // index has to line up with where this message sits in that descriptor for reflection and
      // JSON output to describe the right type.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[18]; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ObjAttack() {
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ObjAttack(ObjAttack other) : this() {
      attackIndex_ = other.attackIndex_;
      objID_ = other.objID_;
      skillCode_ = other.skillCode_;
      targetID_ = other.targetID_;
      targetX_ = other.targetX_;
      targetY_ = other.targetY_;
      targetH_ = other.targetH_;
      targetRotation_ = other.targetRotation_;
      attackAction_ = other.attackAction_;
      skillLevel_ = other.skillLevel_;
      skillCast_ = other.skillCast_;
      useItemId_ = other.useItemId_;
      skillcd_ = other.skillcd_;
      triggerType_ = other.triggerType_;
      serverTick_ = other.serverTick_;
      // UnknownFieldSet.Clone returns null for a null source, so a source that never saw unknown
      // tags produces a copy that hasn't either.
      _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ObjAttack Clone() {
      // Clone goes through the copy constructor, so edits to the clone never reach this instance.
      return new ObjAttack(this);
    }

    /// <summary>Field number for the "AttackIndex" field.</summary>
    public const int AttackIndexFieldNumber = 1;
    /// <summary>
    /// Field 1, varint wire type, so its tag byte is (1 &lt;&lt; 3) | 0 = 8, the value WriteTo
    /// emits and MergeFrom(CodedInputStream) matches on.
    /// </summary>
    private int attackIndex_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int AttackIndex {
      get { return attackIndex_; }
      set {
        attackIndex_ = value;
      }
    }

    /// <summary>Field number for the "ObjID" field.</summary>
    public const int ObjIDFieldNumber = 2;
    /// <summary>
    /// Unsigned field 2 (tag 16); written as an unsigned varint, so values at or above 2^31 take
    /// five bytes rather than the ten a negative int32 needs.
    /// </summary>
    private uint objID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint ObjID {
      get { return objID_; }
      set {
        objID_ = value;
      }
    }

    /// <summary>Field number for the "SkillCode" field.</summary>
    public const int SkillCodeFieldNumber = 3;
    private int skillCode_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int SkillCode {
      get { return skillCode_; }
      set {
        skillCode_ = value;
      }
    }

    /// <summary>Field number for the "TargetID" field.</summary>
    public const int TargetIDFieldNumber = 4;
    /// <summary>
    /// Field 4, tag 32; an unsigned id, with zero treated as "not set" by the write, size, hash and
    /// merge logic alike.
    /// </summary>
    private uint targetID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint TargetID {
      get { return targetID_; }
      set {
        targetID_ = value;
      }
    }

    /// <summary>Field number for the "TargetX" field.</summary>
    public const int TargetXFieldNumber = 5;
    private int targetX_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int TargetX {
      get { return targetX_; }
      set {
        targetX_ = value;
      }
    }

    /// <summary>Field number for the "TargetY" field.</summary>
    public const int TargetYFieldNumber = 6;
    private int targetY_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int TargetY {
      get { return targetY_; }
      set {
        targetY_ = value;
      }
    }

    /// <summary>Field number for the "TargetH" field.</summary>
    public const int TargetHFieldNumber = 7;
    private int targetH_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int TargetH {
      get { return targetH_; }
      set {
        targetH_ = value;
      }
    }

    /// <summary>Field number for the "TargetRotation" field.</summary>
    public const int TargetRotationFieldNumber = 8;
    /// <summary>
    /// Field 8, tag 64; like every int32 field here, a negative value is sign-extended to a
    /// ten-byte varint on the wire.
    /// </summary>
    private int targetRotation_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int TargetRotation {
      get { return targetRotation_; }
      set {
        targetRotation_ = value;
      }
    }

    /// <summary>Field number for the "AttackAction" field.</summary>
    public const int AttackActionFieldNumber = 9;
    private int attackAction_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int AttackAction {
      get { return attackAction_; }
      set {
        attackAction_ = value;
      }
    }

    /// <summary>Field number for the "SkillLevel" field.</summary>
    public const int SkillLevelFieldNumber = 10;
    private int skillLevel_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int SkillLevel {
      get { return skillLevel_; }
      set {
        skillLevel_ = value;
      }
    }

    /// <summary>Field number for the "SkillCast" field.</summary>
    public const int SkillCastFieldNumber = 11;
    private int skillCast_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int SkillCast {
      get { return skillCast_; }
      set {
        skillCast_ = value;
      }
    }

    /// <summary>Field number for the "UseItemId" field.</summary>
    public const int UseItemIdFieldNumber = 12;
    private uint useItemId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint UseItemId {
      get { return useItemId_; }
      set {
        useItemId_ = value;
      }
    }

    /// <summary>Field number for the "Skillcd" field.</summary>
    public const int SkillcdFieldNumber = 13;
    /// <summary>
    /// Field 13, tag 104 = 13 &lt;&lt; 3, unsigned varint.
    /// </summary>
    private uint skillcd_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Skillcd {
      get { return skillcd_; }
      set {
        skillcd_ = value;
      }
    }

    /// <summary>Field number for the "TriggerType" field.</summary>
    public const int TriggerTypeFieldNumber = 14;
    private int triggerType_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int TriggerType {
      get { return triggerType_; }
      set {
        triggerType_ = value;
      }
    }

    /// <summary>Field number for the "ServerTick" field.</summary>
    public const int ServerTickFieldNumber = 15;
    /// <summary>
    /// Field 15 is a ulong with tag 120 = 15 &lt;&lt; 3; 15 is the highest field number whose
    /// varint tag still fits in one byte, which is what lets CalculateSize count one tag byte for
    /// every field.
    /// </summary>
    private ulong serverTick_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ulong ServerTick {
      get { return serverTick_; }
      set {
        serverTick_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // The `as` cast turns any non-ObjAttack argument into null, which the typed overload answers
      // with false.
      return Equals(other as ObjAttack);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ObjAttack other) {
      // A null argument is never equal, even to an all-zero message.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Same reference short-circuits before comparing fifteen fields.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (AttackIndex != other.AttackIndex) return false;
      if (ObjID != other.ObjID) return false;
      if (SkillCode != other.SkillCode) return false;
      if (TargetID != other.TargetID) return false;
      if (TargetX != other.TargetX) return false;
      if (TargetY != other.TargetY) return false;
      if (TargetH != other.TargetH) return false;
      if (TargetRotation != other.TargetRotation) return false;
      if (AttackAction != other.AttackAction) return false;
      if (SkillLevel != other.SkillLevel) return false;
      if (SkillCast != other.SkillCast) return false;
      if (UseItemId != other.UseItemId) return false;
      if (Skillcd != other.Skillcd) return false;
      if (TriggerType != other.TriggerType) return false;
      if (ServerTick != other.ServerTick) return false;
      // Static object.Equals treats two null unknown-field sets as equal, so messages with no
      // unknown tags compare purely on their known fields.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only non-zero fields, so a default message hashes to 1; for
      // example AttackIndex = 5 alone gives 1 ^ 5 = 4. Zero fields are skipped the same way in
      // WriteTo, so this stays consistent with Equals.
      int hash = 1;
      if (AttackIndex != 0) hash ^= AttackIndex.GetHashCode();
      if (ObjID != 0) hash ^= ObjID.GetHashCode();
      if (SkillCode != 0) hash ^= SkillCode.GetHashCode();
      if (TargetID != 0) hash ^= TargetID.GetHashCode();
      if (TargetX != 0) hash ^= TargetX.GetHashCode();
      if (TargetY != 0) hash ^= TargetY.GetHashCode();
      if (TargetH != 0) hash ^= TargetH.GetHashCode();
      if (TargetRotation != 0) hash ^= TargetRotation.GetHashCode();
      if (AttackAction != 0) hash ^= AttackAction.GetHashCode();
      if (SkillLevel != 0) hash ^= SkillLevel.GetHashCode();
      if (SkillCast != 0) hash ^= SkillCast.GetHashCode();
      if (UseItemId != 0) hash ^= UseItemId.GetHashCode();
      if (Skillcd != 0) hash ^= Skillcd.GetHashCode();
      if (TriggerType != 0) hash ^= TriggerType.GetHashCode();
      // ServerTick's 64-bit hash folds both halves into an int before the XOR.
      if (ServerTick != 0UL) hash ^= ServerTick.GetHashCode();
      // Unknown fields take part in the hash because Equals compares them too.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Renders the message as diagnostic JSON through the descriptor, which is why the descriptor
      // index above has to be correct.
      return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(Google.Protobuf.CodedOutputStream output) {
      // Writes fields in ascending field-number order, each as a one-byte tag followed by a
      // varint, and omits zero values entirely. For example, AttackIndex = 300 writes 8, then 0xAC
      // 0x02, three bytes in all.
      if (AttackIndex != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(AttackIndex);
      }
      if (ObjID != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(ObjID);
      }
      if (SkillCode != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(SkillCode);
      }
      if (TargetID != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(TargetID);
      }
      if (TargetX != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(TargetX);
      }
      if (TargetY != 0) {
        output.WriteRawTag(48);
        output.WriteInt32(TargetY);
      }
      if (TargetH != 0) {
        output.WriteRawTag(56);
        output.WriteInt32(TargetH);
      }
      if (TargetRotation != 0) {
        output.WriteRawTag(64);
        output.WriteInt32(TargetRotation);
      }
      if (AttackAction != 0) {
        output.WriteRawTag(72);
        output.WriteInt32(AttackAction);
      }
      if (SkillLevel != 0) {
        output.WriteRawTag(80);
        output.WriteInt32(SkillLevel);
      }
      if (SkillCast != 0) {
        output.WriteRawTag(88);
        output.WriteInt32(SkillCast);
      }
      if (UseItemId != 0) {
        output.WriteRawTag(96);
        output.WriteUInt32(UseItemId);
      }
      if (Skillcd != 0) {
        output.WriteRawTag(104);
        output.WriteUInt32(Skillcd);
      }
      if (TriggerType != 0) {
        output.WriteRawTag(112);
        output.WriteInt32(TriggerType);
      }
      if (ServerTick != 0UL) {
        output.WriteRawTag(120);
        output.WriteUInt64(ServerTick);
      }
      // Unknown fields go last, after all known fields, so bytes from a newer schema are passed on
      // rather than dropped.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Must count exactly what WriteTo writes: every field adding or skipping here has to match
      // the same zero test there, or length-prefixed embedding of this message will be corrupt.
      int size = 0;
      if (AttackIndex != 0) {
        // One byte for the tag plus the varint length; a negative int32 costs 10 bytes, so
        // AttackIndex = -1 adds 11.
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(AttackIndex);
      }
      if (ObjID != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt32Size(ObjID);
      }
      if (SkillCode != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(SkillCode);
      }
      if (TargetID != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt32Size(TargetID);
      }
      if (TargetX != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(TargetX);
      }
      if (TargetY != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(TargetY);
      }
      if (TargetH != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(TargetH);
      }
      if (TargetRotation != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(TargetRotation);
      }
      if (AttackAction != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(AttackAction);
      }
      if (SkillLevel != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(SkillLevel);
      }
      if (SkillCast != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(SkillCast);
      }
      if (UseItemId != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt32Size(UseItemId);
      }
      if (Skillcd != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt32Size(Skillcd);
      }
      if (TriggerType != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(TriggerType);
      }
      if (ServerTick != 0UL) {
        // ComputeUInt64Size ranges from 1 byte for values under 128 up to 10 bytes for the largest
        // ulong values.
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt64Size(ServerTick);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ObjAttack other) {
      // Merging null is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // Proto3 merge: a zero in the source means "unset", so it never clears a value here. Merging
      // ObjID 0 into ObjID 7 keeps 7.
      if (other.AttackIndex != 0) {
        AttackIndex = other.AttackIndex;
      }
      if (other.ObjID != 0) {
        ObjID = other.ObjID;
      }
      if (other.SkillCode != 0) {
        SkillCode = other.SkillCode;
      }
      if (other.TargetID != 0) {
        TargetID = other.TargetID;
      }
      if (other.TargetX != 0) {
        TargetX = other.TargetX;
      }
      if (other.TargetY != 0) {
        TargetY = other.TargetY;
      }
      if (other.TargetH != 0) {
        TargetH = other.TargetH;
      }
      if (other.TargetRotation != 0) {
        TargetRotation = other.TargetRotation;
      }
      if (other.AttackAction != 0) {
        AttackAction = other.AttackAction;
      }
      if (other.SkillLevel != 0) {
        SkillLevel = other.SkillLevel;
      }
      if (other.SkillCast != 0) {
        SkillCast = other.SkillCast;
      }
      if (other.UseItemId != 0) {
        UseItemId = other.UseItemId;
      }
      if (other.Skillcd != 0) {
        Skillcd = other.Skillcd;
      }
      if (other.TriggerType != 0) {
        TriggerType = other.TriggerType;
      }
      if (other.ServerTick != 0UL) {
        ServerTick = other.ServerTick;
      }
      // Combines both unknown-field sets; the helper copes with either side being null.
      _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(Google.Protobuf.CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at end of input, which ends the loop. The parser also stops at a group
      // end or at the limit of an enclosing length prefix.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          // Any tag not listed below, including a known field number arriving with an unexpected
          // wire type, is stored in _unknownFields rather than rejected.
          default:
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          // Scalars are assigned, not accumulated, so if the same tag appears twice the last value
          // read wins.
          case 8: {
            AttackIndex = input.ReadInt32();
            break;
          }
          case 16: {
            ObjID = input.ReadUInt32();
            break;
          }
          case 24: {
            SkillCode = input.ReadInt32();
            break;
          }
          case 32: {
            TargetID = input.ReadUInt32();
            break;
          }
          case 40: {
            TargetX = input.ReadInt32();
            break;
          }
          case 48: {
            TargetY = input.ReadInt32();
            break;
          }
          case 56: {
            TargetH = input.ReadInt32();
            break;
          }
          case 64: {
            TargetRotation = input.ReadInt32();
            break;
          }
          case 72: {
            AttackAction = input.ReadInt32();
            break;
          }
          case 80: {
            SkillLevel = input.ReadInt32();
            break;
          }
          case 88: {
            SkillCast = input.ReadInt32();
            break;
          }
          case 96: {
            UseItemId = input.ReadUInt32();
            break;
          }
          case 104: {
            Skillcd = input.ReadUInt32();
            break;
          }
          case 112: {
            TriggerType = input.ReadInt32();
            break;
          }
          // Tag 120 is field 15 as a varint, read into the 64-bit ServerTick.
          case 120: {
            ServerTick = input.ReadUInt64();
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Second message type: nine int32 scalars plus a repeated field of UINT_32 messages, with the
  /// same zero-default, merge and unknown-field rules as ObjAttack.
  /// </summary>
  public sealed class UseSkillAck : Google.Protobuf.IMessage<UseSkillAck> {
    private static readonly Google.Protobuf.MessageParser<UseSkillAck> _parser = new Google.Protobuf.MessageParser<UseSkillAck>(() => new UseSkillAck());
    private Google.Protobuf.UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Google.Protobuf.MessageParser<UseSkillAck> Parser { get { return _parser; } }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
      // Entry 19 of the same reflection descriptor list, the slot following ObjAttack's 18.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[19]; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UseSkillAck() {
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UseSkillAck(UseSkillAck other) : this() {
      attackIndex_ = other.attackIndex_;
      flag_ = other.flag_;
      skillID_ = other.skillID_;
      x_ = other.x_;
      y_ = other.y_;
      h_ = other.h_;
      rotation_ = other.rotation_;
      cdRemain_ = other.cdRemain_;
      ret_ = other.ret_;
      // RepeatedField.Clone also clones each message element, so the copy's list and its UINT_32
      // entries are separate objects from the source's.
      retParam_ = other.retParam_.Clone();
      _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UseSkillAck Clone() {
      return new UseSkillAck(this);
    }

    /// <summary>Field number for the "AttackIndex" field.</summary>
    public const int AttackIndexFieldNumber = 1;
    /// <summary>
    /// Field 1, tag 8; the same number and tag as ObjAttack.AttackIndex, though the two types share
    /// nothing at runtime.
    /// </summary>
    private int attackIndex_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int AttackIndex {
      get { return attackIndex_; }
      set {
        attackIndex_ = value;
      }
    }

    /// <summary>Field number for the "Flag" field.</summary>
    public const int FlagFieldNumber = 2;
    /// <summary>
    /// Field 2, tag 16, a signed int32 here, unlike ObjAttack's unsigned field 2.
    /// </summary>
    private int flag_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Flag {
      get { return flag_; }
      set {
        flag_ = value;
      }
    }

    /// <summary>Field number for the "SkillID" field.</summary>
    public const int SkillIDFieldNumber = 3;
    private int skillID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int SkillID {
      get { return skillID_; }
      set {
        skillID_ = value;
      }
    }

    /// <summary>Field number for the "X" field.</summary>
    public const int XFieldNumber = 4;
    private int x_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int X {
      get { return x_; }
      set {
        x_ = value;
      }
    }

    /// <summary>Field number for the "Y" field.</summary>
    public const int YFieldNumber = 5;
    private int y_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Y {
      get { return y_; }
      set {
        y_ = value;
      }
    }

    /// <summary>Field number for the "H" field.</summary>
    public const int HFieldNumber = 6;
    private int h_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int H {
      get { return h_; }
      set {
        h_ = value;
      }
    }

    /// <summary>Field number for the "rotation" field.</summary>
    public const int RotationFieldNumber = 7;
    /// <summary>
    /// Field 7, tag 56; the proto name is lower-case "rotation" while the C# property is Rotation.
    /// </summary>
    private int rotation_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Rotation {
      get { return rotation_; }
      set {
        rotation_ = value;
      }
    }

    /// <summary>Field number for the "cdRemain" field.</summary>
    public const int CdRemainFieldNumber = 8;
    private int cdRemain_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CdRemain {
      get { return cdRemain_; }
      set {
        cdRemain_ = value;
      }
    }

    /// <summary>Field number for the "ret" field.</summary>
    public const int RetFieldNumber = 9;
    /// <summary>
    /// Field 9, tag 72, the last scalar before the repeated field.
    /// </summary>
    private int ret_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Ret {
      get { return ret_; }
      set {
        ret_ = value;
      }
    }

    /// <summary>Field number for the "retParam" field.</summary>
    public const int RetParamFieldNumber = 10;
    /// <summary>
    /// Tag 82 is field 10 with wire type 2, (10 &lt;&lt; 3) | 2, so every element is written as its
    /// own tag, a length and the UINT_32 bytes; elements are read back with UINT_32.Parser.
    /// </summary>
    private static readonly Google.Protobuf.FieldCodec<UINT_32> _repeated_retParam_codec
        = Google.Protobuf.FieldCodec.ForMessage(82, global::NetCmd.UINT_32.Parser);
    /// <summary>
    /// Readonly and never null, and the property has no setter, so callers fill or clear this list
    /// in place.
    /// </summary>
    private readonly Google.Protobuf.Collections.RepeatedField<UINT_32> retParam_ = new Google.Protobuf.Collections.RepeatedField<UINT_32>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Google.Protobuf.Collections.RepeatedField<UINT_32> RetParam {
      get { return retParam_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as UseSkillAck);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(UseSkillAck other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (AttackIndex != other.AttackIndex) return false;
      if (Flag != other.Flag) return false;
      if (SkillID != other.SkillID) return false;
      if (X != other.X) return false;
      if (Y != other.Y) return false;
      if (H != other.H) return false;
      if (Rotation != other.Rotation) return false;
      if (CdRemain != other.CdRemain) return false;
      if (Ret != other.Ret) return false;
      // RepeatedField equality compares count and elements in order, so the same entries in a
      // different order make the messages unequal.
      if(!retParam_.Equals(other.retParam_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (AttackIndex != 0) hash ^= AttackIndex.GetHashCode();
      if (Flag != 0) hash ^= Flag.GetHashCode();
      if (SkillID != 0) hash ^= SkillID.GetHashCode();
      if (X != 0) hash ^= X.GetHashCode();
      if (Y != 0) hash ^= Y.GetHashCode();
      if (H != 0) hash ^= H.GetHashCode();
      if (Rotation != 0) hash ^= Rotation.GetHashCode();
      if (CdRemain != 0) hash ^= CdRemain.GetHashCode();
      if (Ret != 0) hash ^= Ret.GetHashCode();
      // The list always contributes to the hash, since an empty list hashes the same in any two
      // messages and has no zero value to skip.
      hash ^= retParam_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(Google.Protobuf.CodedOutputStream output) {
      if (AttackIndex != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(AttackIndex);
      }
      if (Flag != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Flag);
      }
      if (SkillID != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(SkillID);
      }
      if (X != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(X);
      }
      if (Y != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(Y);
      }
      if (H != 0) {
        output.WriteRawTag(48);
        output.WriteInt32(H);
      }
      if (Rotation != 0) {
        output.WriteRawTag(56);
        output.WriteInt32(Rotation);
      }
      if (CdRemain != 0) {
        output.WriteRawTag(64);
        output.WriteInt32(CdRemain);
      }
      if (Ret != 0) {
        output.WriteRawTag(72);
        output.WriteInt32(Ret);
      }
      // Each element is written with tag 82 and a length prefix; an empty list writes nothing, so
      // the field is absent from the bytes.
      retParam_.WriteTo(output, _repeated_retParam_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (AttackIndex != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(AttackIndex);
      }
      if (Flag != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Flag);
      }
      if (SkillID != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(SkillID);
      }
      if (X != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(X);
      }
      if (Y != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Y);
      }
      if (H != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(H);
      }
      if (Rotation != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Rotation);
      }
      if (CdRemain != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(CdRemain);
      }
      if (Ret != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Ret);
      }
      // Adds tag, length-prefix and body bytes for each element through the same codec WriteTo
      // uses, keeping the two methods in step.
      size += retParam_.CalculateSize(_repeated_retParam_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(UseSkillAck other) {
      if (other == null) {
        return;
      }
      if (other.AttackIndex != 0) {
        AttackIndex = other.AttackIndex;
      }
      if (other.Flag != 0) {
        Flag = other.Flag;
      }
      if (other.SkillID != 0) {
        SkillID = other.SkillID;
      }
      if (other.X != 0) {
        X = other.X;
      }
      if (other.Y != 0) {
        Y = other.Y;
      }
      if (other.H != 0) {
        H = other.H;
      }
      if (other.Rotation != 0) {
        Rotation = other.Rotation;
      }
      if (other.CdRemain != 0) {
        CdRemain = other.CdRemain;
      }
      if (other.Ret != 0) {
        Ret = other.Ret;
      }
      // Repeated fields append rather than replace: a list of 2 entries merged with one of 3 ends
      // with 5, in that order.
      retParam_.Add(other.retParam_);
      _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(Google.Protobuf.CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            AttackIndex = input.ReadInt32();
            break;
          }
          case 16: {
            Flag = input.ReadInt32();
            break;
          }
          case 24: {
            SkillID = input.ReadInt32();
            break;
          }
          case 32: {
            X = input.ReadInt32();
            break;
          }
          case 40: {
            Y = input.ReadInt32();
            break;
          }
          case 48: {
            H = input.ReadInt32();
            break;
          }
          case 56: {
            Rotation = input.ReadInt32();
            break;
          }
          case 64: {
            CdRemain = input.ReadInt32();
            break;
          }
          case 72: {
            Ret = input.ReadInt32();
            break;
          }
          // Each tag 82 appends one decoded UINT_32 to retParam_, so entries build up in stream
          // order and are never replaced.
          case 82: {
            retParam_.AddEntriesFrom(input, _repeated_retParam_codec);
            break;
          }
        }
      }
    }
  }
}
