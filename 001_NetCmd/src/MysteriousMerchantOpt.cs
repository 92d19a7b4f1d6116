/*
 * Protobuf message carrying an unsigned type code, a coupon id, a list of
 * MysteriousMerchantGoodsData entries, a signed result code and an optional nested
 * MysteriousMerchantData. ChangeData is the only field whose presence is tracked: null means
 * absent, while a non-null but empty ChangeData is still written. Reading goes through Parser and
 * MergeFrom(CodedInputStream). Writing pairs CalculateSize with WriteTo, and both check the same
 * conditions field by field. Merging replaces scalars only with nonzero values, appends to the
 * goods list and merges ChangeData recursively instead of replacing it.
 */
namespace NetCmd {
    public sealed class MysteriousMerchantOpt : Google.Protobuf.IMessage<MysteriousMerchantOpt> {
        private static readonly Google.Protobuf.MessageParser<MysteriousMerchantOpt> _parser = new Google.Protobuf.MessageParser<MysteriousMerchantOpt>(() => new MysteriousMerchantOpt());
        private Google.Protobuf.UnknownFieldSet _unknownFields;
        [System.Diagnostics.DebuggerNonUserCode]
        public static Google.Protobuf.MessageParser<MysteriousMerchantOpt> Parser { get { return _parser; } }

