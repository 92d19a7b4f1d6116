/*
 * Carries one NPC shop purchase as a protobuf message of five fields: NpcCode, NpcShopId, BuyNum,
 * NpcShopBuy_ and Ret. Bytes are read in through Parser and MergeFrom(CodedInputStream), and
 * written out through CalculateSize and WriteTo, which skip every field left at zero or empty.
 * Tags this class does not handle are kept in _unknownFields and written back, so a
 * parse-then-write round trip preserves them. Equals, GetHashCode and Clone cover the same five
 * fields plus that unknown-field set.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  /// <summary>
  ///	场景npc交互
  /// </summary>
  public sealed partial class NpcShopBuy : pb::IMessage<NpcShopBuy> {
    /// <summary>
    /// Stays null until an unrecognised tag is parsed or a merge brings one in, which is why every
    /// use either tests for null or goes through a static UnknownFieldSet helper.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    partial void OnConstruction();

    public NpcShopBuy() {
      OnConstruction();
    }

    public NpcShopBuy(NpcShopBuy other) : this() {
      npcCode_ = other.npcCode_;
      npcShopId_ = other.npcShopId_;
      buyNum_ = other.buyNum_;
      npcShopBuy_ = other.npcShopBuy_;
      ret_ = other.ret_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public NpcShopBuy Clone() {
      return new NpcShopBuy(this);
    }

    /// <summary>Field number for the "NpcCode" field.</summary>
    public const int NpcCodeFieldNumber = 1;
    private string npcCode_ = "";
    /// <summary>
    ///NPC唯一ID
    /// </summary>
    public string NpcCode {
      get { return npcCode_; }
      set {
        // Throws on null, so NpcCode is never null and the .Length checks in WriteTo,
        // CalculateSize, GetHashCode and MergeFrom need no null guard.
        npcCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "NpcShopId" field.</summary>
    public const int NpcShopIdFieldNumber = 2;
    private int npcShopId_;
    /// <summary>
    ///NPC商城ID
    /// </summary>
    public int NpcShopId {
      get { return npcShopId_; }
      set {
        npcShopId_ = value;
      }
    }

    /// <summary>Field number for the "BuyNum" field.</summary>
    public const int BuyNumFieldNumber = 3;
    private int buyNum_;
    /// <summary>
    ///购买数量
    /// </summary>
    public int BuyNum {
      get { return buyNum_; }
      set {
        buyNum_ = value;
      }
    }

    /// <summary>Field number for the "NpcShopBuy" field.</summary>
    public const int NpcShopBuy_FieldNumber = 4;
    private int npcShopBuy_;
    /// <summary>
    ///NPC商城中购买物品类型
    /// </summary>
    public int NpcShopBuy_ {
      get { return npcShopBuy_; }
      set {
        npcShopBuy_ = value;
      }
    }

    /// <summary>Field number for the "Ret" field.</summary>
    public const int RetFieldNumber = 5;
    /// <summary>
    /// Zero is the default, so WriteTo never writes a Ret of 0, and a receiver reads 0 both when it
    /// was set to 0 and when it was left out.
    /// </summary>
    private int ret_;
    /// <summary>
    ///返回值 成功为1，失败为0
    /// </summary>
    public int Ret {
      get { return ret_; }
      set {
        ret_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as NpcShopBuy);
    }

    public bool Equals(NpcShopBuy other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (NpcCode != other.NpcCode) return false;
      if (NpcShopId != other.NpcShopId) return false;
      if (BuyNum != other.BuyNum) return false;
      if (NpcShopBuy_ != other.NpcShopBuy_) return false;
      if (Ret != other.Ret) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in the hash of each non-default field, leaving out exactly the fields
    /// WriteTo omits, so messages that compare equal hash equal.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (NpcCode.Length != 0) hash ^= NpcCode.GetHashCode();
      if (NpcShopId != 0) hash ^= NpcShopId.GetHashCode();
      if (BuyNum != 0) hash ^= BuyNum.GetHashCode();
      if (NpcShopBuy_ != 0) hash ^= NpcShopBuy_.GetHashCode();
      if (Ret != 0) hash ^= Ret.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Writes fields in field-number order, each as a one-byte tag then its value. The tag is
    /// (field number &lt;&lt; 3) | wire type, so NpcCode gives (1 &lt;&lt; 3) | 2 = 10 for
    /// length-delimited text and NpcShopId gives (2 &lt;&lt; 3) | 0 = 16 for a varint. Unknown
    /// fields come last.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      if (NpcCode.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(NpcCode);
      }
      if (NpcShopId != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(NpcShopId);
      }
      if (BuyNum != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(BuyNum);
      }
      if (NpcShopBuy_ != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(NpcShopBuy_);
      }
      if (Ret != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(Ret);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    /// <summary>
    /// Must equal the byte count WriteTo emits. Each present field costs one tag byte plus its
    /// value: NpcCode "ab" is 1 + (1 length byte + 2) = 4, BuyNum 300 is 1 + 2 = 3, and a negative
    /// int32 is sign-extended to 10 value bytes.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (NpcCode.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(NpcCode);
      }
      if (NpcShopId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(NpcShopId);
      }
      if (BuyNum != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(BuyNum);
      }
      if (NpcShopBuy_ != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(NpcShopBuy_);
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
    /// Copies only fields that are non-default in other, so a merge cannot reset anything to zero
    /// or empty: BuyNum 5 here merged with BuyNum 0 stays 5. A null other is ignored.
    /// </summary>
    public void MergeFrom(NpcShopBuy other) {
      if (other == null) {
        return;
      }
      if (other.NpcCode.Length != 0) {
        NpcCode = other.NpcCode;
      }
      if (other.NpcShopId != 0) {
        NpcShopId = other.NpcShopId;
      }
      if (other.BuyNum != 0) {
        BuyNum = other.BuyNum;
      }
      if (other.NpcShopBuy_ != 0) {
        NpcShopBuy_ = other.NpcShopBuy_;
      }
      if (other.Ret != 0) {
        Ret = other.Ret;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Reads until ReadTag returns 0 at the end of the input. A repeated field keeps its last
    /// value, and any unmatched tag, including a known field number sent with another wire type,
    /// goes to _unknownFields.
    /// </summary>
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            NpcCode = input.ReadString();
            break;
          }
          case 16: {
            NpcShopId = input.ReadInt32();
            break;
          }
          case 24: {
            BuyNum = input.ReadInt32();
            break;
          }
          case 32: {
            NpcShopBuy_ = input.ReadInt32();
            break;
          }
          case 40: {
            Ret = input.ReadInt32();
            break;
          }
        }
      }
    }

    private static readonly pb::MessageParser<NpcShopBuy> _parser = new pb::MessageParser<NpcShopBuy>(() => new NpcShopBuy());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<NpcShopBuy> Parser { get { return _parser; } }

    /// <summary>
    /// Looks up the descriptor by position in NetcmdSunReflection.Descriptor.MessageTypes, so this
    /// index must match where the type sits in that list.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[189]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

  }

  #endregion

}
