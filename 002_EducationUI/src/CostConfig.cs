/*
 * Defines a protobuf message for a cost entry: an integer id plus a repeated list of
 * ObjectKeyCount items, with the parsing, writing, sizing, merging, equality and cloning methods
 * the Google.Protobuf runtime calls. Field 1 (id) is written as a varint under tag 8 and field 2
 * (list) as length-delimited sub-messages under tag 18. Reading and writing go through the
 * IBufferMessage context methods, and tags this code does not know are kept in _unknownFields so
 * they are written back out unchanged.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Messages
/// <summary>
/// 花费配置
/// </summary>
public sealed class CostConfig : pb::IMessage<CostConfig>
    , pb::IBufferMessage
{
  public const int EmptyCostId = 1;

  private static readonly pb::MessageParser<CostConfig> _parser = new pb::MessageParser<CostConfig>(() => new CostConfig());
  private pb::UnknownFieldSet _unknownFields;

  /// <summary>
  /// List must hold at least one entry; on an empty list the RepeatedField indexer throws
  /// ArgumentOutOfRangeException instead of returning null.
  /// </summary>
  public ObjectKeyCount FirstCost {
    get { return List[0]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<CostConfig> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::CostConfigReflection.Descriptor.MessageTypes[0]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public CostConfig() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public CostConfig(CostConfig other) : this() {
    id_ = other.id_;
    list_ = other.list_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public CostConfig Clone() {
    return new CostConfig(this);
  }

  /// <summary>Field number for the "id" field.</summary>
  public const int IdFieldNumber = 1;
  private int id_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int Id {
    get { return id_; }
    set {
      id_ = value;
    }
  }

  /// <summary>Field number for the "list" field.</summary>
  public const int ListFieldNumber = 2;
  /// <summary>
  /// 18 is the wire tag for field 2 with the length-delimited wire type, (2 &lt;&lt; 3) | 2; each
  /// element is framed and parsed with ObjectKeyCount.Parser.
  /// </summary>
  private static readonly pb::FieldCodec<global::ObjectKeyCount> _repeated_list_codec
      = pb::FieldCodec.ForMessage(18, global::ObjectKeyCount.Parser);
  private readonly pbc::RepeatedField<global::ObjectKeyCount> list_ = new pbc::RepeatedField<global::ObjectKeyCount>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public pbc::RepeatedField<global::ObjectKeyCount> List {
    get { return list_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as CostConfig);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(CostConfig other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Id != other.Id) return false;
    // RepeatedField.Equals compares element by element in order, so the same items in a different
    // order are not equal.
    if(!list_.Equals(other.list_)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    int hash = 1;
    // A zero Id leaves the hash alone, matching the serializer, which treats zero as "not set".
    if (Id != 0) hash ^= Id.GetHashCode();
    hash ^= list_.GetHashCode();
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
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Proto3 omits default values, so an Id of 0 is not written and reads back as 0; tag 8 is (1
    // << 3) | 0, field 1 as a varint.
    if (Id != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(Id);
    }
    list_.WriteTo(ref output, _repeated_list_codec);
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    int size = 0;
    if (Id != 0) {
      // The 1 is the single byte taken by tag 8; the varint length comes from ComputeInt32Size.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Id);
    }
    size += list_.CalculateSize(_repeated_list_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(CostConfig other) {
    if (other == null) {
      return;
    }
    // Only a non-zero Id overwrites, so merging a message whose Id is unset keeps this Id.
    if (other.Id != 0) {
      Id = other.Id;
    }
    // List entries are appended rather than replaced, so merging the same message twice duplicates
    // its items.
    list_.Add(other.list_);
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Any other tag, including a field added later, is stored rather than dropped, so
          // WriteTo can emit it again.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          Id = input.ReadInt32();
          break;
        }
        case 18: {
          list_.AddEntriesFrom(ref input, _repeated_list_codec);
          break;
        }
      }
    }
  }

}

#endregion
