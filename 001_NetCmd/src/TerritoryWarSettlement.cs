/*
 * Holds a thirteen-field Protocol Buffers message with eight uint32 fields and five signed 64-bit
 * fields, and converts it to bytes and back. The 64-bit fields use the sint64 encoding, which
 * stores values in ZigZag form so that small negative numbers stay short.
 * MergeFrom(CodedInputStream) reads tags 8 through 104 into the fields and keeps any other tag in
 * _unknownFields. WriteTo writes the non-zero fields in ascending field order followed by those
 * unknown bytes, and CalculateSize must add up exactly the same bytes. A value of zero means unset
 * in writing, hashing and merging alike.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  public sealed class TerritoryWarSettlement : pb::IMessage<TerritoryWarSettlement> {
    private static readonly pb::MessageParser<TerritoryWarSettlement> _parser = new pb::MessageParser<TerritoryWarSettlement>(() => new TerritoryWarSettlement());
    /// <summary>
    /// Null until a tag not handled below is read or merged in; every use checks for null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<TerritoryWarSettlement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Takes the descriptor at a fixed position in the NetcmdSunReflection list; that position
      // must match where this message is declared there.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[364]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public TerritoryWarSettlement() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public TerritoryWarSettlement(TerritoryWarSettlement other) : this() {
      // All thirteen fields are value types, so assignment makes an independent copy; only the
      // unknown-field set is cloned separately.
      territoryId_ = other.territoryId_;
      winner_ = other.winner_;
      loser_ = other.loser_;
      result_ = other.result_;
      myKillNum_ = other.myKillNum_;
      myHelpKillNum_ = other.myHelpKillNum_;
      mySerialKillNum_ = other.mySerialKillNum_;
      myKillScore_ = other.myKillScore_;
      myHelpKillScore_ = other.myHelpKillScore_;
      myCollectScore_ = other.myCollectScore_;
      myDoorScore_ = other.myDoorScore_;
      myCrystalScore_ = other.myCrystalScore_;
      defGuildId_ = other.defGuildId_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public TerritoryWarSettlement Clone() {
      return new TerritoryWarSettlement(this);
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

    /// <summary>Field number for the "Winner" field.</summary>
    public const int WinnerFieldNumber = 2;
    /// <summary>
    /// Winner and Loser are plain uint values, and nothing here checks that they differ or that
    /// either one is set.
    /// </summary>
    private uint winner_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Winner {
      get { return winner_; }
      set {
        winner_ = value;
      }
    }

    /// <summary>Field number for the "Loser" field.</summary>
    public const int LoserFieldNumber = 3;
    private uint loser_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Loser {
      get { return loser_; }
      set {
        loser_ = value;
      }
    }

    /// <summary>Field number for the "Result" field.</summary>
    public const int ResultFieldNumber = 4;
    /// <summary>
    /// Any uint is accepted; this class gives the value no meaning and does not validate it.
    /// </summary>
    private uint result_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Result {
      get { return result_; }
      set {
        result_ = value;
      }
    }

    /// <summary>Field number for the "MyKillNum" field.</summary>
    public const int MyKillNumFieldNumber = 5;
    private uint myKillNum_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint MyKillNum {
      get { return myKillNum_; }
      set {
        myKillNum_ = value;
      }
    }

    /// <summary>Field number for the "MyHelpKillNum" field.</summary>
    public const int MyHelpKillNumFieldNumber = 6;
    private uint myHelpKillNum_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint MyHelpKillNum {
      get { return myHelpKillNum_; }
      set {
        myHelpKillNum_ = value;
      }
    }

    /// <summary>Field number for the "MySerialKillNum" field.</summary>
    public const int MySerialKillNumFieldNumber = 7;
    private uint mySerialKillNum_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint MySerialKillNum {
      get { return mySerialKillNum_; }
      set {
        mySerialKillNum_ = value;
      }
    }

    /// <summary>Field number for the "MyKillScore" field.</summary>
    public const int MyKillScoreFieldNumber = 8;
    /// <summary>
    /// Stored as long but sent as sint64. ZigZag maps 0, -1, 1, -2 to 0, 1, 2, 3, so -1 takes one
    /// varint byte instead of the ten a plain int64 would need.
    /// </summary>
    private long myKillScore_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public long MyKillScore {
      get { return myKillScore_; }
      set {
        myKillScore_ = value;
      }
    }

    /// <summary>Field number for the "MyHelpKillScore" field.</summary>
    public const int MyHelpKillScoreFieldNumber = 9;
    private long myHelpKillScore_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public long MyHelpKillScore {
      get { return myHelpKillScore_; }
      set {
        myHelpKillScore_ = value;
      }
    }

    /// <summary>Field number for the "MyCollectScore" field.</summary>
    public const int MyCollectScoreFieldNumber = 10;
    private long myCollectScore_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public long MyCollectScore {
      get { return myCollectScore_; }
      set {
        myCollectScore_ = value;
      }
    }

    /// <summary>Field number for the "MyDoorScore" field.</summary>
    public const int MyDoorScoreFieldNumber = 11;
    private long myDoorScore_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public long MyDoorScore {
      get { return myDoorScore_; }
      set {
        myDoorScore_ = value;
      }
    }

    /// <summary>Field number for the "MyCrystalScore" field.</summary>
    public const int MyCrystalScoreFieldNumber = 12;
    private long myCrystalScore_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public long MyCrystalScore {
      get { return myCrystalScore_; }
      set {
        myCrystalScore_ = value;
      }
    }

    /// <summary>Field number for the "DefGuildId" field.</summary>
    public const int DefGuildIdFieldNumber = 13;
    /// <summary>
    /// Field 13 still gives a one-byte tag (104), since any field number up to 15 encodes its tag
    /// below 128.
    /// </summary>
    private uint defGuildId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint DefGuildId {
      get { return defGuildId_; }
      set {
        defGuildId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      // The `as` cast gives null for any other type, so Equals returns false.
      return Equals(other as TerritoryWarSettlement);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(TerritoryWarSettlement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared in declaration order, and the first mismatch returns false.
      if (TerritoryId != other.TerritoryId) return false;
      if (Winner != other.Winner) return false;
      if (Loser != other.Loser) return false;
      if (Result != other.Result) return false;
      if (MyKillNum != other.MyKillNum) return false;
      if (MyHelpKillNum != other.MyHelpKillNum) return false;
      if (MySerialKillNum != other.MySerialKillNum) return false;
      if (MyKillScore != other.MyKillScore) return false;
      if (MyHelpKillScore != other.MyHelpKillScore) return false;
      if (MyCollectScore != other.MyCollectScore) return false;
      if (MyDoorScore != other.MyDoorScore) return false;
      if (MyCrystalScore != other.MyCrystalScore) return false;
      if (DefGuildId != other.DefGuildId) return false;
      // Unknown fields must also match, so extra tags from the wire make two otherwise equal
      // messages unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only the non-zero fields, which keeps it consistent with Equals.
      int hash = 1;
      if (TerritoryId != 0) hash ^= TerritoryId.GetHashCode();
      if (Winner != 0) hash ^= Winner.GetHashCode();
      if (Loser != 0) hash ^= Loser.GetHashCode();
      if (Result != 0) hash ^= Result.GetHashCode();
      if (MyKillNum != 0) hash ^= MyKillNum.GetHashCode();
      if (MyHelpKillNum != 0) hash ^= MyHelpKillNum.GetHashCode();
      if (MySerialKillNum != 0) hash ^= MySerialKillNum.GetHashCode();
      // The 64-bit fields compare against 0L; a zero score adds nothing to the hash.
      if (MyKillScore != 0L) hash ^= MyKillScore.GetHashCode();
      if (MyHelpKillScore != 0L) hash ^= MyHelpKillScore.GetHashCode();
      if (MyCollectScore != 0L) hash ^= MyCollectScore.GetHashCode();
      if (MyDoorScore != 0L) hash ^= MyDoorScore.GetHashCode();
      if (MyCrystalScore != 0L) hash ^= MyCrystalScore.GetHashCode();
      if (DefGuildId != 0) hash ^= DefGuildId.GetHashCode();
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
      // Writes fields in ascending number order, skipping each zero value; CalculateSize follows
      // the same order and the same zero checks.
      if (TerritoryId != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(TerritoryId);
      }
      if (Winner != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(Winner);
      }
      if (Loser != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(Loser);
      }
      if (Result != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(Result);
      }
      if (MyKillNum != 0) {
        output.WriteRawTag(40);
        output.WriteUInt32(MyKillNum);
      }
      if (MyHelpKillNum != 0) {
        output.WriteRawTag(48);
        output.WriteUInt32(MyHelpKillNum);
      }
      if (MySerialKillNum != 0) {
        output.WriteRawTag(56);
        output.WriteUInt32(MySerialKillNum);
      }
      if (MyKillScore != 0L) {
        // Tag 64 is field 8 shifted left by 3 with wire type 0. sint64 still uses the varint wire
        // type; only the value is ZigZag-transformed.
        output.WriteRawTag(64);
        // WriteSInt64 must pair with ReadSInt64 in MergeFrom. A reader that decodes this as a
        // plain int64 gets the transformed value: -3 travels as 5, and 3 travels as 6.
        output.WriteSInt64(MyKillScore);
      }
      if (MyHelpKillScore != 0L) {
        output.WriteRawTag(72);
        output.WriteSInt64(MyHelpKillScore);
      }
      if (MyCollectScore != 0L) {
        output.WriteRawTag(80);
        output.WriteSInt64(MyCollectScore);
      }
      if (MyDoorScore != 0L) {
        output.WriteRawTag(88);
        output.WriteSInt64(MyDoorScore);
      }
      if (MyCrystalScore != 0L) {
        output.WriteRawTag(96);
        output.WriteSInt64(MyCrystalScore);
      }
      if (DefGuildId != 0) {
        // Tag 104 is field 13 with varint wire type.
        output.WriteRawTag(104);
        output.WriteUInt32(DefGuildId);
      }
      // Unknown bytes are written after all known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      // Must equal the byte count WriteTo produces, because callers size buffers from this result.
      int size = 0;
      if (TerritoryId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(TerritoryId);
      }
      if (Winner != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Winner);
      }
      if (Loser != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Loser);
      }
      if (Result != 0) {
        // Each uint32 field costs one tag byte plus 1 to 5 varint bytes; for example, a Result of
        // 1 adds 2 bytes.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Result);
      }
      if (MyKillNum != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MyKillNum);
      }
      if (MyHelpKillNum != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MyHelpKillNum);
      }
      if (MySerialKillNum != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MySerialKillNum);
      }
      if (MyKillScore != 0L) {
        // Size depends on the ZigZag value: MyKillScore 64 becomes 128, which needs 2 varint bytes
        // (3 in total), while -64 becomes 127, which needs 1 byte (2 in total).
        size += 1 + pb::CodedOutputStream.ComputeSInt64Size(MyKillScore);
      }
      if (MyHelpKillScore != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeSInt64Size(MyHelpKillScore);
      }
      if (MyCollectScore != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeSInt64Size(MyCollectScore);
      }
      if (MyDoorScore != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeSInt64Size(MyDoorScore);
      }
      if (MyCrystalScore != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeSInt64Size(MyCrystalScore);
      }
      if (DefGuildId != 0) {
        // Same one-byte tag cost as the other fields, even though this is field 13.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(DefGuildId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(TerritoryWarSettlement other) {
      // A null other leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only non-zero values overwrite this message. For example, merging a MyKillNum of 0 into a
      // message holding 4 keeps 4, so merging cannot clear a field.
      if (other.TerritoryId != 0) {
        TerritoryId = other.TerritoryId;
      }
      if (other.Winner != 0) {
        Winner = other.Winner;
      }
      if (other.Loser != 0) {
        Loser = other.Loser;
      }
      if (other.Result != 0) {
        Result = other.Result;
      }
      if (other.MyKillNum != 0) {
        MyKillNum = other.MyKillNum;
      }
      if (other.MyHelpKillNum != 0) {
        MyHelpKillNum = other.MyHelpKillNum;
      }
      if (other.MySerialKillNum != 0) {
        MySerialKillNum = other.MySerialKillNum;
      }
      // The score fields follow the same rule, using 0L as the unset value.
      if (other.MyKillScore != 0L) {
        MyKillScore = other.MyKillScore;
      }
      if (other.MyHelpKillScore != 0L) {
        MyHelpKillScore = other.MyHelpKillScore;
      }
      if (other.MyCollectScore != 0L) {
        MyCollectScore = other.MyCollectScore;
      }
      if (other.MyDoorScore != 0L) {
        MyDoorScore = other.MyDoorScore;
      }
      if (other.MyCrystalScore != 0L) {
        MyCrystalScore = other.MyCrystalScore;
      }
      if (other.DefGuildId != 0) {
        DefGuildId = other.DefGuildId;
      }
      // Unknown fields from both messages are combined into this one.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Keeps tags not matched below, including a known field sent with another wire type.
            // For example, field 8 sent as fixed64 arrives as tag 65 and lands here as unknown.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            TerritoryId = input.ReadUInt32();
            break;
          }
          case 16: {
            // If a tag repeats, the final value read wins.
            Winner = input.ReadUInt32();
            break;
          }
          case 24: {
            Loser = input.ReadUInt32();
            break;
          }
          case 32: {
            Result = input.ReadUInt32();
            break;
          }
          case 40: {
            MyKillNum = input.ReadUInt32();
            break;
          }
          case 48: {
            MyHelpKillNum = input.ReadUInt32();
            break;
          }
          case 56: {
            MySerialKillNum = input.ReadUInt32();
            break;
          }
          case 64: {
            // ReadSInt64 reverses ZigZag, so an encoded 5 reads back as -3.
            MyKillScore = input.ReadSInt64();
            break;
          }
          case 72: {
            MyHelpKillScore = input.ReadSInt64();
            break;
          }
          case 80: {
            MyCollectScore = input.ReadSInt64();
            break;
          }
          case 88: {
            MyDoorScore = input.ReadSInt64();
            break;
          }
          case 96: {
            MyCrystalScore = input.ReadSInt64();
            break;
          }
          case 104: {
            // Field 13 is read as a plain uint32 varint, matching WriteUInt32 in WriteTo.
            DefGuildId = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

}
