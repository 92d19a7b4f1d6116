/*
 * Defines two protocol buffer messages, MoveAck with seven int fields and ObjJump with thirteen
 * scalar fields plus a repeated list of PerProperty entries. Each class writes itself with
 * WriteTo, sizes itself with CalculateSize, and reads itself with MergeFrom(CodedInputStream),
 * usually reached through its static Parser. Fields holding zero are neither written nor hashed,
 * so zero and absent look the same on the wire. Tags that neither class recognizes are kept in
 * _unknownFields and written back out, so re-sending a parsed message keeps them.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  /// <summary>
  ///动作结束响应
  /// </summary>
  public sealed class MoveAck : pb::IMessage<MoveAck> {
    /// <summary>
    /// Shared parser whose factory makes an empty MoveAck for each parse, which
    /// MergeFrom(CodedInputStream) then fills.
    /// </summary>
    private static readonly pb::MessageParser<MoveAck> _parser = new pb::MessageParser<MoveAck>(() => new MoveAck());
    /// <summary>
    /// Holds fields read from the wire that this class has no case for; it stays null until the
    /// first such field arrives.
    /// </summary>
    pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<MoveAck> Parser { get { return _parser; } }

    /// <summary>
    /// Reads entry 16 of the file descriptor's message list, so this class depends on that list
    /// keeping its order.
    /// </summary>
    public static pbr::MessageDescriptor Descriptor {
      get { return NetcmdSunReflection.Descriptor.MessageTypes[16]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public MoveAck() {
    }

    /// <summary>
    /// Copy constructor behind Clone; every field is an int, so a field-by-field copy leaves the
    /// two instances independent.
    /// </summary>
    public MoveAck(MoveAck other) : this() {
      moveIndex_ = other.moveIndex_;
      flag_ = other.flag_;
      x_ = other.x_;
      y_ = other.y_;
      h_ = other.h_;
      rotation_ = other.rotation_;
      ret_ = other.ret_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public MoveAck Clone() {
      return new MoveAck(this);
    }

    /// <summary>Field number for the "moveIndex" field.</summary>
    public const int MoveIndexFieldNumber = 1;
    private int moveIndex_;
    public int MoveIndex {
      get { return moveIndex_; }
      set {
        moveIndex_ = value;
      }
    }

    /// <summary>Field number for the "flag" field.</summary>
    public const int FlagFieldNumber = 2;
    private int flag_;
    public int Flag {
      get { return flag_; }
      set {
        flag_ = value;
      }
    }

    /// <summary>Field number for the "x" field.</summary>
    public const int XFieldNumber = 3;
    private int x_;
    public int X {
      get { return x_; }
      set {
        x_ = value;
      }
    }

    /// <summary>Field number for the "y" field.</summary>
    public const int YFieldNumber = 4;
    private int y_;
    public int Y {
      get { return y_; }
      set {
        y_ = value;
      }
    }

    /// <summary>Field number for the "h" field.</summary>
    public const int HFieldNumber = 5;
    private int h_;
    public int H {
      get { return h_; }
      set {
        h_ = value;
      }
    }

    /// <summary>Field number for the "rotation" field.</summary>
    public const int RotationFieldNumber = 6;
    private int rotation_;
    public int Rotation {
      get { return rotation_; }
      set {
        rotation_ = value;
      }
    }

    /// <summary>Field number for the "ret" field.</summary>
    public const int RetFieldNumber = 7;
    private int ret_;
    public int Ret {
      get { return ret_; }
      set {
        ret_ = value;
      }
    }

    /// <summary>
    /// Any object that is not a MoveAck, null included, becomes null under the cast and so compares
    /// unequal.
    /// </summary>
    public override bool Equals(object other) {
      return Equals(other as MoveAck);
    }

    /// <summary>
    /// Messages are equal when all seven fields and the unknown fields match.
    /// </summary>
    public bool Equals(MoveAck other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (MoveIndex != other.MoveIndex) return false;
      if (Flag != other.Flag) return false;
      if (X != other.X) return false;
      if (Y != other.Y) return false;
      if (H != other.H) return false;
      if (Rotation != other.Rotation) return false;
      if (Ret != other.Ret) return false;
      // The static object.Equals treats two null sets as equal, so messages with no unknown fields
      // still match.
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in each nonzero field, skipping zeros as WriteTo does, so any two
    /// messages Equals accepts get the same hash.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (MoveIndex != 0) hash ^= MoveIndex.GetHashCode();
      if (Flag != 0) hash ^= Flag.GetHashCode();
      if (X != 0) hash ^= X.GetHashCode();
      if (Y != 0) hash ^= Y.GetHashCode();
      if (H != 0) hash ^= H.GetHashCode();
      if (Rotation != 0) hash ^= Rotation.GetHashCode();
      if (Ret != 0) hash ^= Ret.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    /// <summary>
    /// Renders the message as JSON for logs and debugging.
    /// </summary>
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Writes the fields in field-number order, each as a one-byte tag followed by a varint; tag =
    /// field number times 8 plus wire type 0, so field 1 gives 8 and field 7 gives 56.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      if (MoveIndex != 0) {
        // Tag 8 is field 1 (MoveIndex) with varint wire type.
        output.WriteRawTag(8);
        output.WriteInt32(MoveIndex);
      }
      if (Flag != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Flag);
      }
      if (X != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(X);
      }
      if (Y != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(Y);
      }
      if (H != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(H);
      }
      if (Rotation != 0) {
        output.WriteRawTag(48);
        output.WriteInt32(Rotation);
      }
      // A Ret of 0 writes nothing, so a reader cannot tell a zero result from a missing one.
      if (Ret != 0) {
        output.WriteRawTag(56);
        output.WriteInt32(Ret);
      }
      // Unknown fields are written after the known ones so parsed-and-resent messages lose
      // nothing.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    /// <summary>
    /// Must count exactly the bytes WriteTo emits, since callers size buffers and length prefixes
    /// from it; each set field costs 1 tag byte plus its varint.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (MoveIndex != 0) {
        // Example: MoveIndex = 300 encodes as two varint bytes, giving 3; a negative int32 always
        // takes 10 varint bytes, giving 11.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(MoveIndex);
      }
      if (Flag != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Flag);
      }
      if (X != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(X);
      }
      if (Y != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Y);
      }
      if (H != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(H);
      }
      if (Rotation != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Rotation);
      }
      if (Ret != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Ret);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Copies only nonzero fields of other, so a zero in other can never reset a field here; a null
    /// argument is ignored.
    /// </summary>
    public void MergeFrom(MoveAck other) {
      if (other == null) {
        return;
      }
      if (other.MoveIndex != 0) {
        MoveIndex = other.MoveIndex;
      }
      if (other.Flag != 0) {
        Flag = other.Flag;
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
      if (other.Ret != 0) {
        Ret = other.Ret;
      }
      // Unknown fields from both messages are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0 at the end of the input; a field seen twice keeps its
    /// last value.
    /// </summary>
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          // Any tag without a case, including a known field number sent with another wire type, is
          // stored as an unknown field instead of failing.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            MoveIndex = input.ReadInt32();
            break;
          }
          case 16: {
            Flag = input.ReadInt32();
            break;
          }
          case 24: {
            X = input.ReadInt32();
            break;
          }
          case 32: {
            Y = input.ReadInt32();
            break;
          }
          case 40: {
            H = input.ReadInt32();
            break;
          }
          case 48: {
            Rotation = input.ReadInt32();
            break;
          }
          case 56: {
            Ret = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  public sealed class ObjJump : pb::IMessage<ObjJump> {
    /// <summary>
    /// Parser for ObjJump; it is also how a containing message decodes an ObjJump held inside it.
    /// </summary>
    private static readonly pb::MessageParser<ObjJump> _parser = new pb::MessageParser<ObjJump>(() => new ObjJump());
    pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<ObjJump> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Reads entry 17 of the same descriptor list, right after MoveAck's 16.
      get { return NetcmdSunReflection.Descriptor.MessageTypes[17]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public ObjJump() {
    }

    /// <summary>
    /// The objprops list is cloned rather than shared, so adding to the copy's list leaves the
    /// original's list unchanged.
    /// </summary>
    public ObjJump(ObjJump other) : this() {
      objID_ = other.objID_;
      x_ = other.x_;
      y_ = other.y_;
      h_ = other.h_;
      rotation_ = other.rotation_;
      objType_ = other.objType_;
      moveType_ = other.moveType_;
      skillID_ = other.skillID_;
      newX_ = other.newX_;
      newY_ = other.newY_;
      newH_ = other.newH_;
      appear_ = other.appear_;
      objprops_ = other.objprops_.Clone();
      skilllevel_ = other.skilllevel_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public ObjJump Clone() {
      return new ObjJump(this);
    }

    /// <summary>Field number for the "objID" field.</summary>
    public const int ObjIDFieldNumber = 1;
    /// <summary>
    /// ObjID is the only unsigned field; it is written with WriteUInt32, so values above
    /// int.MaxValue take at most 5 varint bytes.
    /// </summary>
    private uint objID_;
    public uint ObjID {
      get { return objID_; }
      set {
        objID_ = value;
      }
    }

    /// <summary>Field number for the "x" field.</summary>
    public const int XFieldNumber = 2;
    private int x_;
    public int X {
      get { return x_; }
      set {
        x_ = value;
      }
    }

    /// <summary>Field number for the "y" field.</summary>
    public const int YFieldNumber = 3;
    private int y_;
    public int Y {
      get { return y_; }
      set {
        y_ = value;
      }
    }

    /// <summary>Field number for the "h" field.</summary>
    public const int HFieldNumber = 4;
    private int h_;
    public int H {
      get { return h_; }
      set {
        h_ = value;
      }
    }

    /// <summary>Field number for the "rotation" field.</summary>
    public const int RotationFieldNumber = 5;
    private int rotation_;
    public int Rotation {
      get { return rotation_; }
      set {
        rotation_ = value;
      }
    }

    /// <summary>Field number for the "objType" field.</summary>
    public const int ObjTypeFieldNumber = 6;
    private int objType_;
    public int ObjType {
      get { return objType_; }
      set {
        objType_ = value;
      }
    }

    /// <summary>Field number for the "MoveType" field.</summary>
    public const int MoveTypeFieldNumber = 7;
    private int moveType_;
    public int MoveType {
      get { return moveType_; }
      set {
        moveType_ = value;
      }
    }

    /// <summary>Field number for the "skillID" field.</summary>
    public const int SkillIDFieldNumber = 8;
    private int skillID_;
    public int SkillID {
      get { return skillID_; }
      set {
        skillID_ = value;
      }
    }

    /// <summary>Field number for the "newX" field.</summary>
    public const int NewXFieldNumber = 9;
    private int newX_;
    public int NewX {
      get { return newX_; }
      set {
        newX_ = value;
      }
    }

    /// <summary>Field number for the "newY" field.</summary>
    public const int NewYFieldNumber = 10;
    private int newY_;
    public int NewY {
      get { return newY_; }
      set {
        newY_ = value;
      }
    }

    /// <summary>Field number for the "newH" field.</summary>
    public const int NewHFieldNumber = 11;
    private int newH_;
    public int NewH {
      get { return newH_; }
      set {
        newH_ = value;
      }
    }

    /// <summary>Field number for the "appear" field.</summary>
    public const int AppearFieldNumber = 12;
    private int appear_;
    public int Appear {
      get { return appear_; }
      set {
        appear_ = value;
      }
    }

    /// <summary>Field number for the "objprops" field.</summary>
    public const int ObjpropsFieldNumber = 13;
    /// <summary>
    /// Codec for objprops: 106 is field 13 times 8 plus wire type 2 (length-delimited), and each
    /// entry is decoded with PerProperty.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::NetCmd.PerProperty> _repeated_objprops_codec
        = pb::FieldCodec.ForMessage(106, global::NetCmd.PerProperty.Parser);
    /// <summary>
    /// Readonly and created with the message, so Objprops is never null and has no setter; callers
    /// change it through Add, Clear and the like.
    /// </summary>
    private readonly pbc::RepeatedField<global::NetCmd.PerProperty> objprops_ = new pbc::RepeatedField<global::NetCmd.PerProperty>();
    public pbc::RepeatedField<global::NetCmd.PerProperty> Objprops {
      get { return objprops_; }
    }

    /// <summary>Field number for the "skilllevel" field.</summary>
    public const int SkilllevelFieldNumber = 14;
    private int skilllevel_;
    public int Skilllevel {
      get { return skilllevel_; }
      set {
        skilllevel_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as ObjJump);
    }

    /// <summary>
    /// Compares all scalar fields, then the objprops lists item by item, then unknown fields.
    /// </summary>
    public bool Equals(ObjJump other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ObjID != other.ObjID) return false;
      if (X != other.X) return false;
      if (Y != other.Y) return false;
      if (H != other.H) return false;
      if (Rotation != other.Rotation) return false;
      if (ObjType != other.ObjType) return false;
      if (MoveType != other.MoveType) return false;
      if (SkillID != other.SkillID) return false;
      if (NewX != other.NewX) return false;
      if (NewY != other.NewY) return false;
      if (NewH != other.NewH) return false;
      if (Appear != other.Appear) return false;
      // Two empty lists are equal, so a message with no properties matches another with none.
      if(!objprops_.Equals(other.objprops_)) return false;
      if (Skilllevel != other.Skilllevel) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Follows the MoveAck scheme; the list's hash is always mixed in, and for an empty list it is
    /// the same value each time.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (ObjID != 0) hash ^= ObjID.GetHashCode();
      if (X != 0) hash ^= X.GetHashCode();
      if (Y != 0) hash ^= Y.GetHashCode();
      if (H != 0) hash ^= H.GetHashCode();
      if (Rotation != 0) hash ^= Rotation.GetHashCode();
      if (ObjType != 0) hash ^= ObjType.GetHashCode();
      if (MoveType != 0) hash ^= MoveType.GetHashCode();
      if (SkillID != 0) hash ^= SkillID.GetHashCode();
      if (NewX != 0) hash ^= NewX.GetHashCode();
      if (NewY != 0) hash ^= NewY.GetHashCode();
      if (NewH != 0) hash ^= NewH.GetHashCode();
      if (Appear != 0) hash ^= Appear.GetHashCode();
      // XORed in unconditionally because an empty list hashes the same on both sides of any equal
      // pair.
      hash ^= objprops_.GetHashCode();
      if (Skilllevel != 0) hash ^= Skilllevel.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Writes fields in number order; the repeated objprops sit between Appear (tag 96) and
    /// Skilllevel (tag 112) because field 13 falls between them.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      if (ObjID != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(ObjID);
      }
      if (X != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(X);
      }
      if (Y != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Y);
      }
      if (H != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(H);
      }
      if (Rotation != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(Rotation);
      }
      if (ObjType != 0) {
        output.WriteRawTag(48);
        output.WriteInt32(ObjType);
      }
      if (MoveType != 0) {
        output.WriteRawTag(56);
        output.WriteInt32(MoveType);
      }
      if (SkillID != 0) {
        output.WriteRawTag(64);
        output.WriteInt32(SkillID);
      }
      if (NewX != 0) {
        output.WriteRawTag(72);
        output.WriteInt32(NewX);
      }
      if (NewY != 0) {
        output.WriteRawTag(80);
        output.WriteInt32(NewY);
      }
      if (NewH != 0) {
        output.WriteRawTag(88);
        output.WriteInt32(NewH);
      }
      if (Appear != 0) {
        output.WriteRawTag(96);
        output.WriteInt32(Appear);
      }
      // Writes one length-prefixed entry per element with tag 106 each; an empty list writes
      // nothing.
      objprops_.WriteTo(output, _repeated_objprops_codec);
      if (Skilllevel != 0) {
        // Tag 112 is field 14 times 8; it still fits in one byte because it is below 128.
        output.WriteRawTag(112);
        output.WriteInt32(Skilllevel);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    /// <summary>
    /// Must match WriteTo byte for byte; objprops adds, for each entry, its tag byte, length prefix
    /// and encoded entry, as computed by the codec.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (ObjID != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ObjID);
      }
      if (X != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(X);
      }
      if (Y != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Y);
      }
      if (H != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(H);
      }
      if (Rotation != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Rotation);
      }
      if (ObjType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ObjType);
      }
      if (MoveType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(MoveType);
      }
      if (SkillID != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(SkillID);
      }
      if (NewX != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(NewX);
      }
      if (NewY != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(NewY);
      }
      if (NewH != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(NewH);
      }
      if (Appear != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Appear);
      }
      // An empty list adds 0, so the total can be 0 for a message with every field at zero.
      size += objprops_.CalculateSize(_repeated_objprops_codec);
      if (Skilllevel != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Skilllevel);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Scalars follow the nonzero-overwrites rule, but objprops entries from other are appended, so
    /// merging the same message twice doubles the list.
    /// </summary>
    public void MergeFrom(ObjJump other) {
      if (other == null) {
        return;
      }
      if (other.ObjID != 0) {
        ObjID = other.ObjID;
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
      if (other.ObjType != 0) {
        ObjType = other.ObjType;
      }
      if (other.MoveType != 0) {
        MoveType = other.MoveType;
      }
      if (other.SkillID != 0) {
        SkillID = other.SkillID;
      }
      if (other.NewX != 0) {
        NewX = other.NewX;
      }
      if (other.NewY != 0) {
        NewY = other.NewY;
      }
      if (other.NewH != 0) {
        NewH = other.NewH;
      }
      if (other.Appear != 0) {
        Appear = other.Appear;
      }
      // Appends rather than replaces; clear Objprops first if the merged list should win.
      objprops_.Add(other.objprops_);
      if (other.Skilllevel != 0) {
        Skilllevel = other.Skilllevel;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Reads tags until end of input; scalar fields keep the last value seen, while each tag 106
    /// adds one more entry to objprops.
    /// </summary>
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unrecognized fields are kept so that WriteTo can write them back out unchanged.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            ObjID = input.ReadUInt32();
            break;
          }
          case 16: {
            X = input.ReadInt32();
            break;
          }
          case 24: {
            Y = input.ReadInt32();
            break;
          }
          case 32: {
            H = input.ReadInt32();
            break;
          }
          case 40: {
            Rotation = input.ReadInt32();
            break;
          }
          case 48: {
            ObjType = input.ReadInt32();
            break;
          }
          case 56: {
            MoveType = input.ReadInt32();
            break;
          }
          case 64: {
            SkillID = input.ReadInt32();
            break;
          }
          case 72: {
            NewX = input.ReadInt32();
            break;
          }
          case 80: {
            NewY = input.ReadInt32();
            break;
          }
          case 88: {
            NewH = input.ReadInt32();
            break;
          }
          case 96: {
            Appear = input.ReadInt32();
            break;
          }
          // Each occurrence of tag 106 holds one length-delimited PerProperty, which is appended;
          // entries split across the stream are gathered in order.
          case 106: {
            objprops_.AddEntriesFrom(input, _repeated_objprops_codec);
            break;
          }
          // Tag 112 is field 14, Skilllevel, read as a varint int32.
          case 112: {
            Skilllevel = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  #endregion
}
#pragma warning restore 1591, 0612, 3021
