/*
 * Holds a message of seven fields and converts it to and from the protobuf binary wire format,
 * along with any fields it does not recognise. The seven fields are four int, two uint and one
 * nested ObjProperty. MergeFrom(CodedInputStream) reads tags until the stream yields 0, stores
 * each known field and keeps every other tag in _unknownFields. WriteTo and CalculateSize walk the
 * same fields in field-number order, skipping zero values and a null NewItem, so their byte counts
 * must agree exactly. Clone, Equals, GetHashCode and both MergeFrom overloads each cover every
 * field plus _unknownFields, so a new field has to be added to all of them.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  /// <summary>
  /// 章节领取勋章领取成功
  /// </summary>
  public sealed class BadgeUp : pb::IMessage<BadgeUp> {
    /// <summary>
    /// Shared parser whose factory makes an empty BadgeUp for each parse, which
    /// MergeFrom(CodedInputStream) then fills.
    /// </summary>
    private static readonly pb::MessageParser<BadgeUp> _parser = new pb::MessageParser<BadgeUp>(() => new BadgeUp());
    /// <summary>
    /// Holds tags that the switch in MergeFrom does not match; it stays null until one arrives, and
    /// WriteTo writes them back so they survive a read-then-write round trip.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<BadgeUp> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Takes entry 332 of the message list in NetcmdSunReflection's descriptor; the index must
      // match this type's position there, or reflection-based code such as ToString will describe
      // another message.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[332]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public BadgeUp() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public BadgeUp(BadgeUp other) : this() {
      bagType_ = other.bagType_;
      itemObj_ = other.itemObj_;
      itemNum_ = other.itemNum_;
      newItemObj_ = other.newItemObj_;
      // NewItem is the only nested message field, so it goes through Clone instead of sharing the
      // reference; a null NewItem stays null.
      newItem_ = other.newItem_ != null ? other.newItem_.Clone() : null;
      res_ = other.res_;
      newItemIdx_ = other.newItemIdx_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public BadgeUp Clone() {
      return new BadgeUp(this);
    }

    /// <summary>Field number for the "BagType" field.</summary>
    public const int BagTypeFieldNumber = 1;
    private int bagType_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int BagType {
      get { return bagType_; }
      set {
        bagType_ = value;
      }
    }

    /// <summary>Field number for the "ItemObj" field.</summary>
    public const int ItemObjFieldNumber = 2;
    private uint itemObj_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint ItemObj {
      get { return itemObj_; }
      set {
        itemObj_ = value;
      }
    }

    /// <summary>Field number for the "ItemNum" field.</summary>
    public const int ItemNumFieldNumber = 3;
    private int itemNum_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int ItemNum {
      get { return itemNum_; }
      set {
        itemNum_ = value;
      }
    }

    /// <summary>Field number for the "NewItemObj" field.</summary>
    public const int NewItemObjFieldNumber = 4;
    private uint newItemObj_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint NewItemObj {
      get { return newItemObj_; }
      set {
        newItemObj_ = value;
      }
    }

    /// <summary>Field number for the "NewItem" field.</summary>
    public const int NewItemFieldNumber = 5;
    private global::NetCmd.ObjProperty newItem_;
    /// <summary>
    /// 新勋章信息
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    public global::NetCmd.ObjProperty NewItem {
      get { return newItem_; }
      set {
        newItem_ = value;
      }
    }

    /// <summary>Field number for the "res" field.</summary>
    public const int ResFieldNumber = 6;
    private int res_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int Res {
      get { return res_; }
      set {
        res_ = value;
      }
    }

    /// <summary>Field number for the "NewItemIdx" field.</summary>
    public const int NewItemIdxFieldNumber = 7;
    private int newItemIdx_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int NewItemIdx {
      get { return newItemIdx_; }
      set {
        newItemIdx_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      // A null or non-BadgeUp argument becomes null through as, so the typed overload returns
      // false.
      return Equals(other as BadgeUp);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(BadgeUp other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (BagType != other.BagType) return false;
      if (ItemObj != other.ItemObj) return false;
      if (ItemNum != other.ItemNum) return false;
      if (NewItemObj != other.NewItemObj) return false;
      // object.Equals treats two null NewItem values as equal and one null as unequal before
      // calling the nested Equals.
      if (!object.Equals(NewItem, other.NewItem)) return false;
      if (Res != other.Res) return false;
      if (NewItemIdx != other.NewItemIdx) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      // Seeded with 1, then XORed with the hash of each non-zero field, skipping zeros just as
      // WriteTo does, so equal messages hash alike; BagType 3 with everything else zero gives 1 ^
      // 3 = 2.
      int hash = 1;
      if (BagType != 0) hash ^= BagType.GetHashCode();
      if (ItemObj != 0) hash ^= ItemObj.GetHashCode();
      if (ItemNum != 0) hash ^= ItemNum.GetHashCode();
      if (NewItemObj != 0) hash ^= NewItemObj.GetHashCode();
      if (newItem_ != null) hash ^= NewItem.GetHashCode();
      if (Res != 0) hash ^= Res.GetHashCode();
      if (NewItemIdx != 0) hash ^= NewItemIdx.GetHashCode();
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
      if (BagType != 0) {
        // Each tag is the field number shifted left three bits ORed with the wire type, so the
        // varint field 1 gives 1<<3 | 0 = 8.
        output.WriteRawTag(8);
        output.WriteInt32(BagType);
      }
      if (ItemObj != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(ItemObj);
      }
      if (ItemNum != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(ItemNum);
      }
      if (NewItemObj != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(NewItemObj);
      }
      if (newItem_ != null) {
        // 42 = 5<<3 | 2, so NewItem is written length-delimited as a size prefix followed by its
        // bytes; an empty but non-null NewItem still writes the tag and a zero length.
        output.WriteRawTag(42);
        output.WriteMessage(NewItem);
      }
      if (Res != 0) {
        output.WriteRawTag(48);
        output.WriteInt32(Res);
      }
      if (NewItemIdx != 0) {
        output.WriteRawTag(56);
        output.WriteInt32(NewItemIdx);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      if (BagType != 0) {
        // Each field costs one tag byte, since every field number is below 16, plus its varint;
        // BagType 5 costs 1 + 1 = 2 bytes, while a negative int such as -1 is sign-extended and
        // costs 1 + 10 = 11.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(BagType);
      }
      if (ItemObj != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ItemObj);
      }
      if (ItemNum != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ItemNum);
      }
      if (NewItemObj != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(NewItemObj);
      }
      if (newItem_ != null) {
        // ComputeMessageSize counts the length prefix as well as the nested message's own bytes.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(NewItem);
      }
      if (Res != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Res);
      }
      if (NewItemIdx != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(NewItemIdx);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(BadgeUp other) {
      if (other == null) {
        return;
      }
      // Only non-zero values overwrite, so a merge can never reset a field back to 0.
      if (other.BagType != 0) {
        BagType = other.BagType;
      }
      if (other.ItemObj != 0) {
        ItemObj = other.ItemObj;
      }
      if (other.ItemNum != 0) {
        ItemNum = other.ItemNum;
      }
      if (other.NewItemObj != 0) {
        NewItemObj = other.NewItemObj;
      }
      // NewItem is merged field by field into the existing object, which is created empty if
      // missing, rather than being replaced.
      if (other.newItem_ != null) {
        if (newItem_ == null) {
          newItem_ = new global::NetCmd.ObjProperty();
        }
        NewItem.MergeFrom(other.NewItem);
      }
      if (other.Res != 0) {
        Res = other.Res;
      }
      if (other.NewItemIdx != 0) {
        NewItemIdx = other.NewItemIdx;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any tag not matched below is stored in _unknownFields rather than dropped, including
            // a known field number sent with a different wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            // If a scalar field appears more than once on the wire, the last value read wins.
            BagType = input.ReadInt32();
            break;
          }
          case 16: {
            ItemObj = input.ReadUInt32();
            break;
          }
          case 24: {
            ItemNum = input.ReadInt32();
            break;
          }
          case 32: {
            NewItemObj = input.ReadUInt32();
            break;
          }
          case 42: {
            // If field 5 appears more than once, later copies merge into the same object instead
            // of replacing it.
            if (newItem_ == null) {
              newItem_ = new global::NetCmd.ObjProperty();
            }
            input.ReadMessage(newItem_);
            break;
          }
          case 48: {
            Res = input.ReadInt32();
            break;
          }
          case 56: {
            NewItemIdx = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
