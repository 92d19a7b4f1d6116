/*
 * Protobuf message combining one unsigned counter, RemainTurnNum, with three lists of nested
 * messages. CouponData holds MysteriousMerchantCouponData entries. GoodsData and LimitData both
 * hold MysteriousMerchantGoodsData entries but use different field numbers. Each list is exposed
 * through a get-only property, so callers change its contents but never replace the list object.
 * Each list has its own static codec that fixes its tag and element parser. The same codec is
 * passed to WriteTo, CalculateSize and AddEntriesFrom, which keeps writing, sizing and reading in
 * agreement. MysteriousMerchantOpt carries one of these messages as its ChangeData.
 */
namespace NetCmd {
    public sealed class MysteriousMerchantData : Google.Protobuf.IMessage<MysteriousMerchantData> {
        private static readonly Google.Protobuf.MessageParser<MysteriousMerchantData> _parser = new Google.Protobuf.MessageParser<MysteriousMerchantData>(() => new MysteriousMerchantData());
        private Google.Protobuf.UnknownFieldSet _unknownFields;
        [System.Diagnostics.DebuggerNonUserCode]
        public static Google.Protobuf.MessageParser<MysteriousMerchantData> Parser { get { return _parser; } }

        [System.Diagnostics.DebuggerNonUserCode]
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
          // This index into the reflection descriptor's MessageTypes list has to match this
          // message's position there.
          get { return NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[601]; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
          get { return Descriptor; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public MysteriousMerchantData() {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public MysteriousMerchantData(MysteriousMerchantData other) : this() {
          remainTurnNum_ = other.remainTurnNum_;
          // Each list is cloned rather than shared, so adding to or removing from the copy's lists
          // leaves the original's lists as they were.
          couponData_ = other.couponData_.Clone();
          goodsData_ = other.goodsData_.Clone();
          limitData_ = other.limitData_.Clone();
          _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public MysteriousMerchantData Clone() {
          return new MysteriousMerchantData(this);
        }

        /// <summary>Field number for the "remainTurnNum" field.</summary>
        public const int RemainTurnNumFieldNumber = 1;
        private uint remainTurnNum_;
        [System.Diagnostics.DebuggerNonUserCode]
        public uint RemainTurnNum {
          get { return remainTurnNum_; }
          set {
            remainTurnNum_ = value;
          }
        }

        /// <summary>Field number for the "couponData" field.</summary>
        public const int CouponDataFieldNumber = 2;
        /// <summary>
        /// Tag 18 is field 2 with wire type 2 (length-delimited), computed as 2 &lt;&lt; 3 | 2.
        /// Each coupon entry goes out as its own tag, length and bytes.
        /// </summary>
        private static readonly Google.Protobuf.FieldCodec<NetCmd.MysteriousMerchantCouponData> _repeated_couponData_codec
            = Google.Protobuf.FieldCodec.ForMessage(18, NetCmd.MysteriousMerchantCouponData.Parser);
        /// <summary>
        /// The list is readonly and created with the instance, so it is never null. This is why
        /// Equals, GetHashCode, WriteTo and CalculateSize use it without a null check.
        /// </summary>
        private readonly Google.Protobuf.Collections.RepeatedField<NetCmd.MysteriousMerchantCouponData> couponData_ = new Google.Protobuf.Collections.RepeatedField<NetCmd.MysteriousMerchantCouponData>();
        [System.Diagnostics.DebuggerNonUserCode]
        public Google.Protobuf.Collections.RepeatedField<NetCmd.MysteriousMerchantCouponData> CouponData {
          get { return couponData_; }
        }

        /// <summary>Field number for the "goodsData" field.</summary>
        public const int GoodsDataFieldNumber = 3;
        /// <summary>
        /// Tag 26 is field 3, length-delimited, computed as 3 &lt;&lt; 3 | 2.
        /// </summary>
        private static readonly Google.Protobuf.FieldCodec<NetCmd.MysteriousMerchantGoodsData> _repeated_goodsData_codec
            = Google.Protobuf.FieldCodec.ForMessage(26, NetCmd.MysteriousMerchantGoodsData.Parser);
        private readonly Google.Protobuf.Collections.RepeatedField<NetCmd.MysteriousMerchantGoodsData> goodsData_ = new Google.Protobuf.Collections.RepeatedField<NetCmd.MysteriousMerchantGoodsData>();
        [System.Diagnostics.DebuggerNonUserCode]
        public Google.Protobuf.Collections.RepeatedField<NetCmd.MysteriousMerchantGoodsData> GoodsData {
          get { return goodsData_; }
        }

        /// <summary>Field number for the "limitData" field.</summary>
        public const int LimitDataFieldNumber = 4;
        /// <summary>
        /// Tag 34 is field 4, length-delimited, computed as 4 &lt;&lt; 3 | 2. It shares its element
        /// type and parser with the goodsData_ codec, so this tag is the only thing that keeps the
        /// two lists apart on the wire.
        /// </summary>
        private static readonly Google.Protobuf.FieldCodec<NetCmd.MysteriousMerchantGoodsData> _repeated_limitData_codec
            = Google.Protobuf.FieldCodec.ForMessage(34, NetCmd.MysteriousMerchantGoodsData.Parser);
        private readonly Google.Protobuf.Collections.RepeatedField<NetCmd.MysteriousMerchantGoodsData> limitData_ = new Google.Protobuf.Collections.RepeatedField<NetCmd.MysteriousMerchantGoodsData>();
        [System.Diagnostics.DebuggerNonUserCode]
        public Google.Protobuf.Collections.RepeatedField<NetCmd.MysteriousMerchantGoodsData> LimitData {
          get { return limitData_; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public override bool Equals(object other) {
          return Equals(other as MysteriousMerchantData);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public bool Equals(MysteriousMerchantData other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (RemainTurnNum != other.RemainTurnNum) return false;
          // RepeatedField equality compares the two lists element by element and in order. The
          // same entries in a different order make the messages unequal.
          if(!couponData_.Equals(other.couponData_)) return false;
          if(!goodsData_.Equals(other.goodsData_)) return false;
          if(!limitData_.Equals(other.limitData_)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public override int GetHashCode() {
          int hash = 1;
          if (RemainTurnNum != 0) hash ^= RemainTurnNum.GetHashCode();
          // The lists are hashed even when empty, since they are never null; only the scalar is
          // skipped when it is zero.
          hash ^= couponData_.GetHashCode();
          hash ^= goodsData_.GetHashCode();
          hash ^= limitData_.GetHashCode();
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
          if (RemainTurnNum != 0) {
            output.WriteRawTag(8);
            output.WriteUInt32(RemainTurnNum);
          }
          // An empty list writes nothing. Otherwise each element is written under the list's tag,
          // in list order.
          couponData_.WriteTo(output, _repeated_couponData_codec);
          goodsData_.WriteTo(output, _repeated_goodsData_codec);
          limitData_.WriteTo(output, _repeated_limitData_codec);
          if (_unknownFields != null) {
            _unknownFields.WriteTo(output);
          }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public int CalculateSize() {
          int size = 0;
          if (RemainTurnNum != 0) {
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt32Size(RemainTurnNum);
          }
          // For each element the codec counts one tag byte, the varint of the element's length and
          // the element's own size. A list holding one 3-byte coupon adds 1 + 1 + 3 = 5.
          size += couponData_.CalculateSize(_repeated_couponData_codec);
          size += goodsData_.CalculateSize(_repeated_goodsData_codec);
          size += limitData_.CalculateSize(_repeated_limitData_codec);
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(MysteriousMerchantData other) {
          if (other == null) {
            return;
          }
          // A zero RemainTurnNum in other leaves the current value in place.
          if (other.RemainTurnNum != 0) {
            RemainTurnNum = other.RemainTurnNum;
          }
          // Lists are appended, not replaced, so merging a message with two coupons into one
          // holding one coupon leaves three.
          couponData_.Add(other.couponData_);
          goodsData_.Add(other.goodsData_);
          limitData_.Add(other.limitData_);
          _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(Google.Protobuf.CodedInputStream input) {
          uint tag;
          // Reading stops when ReadTag returns 0. Tags not matched below, including a known field
          // number with an unexpected wire type, go to the unknown field set.
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                break;
              case 8: {
                RemainTurnNum = input.ReadUInt32();
                break;
              }
              case 18: {
                // Each occurrence of tag 18 appends one parsed coupon entry. Entries interleaved
                // with other fields in the input still end up in this one list.
                couponData_.AddEntriesFrom(input, _repeated_couponData_codec);
                break;
              }
              case 26: {
                goodsData_.AddEntriesFrom(input, _repeated_goodsData_codec);
                break;
              }
              case 34: {
                limitData_.AddEntriesFrom(input, _repeated_limitData_codec);
                break;
              }
            }
          }
        }
    }
}
