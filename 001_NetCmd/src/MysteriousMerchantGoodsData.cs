/*
 * Protobuf message holding two unsigned 32-bit values: GoodsId as field 1 and Count as field 2. It
 * is the element type of MysteriousMerchantData's GoodsData and LimitData lists and of
 * MysteriousMerchantOpt's BuyGoodsList. Parser supplies empty instances that
 * MergeFrom(CodedInputStream) fills tag by tag. WriteTo and CalculateSize skip zero values under
 * the same conditions, and a zero in a merged message never overwrites a current value. Unmatched
 * tags are kept in _unknownFields, then counted and written back after the known fields.
 */
namespace NetCmd {
    public sealed class MysteriousMerchantGoodsData : Google.Protobuf.IMessage<MysteriousMerchantGoodsData> {
        private static readonly Google.Protobuf.MessageParser<MysteriousMerchantGoodsData> _parser = new Google.Protobuf.MessageParser<MysteriousMerchantGoodsData>(() => new MysteriousMerchantGoodsData());
        private Google.Protobuf.UnknownFieldSet _unknownFields;
        [System.Diagnostics.DebuggerNonUserCode]
        public static Google.Protobuf.MessageParser<MysteriousMerchantGoodsData> Parser { get { return _parser; } }

        [System.Diagnostics.DebuggerNonUserCode]
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
          // This index into the reflection descriptor's MessageTypes list must match this
          // message's position there.
          get { return NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[600]; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
          get { return Descriptor; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public MysteriousMerchantGoodsData() {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public MysteriousMerchantGoodsData(MysteriousMerchantGoodsData other) : this() {
          goodsId_ = other.goodsId_;
          count_ = other.count_;
          // The scalars are copied by value, and the unknown field set is cloned rather than
          // shared with the source.
          _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public MysteriousMerchantGoodsData Clone() {
          return new MysteriousMerchantGoodsData(this);
        }

        /// <summary>Field number for the "goodsId" field.</summary>
        public const int GoodsIdFieldNumber = 1;
        private uint goodsId_;
        [System.Diagnostics.DebuggerNonUserCode]
        public uint GoodsId {
          get { return goodsId_; }
          set {
            goodsId_ = value;
          }
        }

        /// <summary>Field number for the "count" field.</summary>
        public const int CountFieldNumber = 2;
        private uint count_;
        [System.Diagnostics.DebuggerNonUserCode]
        public uint Count {
          get { return count_; }
          set {
            count_ = value;
          }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public override bool Equals(object other) {
          return Equals(other as MysteriousMerchantGoodsData);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public bool Equals(MysteriousMerchantGoodsData other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (GoodsId != other.GoodsId) return false;
          if (Count != other.Count) return false;
          // The static object.Equals treats two null unknown field sets as equal and a null set as
          // unequal to a non-null one.
          return Equals(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public override int GetHashCode() {
          int hash = 1;
          // Zero values are skipped, as in WriteTo. With GoodsId 2 and Count 6 the hash is 1 ^ 2 ^
          // 6 = 5, since a uint hashes to its own value.
          if (GoodsId != 0) hash ^= GoodsId.GetHashCode();
          if (Count != 0) hash ^= Count.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public override string ToString() {
          return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public void WriteTo(Google.Protobuf.CodedOutputStream output) {
          if (GoodsId != 0) {
            // Tag 8 is field 1 as a varint (1 << 3 | 0). A GoodsId of 0 is not written, so a
            // reader sees it as the default.
            output.WriteRawTag(8);
            output.WriteUInt32(GoodsId);
          }
          if (Count != 0) {
            // Tag 16 is field 2 as a varint (2 << 3 | 0).
            output.WriteRawTag(16);
            output.WriteUInt32(Count);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(output);
          }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public int CalculateSize() {
          int size = 0;
          if (GoodsId != 0) {
            // This adds one tag byte plus the value's varint length. GoodsId 100 fits in one
            // varint byte and adds 2, while 200 needs two bytes and adds 3.
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt32Size(GoodsId);
          }
          if (Count != 0) {
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt32Size(Count);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(MysteriousMerchantGoodsData other) {
          if (other == null) {
            return;
          }
          if (other.GoodsId != 0) {
            // Only nonzero values replace current ones. Merging {GoodsId 0, Count 4} into {GoodsId
            // 9, Count 1} gives {GoodsId 9, Count 4}.
            GoodsId = other.GoodsId;
          }
          if (other.Count != 0) {
            Count = other.Count;
          }
          _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(Google.Protobuf.CodedInputStream input) {
          uint tag;
          // The loop ends when ReadTag returns 0. If the input repeats field 1 or 2, the later
          // value wins.
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                // Any other tag is stored as an unknown field, so it is written back by WriteTo.
                _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                break;
              case 8: {
                GoodsId = input.ReadUInt32();
                break;
              }
              case 16: {
                Count = input.ReadUInt32();
                break;
              }
            }
          }
        }
    }
}
