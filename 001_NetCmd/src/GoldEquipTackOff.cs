/*
 * Four protobuf message classes: GoldEquipTackOff, GoldEquipStrengthen and GoldEquipAwaken hold
 * scalar varint fields, and GoldEquipIllusion holds a uint-to-uint map. Each class reads itself
 * tag by tag in MergeFrom(CodedInputStream), and writes itself back through WriteTo. CalculateSize
 * gives the exact byte count that WriteTo will produce. Each class can also merge or clone another
 * instance. Scalar fields left at zero are not written, counted or merged, so on the wire zero and
 * absent look the same. Tags a class does not match are kept in an UnknownFieldSet and written
 * back after the known fields, so they survive a read and a write.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace NetCmd
{
  /// <summary>
  /// Message with three varint fields: Grade (field 1) and Pos (field 2) are uint, and Ret (field
  /// 3) is a signed int. Parser or MergeFrom(CodedInputStream) fills it, WriteTo and CalculateSize
  /// emit it, and the copy constructor backs Clone.
  /// </summary>
  public sealed class GoldEquipTackOff : pb::IMessage<GoldEquipTackOff> {
    /// <summary>
    /// Shared static parser; its factory gives a fresh empty instance for each parse, so parsed
    /// messages never share state.
    /// </summary>
    private static readonly pb::MessageParser<GoldEquipTackOff> _parser = new pb::MessageParser<GoldEquipTackOff>(() => new GoldEquipTackOff());
    /// <summary>
    /// Holds fields read under tags that no case in MergeFrom matches. It stays null until such a
    /// tag is seen, which is why every use checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<GoldEquipTackOff> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index into the message list of NetcmdSunReflection's file descriptor; the four classes
      // here use 450 to 453 in order. A wrong index would give reflection and JSON formatting the
      // schema of another message.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[450]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipTackOff() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipTackOff(GoldEquipTackOff other) : this() {
      // Scalars are copied by value; only the unknown field set needs its own clone, so that later
      // merges into the copy leave the original untouched.
      grade_ = other.grade_;
      pos_ = other.pos_;
      ret_ = other.ret_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipTackOff Clone() {
      return new GoldEquipTackOff(this);
    }

    /// <summary>Field number for the "grade" field.</summary>
    public const int GradeFieldNumber = 1;
    /// <summary>
    /// Backing field; the setter writes it with no range check, and zero is the proto3 default that
    /// WriteTo skips.
    /// </summary>
    private uint grade_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Grade {
      get { return grade_; }
      set {
        grade_ = value;
      }
    }

    /// <summary>Field number for the "pos" field.</summary>
    public const int PosFieldNumber = 2;
    private uint pos_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Pos {
      get { return pos_; }
      set {
        pos_ = value;
      }
    }

    /// <summary>Field number for the "ret" field.</summary>
    public const int RetFieldNumber = 3;
    private int ret_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Ret {
      get { return ret_; }
      set {
        ret_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as GoldEquipTackOff);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(GoldEquipTackOff other) {
      // Reference checks come first: null is never equal, and the same instance is equal without
      // comparing any field.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields compare in declaration order and the first mismatch ends the test. Unknown fields
      // take part too, so two messages with equal known fields but different unknown tags are not
      // equal.
      if (Grade != other.Grade) return false;
      if (Pos != other.Pos) return false;
      if (Ret != other.Ret) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only non-zero fields, so an empty message hashes to 1. Equal
      // values in two fields cancel out: for example Grade = Pos = 5 with Ret = 0 also gives 1.
      // Such collisions are left for Equals to settle.
      int hash = 1;
      if (Grade != 0) hash ^= Grade.GetHashCode();
      if (Pos != 0) hash ^= Pos.GetHashCode();
      if (Ret != 0) hash ^= Ret.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      // Renders the message as JSON text for logs and debugging, not for the wire.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // Known fields go out in field-number order, each as a one-byte tag followed by a varint; a
      // zero field writes nothing at all.
      if (Grade != 0) {
        // Tag 8 is field 1 shifted left by three with wire type 0 (varint); 16 and 24 below follow
        // the same rule for fields 2 and 3.
        output.WriteRawTag(8);
        output.WriteUInt32(Grade);
      }
      if (Pos != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(Pos);
      }
      if (Ret != 0) {
        output.WriteRawTag(24);
        // A negative Ret is sign-extended and takes ten varint bytes (for example -1), while 1
        // takes one.
        output.WriteInt32(Ret);
      }
      // Unknown fields come last, so a message that is read and written again keeps tags this
      // class does not know, placed after the known ones.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Grade != 0) {
        // One byte for the tag plus the varint length: for example Grade = 300 needs 2 varint
        // bytes, so 3 in total. This must match exactly what WriteTo emits into a buffer sized
        // from it.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Grade);
      }
      if (Pos != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Pos);
      }
      if (Ret != 0) {
        // ComputeInt32Size gives 10 for any negative value, matching the sign-extended encoding
        // that WriteTo uses for Ret.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Ret);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(GoldEquipTackOff other) {
      // Merging null is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // Only non-zero values overwrite, so a zero in other can never clear a field already set
      // here; to reset a field, assign it directly.
      if (other.Grade != 0) {
        Grade = other.Grade;
      }
      if (other.Pos != 0) {
        Pos = other.Pos;
      }
      if (other.Ret != 0) {
        Ret = other.Ret;
      }
      // Unknown fields from both sides are combined rather than one replacing the other.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop. A tag that repeats simply overwrites, so the last value read wins.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any unmatched tag is stored rather than dropped or rejected, and that includes a
            // known field number sent with another wire type, such as 10 for field 1.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            Grade = input.ReadUInt32();
            break;
          }
          case 16: {
            Pos = input.ReadUInt32();
            break;
          }
          case 24: {
            Ret = input.ReadInt32();
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Same shape as GoldEquipTackOff but with five varint fields. Here field 3 is SuccessRate and
  /// Ret moves to field 4, so tag numbers differ between the two classes even where property names
  /// match.
  /// </summary>
  public sealed class GoldEquipStrengthen : pb::IMessage<GoldEquipStrengthen> {
    private static readonly pb::MessageParser<GoldEquipStrengthen> _parser = new pb::MessageParser<GoldEquipStrengthen>(() => new GoldEquipStrengthen());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<GoldEquipStrengthen> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Second of the consecutive descriptor indices; it must stay in step with this message's
      // position in NetcmdSunReflection.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[451]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipStrengthen() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipStrengthen(GoldEquipStrengthen other) : this() {
      // Each of the five scalars is copied here. A field added to the class needs a line here as
      // well as in Equals, GetHashCode, WriteTo, CalculateSize and both MergeFrom overloads.
      grade_ = other.grade_;
      pos_ = other.pos_;
      successRate_ = other.successRate_;
      ret_ = other.ret_;
      strengthenLv_ = other.strengthenLv_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipStrengthen Clone() {
      return new GoldEquipStrengthen(this);
    }

    /// <summary>Field number for the "grade" field.</summary>
    public const int GradeFieldNumber = 1;
    private uint grade_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Grade {
      get { return grade_; }
      set {
        grade_ = value;
      }
    }

    /// <summary>Field number for the "pos" field.</summary>
    public const int PosFieldNumber = 2;
    private uint pos_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Pos {
      get { return pos_; }
      set {
        pos_ = value;
      }
    }

    /// <summary>Field number for the "successRate" field.</summary>
    public const int SuccessRateFieldNumber = 3;
    private int successRate_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int SuccessRate {
      get { return successRate_; }
      set {
        successRate_ = value;
      }
    }

    /// <summary>Field number for the "ret" field.</summary>
    public const int RetFieldNumber = 4;
    private int ret_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Ret {
      get { return ret_; }
      set {
        ret_ = value;
      }
    }

    /// <summary>Field number for the "strengthenLv" field.</summary>
    public const int StrengthenLvFieldNumber = 5;
    private int strengthenLv_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int StrengthenLv {
      get { return strengthenLv_; }
      set {
        strengthenLv_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as GoldEquipStrengthen);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(GoldEquipStrengthen other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Grade != other.Grade) return false;
      if (Pos != other.Pos) return false;
      if (SuccessRate != other.SuccessRate) return false;
      if (Ret != other.Ret) return false;
      if (StrengthenLv != other.StrengthenLv) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (Grade != 0) hash ^= Grade.GetHashCode();
      if (Pos != 0) hash ^= Pos.GetHashCode();
      if (SuccessRate != 0) hash ^= SuccessRate.GetHashCode();
      if (Ret != 0) hash ^= Ret.GetHashCode();
      if (StrengthenLv != 0) hash ^= StrengthenLv.GetHashCode();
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
      if (Grade != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(Grade);
      }
      if (Pos != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(Pos);
      }
      if (SuccessRate != 0) {
        // Tag 24 is field 3, SuccessRate, in this class; in GoldEquipTackOff the same tag carries
        // Ret.
        output.WriteRawTag(24);
        output.WriteInt32(SuccessRate);
      }
      if (Ret != 0) {
        // Tag 32 is field 4 (4 << 3 | 0), and 40 below is field 5.
        output.WriteRawTag(32);
        output.WriteInt32(Ret);
      }
      if (StrengthenLv != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(StrengthenLv);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Grade != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Grade);
      }
      if (Pos != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Pos);
      }
      if (SuccessRate != 0) {
        // The signed fields SuccessRate, Ret and StrengthenLv each cost 11 bytes when negative:
        // one tag byte and ten varint bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(SuccessRate);
      }
      if (Ret != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Ret);
      }
      if (StrengthenLv != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(StrengthenLv);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(GoldEquipStrengthen other) {
      if (other == null) {
        return;
      }
      if (other.Grade != 0) {
        Grade = other.Grade;
      }
      if (other.Pos != 0) {
        Pos = other.Pos;
      }
      // As in the other classes, zero values in other are skipped, so this overload cannot lower a
      // field to zero.
      if (other.SuccessRate != 0) {
        SuccessRate = other.SuccessRate;
      }
      if (other.Ret != 0) {
        Ret = other.Ret;
      }
      if (other.StrengthenLv != 0) {
        StrengthenLv = other.StrengthenLv;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            Grade = input.ReadUInt32();
            break;
          }
          case 16: {
            Pos = input.ReadUInt32();
            break;
          }
          // Case labels must match the tags in WriteTo; a mismatch would send a field into the
          // unknown set instead of its property.
          case 24: {
            SuccessRate = input.ReadInt32();
            break;
          }
          case 32: {
            Ret = input.ReadInt32();
            break;
          }
          case 40: {
            StrengthenLv = input.ReadInt32();
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Five varint fields: Grade, BagType, ObjID and Illusion are uint, and Ret at field 4 is the
  /// only signed one. The read, write, merge and clone paths work as in the two classes above; only
  /// the field set differs.
  /// </summary>
  public sealed class GoldEquipAwaken : pb::IMessage<GoldEquipAwaken> {
    private static readonly pb::MessageParser<GoldEquipAwaken> _parser = new pb::MessageParser<GoldEquipAwaken>(() => new GoldEquipAwaken());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<GoldEquipAwaken> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Third descriptor index; it must follow GoldEquipStrengthen's 451.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[452]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipAwaken() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipAwaken(GoldEquipAwaken other) : this() {
      grade_ = other.grade_;
      bagType_ = other.bagType_;
      objID_ = other.objID_;
      ret_ = other.ret_;
      illusion_ = other.illusion_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipAwaken Clone() {
      return new GoldEquipAwaken(this);
    }

    /// <summary>Field number for the "grade" field.</summary>
    public const int GradeFieldNumber = 1;
    private uint grade_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Grade {
      get { return grade_; }
      set {
        grade_ = value;
      }
    }

    /// <summary>Field number for the "bagType" field.</summary>
    public const int BagTypeFieldNumber = 2;
    private uint bagType_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint BagType {
      get { return bagType_; }
      set {
        bagType_ = value;
      }
    }

    /// <summary>Field number for the "objID" field.</summary>
    public const int ObjIDFieldNumber = 3;
    private uint objID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint ObjID {
      get { return objID_; }
      set {
        objID_ = value;
      }
    }

    /// <summary>Field number for the "ret" field.</summary>
    public const int RetFieldNumber = 4;
    private int ret_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Ret {
      get { return ret_; }
      set {
        ret_ = value;
      }
    }

    /// <summary>Field number for the "illusion" field.</summary>
    public const int IllusionFieldNumber = 5;
    private uint illusion_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Illusion {
      get { return illusion_; }
      set {
        illusion_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as GoldEquipAwaken);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(GoldEquipAwaken other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Grade != other.Grade) return false;
      if (BagType != other.BagType) return false;
      if (ObjID != other.ObjID) return false;
      if (Ret != other.Ret) return false;
      if (Illusion != other.Illusion) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (Grade != 0) hash ^= Grade.GetHashCode();
      if (BagType != 0) hash ^= BagType.GetHashCode();
      if (ObjID != 0) hash ^= ObjID.GetHashCode();
      if (Ret != 0) hash ^= Ret.GetHashCode();
      if (Illusion != 0) hash ^= Illusion.GetHashCode();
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
      if (Grade != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(Grade);
      }
      if (BagType != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(BagType);
      }
      if (ObjID != 0) {
        // ObjID is unsigned, so values of 2^31 and above still encode in five varint bytes and
        // never take the ten-byte negative form that Ret can.
        output.WriteRawTag(24);
        output.WriteUInt32(ObjID);
      }
      if (Ret != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(Ret);
      }
      if (Illusion != 0) {
        // Illusion is field 5 and is written after Ret even though it is unsigned; the order
        // follows field numbers, not types.
        output.WriteRawTag(40);
        output.WriteUInt32(Illusion);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Grade != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Grade);
      }
      if (BagType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(BagType);
      }
      if (ObjID != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ObjID);
      }
      if (Ret != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Ret);
      }
      if (Illusion != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Illusion);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(GoldEquipAwaken other) {
      if (other == null) {
        return;
      }
      if (other.Grade != 0) {
        Grade = other.Grade;
      }
      if (other.BagType != 0) {
        BagType = other.BagType;
      }
      // Zero stays a no-op here too, so merging a message whose ObjID is 0 keeps the current
      // ObjID.
      if (other.ObjID != 0) {
        ObjID = other.ObjID;
      }
      if (other.Ret != 0) {
        Ret = other.Ret;
      }
      if (other.Illusion != 0) {
        Illusion = other.Illusion;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            Grade = input.ReadUInt32();
            break;
          }
          case 16: {
            BagType = input.ReadUInt32();
            break;
          }
          case 24: {
            ObjID = input.ReadUInt32();
            break;
          }
          case 32: {
            Ret = input.ReadInt32();
            break;
          }
          // Tag 40 holds Illusion in this class, while the same tag carries StrengthenLv in
          // GoldEquipStrengthen.
          case 40: {
            Illusion = input.ReadUInt32();
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Carries one map from uint keys to uint values as field 1. On the wire each entry is a separate
  /// length-delimited record, so the map is read and written entry by entry through a shared codec
  /// rather than as one value.
  /// </summary>
  public sealed class GoldEquipIllusion : pb::IMessage<GoldEquipIllusion> {
    private static readonly pb::MessageParser<GoldEquipIllusion> _parser = new pb::MessageParser<GoldEquipIllusion>(() => new GoldEquipIllusion());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<GoldEquipIllusion> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Last of the four consecutive descriptor indices.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[453]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipIllusion() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipIllusion(GoldEquipIllusion other) : this() {
      // The map is cloned so the copy gets its own entries; sharing the instance would let changes
      // made through one message show in the other.
      illusionMap_ = other.illusionMap_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipIllusion Clone() {
      return new GoldEquipIllusion(this);
    }

    /// <summary>Field number for the "IllusionMap" field.</summary>
    public const int IllusionMapFieldNumber = 1;
    /// <summary>
    /// Entry codec: the key is a varint under tag 8 (entry field 1) and the value a varint under
    /// tag 16 (entry field 2), and each entry is wrapped under tag 10, which is field 1 with wire
    /// type 2 (length-delimited). For example, key 3 with value 7 goes out as the bytes 10, 4, 8,
    /// 3, 16, 7.
    /// </summary>
    private static readonly pbc::MapField<uint, uint>.Codec _map_illusionMap_codec
        = new pbc::MapField<uint, uint>.Codec(pb::FieldCodec.ForUInt32(8), pb::FieldCodec.ForUInt32(16), 10);
    /// <summary>
    /// Readonly and exposed without a setter, so callers change entries in place but can never swap
    /// the map out or set it to null.
    /// </summary>
    private readonly pbc::MapField<uint, uint> illusionMap_ = new pbc::MapField<uint, uint>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::MapField<uint, uint> IllusionMap {
      get { return illusionMap_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as GoldEquipIllusion);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(GoldEquipIllusion other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Map equality compares entries by content, not by reference.
      if (!IllusionMap.Equals(other.IllusionMap)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // The map hash is XORed in unconditionally; unlike the scalar fields, there is no default
      // value to skip.
      hash ^= IllusionMap.GetHashCode();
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
      // An empty map writes nothing; otherwise one tag-10 record goes out per entry.
      illusionMap_.WriteTo(output, _map_illusionMap_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      // Size comes from the same codec as WriteTo, so the two stay consistent. Each entry costs
      // its tag byte, a length byte, and the key and value bytes: 6 bytes for key 3 with value 7.
      size += illusionMap_.CalculateSize(_map_illusionMap_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(GoldEquipIllusion other) {
      if (other == null) {
        return;
      }
      // Copies each entry of other's map into this one and leaves in place the entries that only
      // this map has.
      illusionMap_.Add(other.illusionMap_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          // Each tag-10 record is one entry, so a map of n entries means n passes through this
          // case; AddEntriesFrom reads the length-delimited record and decodes its key and value
          // with the codec.
          case 10: {
            illusionMap_.AddEntriesFrom(input, _map_illusionMap_codec);
            break;
          }
        }
      }
    }
  }

}
