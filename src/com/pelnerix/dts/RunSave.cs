/*
 * Holds a run's saved state as a protocol buffer message and converts it to and from the wire
 * format. The state has scalar counters such as the seed, world and node indexes, gold and a
 * current benediction, plus repeated lists of visited nodes, heroes, groups, leaders, encounters
 * and effect indexes. Hero, Group and Encouter are nested sub-messages. Each message writes only
 * nonzero scalars and non-empty lists, and `CalculateSize` sizes it the same way. `MergeFrom`
 * rebuilds a message by dispatching on wire tags and skipping tags it does not list. A new RunSave
 * starts with `CurrentBenediction` at -1 rather than 0.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace com.pelnerix.dts {
#region Messages
[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
public sealed class RunSave : pb::IMessage<RunSave> {
  /// <summary>
  /// Shared parser whose factory builds a fresh RunSave. Parsing therefore starts from the
  /// `OnConstruction` defaults before any tag is read.
  /// </summary>
  private static readonly pb::MessageParser<RunSave> _parser = new pb::MessageParser<RunSave>(() => new RunSave());

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static class Types {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public sealed class Hero : pb::IMessage<Hero> {
      private static readonly pb::MessageParser<Hero> _parser = new pb::MessageParser<Hero>(() => new Hero());
      /// <summary>
      /// Each tag below combines a field number and a wire type as number * 8 + wire type. Field 1
      /// as a varint gives tag 8, and field 2 as a 32-bit float (wire type 5) gives tag 21.
      /// </summary>
      public const int ClassTypeFieldNumber = 1;
      private int classType_;

      public const int LifeFieldNumber = 2;
      private float life_;

      public Hero() {
      }

      /// <summary>
      /// Used by `Clone`. Both fields are plain values, so the new Hero shares nothing with
      /// `other`.
      /// </summary>
      public Hero(Hero other) : this() {
        classType_ = other.classType_;
        life_ = other.life_;
      }

      public static pb::MessageParser<Hero> Parser { get { return _parser; } }

      public static pbr::MessageDescriptor Descriptor {
        // Hero takes entry 0 of RunSave's nested types, Group takes entry 1 and Encouter entry 2.
        // These indexes depend on the order of the nested types in that descriptor.
        get { return global::com.pelnerix.dts.RunSave.Descriptor.NestedTypes[0]; }
      }

      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      public Hero Clone() {
        return new Hero(this);
      }

      public int ClassType {
        get { return classType_; }
        set {
          classType_ = value;
        }
      }

      public float Life {
        get { return life_; }
        set {
          life_ = value;
        }
      }

      /// <summary>
      /// Any object that is not a Hero, including null, becomes null through the `as` cast and so
      /// compares unequal.
      /// </summary>
      public override bool Equals(object other) {
        return Equals(other as Hero);
      }

      public bool Equals(Hero other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        if (ClassType != other.ClassType) return false;
        if (Life != other.Life) return false;
        return true;
      }

      public override int GetHashCode() {
        // Starts at 1 and XORs in each nonzero field, so an all-default Hero hashes to 1. Skipping
        // zeros matches how zeros are left out of the encoding.
        int hash = 1;
        if (ClassType != 0) hash ^= ClassType.GetHashCode();
        if (Life != 0F) hash ^= Life.GetHashCode();
        return hash;
      }

      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      /// <summary>
      /// Only nonzero fields produce bytes, so an all-default Hero encodes to an empty message.
      /// </summary>
      public void WriteTo(pb::CodedOutputStream output) {
        if (ClassType != 0) {
          output.WriteRawTag(8);
          output.WriteInt32(ClassType);
        }
        if (Life != 0F) {
          output.WriteRawTag(21);
          output.WriteFloat(Life);
        }
      }

      /// <summary>
      /// Must agree byte for byte with `WriteTo`. Each field costs one tag byte, plus the varint
      /// length of `ClassType` or a fixed 4 bytes for the float. Example: `ClassType` 3 and `Life`
      /// 10.5 give (1+1) + (1+4) = 7 bytes. A negative `ClassType` takes 10 varint bytes.
      /// </summary>
      public int CalculateSize() {
        int size = 0;
        if (ClassType != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(ClassType);
        }
        if (Life != 0F) {
          size += 1 + 4;
        }
        return size;
      }

      /// <summary>
      /// Copies only values that are nonzero in `other`, so a merge never resets a field to zero. A
      /// null `other` changes nothing.
      /// </summary>
      public void MergeFrom(Hero other) {
        if (other == null) {
          return;
        }
        if (other.ClassType != 0) {
          ClassType = other.ClassType;
        }
        if (other.Life != 0F) {
          Life = other.Life;
        }
      }

      /// <summary>
      /// Reads until `ReadTag` returns 0 at the end of the input. Unlisted tags are skipped and
      /// dropped, and a field that appears twice keeps its last value.
      /// </summary>
      public void MergeFrom(pb::CodedInputStream input) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
            default:
              input.SkipLastField();
              break;
            case 8: {
              ClassType = input.ReadInt32();
              break;
            }
            case 21: {
              Life = input.ReadFloat();
              break;
            }
          }
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public sealed class Group : pb::IMessage<Group> {
      private static readonly pb::MessageParser<Group> _parser = new pb::MessageParser<Group>(() => new Group());
      public const int HeroClassFieldNumber = 1;
      private int heroClass_;

      public const int LevelFieldNumber = 2;
      private int level_;

      public const int ItemsFieldNumber = 3;
      /// <summary>
      /// Tag 26 is field 3 with the length-delimited wire type, so items are written packed into
      /// one block.
      /// </summary>
      private static readonly pb::FieldCodec<int> _repeated_items_codec
          = pb::FieldCodec.ForInt32(26);
      private readonly pbc::RepeatedField<int> items_ = new pbc::RepeatedField<int>();

      public Group() {
      }

      public Group(Group other) : this() {
        heroClass_ = other.heroClass_;
        level_ = other.level_;
        // The readonly `items_` can be reassigned here because this is a constructor. The empty
        // list created by the initializer is replaced with a clone of `other`'s list, so adding or
        // removing items in one does not change the other.
        items_ = other.items_.Clone();
      }

      public static pb::MessageParser<Group> Parser { get { return _parser; } }

      public static pbr::MessageDescriptor Descriptor {
        get { return global::com.pelnerix.dts.RunSave.Descriptor.NestedTypes[1]; }
      }

      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      public Group Clone() {
        return new Group(this);
      }

      public int HeroClass {
        get { return heroClass_; }
        set {
          heroClass_ = value;
        }
      }

      public int Level {
        get { return level_; }
        set {
          level_ = value;
        }
      }

      public pbc::RepeatedField<int> Items {
        get { return items_; }
      }

      public override bool Equals(object other) {
        return Equals(other as Group);
      }

      public bool Equals(Group other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        if (HeroClass != other.HeroClass) return false;
        if (Level != other.Level) return false;
        // List equality compares count and then each element in order. The same items in a
        // different order are unequal.
        if(!items_.Equals(other.items_)) return false;
        return true;
      }

      public override int GetHashCode() {
        int hash = 1;
        if (HeroClass != 0) hash ^= HeroClass.GetHashCode();
        if (Level != 0) hash ^= Level.GetHashCode();
        // The list hash is mixed in even when the list is empty; only scalars are skipped at zero.
        hash ^= items_.GetHashCode();
        return hash;
      }

      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      public void WriteTo(pb::CodedOutputStream output) {
        if (HeroClass != 0) {
          output.WriteRawTag(8);
          output.WriteInt32(HeroClass);
        }
        if (Level != 0) {
          output.WriteRawTag(16);
          output.WriteInt32(Level);
        }
        // An empty list writes nothing. Otherwise the packed codec writes tag 26, the byte length,
        // then each value as a varint.
        items_.WriteTo(output, _repeated_items_codec);
      }

      public int CalculateSize() {
        int size = 0;
        if (HeroClass != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(HeroClass);
        }
        if (Level != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(Level);
        }
        // Example: Items [1, 300] packed cost tag 1 + length 1 + 1 + 2 = 5 bytes, because 300
        // needs two varint bytes.
        size += items_.CalculateSize(_repeated_items_codec);
        return size;
      }

      public void MergeFrom(Group other) {
        if (other == null) {
          return;
        }
        if (other.HeroClass != 0) {
          HeroClass = other.HeroClass;
        }
        if (other.Level != 0) {
          Level = other.Level;
        }
        // Items are appended, not replaced: merging [2] into [1] gives [1, 2].
        items_.Add(other.items_);
      }

      public void MergeFrom(pb::CodedInputStream input) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
            default:
              input.SkipLastField();
              break;
            case 8: {
              HeroClass = input.ReadInt32();
              break;
            }
            case 16: {
              Level = input.ReadInt32();
              break;
            }
            // Accepts both the packed form (tag 26) and single varint entries (tag 24), so either
            // encoding of field 3 fills the same list.
            case 26:
            case 24: {
              items_.AddEntriesFrom(input, _repeated_items_codec);
              break;
            }
          }
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public sealed class Encouter : pb::IMessage<Encouter> {
      private static readonly pb::MessageParser<Encouter> _parser = new pb::MessageParser<Encouter>(() => new Encouter());
      public const int EncounterTypeFieldNumber = 1;
      private int encounterType_;

      public const int EnemiesFieldNumber = 2;
      private static readonly pb::FieldCodec<int> _repeated_enemies_codec
          = pb::FieldCodec.ForInt32(18);
      private readonly pbc::RepeatedField<int> enemies_ = new pbc::RepeatedField<int>();

      public Encouter() {
      }

      public Encouter(Encouter other) : this() {
        encounterType_ = other.encounterType_;
        // Replaces the initializer's empty list with a clone, so adding or removing enemies in one
        // instance does not affect the other.
        enemies_ = other.enemies_.Clone();
      }

      public static pb::MessageParser<Encouter> Parser { get { return _parser; } }

      public static pbr::MessageDescriptor Descriptor {
        get { return global::com.pelnerix.dts.RunSave.Descriptor.NestedTypes[2]; }
      }

      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      public Encouter Clone() {
        return new Encouter(this);
      }

      public int EncounterType {
        get { return encounterType_; }
        set {
          encounterType_ = value;
        }
      }

      public pbc::RepeatedField<int> Enemies {
        get { return enemies_; }
      }

      public override bool Equals(object other) {
        return Equals(other as Encouter);
      }

      public bool Equals(Encouter other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        if (EncounterType != other.EncounterType) return false;
        // Enemies must match in count and order for two encounters to be equal.
        if(!enemies_.Equals(other.enemies_)) return false;
        return true;
      }

      public override int GetHashCode() {
        int hash = 1;
        if (EncounterType != 0) hash ^= EncounterType.GetHashCode();
        hash ^= enemies_.GetHashCode();
        return hash;
      }

      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      public void WriteTo(pb::CodedOutputStream output) {
        if (EncounterType != 0) {
          output.WriteRawTag(8);
          output.WriteInt32(EncounterType);
        }
        // Writes nothing for an empty enemy list, so an all-default Encouter encodes to zero
        // bytes.
        enemies_.WriteTo(output, _repeated_enemies_codec);
      }

      public int CalculateSize() {
        int size = 0;
        if (EncounterType != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(EncounterType);
        }
        size += enemies_.CalculateSize(_repeated_enemies_codec);
        return size;
      }

      public void MergeFrom(Encouter other) {
        if (other == null) {
          return;
        }
        if (other.EncounterType != 0) {
          EncounterType = other.EncounterType;
        }
        // Enemies from `other` are appended after the existing ones; only `EncounterType` is
        // overwritten, and only when nonzero.
        enemies_.Add(other.enemies_);
      }

      public void MergeFrom(pb::CodedInputStream input) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
            default:
              input.SkipLastField();
              break;
            case 8: {
              EncounterType = input.ReadInt32();
              break;
            }
            // Tag 18 carries a packed block and tag 16 a single varint, so both encodings add to
            // the same list.
            case 18:
            case 16: {
              enemies_.AddEntriesFrom(input, _repeated_enemies_codec);
              break;
            }
          }
        }
      }
    }

  }

  public const int RunSeedFieldNumber = 1;
  private int runSeed_;

  public const int WorldIndexFieldNumber = 2;
  private int worldIndex_;

  public const int NodeIndexFieldNumber = 3;
  private int nodeIndex_;

  public const int NodesVisitedFieldNumber = 4;
  /// <summary>
  /// Tag 34 is field 4 with the length-delimited wire type, so visited nodes are written packed.
  /// </summary>
  private static readonly pb::FieldCodec<int> _repeated_nodesVisited_codec
      = pb::FieldCodec.ForInt32(34);
  private readonly pbc::RepeatedField<int> nodesVisited_ = new pbc::RepeatedField<int>();

  public const int GoldFieldNumber = 5;
  private int gold_;

  public const int HeroesFieldNumber = 6;
  /// <summary>
  /// Tag 50 is field 6 length-delimited. Each Hero is written as its own tagged, length-prefixed
  /// block and read back with `Hero.Parser`.
  /// </summary>
  private static readonly pb::FieldCodec<global::com.pelnerix.dts.RunSave.Types.Hero> _repeated_heroes_codec
      = pb::FieldCodec.ForMessage(50, global::com.pelnerix.dts.RunSave.Types.Hero.Parser);
  private readonly pbc::RepeatedField<global::com.pelnerix.dts.RunSave.Types.Hero> heroes_ = new pbc::RepeatedField<global::com.pelnerix.dts.RunSave.Types.Hero>();

  public const int GroupsFieldNumber = 7;
  private static readonly pb::FieldCodec<global::com.pelnerix.dts.RunSave.Types.Group> _repeated_groups_codec
      = pb::FieldCodec.ForMessage(58, global::com.pelnerix.dts.RunSave.Types.Group.Parser);
  private readonly pbc::RepeatedField<global::com.pelnerix.dts.RunSave.Types.Group> groups_ = new pbc::RepeatedField<global::com.pelnerix.dts.RunSave.Types.Group>();

  public const int CurrentBenedictionFieldNumber = 8;
  private int currentBenediction_;

  public const int CurrentBenedictionTurnRemainingFieldNumber = 9;
  private int currentBenedictionTurnRemaining_;

  public const int LeadersFieldNumber = 10;
  /// <summary>
  /// Leaders use a message type nested in GlobalSave, under field 10 with tag 82, and are parsed
  /// with that type's parser.
  /// </summary>
  private static readonly pb::FieldCodec<global::com.pelnerix.dts.GlobalSave.Types.LeaderGenerated> _repeated_leaders_codec
      = pb::FieldCodec.ForMessage(82, global::com.pelnerix.dts.GlobalSave.Types.LeaderGenerated.Parser);
  private readonly pbc::RepeatedField<global::com.pelnerix.dts.GlobalSave.Types.LeaderGenerated> leaders_ = new pbc::RepeatedField<global::com.pelnerix.dts.GlobalSave.Types.LeaderGenerated>();

  public const int EncountersFieldNumber = 11;
  private static readonly pb::FieldCodec<global::com.pelnerix.dts.RunSave.Types.Encouter> _repeated_encounters_codec
      = pb::FieldCodec.ForMessage(90, global::com.pelnerix.dts.RunSave.Types.Encouter.Parser);
  private readonly pbc::RepeatedField<global::com.pelnerix.dts.RunSave.Types.Encouter> encounters_ = new pbc::RepeatedField<global::com.pelnerix.dts.RunSave.Types.Encouter>();

  public const int WorldDifficultyFieldNumber = 12;
  private int worldDifficulty_;

  public const int RunEffectIndexesFieldNumber = 13;
  /// <summary>
  /// Tag 106 is field 13 length-delimited, so effect indexes are written packed.
  /// </summary>
  private static readonly pb::FieldCodec<int> _repeated_runEffectIndexes_codec
      = pb::FieldCodec.ForInt32(106);
  private readonly pbc::RepeatedField<int> runEffectIndexes_ = new pbc::RepeatedField<int>();

  public const int ItemsPowerPoolFieldNumber = 14;
  private int itemsPowerPool_;

  /// <summary>
  /// Runs `OnConstruction`, so every new instance starts with `CurrentBenediction` at -1. This
  /// includes instances the parser creates and copies made through the copy constructor.
  /// </summary>
  public RunSave() {
    OnConstruction();
  }

  /// <summary>
  /// `this()` runs `OnConstruction` first, and the assignments then overwrite, so
  /// `CurrentBenediction` ends with `other`'s value rather than -1. Each list is replaced by a
  /// clone, so adding or removing entries in one instance does not change the other.
  /// </summary>
  public RunSave(RunSave other) : this() {
    runSeed_ = other.runSeed_;
    worldIndex_ = other.worldIndex_;
    nodeIndex_ = other.nodeIndex_;
    nodesVisited_ = other.nodesVisited_.Clone();
    gold_ = other.gold_;
    heroes_ = other.heroes_.Clone();
    groups_ = other.groups_.Clone();
    currentBenediction_ = other.currentBenediction_;
    currentBenedictionTurnRemaining_ = other.currentBenedictionTurnRemaining_;
    leaders_ = other.leaders_.Clone();
    encounters_ = other.encounters_.Clone();
    worldDifficulty_ = other.worldDifficulty_;
    runEffectIndexes_ = other.runEffectIndexes_.Clone();
    itemsPowerPool_ = other.itemsPowerPool_;
  }

  /// <summary>
  /// Sets -1 as the starting benediction. Being nonzero, it is written by `WriteTo`, added into the
  /// hash and copied by `MergeFrom(RunSave)` unless changed.
  /// </summary>
  private void OnConstruction() {
    CurrentBenediction = -1;
  }

  public static pb::MessageParser<RunSave> Parser { get { return _parser; } }

  public static pbr::MessageDescriptor Descriptor {
    // RunSave is entry 0 of the message types in the file-level descriptor held by
    // `RunSaveReflection`.
    get { return global::com.pelnerix.dts.RunSaveReflection.Descriptor.MessageTypes[0]; }
  }

  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  public RunSave Clone() {
    return new RunSave(this);
  }

  public int RunSeed {
    get { return runSeed_; }
    set {
      runSeed_ = value;
    }
  }

  public int WorldIndex {
    get { return worldIndex_; }
    set {
      worldIndex_ = value;
    }
  }

  public int NodeIndex {
    get { return nodeIndex_; }
    set {
      nodeIndex_ = value;
    }
  }

  /// <summary>
  /// The list properties have only getters. Callers change their contents through the returned list
  /// instead of assigning a new one.
  /// </summary>
  public pbc::RepeatedField<int> NodesVisited {
    get { return nodesVisited_; }
  }

  public int Gold {
    get { return gold_; }
    set {
      gold_ = value;
    }
  }

  public pbc::RepeatedField<global::com.pelnerix.dts.RunSave.Types.Hero> Heroes {
    get { return heroes_; }
  }

  public pbc::RepeatedField<global::com.pelnerix.dts.RunSave.Types.Group> Groups {
    get { return groups_; }
  }

  public int CurrentBenediction {
    get { return currentBenediction_; }
    set {
      currentBenediction_ = value;
    }
  }

  public int CurrentBenedictionTurnRemaining {
    get { return currentBenedictionTurnRemaining_; }
    set {
      currentBenedictionTurnRemaining_ = value;
    }
  }

  public pbc::RepeatedField<global::com.pelnerix.dts.GlobalSave.Types.LeaderGenerated> Leaders {
    get { return leaders_; }
  }

  public pbc::RepeatedField<global::com.pelnerix.dts.RunSave.Types.Encouter> Encounters {
    get { return encounters_; }
  }

  public int WorldDifficulty {
    get { return worldDifficulty_; }
    set {
      worldDifficulty_ = value;
    }
  }

  public pbc::RepeatedField<int> RunEffectIndexes {
    get { return runEffectIndexes_; }
  }

  public int ItemsPowerPool {
    get { return itemsPowerPool_; }
    set {
      itemsPowerPool_ = value;
    }
  }

  public override bool Equals(object other) {
    return Equals(other as RunSave);
  }

  /// <summary>
  /// Compares scalars by value and lists element by element in order, returning false at the first
  /// mismatch.
  /// </summary>
  public bool Equals(RunSave other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (RunSeed != other.RunSeed) return false;
    if (WorldIndex != other.WorldIndex) return false;
    if (NodeIndex != other.NodeIndex) return false;
    if(!nodesVisited_.Equals(other.nodesVisited_)) return false;
    if (Gold != other.Gold) return false;
    if(!heroes_.Equals(other.heroes_)) return false;
    if(!groups_.Equals(other.groups_)) return false;
    if (CurrentBenediction != other.CurrentBenediction) return false;
    if (CurrentBenedictionTurnRemaining != other.CurrentBenedictionTurnRemaining) return false;
    if(!leaders_.Equals(other.leaders_)) return false;
    if(!encounters_.Equals(other.encounters_)) return false;
    if (WorldDifficulty != other.WorldDifficulty) return false;
    if(!runEffectIndexes_.Equals(other.runEffectIndexes_)) return false;
    if (ItemsPowerPool != other.ItemsPowerPool) return false;
    return true;
  }

  /// <summary>
  /// Zero scalars are skipped, but a benediction left at its starting -1 is mixed in. Two fresh
  /// instances still hash alike.
  /// </summary>
  public override int GetHashCode() {
    int hash = 1;
    if (RunSeed != 0) hash ^= RunSeed.GetHashCode();
    if (WorldIndex != 0) hash ^= WorldIndex.GetHashCode();
    if (NodeIndex != 0) hash ^= NodeIndex.GetHashCode();
    hash ^= nodesVisited_.GetHashCode();
    if (Gold != 0) hash ^= Gold.GetHashCode();
    hash ^= heroes_.GetHashCode();
    hash ^= groups_.GetHashCode();
    if (CurrentBenediction != 0) hash ^= CurrentBenediction.GetHashCode();
    if (CurrentBenedictionTurnRemaining != 0) hash ^= CurrentBenedictionTurnRemaining.GetHashCode();
    hash ^= leaders_.GetHashCode();
    hash ^= encounters_.GetHashCode();
    if (WorldDifficulty != 0) hash ^= WorldDifficulty.GetHashCode();
    hash ^= runEffectIndexes_.GetHashCode();
    if (ItemsPowerPool != 0) hash ^= ItemsPowerPool.GetHashCode();
    return hash;
  }

  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  /// <summary>
  /// Writes fields in ascending field-number order: scalars only when nonzero, lists only when
  /// non-empty. Every scalar is a varint, so its tag is just field number * 8, for example `Gold`
  /// (5) gives 40 and `ItemsPowerPool` (14) gives 112.
  /// </summary>
  public void WriteTo(pb::CodedOutputStream output) {
    if (RunSeed != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(RunSeed);
    }
    if (WorldIndex != 0) {
      output.WriteRawTag(16);
      output.WriteInt32(WorldIndex);
    }
    if (NodeIndex != 0) {
      output.WriteRawTag(24);
      output.WriteInt32(NodeIndex);
    }
    nodesVisited_.WriteTo(output, _repeated_nodesVisited_codec);
    if (Gold != 0) {
      output.WriteRawTag(40);
      output.WriteInt32(Gold);
    }
    heroes_.WriteTo(output, _repeated_heroes_codec);
    groups_.WriteTo(output, _repeated_groups_codec);
    // The starting -1 is nonzero and is written here, taking 10 bytes as a negative varint.
    if (CurrentBenediction != 0) {
      output.WriteRawTag(64);
      output.WriteInt32(CurrentBenediction);
    }
    if (CurrentBenedictionTurnRemaining != 0) {
      output.WriteRawTag(72);
      output.WriteInt32(CurrentBenedictionTurnRemaining);
    }
    leaders_.WriteTo(output, _repeated_leaders_codec);
    encounters_.WriteTo(output, _repeated_encounters_codec);
    if (WorldDifficulty != 0) {
      output.WriteRawTag(96);
      output.WriteInt32(WorldDifficulty);
    }
    runEffectIndexes_.WriteTo(output, _repeated_runEffectIndexes_codec);
    if (ItemsPowerPool != 0) {
      output.WriteRawTag(112);
      output.WriteInt32(ItemsPowerPool);
    }
  }

  /// <summary>
  /// Mirrors `WriteTo` field by field. Example: a fresh instance with `RunSeed` 5 and `Gold` 200
  /// costs (1+1) + (1+2) for those two, plus 1+10 for the -1 benediction, 16 bytes in all.
  /// </summary>
  public int CalculateSize() {
    int size = 0;
    if (RunSeed != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(RunSeed);
    }
    if (WorldIndex != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(WorldIndex);
    }
    if (NodeIndex != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(NodeIndex);
    }
    size += nodesVisited_.CalculateSize(_repeated_nodesVisited_codec);
    if (Gold != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Gold);
    }
    // Each Hero or Group adds its tag byte, a varint length and the entry's own `CalculateSize`.
    size += heroes_.CalculateSize(_repeated_heroes_codec);
    size += groups_.CalculateSize(_repeated_groups_codec);
    if (CurrentBenediction != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(CurrentBenediction);
    }
    if (CurrentBenedictionTurnRemaining != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(CurrentBenedictionTurnRemaining);
    }
    size += leaders_.CalculateSize(_repeated_leaders_codec);
    size += encounters_.CalculateSize(_repeated_encounters_codec);
    if (WorldDifficulty != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(WorldDifficulty);
    }
    // Packed effect indexes add one tag byte, the length varint and the summed varint sizes, or
    // nothing when the list is empty.
    size += runEffectIndexes_.CalculateSize(_repeated_runEffectIndexes_codec);
    if (ItemsPowerPool != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(ItemsPowerPool);
    }
    return size;
  }

  /// <summary>
  /// Nonzero scalars in `other` overwrite this instance, zeros leave it alone, and every list of
  /// `other` is appended. A fresh `other` therefore still overwrites `CurrentBenediction` with its
  /// -1 unless that was set to 0.
  /// </summary>
  public void MergeFrom(RunSave other) {
    if (other == null) {
      return;
    }
    if (other.RunSeed != 0) {
      RunSeed = other.RunSeed;
    }
    if (other.WorldIndex != 0) {
      WorldIndex = other.WorldIndex;
    }
    if (other.NodeIndex != 0) {
      NodeIndex = other.NodeIndex;
    }
    // Appends rather than replaces: merging visited nodes [4] into [1, 2] gives [1, 2, 4].
    nodesVisited_.Add(other.nodesVisited_);
    if (other.Gold != 0) {
      Gold = other.Gold;
    }
    heroes_.Add(other.heroes_);
    groups_.Add(other.groups_);
    if (other.CurrentBenediction != 0) {
      CurrentBenediction = other.CurrentBenediction;
    }
    if (other.CurrentBenedictionTurnRemaining != 0) {
      CurrentBenedictionTurnRemaining = other.CurrentBenedictionTurnRemaining;
    }
    leaders_.Add(other.leaders_);
    encounters_.Add(other.encounters_);
    if (other.WorldDifficulty != 0) {
      WorldDifficulty = other.WorldDifficulty;
    }
    runEffectIndexes_.Add(other.runEffectIndexes_);
    if (other.ItemsPowerPool != 0) {
      ItemsPowerPool = other.ItemsPowerPool;
    }
  }

  /// <summary>
  /// Parses into the current state: scalars read from the stream replace current values and lists
  /// gain entries. A field absent from the input keeps its present value, so a freshly built
  /// instance keeps `CurrentBenediction` at -1 when no tag 64 appears.
  /// </summary>
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Unknown tags are skipped without being kept, so they are lost when the message is
          // written again.
          input.SkipLastField();
          break;
        case 8: {
          RunSeed = input.ReadInt32();
          break;
        }
        case 16: {
          WorldIndex = input.ReadInt32();
          break;
        }
        case 24: {
          NodeIndex = input.ReadInt32();
          break;
        }
        // Tag 34 carries a packed block and tag 32 a single varint; both add to `nodesVisited_`.
        case 34:
        case 32: {
          nodesVisited_.AddEntriesFrom(input, _repeated_nodesVisited_codec);
          break;
        }
        case 40: {
          Gold = input.ReadInt32();
          break;
        }
        case 50: {
          // Each tag 50 occurrence adds one Hero, so heroes keep the order in which they appear in
          // the input.
          heroes_.AddEntriesFrom(input, _repeated_heroes_codec);
          break;
        }
        case 58: {
          groups_.AddEntriesFrom(input, _repeated_groups_codec);
          break;
        }
        case 64: {
          CurrentBenediction = input.ReadInt32();
          break;
        }
        case 72: {
          CurrentBenedictionTurnRemaining = input.ReadInt32();
          break;
        }
        // Each tag 82 occurrence adds one leader read with GlobalSave's LeaderGenerated parser.
        case 82: {
          leaders_.AddEntriesFrom(input, _repeated_leaders_codec);
          break;
        }
        case 90: {
          encounters_.AddEntriesFrom(input, _repeated_encounters_codec);
          break;
        }
        case 96: {
          WorldDifficulty = input.ReadInt32();
          break;
        }
        // Tag 106 carries a packed block and tag 104 a single varint; both add to
        // `runEffectIndexes_`.
        case 106:
        case 104: {
          runEffectIndexes_.AddEntriesFrom(input, _repeated_runEffectIndexes_codec);
          break;
        }
        case 112: {
          ItemsPowerPool = input.ReadInt32();
          break;
        }
      }
    }
  }

}

#endregion
}

#endregion Designer generated code