        [System.Diagnostics.DebuggerNonUserCode]
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
          // This index into the reflection descriptor's MessageTypes list must match this
          // message's position there.
          get { return NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[602]; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
          get { return Descriptor; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public MysteriousMerchantOpt() {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public MysteriousMerchantOpt(MysteriousMerchantOpt other) : this() {
          optType_ = other.optType_;
          couponId_ = other.couponId_;
          buyGoodsList_ = other.buyGoodsList_.Clone();
          retCode_ = other.retCode_;
          // ChangeData is cloned only when present, so a source without it yields a copy without
          // it.
          changeData_ = other.changeData_ != null ? other.changeData_.Clone() : null;
          _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public MysteriousMerchantOpt Clone() {
          return new MysteriousMerchantOpt(this);
        }

        /// <summary>Field number for the "optType" field.</summary>
        public const int OptTypeFieldNumber = 1;
        private uint optType_;
        [System.Diagnostics.DebuggerNonUserCode]
        public uint OptType {
          get { return optType_; }
          set {
            optType_ = value;
          }
        }

        /// <summary>Field number for the "couponId" field.</summary>
        public const int CouponIdFieldNumber = 2;
        private uint couponId_;
        [System.Diagnostics.DebuggerNonUserCode]
        public uint CouponId {
          get { return couponId_; }
          set {
            couponId_ = value;
          }
        }

        /// <summary>Field number for the "buyGoodsList" field.</summary>
        public const int BuyGoodsListFieldNumber = 3;
        /// <summary>
        /// Tag 26 is field 3, length-delimited, computed as 3 &lt;&lt; 3 | 2.
        /// </summary>
        private static readonly Google.Protobuf.FieldCodec<NetCmd.MysteriousMerchantGoodsData> _repeated_buyGoodsList_codec
            = Google.Protobuf.FieldCodec.ForMessage(26, NetCmd.MysteriousMerchantGoodsData.Parser);
        private readonly Google.Protobuf.Collections.RepeatedField<NetCmd.MysteriousMerchantGoodsData> buyGoodsList_ = new Google.Protobuf.Collections.RepeatedField<NetCmd.MysteriousMerchantGoodsData>();
        [System.Diagnostics.DebuggerNonUserCode]
        public Google.Protobuf.Collections.RepeatedField<NetCmd.MysteriousMerchantGoodsData> BuyGoodsList {
          get { return buyGoodsList_; }
        }

        /// <summary>Field number for the "retCode" field.</summary>
        public const int RetCodeFieldNumber = 4;
        /// <summary>
        /// RetCode is the only signed field here. Its sign matters for encoding size, as
        /// CalculateSize shows.
        /// </summary>
        private int retCode_;
        [System.Diagnostics.DebuggerNonUserCode]
        public int RetCode {
          get { return retCode_; }
          set {
            retCode_ = value;
          }
        }

        /// <summary>Field number for the "changeData" field.</summary>
        public const int ChangeDataFieldNumber = 5;
        private NetCmd.MysteriousMerchantData changeData_;
        [System.Diagnostics.DebuggerNonUserCode]
        public NetCmd.MysteriousMerchantData ChangeData {
          get { return changeData_; }
          set {
            // The setter stores the given instance itself, so the caller and this message share
            // it. Assigning null clears the field, and nothing is written for it.
            changeData_ = value;
          }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public override bool Equals(object other) {
          return Equals(other as MysteriousMerchantOpt);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public bool Equals(MysteriousMerchantOpt other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (OptType != other.OptType) return false;
          if (CouponId != other.CouponId) return false;
          if(!buyGoodsList_.Equals(other.buyGoodsList_)) return false;
          if (RetCode != other.RetCode) return false;
          // object.Equals handles null on either side before calling
          // MysteriousMerchantData.Equals. A message with an empty ChangeData is therefore unequal
          // to one with no ChangeData.
          if (!object.Equals(ChangeData, other.ChangeData)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public override int GetHashCode() {
          int hash = 1;
          if (OptType != 0) hash ^= OptType.GetHashCode();
          if (CouponId != 0) hash ^= CouponId.GetHashCode();
          hash ^= buyGoodsList_.GetHashCode();
          if (RetCode != 0) hash ^= RetCode.GetHashCode();
          // The null check keeps an absent ChangeData out of the hash, matching the null test in
          // Equals.
          if (changeData_ != null) hash ^= ChangeData.GetHashCode();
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
          if (OptType != 0) {
            output.WriteRawTag(8);
            output.WriteUInt32(OptType);
          }
          if (CouponId != 0) {
            output.WriteRawTag(16);
            output.WriteUInt32(CouponId);
          }
          buyGoodsList_.WriteTo(output, _repeated_buyGoodsList_codec);
          if (RetCode != 0) {
            // Tag 32 is field 4 as a varint (4 << 3 | 0), written with WriteInt32 to match the
            // signed type.
            output.WriteRawTag(32);
            output.WriteInt32(RetCode);
          }
          if (changeData_ != null) {
            // Tag 42 is field 5, length-delimited (5 << 3 | 2). WriteMessage writes the nested
            // size as a varint and then the nested fields.
            output.WriteRawTag(42);
            output.WriteMessage(ChangeData);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(output);
          }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public int CalculateSize() {
          int size = 0;
          if (OptType != 0) {
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt32Size(OptType);
          }
          if (CouponId != 0) {
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt32Size(CouponId);
          }
          size += buyGoodsList_.CalculateSize(_repeated_buyGoodsList_codec);
          if (RetCode != 0) {
            // A negative int32 is sign-extended to a 10-byte varint, so RetCode -1 adds 1 + 10 =
            // 11 bytes, while RetCode 1 adds 2.
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(RetCode);
          }
          if (changeData_ != null) {
            // ComputeMessageSize counts the length prefix plus the nested size. An empty
            // ChangeData still costs 1 tag byte and 1 length byte, 2 in all.
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(ChangeData);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(MysteriousMerchantOpt other) {
          if (other == null) {
            return;
          }
          if (other.OptType != 0) {
            OptType = other.OptType;
          }
          if (other.CouponId != 0) {
            CouponId = other.CouponId;
          }
          // The goods list is appended to, not replaced.
          buyGoodsList_.Add(other.buyGoodsList_);
          if (other.RetCode != 0) {
            RetCode = other.RetCode;
          }
          if (other.changeData_ != null) {
            // A new instance is created here, so this message never takes over the other message's
            // ChangeData object. The nested merge then follows MysteriousMerchantData's rules,
            // which append its lists and keep a nonzero RemainTurnNum.
            if (changeData_ == null) {
              changeData_ = new NetCmd.MysteriousMerchantData();
            }
            ChangeData.MergeFrom(other.ChangeData);
          }
          _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(Google.Protobuf.CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                break;
              case 8: {
                OptType = input.ReadUInt32();
                break;
              }
              case 16: {
                CouponId = input.ReadUInt32();
                break;
              }
              case 26: {
                buyGoodsList_.AddEntriesFrom(input, _repeated_buyGoodsList_codec);
                break;
              }
              case 32: {
                // ReadInt32 reads back the sign-extended varint, so negative codes round-trip.
                RetCode = input.ReadInt32();
                break;
              }
              case 42: {
                // If field 5 appears more than once, each occurrence is merged into the same
                // nested message rather than replacing it. The nested lists therefore grow across
                // occurrences.
                if (changeData_ == null) {
                  changeData_ = new NetCmd.MysteriousMerchantData();
                }
                input.ReadMessage(changeData_);
                break;
              }
            }
          }
        }
    }
}
