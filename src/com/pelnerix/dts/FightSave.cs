/*
 * Stores a fight as two ordered lists, player groups and enemies, each a nested protocol-buffer
 * message, with a third nested type holding an X/Y pair that a player group may reference. Every
 * type follows the same cycle: MergeFrom(CodedInputStream) reads tags until ReadTag returns 0,
 * routes known tags to fields and skips the rest; WriteTo emits only fields that differ from their
 * default; CalculateSize mirrors WriteTo byte for byte. Descriptors are looked up by position in
 * FightSaveReflection, so each index must stay in step with the order of the message types in that
 * descriptor.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace com.pelnerix.dts {
#region Messages
/// <summary>
/// Top-level message: it has no scalar fields, only the two repeated lists, so an empty FightSave
/// serializes to zero bytes.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
public sealed class FightSave : pb::IMessage<FightSave> {
  /// <summary>
  /// One parser is shared by all callers; its factory yields a fresh empty FightSave for each
  /// parse, so parsed instances never share field state.
  /// </summary>
  private static readonly pb::MessageParser<FightSave> _parser = new pb::MessageParser<FightSave>(() => new FightSave());
  public static pb::MessageParser<FightSave> Parser { get { return _parser; } }
  public static pbr::MessageDescriptor Descriptor {
    // Index 0 is FightSave's position among the file's top-level message types; the nested types
    // below index NestedTypes of this descriptor instead.
    get { return global::com.pelnerix.dts.FightSaveReflection.Descriptor.MessageTypes[0]; }
  }

  /// <summary>
  /// Explicit interface member so code holding only an IMessage gets the same static descriptor.
  /// </summary>
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  public FightSave() {
  }

  public FightSave(FightSave other) : this() {
    // RepeatedField.Clone also clones message elements, because IMessage<T> is deep-cloneable, so
    // editing a group or enemy in the copy leaves the source untouched.
    playerGroups_ = other.playerGroups_.Clone();
    enemies_ = other.enemies_.Clone();
  }

  public FightSave Clone() {
    return new FightSave(this);
  }

  /// <summary>Field number for the "playerGroups" field.</summary>
  public const int PlayerGroupsFieldNumber = 1;
  /// <summary>
  /// Tag 10 is (field 1 &lt;&lt; 3) | wire type 2, the length-delimited form each PlayerGroup
  /// element is written with; WriteTo, CalculateSize and AddEntriesFrom share this codec.
  /// </summary>
  private static readonly pb::FieldCodec<global::com.pelnerix.dts.FightSave.Types.PlayerGroup> _repeated_playerGroups_codec
      = pb::FieldCodec.ForMessage(10, global::com.pelnerix.dts.FightSave.Types.PlayerGroup.Parser);
  /// <summary>
  /// Readonly and without a setter: callers add, remove or clear through PlayerGroups, and the list
  /// instance itself is never replaced.
  /// </summary>
  private readonly pbc::RepeatedField<global::com.pelnerix.dts.FightSave.Types.PlayerGroup> playerGroups_ = new pbc::RepeatedField<global::com.pelnerix.dts.FightSave.Types.PlayerGroup>();
  public pbc::RepeatedField<global::com.pelnerix.dts.FightSave.Types.PlayerGroup> PlayerGroups {
    get { return playerGroups_; }
  }

  /// <summary>Field number for the "enemies" field.</summary>
  public const int EnemiesFieldNumber = 2;
  /// <summary>
  /// Tag 18 is (field 2 &lt;&lt; 3) | wire type 2, so each Enemy is also written as a
  /// length-prefixed message.
  /// </summary>
  private static readonly pb::FieldCodec<global::com.pelnerix.dts.FightSave.Types.Enemy> _repeated_enemies_codec
      = pb::FieldCodec.ForMessage(18, global::com.pelnerix.dts.FightSave.Types.Enemy.Parser);
  private readonly pbc::RepeatedField<global::com.pelnerix.dts.FightSave.Types.Enemy> enemies_ = new pbc::RepeatedField<global::com.pelnerix.dts.FightSave.Types.Enemy>();
  public pbc::RepeatedField<global::com.pelnerix.dts.FightSave.Types.Enemy> Enemies {
    get { return enemies_; }
  }

  public override bool Equals(object other) {
    // Objects of any other type cast to null and so compare unequal.
    return Equals(other as FightSave);
  }

  public bool Equals(FightSave other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // RepeatedField equality checks count and each element in order, so the same groups in a
    // different order make the saves unequal.
    if(!playerGroups_.Equals(other.playerGroups_)) return false;
    if(!enemies_.Equals(other.enemies_)) return false;
    return true;
  }

  public override int GetHashCode() {
    // XOR of the two list hashes seeded with 1; saves that are equal by Equals always yield the
    // same hash.
    int hash = 1;
    hash ^= playerGroups_.GetHashCode();
    hash ^= enemies_.GetHashCode();
    return hash;
  }

  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  public void WriteTo(pb::CodedOutputStream output) {
    // Groups are all written before enemies, matching ascending field numbers.
    playerGroups_.WriteTo(output, _repeated_playerGroups_codec);
    enemies_.WriteTo(output, _repeated_enemies_codec);
  }

  /// <summary>
  /// Must agree with WriteTo exactly, since callers use it to size the output before writing.
  /// </summary>
  public int CalculateSize() {
    int size = 0;
    size += playerGroups_.CalculateSize(_repeated_playerGroups_codec);
    size += enemies_.CalculateSize(_repeated_enemies_codec);
    return size;
  }

  /// <summary>
  /// A null source is a no-op; otherwise other's elements are appended after the existing ones, so
  /// merging concatenates lists and never replaces them.
  /// </summary>
  public void MergeFrom(FightSave other) {
    if (other == null) {
      return;
    }
    playerGroups_.Add(other.playerGroups_);
    enemies_.Add(other.enemies_);
  }

  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
    // loop.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Tags this type does not know are skipped, so data carrying extra fields still parses.
          input.SkipLastField();
          break;
        case 10: {
          // Each occurrence of tag 10 appends one group, so groups spread across the stream are
          // collected in arrival order.
          playerGroups_.AddEntriesFrom(input, _repeated_playerGroups_codec);
          break;
        }
        case 18: {
          enemies_.AddEntriesFrom(input, _repeated_enemies_codec);
          break;
        }
      }
    }
  }

  #region Nested types
  /// <summary>Container for nested types declared in the FightSave message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static class Types {
    /// <summary>
    /// One player group: a float timer modifier, an optional BoardCase position and an int class
    /// type.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public sealed class PlayerGroup : pb::IMessage<PlayerGroup> {
      private static readonly pb::MessageParser<PlayerGroup> _parser = new pb::MessageParser<PlayerGroup>(() => new PlayerGroup());
      public static pb::MessageParser<PlayerGroup> Parser { get { return _parser; } }
      public static pbr::MessageDescriptor Descriptor {
        // Position 0 among FightSave's nested message types.
        get { return global::com.pelnerix.dts.FightSave.Descriptor.NestedTypes[0]; }
      }

      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      public PlayerGroup() {
      }

      public PlayerGroup(PlayerGroup other) : this() {
        spellCastTimerModifier_ = other.spellCastTimerModifier_;
        // Deep-copies the position so the copy and source never share a BoardCase; an absent
        // position stays null.
        BoardCase = other.boardCase_ != null ? other.BoardCase.Clone() : null;
        classType_ = other.classType_;
      }

      public PlayerGroup Clone() {
        return new PlayerGroup(this);
      }

      /// <summary>Field number for the "spellCastTimerModifier" field.</summary>
      public const int SpellCastTimerModifierFieldNumber = 1;
      /// <summary>
      /// As with every scalar here, 0 is the default and is left out on write, so a group cannot
      /// record an explicit zero apart from "not set".
      /// </summary>
      private float spellCastTimerModifier_;
      public float SpellCastTimerModifier {
        get { return spellCastTimerModifier_; }
        set {
          spellCastTimerModifier_ = value;
        }
      }

      /// <summary>Field number for the "boardCase" field.</summary>
      public const int BoardCaseFieldNumber = 2;
      /// <summary>
      /// The only field in this type whose absence (null) is distinct from its default; a BoardCase
      /// at (0,0) is still present and still written.
      /// </summary>
      private global::com.pelnerix.dts.FightSave.Types.BoardCase boardCase_;
      public global::com.pelnerix.dts.FightSave.Types.BoardCase BoardCase {
        get { return boardCase_; }
        set {
          boardCase_ = value;
        }
      }

      /// <summary>Field number for the "classType" field.</summary>
      public const int ClassTypeFieldNumber = 3;
      private int classType_;
      public int ClassType {
        get { return classType_; }
        set {
          classType_ = value;
        }
      }

      public override bool Equals(object other) {
        return Equals(other as PlayerGroup);
      }

      public bool Equals(PlayerGroup other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        if (SpellCastTimerModifier != other.SpellCastTimerModifier) return false;
        // object.Equals handles null on either side and otherwise compares X and Y through
        // BoardCase.Equals.
        if (!object.Equals(BoardCase, other.BoardCase)) return false;
        if (ClassType != other.ClassType) return false;
        return true;
      }

      public override int GetHashCode() {
        int hash = 1;
        // Default values are skipped so they add nothing, which keeps the hash consistent with
        // what WriteTo emits.
        if (SpellCastTimerModifier != 0F) hash ^= SpellCastTimerModifier.GetHashCode();
        if (boardCase_ != null) hash ^= BoardCase.GetHashCode();
        if (ClassType != 0) hash ^= ClassType.GetHashCode();
        return hash;
      }

      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      public void WriteTo(pb::CodedOutputStream output) {
        if (SpellCastTimerModifier != 0F) {
          // Tag 13 is (1 << 3) | wire type 5, a fixed 4-byte float.
          output.WriteRawTag(13);
          output.WriteFloat(SpellCastTimerModifier);
        }
        if (boardCase_ != null) {
          // Tag 18 is (2 << 3) | wire type 2; presence is by reference, so a BoardCase at (0,0)
          // still writes tag plus a zero length, 2 bytes in all.
          output.WriteRawTag(18);
          output.WriteMessage(BoardCase);
        }
        if (ClassType != 0) {
          // Tag 24 is (3 << 3) | wire type 0, a varint.
          output.WriteRawTag(24);
          output.WriteInt32(ClassType);
        }
      }

      public int CalculateSize() {
        int size = 0;
        if (SpellCastTimerModifier != 0F) {
          // One tag byte plus a fixed four-byte float.
          size += 1 + 4;
        }
        if (boardCase_ != null) {
          // ComputeMessageSize includes the length prefix; a BoardCase of (3,2) has a 4-byte body,
          // so this adds 1 + 1 + 4 = 6.
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(BoardCase);
        }
        if (ClassType != 0) {
          // Varint length depends on the value: ClassType 5 adds 1 + 1 = 2, while any negative
          // value is sign-extended to 10 bytes and adds 11.
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(ClassType);
        }
        return size;
      }

      public void MergeFrom(PlayerGroup other) {
        if (other == null) {
          return;
        }
        // A zero in other never overwrites: merging ClassType 0 into a group with ClassType 3
        // leaves 3.
        if (other.SpellCastTimerModifier != 0F) {
          SpellCastTimerModifier = other.SpellCastTimerModifier;
        }
        if (other.boardCase_ != null) {
          // The position is merged field by field rather than replaced, creating an empty one
          // first if this group has none.
          if (boardCase_ == null) {
            boardCase_ = new global::com.pelnerix.dts.FightSave.Types.BoardCase();
          }
          BoardCase.MergeFrom(other.BoardCase);
        }
        if (other.ClassType != 0) {
          ClassType = other.ClassType;
        }
      }

      public void MergeFrom(pb::CodedInputStream input) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
            default:
              input.SkipLastField();
              break;
            case 13: {
              SpellCastTimerModifier = input.ReadFloat();
              break;
            }
            case 18: {
              // Reading into the existing instance means a second occurrence of tag 18 merges into
              // the first instead of discarding it.
              if (boardCase_ == null) {
                boardCase_ = new global::com.pelnerix.dts.FightSave.Types.BoardCase();
              }
              input.ReadMessage(boardCase_);
              break;
            }
            case 24: {
              ClassType = input.ReadInt32();
              break;
            }
          }
        }
      }

    }

    /// <summary>
    /// One enemy: float life, a keep-alive flag and an int cell index, all scalar.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public sealed class Enemy : pb::IMessage<Enemy> {
      private static readonly pb::MessageParser<Enemy> _parser = new pb::MessageParser<Enemy>(() => new Enemy());
      public static pb::MessageParser<Enemy> Parser { get { return _parser; } }
      public static pbr::MessageDescriptor Descriptor {
        // Position 1 among FightSave's nested message types.
        get { return global::com.pelnerix.dts.FightSave.Descriptor.NestedTypes[1]; }
      }

      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      public Enemy() {
      }

      /// <summary>
      /// All three fields are value types, so copying them gives a fully independent Enemy.
      /// </summary>
      public Enemy(Enemy other) : this() {
        life_ = other.life_;
        keepAlive_ = other.keepAlive_;
        currentCell_ = other.currentCell_;
      }

      public Enemy Clone() {
        return new Enemy(this);
      }

      /// <summary>Field number for the "life" field.</summary>
      public const int LifeFieldNumber = 1;
      private float life_;
      public float Life {
        get { return life_; }
        set {
          life_ = value;
        }
      }

      /// <summary>Field number for the "keepAlive" field.</summary>
      public const int KeepAliveFieldNumber = 2;
      private bool keepAlive_;
      public bool KeepAlive {
        get { return keepAlive_; }
        set {
          keepAlive_ = value;
        }
      }

      /// <summary>Field number for the "currentCell" field.</summary>
      public const int CurrentCellFieldNumber = 3;
      private int currentCell_;
      public int CurrentCell {
        get { return currentCell_; }
        set {
          currentCell_ = value;
        }
      }

      public override bool Equals(object other) {
        return Equals(other as Enemy);
      }

      public bool Equals(Enemy other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // Floats are compared with !=, so values must match exactly.
        if (Life != other.Life) return false;
        if (KeepAlive != other.KeepAlive) return false;
        if (CurrentCell != other.CurrentCell) return false;
        return true;
      }

      public override int GetHashCode() {
        int hash = 1;
        if (Life != 0F) hash ^= Life.GetHashCode();
        if (KeepAlive != false) hash ^= KeepAlive.GetHashCode();
        if (CurrentCell != 0) hash ^= CurrentCell.GetHashCode();
        return hash;
      }

      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      public void WriteTo(pb::CodedOutputStream output) {
        if (Life != 0F) {
          output.WriteRawTag(13);
          output.WriteFloat(Life);
        }
        if (KeepAlive != false) {
          // Tag 16 is (2 << 3) | wire type 0; the bool goes out as a one-byte varint.
          output.WriteRawTag(16);
          output.WriteBool(KeepAlive);
        }
        if (CurrentCell != 0) {
          output.WriteRawTag(24);
          output.WriteInt32(CurrentCell);
        }
      }

      public int CalculateSize() {
        int size = 0;
        if (Life != 0F) {
          size += 1 + 4;
        }
        if (KeepAlive != false) {
          // A true bool always takes one tag byte plus one value byte.
          size += 1 + 1;
        }
        if (CurrentCell != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(CurrentCell);
        }
        return size;
      }

      public void MergeFrom(Enemy other) {
        if (other == null) {
          return;
        }
        // Defaults in other never overwrite: merging KeepAlive false into an enemy with KeepAlive
        // true leaves it true, and Life 0 leaves the current life.
        if (other.Life != 0F) {
          Life = other.Life;
        }
        if (other.KeepAlive != false) {
          KeepAlive = other.KeepAlive;
        }
        if (other.CurrentCell != 0) {
          CurrentCell = other.CurrentCell;
        }
      }

      public void MergeFrom(pb::CodedInputStream input) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
            default:
              input.SkipLastField();
              break;
            case 13: {
              Life = input.ReadFloat();
              break;
            }
            case 16: {
              KeepAlive = input.ReadBool();
              break;
            }
            case 24: {
              CurrentCell = input.ReadInt32();
              break;
            }
          }
        }
      }

    }

    /// <summary>
    /// A pair of int coordinates, used by PlayerGroup as its optional position.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public sealed class BoardCase : pb::IMessage<BoardCase> {
      private static readonly pb::MessageParser<BoardCase> _parser = new pb::MessageParser<BoardCase>(() => new BoardCase());
      public static pb::MessageParser<BoardCase> Parser { get { return _parser; } }
      public static pbr::MessageDescriptor Descriptor {
        // Position 2 among FightSave's nested message types.
        get { return global::com.pelnerix.dts.FightSave.Descriptor.NestedTypes[2]; }
      }

      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      public BoardCase() {
      }

      public BoardCase(BoardCase other) : this() {
        x_ = other.x_;
        y_ = other.y_;
      }

      public BoardCase Clone() {
        return new BoardCase(this);
      }

      /// <summary>Field number for the "x" field.</summary>
      public const int XFieldNumber = 1;
      private int x_;
      public int X {
        get { return x_; }
        set {
          x_ = value;
        }
      }

      /// <summary>Field number for the "y" field.</summary>
      public const int YFieldNumber = 2;
      private int y_;
      public int Y {
        get { return y_; }
        set {
          y_ = value;
        }
      }

      public override bool Equals(object other) {
        return Equals(other as BoardCase);
      }

      public bool Equals(BoardCase other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        if (X != other.X) return false;
        if (Y != other.Y) return false;
        return true;
      }

      public override int GetHashCode() {
        int hash = 1;
        // With both values zero the hash stays 1, the same as a freshly constructed BoardCase.
        if (X != 0) hash ^= X.GetHashCode();
        if (Y != 0) hash ^= Y.GetHashCode();
        return hash;
      }

      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      public void WriteTo(pb::CodedOutputStream output) {
        if (X != 0) {
          // Tags 8 and 16 are fields 1 and 2 with wire type 0; a pair of (0,0) writes nothing at
          // all.
          output.WriteRawTag(8);
          output.WriteInt32(X);
        }
        if (Y != 0) {
          output.WriteRawTag(16);
          output.WriteInt32(Y);
        }
      }

      public int CalculateSize() {
        int size = 0;
        if (X != 0) {
          // Example: X 3 and Y 2 each take one tag byte plus one varint byte, 4 bytes total.
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(X);
        }
        if (Y != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(Y);
        }
        return size;
      }

      public void MergeFrom(BoardCase other) {
        if (other == null) {
          return;
        }
        // Only non-zero values are copied: merging (0,5) into (3,2) yields (3,5).
        if (other.X != 0) {
          X = other.X;
        }
        if (other.Y != 0) {
          Y = other.Y;
        }
      }

      public void MergeFrom(pb::CodedInputStream input) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
            default:
              input.SkipLastField();
              break;
            case 8: {
              // A repeated tag overwrites, so the last X read wins.
              X = input.ReadInt32();
              break;
            }
            case 16: {
              Y = input.ReadInt32();
              break;
            }
          }
        }
      }

    }

  }
  #endregion

}
#endregion

}

#endregion Designer generated code
