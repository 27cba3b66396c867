/*
 * Holds a player's persistent save record as a Protocol Buffers message: a root GlobalSave with
 * scalar, string, repeated and sub-message fields, plus six record types nested under Types.
 * Reading goes through Parser, which creates an empty instance and fills it with
 * MergeFrom(CodedInputStream). That method decodes tags in a loop, overwriting scalars, appending
 * to lists and merging sub-messages. Writing relies on CalculateSize and WriteTo agreeing exactly
 * on which fields are present and how many bytes each takes. Any scalar equal to its default (0,
 * false or "") is left off the wire and reads back as that default. Equals, GetHashCode and
 * MergeFrom(other) follow the same presence rules.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace com.pelnerix.dts {

  /// <summary>
  /// Root save message. Scalars and strings cannot be null and use 0, false or "" for "not set".
  /// The three DailyDate fields Daily, StarterPackEnd and DailyHeroEnd use null for "absent". The
  /// repeated lists are created once and never replaced. DebuggerNonUserCode makes the debugger
  /// step over these members.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class GlobalSave : pb::IMessage<GlobalSave> {
    /// <summary>
    /// One parser is shared by all callers; its factory lambda creates a fresh empty GlobalSave for
    /// each parse, which the parser then fills from the input.
    /// </summary>
    private static readonly pb::MessageParser<GlobalSave> _parser = new pb::MessageParser<GlobalSave>(() => new GlobalSave());
    public static pb::MessageParser<GlobalSave> Parser { get { return _parser; } }
    /// <summary>
    /// Looks up entry 0 of the message types in GlobalSaveReflection's file descriptor.
    /// JsonFormatter in ToString and other reflection-based tools read field names and numbers from
    /// it, so the index must match GlobalSave's position in the schema.
    /// </summary>
    public static pbr::MessageDescriptor Descriptor {
      get { return global::com.pelnerix.dts.GlobalSaveReflection.Descriptor.MessageTypes[0]; }
    }

    /// <summary>
    /// Explicit interface implementation, so code holding only an IMessage reaches the same static
    /// descriptor.
    /// </summary>
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// The field initializers leave every string as "", every list empty, every number 0, every
    /// flag false and every DailyDate null.
    /// </summary>
    public GlobalSave() {
    }

    /// <summary>
    /// Copy constructor. ': this()' runs the field initializers first. Numbers, flags and strings
    /// are copied directly; sharing a string is harmless because strings are immutable. Each
    /// repeated list and each non-null DailyDate is copied through Clone, so adding to a list or
    /// editing a date on the copy leaves 'other' unchanged.
    /// </summary>
    public GlobalSave(GlobalSave other) : this() {
      playerName_ = other.playerName_;
      gems_ = other.gems_;
      runCount_ = other.runCount_;
      saveDate_ = other.saveDate_;
      leadersUnlocked_ = other.leadersUnlocked_.Clone();
      compositionsUnlocked_ = other.compositionsUnlocked_.Clone();
      currentAdventure_ = other.currentAdventure_;
      adventures_ = other.adventures_.Clone();
      slotsCount_ = other.slotsCount_;
      tutorialStep_ = other.tutorialStep_;
      // The null test keeps an absent Daily absent in the copy, instead of calling Clone on null.
      Daily = other.daily_ != null ? other.Daily.Clone() : null;
      classicModeUnlocked_ = other.classicModeUnlocked_;
      language_ = other.language_;
      crowns_ = other.crowns_;
      chaptersUnlocked_ = other.chaptersUnlocked_.Clone();
      collectionEnemies_ = other.collectionEnemies_.Clone();
      timePlayed_ = other.timePlayed_;
      gemsSinceInstall_ = other.gemsSinceInstall_;
      gameVersion_ = other.gameVersion_;
      noAds_ = other.noAds_;
      collectionItems_ = other.collectionItems_.Clone();
      runEffectsUnlocked_ = other.runEffectsUnlocked_.Clone();
      starterPackBought_ = other.starterPackBought_;
      StarterPackEnd = other.starterPackEnd_ != null ? other.StarterPackEnd.Clone() : null;
      dailyHeroBought_ = other.dailyHeroBought_;
      DailyHeroEnd = other.dailyHeroEnd_ != null ? other.DailyHeroEnd.Clone() : null;
      dailyHeroType_ = other.dailyHeroType_;
      mercenaryPackBought_ = other.mercenaryPackBought_;
      persistentLeader_ = other.persistentLeader_.Clone();
      nextDailyChallengeDate_ = other.nextDailyChallengeDate_;
      musicVolume_ = other.musicVolume_;
      soundVolume_ = other.soundVolume_;
      hardcoreModeUnlocked_ = other.hardcoreModeUnlocked_;
    }

    /// <summary>
    /// Returns an independent instance built by the copy constructor; see there for what is copied.
    /// </summary>
    public GlobalSave Clone() {
      return new GlobalSave(this);
    }

    /// <summary>Field number for the "PlayerName" field.</summary>
    public const int PlayerNameFieldNumber = 1;
    /// <summary>
    /// Starts as "" so it is never null. The setter's CheckNotNull throws ArgumentNullException on
    /// null, which is why WriteTo, CalculateSize and GetHashCode can read PlayerName.Length without
    /// a null test.
    /// </summary>
    private string playerName_ = "";
    public string PlayerName {
      get { return playerName_; }
      set {
        playerName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Gems" field.</summary>
    public const int GemsFieldNumber = 2;
    /// <summary>
    /// Plain int32 written as a varint. A negative value is sign-extended to 64 bits on the wire
    /// and costs 10 bytes, while small positives cost 1 or 2.
    /// </summary>
    private int gems_;
    public int Gems {
      get { return gems_; }
      set {
        gems_ = value;
      }
    }

    /// <summary>Field number for the "RunCount" field.</summary>
    public const int RunCountFieldNumber = 3;
    private int runCount_;
    public int RunCount {
      get { return runCount_; }
      set {
        runCount_ = value;
      }
    }

    /// <summary>Field number for the "SaveDate" field.</summary>
    public const int SaveDateFieldNumber = 4;
    /// <summary>
    /// Stored as free-form text; nothing in this class parses or checks its format. An empty string
    /// means "not set" and is not written.
    /// </summary>
    private string saveDate_ = "";
    public string SaveDate {
      get { return saveDate_; }
      set {
        saveDate_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "LeadersUnlocked" field.</summary>
    public const int LeadersUnlockedFieldNumber = 5;
    /// <summary>
    /// Codec tag 42 is field 5 shifted left three bits, OR wire type 2 (5&lt;&lt;3|2 = 42). Each
    /// LeaderGenerated element is therefore written as its own tagged, length-prefixed record, and
    /// the codec builds elements through LeaderGenerated.Parser when reading.
    /// </summary>
    private static readonly pb::FieldCodec<global::com.pelnerix.dts.GlobalSave.Types.LeaderGenerated> _repeated_leadersUnlocked_codec
        = pb::FieldCodec.ForMessage(42, global::com.pelnerix.dts.GlobalSave.Types.LeaderGenerated.Parser);
    /// <summary>
    /// Readonly with no setter: callers change the contents (Add, Remove, Clear) but cannot swap
    /// the list. This guarantees a non-null list for WriteTo, CalculateSize, MergeFrom and the copy
    /// constructor.
    /// </summary>
    private readonly pbc::RepeatedField<global::com.pelnerix.dts.GlobalSave.Types.LeaderGenerated> leadersUnlocked_ = new pbc::RepeatedField<global::com.pelnerix.dts.GlobalSave.Types.LeaderGenerated>();
    public pbc::RepeatedField<global::com.pelnerix.dts.GlobalSave.Types.LeaderGenerated> LeadersUnlocked {
      get { return leadersUnlocked_; }
    }

    /// <summary>Field number for the "CompositionsUnlocked" field.</summary>
    public const int CompositionsUnlockedFieldNumber = 6;
    /// <summary>
    /// Tag 50 is 6&lt;&lt;3|2, so the integers are written packed, as a single length-prefixed
    /// block of varints. MergeFrom(input) also accepts the unpacked form, tag 48 (6&lt;&lt;3|0).
    /// </summary>
    private static readonly pb::FieldCodec<int> _repeated_compositionsUnlocked_codec
        = pb::FieldCodec.ForInt32(50);
    private readonly pbc::RepeatedField<int> compositionsUnlocked_ = new pbc::RepeatedField<int>();
    public pbc::RepeatedField<int> CompositionsUnlocked {
      get { return compositionsUnlocked_; }
    }

    /// <summary>Field number for the "CurrentAdventure" field.</summary>
    public const int CurrentAdventureFieldNumber = 7;
    /// <summary>
    /// A zero value is the default and is not written, so "adventure 0" and "no current adventure"
    /// look the same after a round trip.
    /// </summary>
    private int currentAdventure_;
    public int CurrentAdventure {
      get { return currentAdventure_; }
      set {
        currentAdventure_ = value;
      }
    }

    /// <summary>Field number for the "Adventures" field.</summary>
    public const int AdventuresFieldNumber = 8;
    /// <summary>
    /// Tag 66 is 8&lt;&lt;3|2; each AdventureState is written as its own length-prefixed record.
    /// </summary>
    private static readonly pb::FieldCodec<global::com.pelnerix.dts.GlobalSave.Types.AdventureState> _repeated_adventures_codec
        = pb::FieldCodec.ForMessage(66, global::com.pelnerix.dts.GlobalSave.Types.AdventureState.Parser);
    private readonly pbc::RepeatedField<global::com.pelnerix.dts.GlobalSave.Types.AdventureState> adventures_ = new pbc::RepeatedField<global::com.pelnerix.dts.GlobalSave.Types.AdventureState>();
    public pbc::RepeatedField<global::com.pelnerix.dts.GlobalSave.Types.AdventureState> Adventures {
      get { return adventures_; }
    }

    /// <summary>Field number for the "SlotsCount" field.</summary>
    public const int SlotsCountFieldNumber = 9;
    private int slotsCount_;
    public int SlotsCount {
      get { return slotsCount_; }
      set {
        slotsCount_ = value;
      }
    }

    /// <summary>Field number for the "TutorialStep" field.</summary>
    public const int TutorialStepFieldNumber = 10;
    private int tutorialStep_;
    public int TutorialStep {
      get { return tutorialStep_; }
      set {
        tutorialStep_ = value;
      }
    }

    /// <summary>Field number for the "Daily" field.</summary>
    public const int DailyFieldNumber = 11;
    /// <summary>
    /// Null means absent. Unlike the string setters, this setter accepts null, so assigning null
    /// clears the field and drops it from WriteTo, CalculateSize and GetHashCode.
    /// </summary>
    private global::com.pelnerix.dts.GlobalSave.Types.DailyDate daily_;
    public global::com.pelnerix.dts.GlobalSave.Types.DailyDate Daily {
      get { return daily_; }
      set {
        daily_ = value;
      }
    }

    /// <summary>Field number for the "ClassicModeUnlocked" field.</summary>
    public const int ClassicModeUnlockedFieldNumber = 12;
    /// <summary>
    /// Bools are written only when true and take one value byte, so false and "never written" read
    /// back identically.
    /// </summary>
    private bool classicModeUnlocked_;
    public bool ClassicModeUnlocked {
      get { return classicModeUnlocked_; }
      set {
        classicModeUnlocked_ = value;
      }
    }

    /// <summary>Field number for the "Language" field.</summary>
    public const int LanguageFieldNumber = 13;
    /// <summary>
    /// Same non-null rule as PlayerName: assigning null throws, and "" means "not set".
    /// </summary>
    private string language_ = "";
    public string Language {
      get { return language_; }
      set {
        language_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Field number for the "Crowns" field.</summary>
    public const int CrownsFieldNumber = 14;
    private int crowns_;
    public int Crowns {
      get { return crowns_; }
      set {
        crowns_ = value;
      }
    }

    /// <summary>Field number for the "ChaptersUnlocked" field.</summary>
    public const int ChaptersUnlockedFieldNumber = 15;
    /// <summary>
    /// Tag 122 is 15&lt;&lt;3|2, so the values are written packed. The unpacked form, tag 120, is
    /// also accepted when reading.
    /// </summary>
    private static readonly pb::FieldCodec<int> _repeated_chaptersUnlocked_codec
        = pb::FieldCodec.ForInt32(122);
    private readonly pbc::RepeatedField<int> chaptersUnlocked_ = new pbc::RepeatedField<int>();
    public pbc::RepeatedField<int> ChaptersUnlocked {
      get { return chaptersUnlocked_; }
    }

    /// <summary>Field number for the "CollectionEnemies" field.</summary>
    public const int CollectionEnemiesFieldNumber = 16;
    /// <summary>
    /// Tag 130 is 16&lt;&lt;3|2. Because it exceeds 127, it takes two varint bytes on the wire; the
    /// codec handles that width when writing and when sizing.
    /// </summary>
    private static readonly pb::FieldCodec<global::com.pelnerix.dts.GlobalSave.Types.CollectionEnemy> _repeated_collectionEnemies_codec
        = pb::FieldCodec.ForMessage(130, global::com.pelnerix.dts.GlobalSave.Types.CollectionEnemy.Parser);
    private readonly pbc::RepeatedField<global::com.pelnerix.dts.GlobalSave.Types.CollectionEnemy> collectionEnemies_ = new pbc::RepeatedField<global::com.pelnerix.dts.GlobalSave.Types.CollectionEnemy>();
    public pbc::RepeatedField<global::com.pelnerix.dts.GlobalSave.Types.CollectionEnemy> CollectionEnemies {
      get { return collectionEnemies_; }
    }

    /// <summary>Field number for the "TimePlayed" field.</summary>
    public const int TimePlayedFieldNumber = 17;
    /// <summary>
    /// Field 17 is the first scalar whose tag needs two bytes, which is why CalculateSize adds 2
    /// rather than 1 for it and for every later field.
    /// </summary>
    private int timePlayed_;
    public int TimePlayed {
      get { return timePlayed_; }
      set {
        timePlayed_ = value;
      }
    }

    /// <summary>Field number for the "GemsSinceInstall" field.</summary>
    public const int GemsSinceInstallFieldNumber = 18;
    private int gemsSinceInstall_;
    public int GemsSinceInstall {
      get { return gemsSinceInstall_; }
      set {
        gemsSinceInstall_ = value;
      }
    }

    /// <summary>Field number for the "GameVersion" field.</summary>
    public const int GameVersionFieldNumber = 19;
    private int gameVersion_;
    public int GameVersion {
      get { return gameVersion_; }
      set {
        gameVersion_ = value;
      }
    }

    /// <summary>Field number for the "NoAds" field.</summary>
    public const int NoAdsFieldNumber = 20;
    private bool noAds_;
    public bool NoAds {
      get { return noAds_; }
      set {
        noAds_ = value;
      }
    }

    /// <summary>Field number for the "CollectionItems" field.</summary>
    public const int CollectionItemsFieldNumber = 21;
    /// <summary>
    /// Tag 170 is 21&lt;&lt;3|2; each CollectionItem is written as its own length-prefixed record.
    /// </summary>
    private static readonly pb::FieldCodec<global::com.pelnerix.dts.GlobalSave.Types.CollectionItem> _repeated_collectionItems_codec
        = pb::FieldCodec.ForMessage(170, global::com.pelnerix.dts.GlobalSave.Types.CollectionItem.Parser);
    private readonly pbc::RepeatedField<global::com.pelnerix.dts.GlobalSave.Types.CollectionItem> collectionItems_ = new pbc::RepeatedField<global::com.pelnerix.dts.GlobalSave.Types.CollectionItem>();
    public pbc::RepeatedField<global::com.pelnerix.dts.GlobalSave.Types.CollectionItem> CollectionItems {
      get { return collectionItems_; }
    }

    /// <summary>Field number for the "RunEffectsUnlocked" field.</summary>
    public const int RunEffectsUnlockedFieldNumber = 22;
    /// <summary>
    /// Tag 178 is 22&lt;&lt;3|2 (packed). MergeFrom(input) also takes 176, the unpacked form.
    /// </summary>
    private static readonly pb::FieldCodec<int> _repeated_runEffectsUnlocked_codec
        = pb::FieldCodec.ForInt32(178);
    private readonly pbc::RepeatedField<int> runEffectsUnlocked_ = new pbc::RepeatedField<int>();
    public pbc::RepeatedField<int> RunEffectsUnlocked {
      get { return runEffectsUnlocked_; }
    }

    /// <summary>Field number for the "StarterPackBought" field.</summary>
    public const int StarterPackBoughtFieldNumber = 23;
    private bool starterPackBought_;
    public bool StarterPackBought {
      get { return starterPackBought_; }
      set {
        starterPackBought_ = value;
      }
    }

    /// <summary>Field number for the "StarterPackEnd" field.</summary>
    public const int StarterPackEndFieldNumber = 24;
    /// <summary>
    /// Reuses the DailyDate record type, with the same null-means-absent rule as Daily.
    /// </summary>
    private global::com.pelnerix.dts.GlobalSave.Types.DailyDate starterPackEnd_;
    public global::com.pelnerix.dts.GlobalSave.Types.DailyDate StarterPackEnd {
      get { return starterPackEnd_; }
      set {
        starterPackEnd_ = value;
      }
    }

    /// <summary>Field number for the "DailyHeroBought" field.</summary>
    public const int DailyHeroBoughtFieldNumber = 25;
    private bool dailyHeroBought_;
    public bool DailyHeroBought {
      get { return dailyHeroBought_; }
      set {
        dailyHeroBought_ = value;
      }
    }

    /// <summary>Field number for the "DailyHeroEnd" field.</summary>
    public const int DailyHeroEndFieldNumber = 26;
    /// <summary>
    /// Same rules as StarterPackEnd: a DailyDate where null means absent and the setter accepts
    /// null.
    /// </summary>
    private global::com.pelnerix.dts.GlobalSave.Types.DailyDate dailyHeroEnd_;
    public global::com.pelnerix.dts.GlobalSave.Types.DailyDate DailyHeroEnd {
      get { return dailyHeroEnd_; }
      set {
        dailyHeroEnd_ = value;
      }
    }

    /// <summary>Field number for the "DailyHeroType" field.</summary>
    public const int DailyHeroTypeFieldNumber = 27;
    private int dailyHeroType_;
    public int DailyHeroType {
      get { return dailyHeroType_; }
      set {
        dailyHeroType_ = value;
      }
    }

    /// <summary>Field number for the "MercenaryPackBought" field.</summary>
    public const int MercenaryPackBoughtFieldNumber = 28;
    private bool mercenaryPackBought_;
    public bool MercenaryPackBought {
      get { return mercenaryPackBought_; }
      set {
        mercenaryPackBought_ = value;
      }
    }

    /// <summary>Field number for the "PersistentLeader" field.</summary>
    public const int PersistentLeaderFieldNumber = 29;
    /// <summary>
    /// Tag 234 is 29&lt;&lt;3|2. It holds the same element type as LeadersUnlocked but is a
    /// separate list, written and merged independently.
    /// </summary>
    private static readonly pb::FieldCodec<global::com.pelnerix.dts.GlobalSave.Types.LeaderGenerated> _repeated_persistentLeader_codec
        = pb::FieldCodec.ForMessage(234, global::com.pelnerix.dts.GlobalSave.Types.LeaderGenerated.Parser);
    private readonly pbc::RepeatedField<global::com.pelnerix.dts.GlobalSave.Types.LeaderGenerated> persistentLeader_ = new pbc::RepeatedField<global::com.pelnerix.dts.GlobalSave.Types.LeaderGenerated>();
    public pbc::RepeatedField<global::com.pelnerix.dts.GlobalSave.Types.LeaderGenerated> PersistentLeader {
      get { return persistentLeader_; }
    }

    /// <summary>Field number for the "NextDailyChallengeDate" field.</summary>
    public const int NextDailyChallengeDateFieldNumber = 30;
    /// <summary>
    /// Non-null string like the others; "" is the unset value and is not written.
    /// </summary>
    private string nextDailyChallengeDate_ = "";
    public string NextDailyChallengeDate {
      get { return nextDailyChallengeDate_; }
      set {
        nextDailyChallengeDate_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "MusicVolume" field.</summary>
    public const int MusicVolumeFieldNumber = 31;
    /// <summary>
    /// Stored as a raw int. Nothing in this class clamps it to a range, so any int32 round-trips
    /// unchanged.
    /// </summary>
    private int musicVolume_;
    public int MusicVolume {
      get { return musicVolume_; }
      set {
        musicVolume_ = value;
      }
    }

    /// <summary>Field number for the "SoundVolume" field.</summary>
    public const int SoundVolumeFieldNumber = 32;
    private int soundVolume_;
    public int SoundVolume {
      get { return soundVolume_; }
      set {
        soundVolume_ = value;
      }
    }

    /// <summary>Field number for the "HardcoreModeUnlocked" field.</summary>
    public const int HardcoreModeUnlockedFieldNumber = 33;
    /// <summary>
    /// Highest field number in the message (33); its tag needs two bytes, as WriteTo shows.
    /// </summary>
    private bool hardcoreModeUnlocked_;
    public bool HardcoreModeUnlocked {
      get { return hardcoreModeUnlocked_; }
      set {
        hardcoreModeUnlocked_ = value;
      }
    }

    /// <summary>
    /// 'as' yields null for any object that is not a GlobalSave, so such objects fall into the null
    /// branch of the typed Equals and compare unequal.
    /// </summary>
    public override bool Equals(object other) {
      return Equals(other as GlobalSave);
    }

    /// <summary>
    /// Value equality. It returns true early for the same reference, then compares fields in
    /// declaration order and stops at the first difference. Lists are compared element by element
    /// in order, so the same leaders in a different order compare unequal.
    /// </summary>
    public bool Equals(GlobalSave other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // C# string != compares characters ordinally, not by reference, so two separately read names
      // with the same text count as equal.
      if (PlayerName != other.PlayerName) return false;
      if (Gems != other.Gems) return false;
      if (RunCount != other.RunCount) return false;
      if (SaveDate != other.SaveDate) return false;
      if(!leadersUnlocked_.Equals(other.leadersUnlocked_)) return false;
      if(!compositionsUnlocked_.Equals(other.compositionsUnlocked_)) return false;
      if (CurrentAdventure != other.CurrentAdventure) return false;
      if(!adventures_.Equals(other.adventures_)) return false;
      if (SlotsCount != other.SlotsCount) return false;
      if (TutorialStep != other.TutorialStep) return false;
      // object.Equals treats two nulls as equal and null against a DailyDate as unequal; otherwise
      // it calls DailyDate.Equals. An empty DailyDate therefore differs from an absent one.
      if (!object.Equals(Daily, other.Daily)) return false;
      if (ClassicModeUnlocked != other.ClassicModeUnlocked) return false;
      if (Language != other.Language) return false;
      if (Crowns != other.Crowns) return false;
      if(!chaptersUnlocked_.Equals(other.chaptersUnlocked_)) return false;
      if(!collectionEnemies_.Equals(other.collectionEnemies_)) return false;
      if (TimePlayed != other.TimePlayed) return false;
      if (GemsSinceInstall != other.GemsSinceInstall) return false;
      if (GameVersion != other.GameVersion) return false;
      if (NoAds != other.NoAds) return false;
      if(!collectionItems_.Equals(other.collectionItems_)) return false;
      if(!runEffectsUnlocked_.Equals(other.runEffectsUnlocked_)) return false;
      if (StarterPackBought != other.StarterPackBought) return false;
      if (!object.Equals(StarterPackEnd, other.StarterPackEnd)) return false;
      if (DailyHeroBought != other.DailyHeroBought) return false;
      if (!object.Equals(DailyHeroEnd, other.DailyHeroEnd)) return false;
      if (DailyHeroType != other.DailyHeroType) return false;
      if (MercenaryPackBought != other.MercenaryPackBought) return false;
      if(!persistentLeader_.Equals(other.persistentLeader_)) return false;
      if (NextDailyChallengeDate != other.NextDailyChallengeDate) return false;
      if (MusicVolume != other.MusicVolume) return false;
      if (SoundVolume != other.SoundVolume) return false;
      if (HardcoreModeUnlocked != other.HardcoreModeUnlocked) return false;
      return true;
    }

    /// <summary>
    /// Starts at 1 and XORs in the hash of each non-default field plus each list. Default fields
    /// are skipped, so two equal messages, which share the same defaults, always get equal hashes.
    /// Worked scalar part: with only Gems = 5 set, int's hash is the value itself, giving 1 ^ 5 = 4
    /// before the lists are mixed in.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (PlayerName.Length != 0) hash ^= PlayerName.GetHashCode();
      if (Gems != 0) hash ^= Gems.GetHashCode();
      if (RunCount != 0) hash ^= RunCount.GetHashCode();
      if (SaveDate.Length != 0) hash ^= SaveDate.GetHashCode();
      hash ^= leadersUnlocked_.GetHashCode();
      hash ^= compositionsUnlocked_.GetHashCode();
      if (CurrentAdventure != 0) hash ^= CurrentAdventure.GetHashCode();
      hash ^= adventures_.GetHashCode();
      if (SlotsCount != 0) hash ^= SlotsCount.GetHashCode();
      if (TutorialStep != 0) hash ^= TutorialStep.GetHashCode();
      // Tests the field for null first so an absent Daily is skipped rather than dereferenced.
      // This matches Equals, where an absent Daily and an empty one differ.
      if (daily_ != null) hash ^= Daily.GetHashCode();
      if (ClassicModeUnlocked != false) hash ^= ClassicModeUnlocked.GetHashCode();
      if (Language.Length != 0) hash ^= Language.GetHashCode();
      if (Crowns != 0) hash ^= Crowns.GetHashCode();
      hash ^= chaptersUnlocked_.GetHashCode();
      hash ^= collectionEnemies_.GetHashCode();
      if (TimePlayed != 0) hash ^= TimePlayed.GetHashCode();
      if (GemsSinceInstall != 0) hash ^= GemsSinceInstall.GetHashCode();
      if (GameVersion != 0) hash ^= GameVersion.GetHashCode();
      if (NoAds != false) hash ^= NoAds.GetHashCode();
      hash ^= collectionItems_.GetHashCode();
      hash ^= runEffectsUnlocked_.GetHashCode();
      if (StarterPackBought != false) hash ^= StarterPackBought.GetHashCode();
      if (starterPackEnd_ != null) hash ^= StarterPackEnd.GetHashCode();
      if (DailyHeroBought != false) hash ^= DailyHeroBought.GetHashCode();
      if (dailyHeroEnd_ != null) hash ^= DailyHeroEnd.GetHashCode();
      if (DailyHeroType != 0) hash ^= DailyHeroType.GetHashCode();
      if (MercenaryPackBought != false) hash ^= MercenaryPackBought.GetHashCode();
      hash ^= persistentLeader_.GetHashCode();
      if (NextDailyChallengeDate.Length != 0) hash ^= NextDailyChallengeDate.GetHashCode();
      if (MusicVolume != 0) hash ^= MusicVolume.GetHashCode();
      if (SoundVolume != 0) hash ^= SoundVolume.GetHashCode();
      if (HardcoreModeUnlocked != false) hash ^= HardcoreModeUnlocked.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Produces JSON-style text through JsonFormatter, which reads field names from Descriptor. It
    /// is meant for logging and debugging, not for storage.
    /// </summary>
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Writes fields in field-number order, skipping defaults, with each tag written as precomputed
    /// varint bytes. Every condition here must match the same condition in CalculateSize, because
    /// callers size buffers from that method before calling this one.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      if (PlayerName.Length != 0) {
        // Tag 10 is 1<<3|2: field 1, length-delimited. WriteString then writes the UTF-8 byte
        // length followed by the bytes.
        output.WriteRawTag(10);
        output.WriteString(PlayerName);
      }
      if (Gems != 0) {
        // Tag 16 is 2<<3|0: field 2 as a varint.
        output.WriteRawTag(16);
        output.WriteInt32(Gems);
      }
      if (RunCount != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(RunCount);
      }
      if (SaveDate.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(SaveDate);
      }
      // Lists delegate to RepeatedField.WriteTo with their codec, which emits per-element records
      // or one packed block. An empty list writes nothing.
      leadersUnlocked_.WriteTo(output, _repeated_leadersUnlocked_codec);
      compositionsUnlocked_.WriteTo(output, _repeated_compositionsUnlocked_codec);
      if (CurrentAdventure != 0) {
        output.WriteRawTag(56);
        output.WriteInt32(CurrentAdventure);
      }
      adventures_.WriteTo(output, _repeated_adventures_codec);
      if (SlotsCount != 0) {
        output.WriteRawTag(72);
        output.WriteInt32(SlotsCount);
      }
      if (TutorialStep != 0) {
        output.WriteRawTag(80);
        output.WriteInt32(TutorialStep);
      }
      // Presence depends on the reference, not on the content: an empty DailyDate still writes tag
      // 90 followed by a zero length.
      if (daily_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(Daily);
      }
      if (ClassicModeUnlocked != false) {
        output.WriteRawTag(96);
        output.WriteBool(ClassicModeUnlocked);
      }
      if (Language.Length != 0) {
        output.WriteRawTag(106);
        output.WriteString(Language);
      }
      if (Crowns != 0) {
        output.WriteRawTag(112);
        output.WriteInt32(Crowns);
      }
      chaptersUnlocked_.WriteTo(output, _repeated_chaptersUnlocked_codec);
      collectionEnemies_.WriteTo(output, _repeated_collectionEnemies_codec);
      if (TimePlayed != 0) {
        // Field 17 gives tag 17<<3|0 = 136, which exceeds 127. As a varint its low seven bits (8)
        // get the continuation bit, making 136, and the remaining 136>>7 = 1 follows, hence bytes
        // 136, 1.
        output.WriteRawTag(136, 1);
        output.WriteInt32(TimePlayed);
      }
      if (GemsSinceInstall != 0) {
        output.WriteRawTag(144, 1);
        output.WriteInt32(GemsSinceInstall);
      }
      if (GameVersion != 0) {
        output.WriteRawTag(152, 1);
        output.WriteInt32(GameVersion);
      }
      if (NoAds != false) {
        // Tag for field 20 with wire type 0: 20<<3 = 160, which encodes as bytes 160, 1 by the
        // same split as field 17.
        output.WriteRawTag(160, 1);
        output.WriteBool(NoAds);
      }
      collectionItems_.WriteTo(output, _repeated_collectionItems_codec);
      runEffectsUnlocked_.WriteTo(output, _repeated_runEffectsUnlocked_codec);
      if (StarterPackBought != false) {
        output.WriteRawTag(184, 1);
        output.WriteBool(StarterPackBought);
      }
      if (starterPackEnd_ != null) {
        output.WriteRawTag(194, 1);
        output.WriteMessage(StarterPackEnd);
      }
      if (DailyHeroBought != false) {
        output.WriteRawTag(200, 1);
        output.WriteBool(DailyHeroBought);
      }
      if (dailyHeroEnd_ != null) {
        output.WriteRawTag(210, 1);
        output.WriteMessage(DailyHeroEnd);
      }
      if (DailyHeroType != 0) {
        output.WriteRawTag(216, 1);
        output.WriteInt32(DailyHeroType);
      }
      if (MercenaryPackBought != false) {
        output.WriteRawTag(224, 1);
        output.WriteBool(MercenaryPackBought);
      }
      persistentLeader_.WriteTo(output, _repeated_persistentLeader_codec);
      if (NextDailyChallengeDate.Length != 0) {
        output.WriteRawTag(242, 1);
        output.WriteString(NextDailyChallengeDate);
      }
      if (MusicVolume != 0) {
        output.WriteRawTag(248, 1);
        output.WriteInt32(MusicVolume);
      }
      if (SoundVolume != 0) {
        // Field 32 gives tag 32<<3 = 256. Its low seven bits are 0, so the first byte is 0|128 =
        // 128, and 256>>7 = 2 follows, giving 128, 2.
        output.WriteRawTag(128, 2);
        output.WriteInt32(SoundVolume);
      }
      if (HardcoreModeUnlocked != false) {
        // Field 33 gives tag 264. Its low seven bits are 8, so the first byte is 8|128 = 136, and
        // 264>>7 = 2 follows, giving 136, 2.
        output.WriteRawTag(136, 2);
        output.WriteBool(HardcoreModeUnlocked);
      }
    }

    /// <summary>
    /// Returns the exact byte count WriteTo will produce and must mirror it branch for branch.
    /// Fields 1 to 15 add one tag byte and fields 16 to 33 add two. Worked example: Gems = 300
    /// needs 9 bits, so the varint takes 2 bytes and the field costs 1 + 2 = 3.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (PlayerName.Length != 0) {
        // ComputeStringSize already includes the length prefix. A three-character ASCII name costs
        // 1 (length) + 3 (bytes), plus 1 for the tag, for 5 in total.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PlayerName);
      }
      if (Gems != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Gems);
      }
      if (RunCount != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(RunCount);
      }
      if (SaveDate.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SaveDate);
      }
      // RepeatedField.CalculateSize includes every element's tag and length prefix, or the single
      // packed header, so nothing is added here.
      size += leadersUnlocked_.CalculateSize(_repeated_leadersUnlocked_codec);
      size += compositionsUnlocked_.CalculateSize(_repeated_compositionsUnlocked_codec);
      if (CurrentAdventure != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(CurrentAdventure);
      }
      size += adventures_.CalculateSize(_repeated_adventures_codec);
      if (SlotsCount != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(SlotsCount);
      }
      if (TutorialStep != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(TutorialStep);
      }
      if (daily_ != null) {
        // ComputeMessageSize is the nested message's own CalculateSize plus the varint length
        // prefix, and 1 is added for tag 90.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Daily);
      }
      if (ClassicModeUnlocked != false) {
        // One tag byte plus one byte for the encoded true.
        size += 1 + 1;
      }
      if (Language.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Language);
      }
      if (Crowns != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Crowns);
      }
      size += chaptersUnlocked_.CalculateSize(_repeated_chaptersUnlocked_codec);
      size += collectionEnemies_.CalculateSize(_repeated_collectionEnemies_codec);
      if (TimePlayed != 0) {
        // 2 for the two-byte tag of field 17 and above, plus the varint size of the value.
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(TimePlayed);
      }
      if (GemsSinceInstall != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(GemsSinceInstall);
      }
      if (GameVersion != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(GameVersion);
      }
      if (NoAds != false) {
        // Two tag bytes plus one value byte for a true flag at field 20.
        size += 2 + 1;
      }
      size += collectionItems_.CalculateSize(_repeated_collectionItems_codec);
      size += runEffectsUnlocked_.CalculateSize(_repeated_runEffectsUnlocked_codec);
      if (StarterPackBought != false) {
        size += 2 + 1;
      }
      if (starterPackEnd_ != null) {
        // Two-byte tag 194, 1 plus the length-prefixed DailyDate.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(StarterPackEnd);
      }
      if (DailyHeroBought != false) {
        size += 2 + 1;
      }
      if (dailyHeroEnd_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(DailyHeroEnd);
      }
      if (DailyHeroType != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(DailyHeroType);
      }
      if (MercenaryPackBought != false) {
        size += 2 + 1;
      }
      size += persistentLeader_.CalculateSize(_repeated_persistentLeader_codec);
      if (NextDailyChallengeDate.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(NextDailyChallengeDate);
      }
      if (MusicVolume != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(MusicVolume);
      }
      if (SoundVolume != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(SoundVolume);
      }
      if (HardcoreModeUnlocked != false) {
        size += 2 + 1;
      }
      return size;
    }

    /// <summary>
    /// Overlays 'other' onto this instance. A scalar or string overwrites only when it is
    /// non-default in 'other', so a merge can never reset a field to 0, false or "". Lists are
    /// appended and DailyDate fields are merged field by field. A null 'other' does nothing.
    /// </summary>
    public void MergeFrom(GlobalSave other) {
      if (other == null) {
        return;
      }
      if (other.PlayerName.Length != 0) {
        PlayerName = other.PlayerName;
      }
      if (other.Gems != 0) {
        Gems = other.Gems;
      }
      if (other.RunCount != 0) {
        RunCount = other.RunCount;
      }
      if (other.SaveDate.Length != 0) {
        SaveDate = other.SaveDate;
      }
      // Appends every entry of the other list and never removes duplicates, so merging the same
      // source twice doubles these entries.
      leadersUnlocked_.Add(other.leadersUnlocked_);
      compositionsUnlocked_.Add(other.compositionsUnlocked_);
      if (other.CurrentAdventure != 0) {
        CurrentAdventure = other.CurrentAdventure;
      }
      adventures_.Add(other.adventures_);
      if (other.SlotsCount != 0) {
        SlotsCount = other.SlotsCount;
      }
      if (other.TutorialStep != 0) {
        TutorialStep = other.TutorialStep;
      }
      // When this side has no Daily, an empty one is created and then merged, which amounts to a
      // copy of 'other'. When this side already has one, only the non-zero parts overwrite: an
      // existing Hour 5 merged with Hour 0, Minute 30 becomes Hour 5, Minute 30.
      if (other.daily_ != null) {
        if (daily_ == null) {
          daily_ = new global::com.pelnerix.dts.GlobalSave.Types.DailyDate();
        }
        Daily.MergeFrom(other.Daily);
      }
      if (other.ClassicModeUnlocked != false) {
        ClassicModeUnlocked = other.ClassicModeUnlocked;
      }
      if (other.Language.Length != 0) {
        Language = other.Language;
      }
      if (other.Crowns != 0) {
        Crowns = other.Crowns;
      }
      chaptersUnlocked_.Add(other.chaptersUnlocked_);
      collectionEnemies_.Add(other.collectionEnemies_);
      if (other.TimePlayed != 0) {
        TimePlayed = other.TimePlayed;
      }
      if (other.GemsSinceInstall != 0) {
        GemsSinceInstall = other.GemsSinceInstall;
      }
      if (other.GameVersion != 0) {
        GameVersion = other.GameVersion;
      }
      if (other.NoAds != false) {
        NoAds = other.NoAds;
      }
      collectionItems_.Add(other.collectionItems_);
      runEffectsUnlocked_.Add(other.runEffectsUnlocked_);
      if (other.StarterPackBought != false) {
        StarterPackBought = other.StarterPackBought;
      }
      // Same create-then-merge pattern as Daily, so the merged result never shares the DailyDate
      // instance held by 'other'.
      if (other.starterPackEnd_ != null) {
        if (starterPackEnd_ == null) {
          starterPackEnd_ = new global::com.pelnerix.dts.GlobalSave.Types.DailyDate();
        }
        StarterPackEnd.MergeFrom(other.StarterPackEnd);
      }
      if (other.DailyHeroBought != false) {
        DailyHeroBought = other.DailyHeroBought;
      }
      if (other.dailyHeroEnd_ != null) {
        if (dailyHeroEnd_ == null) {
          dailyHeroEnd_ = new global::com.pelnerix.dts.GlobalSave.Types.DailyDate();
        }
        DailyHeroEnd.MergeFrom(other.DailyHeroEnd);
      }
      if (other.DailyHeroType != 0) {
        DailyHeroType = other.DailyHeroType;
      }
      if (other.MercenaryPackBought != false) {
        MercenaryPackBought = other.MercenaryPackBought;
      }
      // Appended like the other lists; leaders already present are kept alongside the new ones.
      persistentLeader_.Add(other.persistentLeader_);
      if (other.NextDailyChallengeDate.Length != 0) {
        NextDailyChallengeDate = other.NextDailyChallengeDate;
      }
      if (other.MusicVolume != 0) {
        MusicVolume = other.MusicVolume;
      }
      if (other.SoundVolume != 0) {
        SoundVolume = other.SoundVolume;
      }
      if (other.HardcoreModeUnlocked != false) {
        HardcoreModeUnlocked = other.HardcoreModeUnlocked;
      }
    }

    /// <summary>
    /// Decodes fields until ReadTag returns 0, which happens at the end of the input or of the
    /// current nested length limit. Fields may arrive in any order. For a scalar repeated in the
    /// input, the last value wins, since each occurrence simply reassigns the property. Lists grow
    /// by each occurrence and DailyDate fields merge into any existing instance.
    /// </summary>
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          // Any tag not listed, including a known field number with an unexpected wire type, is
          // consumed and discarded by SkipLastField. Such data is not kept and does not return on
          // the next WriteTo.
          default:
            input.SkipLastField();
            break;
          case 10: {
            // ReadString returns a decoded string, which passes the setter's null check; a length
            // running past the input makes the library throw instead.
            PlayerName = input.ReadString();
            break;
          }
          case 16: {
            Gems = input.ReadInt32();
            break;
          }
          case 24: {
            RunCount = input.ReadInt32();
            break;
          }
          case 34: {
            SaveDate = input.ReadString();
            break;
          }
          case 42: {
            leadersUnlocked_.AddEntriesFrom(input, _repeated_leadersUnlocked_codec);
            break;
          }
          // Accepts both the packed form (50) and the unpacked form (48) of field 6.
          // AddEntriesFrom reads a whole block or a single value depending on the tag it was
          // given.
          case 50:
          case 48: {
            compositionsUnlocked_.AddEntriesFrom(input, _repeated_compositionsUnlocked_codec);
            break;
          }
          case 56: {
            CurrentAdventure = input.ReadInt32();
            break;
          }
          case 66: {
            adventures_.AddEntriesFrom(input, _repeated_adventures_codec);
            break;
          }
          case 72: {
            SlotsCount = input.ReadInt32();
            break;
          }
          case 80: {
            TutorialStep = input.ReadInt32();
            break;
          }
          // Reuses an existing daily_, so a second occurrence of field 11 in the same input is
          // merged into the first rather than replacing it, as the protobuf merge rules require.
          case 90: {
            if (daily_ == null) {
              daily_ = new global::com.pelnerix.dts.GlobalSave.Types.DailyDate();
            }
            input.ReadMessage(daily_);
            break;
          }
          case 96: {
            ClassicModeUnlocked = input.ReadBool();
            break;
          }
          case 106: {
            Language = input.ReadString();
            break;
          }
          case 112: {
            Crowns = input.ReadInt32();
            break;
          }
          // Both the packed (122) and unpacked (120) forms of field 15 feed the same list.
          case 122:
          case 120: {
            chaptersUnlocked_.AddEntriesFrom(input, _repeated_chaptersUnlocked_codec);
            break;
          }
          case 130: {
            collectionEnemies_.AddEntriesFrom(input, _repeated_collectionEnemies_codec);
            break;
          }
          // Case labels hold decoded tag values: 136 here is 17<<3, while WriteTo emits the same
          // tag as raw bytes 136, 1.
          case 136: {
            TimePlayed = input.ReadInt32();
            break;
          }
          case 144: {
            GemsSinceInstall = input.ReadInt32();
            break;
          }
          case 152: {
            GameVersion = input.ReadInt32();
            break;
          }
          case 160: {
            NoAds = input.ReadBool();
            break;
          }
          case 170: {
            collectionItems_.AddEntriesFrom(input, _repeated_collectionItems_codec);
            break;
          }
          // Packed (178) and unpacked (176) forms of field 22 both reach AddEntriesFrom.
          case 178:
          case 176: {
            runEffectsUnlocked_.AddEntriesFrom(input, _repeated_runEffectsUnlocked_codec);
            break;
          }
          case 184: {
            StarterPackBought = input.ReadBool();
            break;
          }
          // Same reuse-and-merge handling as Daily, for field 24.
          case 194: {
            if (starterPackEnd_ == null) {
              starterPackEnd_ = new global::com.pelnerix.dts.GlobalSave.Types.DailyDate();
            }
            input.ReadMessage(starterPackEnd_);
            break;
          }
          case 200: {
            DailyHeroBought = input.ReadBool();
            break;
          }
          case 210: {
            if (dailyHeroEnd_ == null) {
              dailyHeroEnd_ = new global::com.pelnerix.dts.GlobalSave.Types.DailyDate();
            }
            input.ReadMessage(dailyHeroEnd_);
            break;
          }
          case 216: {
            DailyHeroType = input.ReadInt32();
            break;
          }
          case 224: {
            MercenaryPackBought = input.ReadBool();
            break;
          }
          case 234: {
            persistentLeader_.AddEntriesFrom(input, _repeated_persistentLeader_codec);
            break;
          }
          case 242: {
            NextDailyChallengeDate = input.ReadString();
            break;
          }
          case 248: {
            MusicVolume = input.ReadInt32();
            break;
          }
          // Decoded tag 256 is 32<<3, the same tag WriteTo writes as bytes 128, 2.
          case 256: {
            SoundVolume = input.ReadInt32();
            break;
          }
          // Decoded tag 264 is 33<<3|0, the same tag WriteTo writes as bytes 136, 2.
          case 264: {
            HardcoreModeUnlocked = input.ReadBool();
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the GlobalSave message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// Nine-field record held by both LeadersUnlocked and PersistentLeader. LifeMax and Life are
      /// floats on the fixed 4-byte wire type; the other numbers are varints and Name is a non-null
      /// string. Descriptor index 0 must match this type's position among GlobalSave's nested
      /// types.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class LeaderGenerated : pb::IMessage<LeaderGenerated> {
        private static readonly pb::MessageParser<LeaderGenerated> _parser = new pb::MessageParser<LeaderGenerated>(() => new LeaderGenerated());
        public static pb::MessageParser<LeaderGenerated> Parser { get { return _parser; } }
        public static pbr::MessageDescriptor Descriptor {
          get { return global::com.pelnerix.dts.GlobalSave.Descriptor.NestedTypes[0]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public LeaderGenerated() {
        }

        /// <summary>
        /// Every field is a value type or an immutable string, so direct field copies give a fully
        /// independent instance.
        /// </summary>
        public LeaderGenerated(LeaderGenerated other) : this() {
          type_ = other.type_;
          lifeMax_ = other.lifeMax_;
          life_ = other.life_;
          attack_ = other.attack_;
          level_ = other.level_;
          xp_ = other.xp_;
          name_ = other.name_;
          capacity_ = other.capacity_;
          heroClass_ = other.heroClass_;
        }

        public LeaderGenerated Clone() {
          return new LeaderGenerated(this);
        }

        /// <summary>Field number for the "Type" field.</summary>
        public const int TypeFieldNumber = 1;
        private int type_;
        public int Type {
          get { return type_; }
          set {
            type_ = value;
          }
        }

        /// <summary>Field number for the "LifeMax" field.</summary>
        public const int LifeMaxFieldNumber = 2;
        /// <summary>
        /// Stored as given. Nothing here keeps Life at or below LifeMax or rejects negative values.
        /// </summary>
        private float lifeMax_;
        public float LifeMax {
          get { return lifeMax_; }
          set {
            lifeMax_ = value;
          }
        }

        /// <summary>Field number for the "Life" field.</summary>
        public const int LifeFieldNumber = 3;
        private float life_;
        public float Life {
          get { return life_; }
          set {
            life_ = value;
          }
        }

        /// <summary>Field number for the "Attack" field.</summary>
        public const int AttackFieldNumber = 4;
        private int attack_;
        public int Attack {
          get { return attack_; }
          set {
            attack_ = value;
          }
        }

        /// <summary>Field number for the "Level" field.</summary>
        public const int LevelFieldNumber = 5;
        private int level_;
        public int Level {
          get { return level_; }
          set {
            level_ = value;
          }
        }

        /// <summary>Field number for the "Xp" field.</summary>
        public const int XpFieldNumber = 6;
        private int xp_;
        public int Xp {
          get { return xp_; }
          set {
            xp_ = value;
          }
        }

        /// <summary>Field number for the "Name" field.</summary>
        public const int NameFieldNumber = 7;
        /// <summary>
        /// Same non-null string rule as GlobalSave.PlayerName: null throws, and "" is the unset
        /// value.
        /// </summary>
        private string name_ = "";
        public string Name {
          get { return name_; }
          set {
            name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "Capacity" field.</summary>
        public const int CapacityFieldNumber = 8;
        private int capacity_;
        public int Capacity {
          get { return capacity_; }
          set {
            capacity_ = value;
          }
        }

        /// <summary>Field number for the "HeroClass" field.</summary>
        public const int HeroClassFieldNumber = 9;
        private int heroClass_;
        public int HeroClass {
          get { return heroClass_; }
          set {
            heroClass_ = value;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as LeaderGenerated);
        }

        /// <summary>
        /// Compares floats with != and no tolerance, so values that differ in the last bit count as
        /// different leaders.
        /// </summary>
        public bool Equals(LeaderGenerated other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (Type != other.Type) return false;
          if (LifeMax != other.LifeMax) return false;
          if (Life != other.Life) return false;
          if (Attack != other.Attack) return false;
          if (Level != other.Level) return false;
          if (Xp != other.Xp) return false;
          if (Name != other.Name) return false;
          if (Capacity != other.Capacity) return false;
          if (HeroClass != other.HeroClass) return false;
          return true;
        }

        /// <summary>
        /// The 0F checks also skip negative zero, because -0F == 0F in C#. This keeps the hash in
        /// line with WriteTo, which drops it too.
        /// </summary>
        public override int GetHashCode() {
          int hash = 1;
          if (Type != 0) hash ^= Type.GetHashCode();
          if (LifeMax != 0F) hash ^= LifeMax.GetHashCode();
          if (Life != 0F) hash ^= Life.GetHashCode();
          if (Attack != 0) hash ^= Attack.GetHashCode();
          if (Level != 0) hash ^= Level.GetHashCode();
          if (Xp != 0) hash ^= Xp.GetHashCode();
          if (Name.Length != 0) hash ^= Name.GetHashCode();
          if (Capacity != 0) hash ^= Capacity.GetHashCode();
          if (HeroClass != 0) hash ^= HeroClass.GetHashCode();
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Writes only the non-default fields, in field order. A LifeMax of -0F compares equal to
        /// 0F, so it is not written and reads back as 0.
        /// </summary>
        public void WriteTo(pb::CodedOutputStream output) {
          if (Type != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(Type);
          }
          if (LifeMax != 0F) {
            // Tag 21 is 2<<3|5: wire type 5 is fixed 32-bit, so WriteFloat always emits 4 bytes,
            // whatever the value.
            output.WriteRawTag(21);
            output.WriteFloat(LifeMax);
          }
          if (Life != 0F) {
            output.WriteRawTag(29);
            output.WriteFloat(Life);
          }
          if (Attack != 0) {
            output.WriteRawTag(32);
            output.WriteInt32(Attack);
          }
          if (Level != 0) {
            output.WriteRawTag(40);
            output.WriteInt32(Level);
          }
          if (Xp != 0) {
            output.WriteRawTag(48);
            output.WriteInt32(Xp);
          }
          if (Name.Length != 0) {
            output.WriteRawTag(58);
            output.WriteString(Name);
          }
          if (Capacity != 0) {
            output.WriteRawTag(64);
            output.WriteInt32(Capacity);
          }
          if (HeroClass != 0) {
            output.WriteRawTag(72);
            output.WriteInt32(HeroClass);
          }
        }

        /// <summary>
        /// Floats are fixed width, hence the constant 1 + 4. The varint fields add their computed
        /// size after a one-byte tag, since all nine field numbers are below 16.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
          if (Type != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Type);
          }
          if (LifeMax != 0F) {
            size += 1 + 4;
          }
          if (Life != 0F) {
            size += 1 + 4;
          }
          if (Attack != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Attack);
          }
          if (Level != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Level);
          }
          if (Xp != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Xp);
          }
          if (Name.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
          }
          if (Capacity != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Capacity);
          }
          if (HeroClass != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(HeroClass);
          }
          return size;
        }

        /// <summary>
        /// Non-default values in 'other' overwrite; zeros and "" leave this record's values, so a
        /// merge cannot lower Life to 0.
        /// </summary>
        public void MergeFrom(LeaderGenerated other) {
          if (other == null) {
            return;
          }
          if (other.Type != 0) {
            Type = other.Type;
          }
          if (other.LifeMax != 0F) {
            LifeMax = other.LifeMax;
          }
          if (other.Life != 0F) {
            Life = other.Life;
          }
          if (other.Attack != 0) {
            Attack = other.Attack;
          }
          if (other.Level != 0) {
            Level = other.Level;
          }
          if (other.Xp != 0) {
            Xp = other.Xp;
          }
          if (other.Name.Length != 0) {
            Name = other.Name;
          }
          if (other.Capacity != 0) {
            Capacity = other.Capacity;
          }
          if (other.HeroClass != 0) {
            HeroClass = other.HeroClass;
          }
        }

        /// <summary>
        /// Floats are accepted only with their fixed32 tags 21 and 29. The same field numbers
        /// arriving as another wire type fall to default and are skipped.
        /// </summary>
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 8: {
                Type = input.ReadInt32();
                break;
              }
              case 21: {
                LifeMax = input.ReadFloat();
                break;
              }
              case 29: {
                Life = input.ReadFloat();
                break;
              }
              case 32: {
                Attack = input.ReadInt32();
                break;
              }
              case 40: {
                Level = input.ReadInt32();
                break;
              }
              case 48: {
                Xp = input.ReadInt32();
                break;
              }
              case 58: {
                Name = input.ReadString();
                break;
              }
              case 64: {
                Capacity = input.ReadInt32();
                break;
              }
              case 72: {
                HeroClass = input.ReadInt32();
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// Per-adventure record holding LevelIndex (field 1) and the Achievements list (field 8).
      /// Descriptor index 1 follows LeaderGenerated in the nested-type order.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class AdventureState : pb::IMessage<AdventureState> {
        private static readonly pb::MessageParser<AdventureState> _parser = new pb::MessageParser<AdventureState>(() => new AdventureState());
        public static pb::MessageParser<AdventureState> Parser { get { return _parser; } }
        public static pbr::MessageDescriptor Descriptor {
          get { return global::com.pelnerix.dts.GlobalSave.Descriptor.NestedTypes[1]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public AdventureState() {
        }

        /// <summary>
        /// LevelIndex is copied directly and the list through Clone, so adding achievements to the
        /// copy leaves the source untouched.
        /// </summary>
        public AdventureState(AdventureState other) : this() {
          levelIndex_ = other.levelIndex_;
          achievements_ = other.achievements_.Clone();
        }

        public AdventureState Clone() {
          return new AdventureState(this);
        }

        /// <summary>Field number for the "LevelIndex" field.</summary>
        public const int LevelIndexFieldNumber = 1;
        private int levelIndex_;
        public int LevelIndex {
          get { return levelIndex_; }
          set {
            levelIndex_ = value;
          }
        }

        /// <summary>Field number for the "Achievements" field.</summary>
        public const int AchievementsFieldNumber = 8;
        /// <summary>
        /// Tag 66 is 8&lt;&lt;3|2. It has the same value as GlobalSave's Adventures tag, but tags
        /// are only matched inside the message being read, so the two do not collide.
        /// </summary>
        private static readonly pb::FieldCodec<global::com.pelnerix.dts.GlobalSave.Types.AchievementState> _repeated_achievements_codec
            = pb::FieldCodec.ForMessage(66, global::com.pelnerix.dts.GlobalSave.Types.AchievementState.Parser);
        private readonly pbc::RepeatedField<global::com.pelnerix.dts.GlobalSave.Types.AchievementState> achievements_ = new pbc::RepeatedField<global::com.pelnerix.dts.GlobalSave.Types.AchievementState>();
        public pbc::RepeatedField<global::com.pelnerix.dts.GlobalSave.Types.AchievementState> Achievements {
          get { return achievements_; }
        }

        public override bool Equals(object other) {
          return Equals(other as AdventureState);
        }

        /// <summary>
        /// Achievements are compared element by element in list order after LevelIndex.
        /// </summary>
        public bool Equals(AdventureState other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (LevelIndex != other.LevelIndex) return false;
          if(!achievements_.Equals(other.achievements_)) return false;
          return true;
        }

        /// <summary>
        /// A zero LevelIndex is skipped; the list's hash is always mixed in, matching Equals.
        /// </summary>
        public override int GetHashCode() {
          int hash = 1;
          if (LevelIndex != 0) hash ^= LevelIndex.GetHashCode();
          hash ^= achievements_.GetHashCode();
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(pb::CodedOutputStream output) {
          if (LevelIndex != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(LevelIndex);
          }
          // Achievements are written after LevelIndex in field-number order; an empty list writes
          // nothing.
          achievements_.WriteTo(output, _repeated_achievements_codec);
        }

        public int CalculateSize() {
          int size = 0;
          if (LevelIndex != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(LevelIndex);
          }
          size += achievements_.CalculateSize(_repeated_achievements_codec);
          return size;
        }

        /// <summary>
        /// A non-zero LevelIndex overwrites, and achievements are appended without removing
        /// repeats.
        /// </summary>
        public void MergeFrom(AdventureState other) {
          if (other == null) {
            return;
          }
          if (other.LevelIndex != 0) {
            LevelIndex = other.LevelIndex;
          }
          achievements_.Add(other.achievements_);
        }

        /// <summary>
        /// Tag 8 is field 1 as a varint and tag 66 is field 8 as length-delimited; any other tag is
        /// skipped.
        /// </summary>
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 8: {
                LevelIndex = input.ReadInt32();
                break;
              }
              case 66: {
                achievements_.AddEntriesFrom(input, _repeated_achievements_codec);
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// Three int counters per achievement, at descriptor index 2. Each is a varint that is
      /// omitted when zero.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class AchievementState : pb::IMessage<AchievementState> {
        private static readonly pb::MessageParser<AchievementState> _parser = new pb::MessageParser<AchievementState>(() => new AchievementState());
        public static pb::MessageParser<AchievementState> Parser { get { return _parser; } }
        public static pbr::MessageDescriptor Descriptor {
          get { return global::com.pelnerix.dts.GlobalSave.Descriptor.NestedTypes[2]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public AchievementState() {
        }

        /// <summary>
        /// Value-only fields, so direct copying gives an independent record.
        /// </summary>
        public AchievementState(AchievementState other) : this() {
          completionState_ = other.completionState_;
          achievementCount_ = other.achievementCount_;
          tempAchievementCount_ = other.tempAchievementCount_;
        }

        public AchievementState Clone() {
          return new AchievementState(this);
        }

        /// <summary>Field number for the "CompletionState" field.</summary>
        public const int CompletionStateFieldNumber = 1;
        private int completionState_;
        public int CompletionState {
          get { return completionState_; }
          set {
            completionState_ = value;
          }
        }

        /// <summary>Field number for the "AchievementCount" field.</summary>
        public const int AchievementCountFieldNumber = 2;
        private int achievementCount_;
        public int AchievementCount {
          get { return achievementCount_; }
          set {
            achievementCount_ = value;
          }
        }

        /// <summary>Field number for the "TempAchievementCount" field.</summary>
        public const int TempAchievementCountFieldNumber = 3;
        private int tempAchievementCount_;
        public int TempAchievementCount {
          get { return tempAchievementCount_; }
          set {
            tempAchievementCount_ = value;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as AchievementState);
        }

        /// <summary>
        /// All three counters must match for two achievement records to be equal.
        /// </summary>
        public bool Equals(AchievementState other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (CompletionState != other.CompletionState) return false;
          if (AchievementCount != other.AchievementCount) return false;
          if (TempAchievementCount != other.TempAchievementCount) return false;
          return true;
        }

        /// <summary>
        /// Only non-zero counters contribute, so a record with every counter at 0 hashes to 1.
        /// </summary>
        public override int GetHashCode() {
          int hash = 1;
          if (CompletionState != 0) hash ^= CompletionState.GetHashCode();
          if (AchievementCount != 0) hash ^= AchievementCount.GetHashCode();
          if (TempAchievementCount != 0) hash ^= TempAchievementCount.GetHashCode();
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Tags 8, 16 and 24 are fields 1, 2 and 3 with wire type 0 (varint).
        /// </summary>
        public void WriteTo(pb::CodedOutputStream output) {
          if (CompletionState != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(CompletionState);
          }
          if (AchievementCount != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(AchievementCount);
          }
          if (TempAchievementCount != 0) {
            output.WriteRawTag(24);
            output.WriteInt32(TempAchievementCount);
          }
        }

        /// <summary>
        /// One tag byte per present field, because all field numbers are below 16. For example,
        /// AchievementCount = 2 costs 1 + 1 = 2 bytes.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
          if (CompletionState != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(CompletionState);
          }
          if (AchievementCount != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(AchievementCount);
          }
          if (TempAchievementCount != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(TempAchievementCount);
          }
          return size;
        }

        /// <summary>
        /// A zero counter in 'other' cannot reset one here, so a merge cannot bring
        /// TempAchievementCount back to 0.
        /// </summary>
        public void MergeFrom(AchievementState other) {
          if (other == null) {
            return;
          }
          if (other.CompletionState != 0) {
            CompletionState = other.CompletionState;
          }
          if (other.AchievementCount != 0) {
            AchievementCount = other.AchievementCount;
          }
          if (other.TempAchievementCount != 0) {
            TempAchievementCount = other.TempAchievementCount;
          }
        }

        /// <summary>
        /// Counters read from the input replace current values; unknown tags are skipped.
        /// </summary>
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 8: {
                CompletionState = input.ReadInt32();
                break;
              }
              case 16: {
                AchievementCount = input.ReadInt32();
                break;
              }
              case 24: {
                TempAchievementCount = input.ReadInt32();
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// Timestamp stored as six separate ints, at descriptor index 3. Values are kept as given,
      /// with no range check, so a Month of 13 or a Second of 99 round-trips unchanged.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class DailyDate : pb::IMessage<DailyDate> {
        private static readonly pb::MessageParser<DailyDate> _parser = new pb::MessageParser<DailyDate>(() => new DailyDate());
        public static pb::MessageParser<DailyDate> Parser { get { return _parser; } }
        public static pbr::MessageDescriptor Descriptor {
          get { return global::com.pelnerix.dts.GlobalSave.Descriptor.NestedTypes[3]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public DailyDate() {
        }

        /// <summary>
        /// All six parts are ints, so field copies produce an independent timestamp.
        /// </summary>
        public DailyDate(DailyDate other) : this() {
          year_ = other.year_;
          month_ = other.month_;
          day_ = other.day_;
          hour_ = other.hour_;
          minute_ = other.minute_;
          second_ = other.second_;
        }

        public DailyDate Clone() {
          return new DailyDate(this);
        }

        /// <summary>Field number for the "Year" field.</summary>
        public const int YearFieldNumber = 1;
        private int year_;
        public int Year {
          get { return year_; }
          set {
            year_ = value;
          }
        }

        /// <summary>Field number for the "Month" field.</summary>
        public const int MonthFieldNumber = 2;
        private int month_;
        public int Month {
          get { return month_; }
          set {
            month_ = value;
          }
        }

        /// <summary>Field number for the "Day" field.</summary>
        public const int DayFieldNumber = 3;
        private int day_;
        public int Day {
          get { return day_; }
          set {
            day_ = value;
          }
        }

        /// <summary>Field number for the "Hour" field.</summary>
        public const int HourFieldNumber = 4;
        private int hour_;
        public int Hour {
          get { return hour_; }
          set {
            hour_ = value;
          }
        }

        /// <summary>Field number for the "Minute" field.</summary>
        public const int MinuteFieldNumber = 5;
        private int minute_;
        public int Minute {
          get { return minute_; }
          set {
            minute_ = value;
          }
        }

        /// <summary>Field number for the "Second" field.</summary>
        public const int SecondFieldNumber = 6;
        private int second_;
        public int Second {
          get { return second_; }
          set {
            second_ = value;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as DailyDate);
        }

        /// <summary>
        /// All six parts must match; there is no normalisation, so 60 seconds and 1 minute with 0
        /// seconds are different values.
        /// </summary>
        public bool Equals(DailyDate other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (Year != other.Year) return false;
          if (Month != other.Month) return false;
          if (Day != other.Day) return false;
          if (Hour != other.Hour) return false;
          if (Minute != other.Minute) return false;
          if (Second != other.Second) return false;
          return true;
        }

        /// <summary>
        /// Only non-zero parts are mixed in; an all-zero DailyDate hashes to 1, so it still differs
        /// from an absent one in the parent's hash.
        /// </summary>
        public override int GetHashCode() {
          int hash = 1;
          if (Year != 0) hash ^= Year.GetHashCode();
          if (Month != 0) hash ^= Month.GetHashCode();
          if (Day != 0) hash ^= Day.GetHashCode();
          if (Hour != 0) hash ^= Hour.GetHashCode();
          if (Minute != 0) hash ^= Minute.GetHashCode();
          if (Second != 0) hash ^= Second.GetHashCode();
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Zero parts are omitted. A time of Hour 0, Minute 0, Second 0 writes only the year, month
        /// and day parts, and the missing ones read back as 0.
        /// </summary>
        public void WriteTo(pb::CodedOutputStream output) {
          if (Year != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(Year);
          }
          if (Month != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(Month);
          }
          if (Day != 0) {
            output.WriteRawTag(24);
            output.WriteInt32(Day);
          }
          if (Hour != 0) {
            output.WriteRawTag(32);
            output.WriteInt32(Hour);
          }
          if (Minute != 0) {
            output.WriteRawTag(40);
            output.WriteInt32(Minute);
          }
          if (Second != 0) {
            output.WriteRawTag(48);
            output.WriteInt32(Second);
          }
        }

        /// <summary>
        /// Each non-zero part costs one tag byte plus its varint. Day = 15 costs 1 + 1 = 2 bytes; a
        /// part of 300 costs 1 + 2 = 3.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
          if (Year != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Year);
          }
          if (Month != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Month);
          }
          if (Day != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Day);
          }
          if (Hour != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Hour);
          }
          if (Minute != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Minute);
          }
          if (Second != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Second);
          }
          return size;
        }

        /// <summary>
        /// Merges part by part: merging Hour 0, Minute 30 into Hour 10, Minute 15 gives Hour 10,
        /// Minute 30, because the zero hour is treated as "not set".
        /// </summary>
        public void MergeFrom(DailyDate other) {
          if (other == null) {
            return;
          }
          if (other.Year != 0) {
            Year = other.Year;
          }
          if (other.Month != 0) {
            Month = other.Month;
          }
          if (other.Day != 0) {
            Day = other.Day;
          }
          if (other.Hour != 0) {
            Hour = other.Hour;
          }
          if (other.Minute != 0) {
            Minute = other.Minute;
          }
          if (other.Second != 0) {
            Second = other.Second;
          }
        }

        /// <summary>
        /// Each recognised tag overwrites one part; a repeated part keeps the last value read.
        /// </summary>
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 8: {
                Year = input.ReadInt32();
                break;
              }
              case 16: {
                Month = input.ReadInt32();
                break;
              }
              case 24: {
                Day = input.ReadInt32();
                break;
              }
              case 32: {
                Hour = input.ReadInt32();
                break;
              }
              case 40: {
                Minute = input.ReadInt32();
                break;
              }
              case 48: {
                Second = input.ReadInt32();
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// Pair of an enemy Type and its KillCount, held in GlobalSave.CollectionEnemies at
      /// descriptor index 4. Nothing here prevents two entries with the same Type, and merging
      /// parent saves appends such duplicates.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class CollectionEnemy : pb::IMessage<CollectionEnemy> {
        private static readonly pb::MessageParser<CollectionEnemy> _parser = new pb::MessageParser<CollectionEnemy>(() => new CollectionEnemy());
        public static pb::MessageParser<CollectionEnemy> Parser { get { return _parser; } }
        public static pbr::MessageDescriptor Descriptor {
          get { return global::com.pelnerix.dts.GlobalSave.Descriptor.NestedTypes[4]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public CollectionEnemy() {
        }

        /// <summary>
        /// Both fields are ints, so this copy fully detaches from 'other'.
        /// </summary>
        public CollectionEnemy(CollectionEnemy other) : this() {
          type_ = other.type_;
          killCount_ = other.killCount_;
        }

        public CollectionEnemy Clone() {
          return new CollectionEnemy(this);
        }

        /// <summary>Field number for the "Type" field.</summary>
        public const int TypeFieldNumber = 1;
        private int type_;
        public int Type {
          get { return type_; }
          set {
            type_ = value;
          }
        }

        /// <summary>Field number for the "KillCount" field.</summary>
        public const int KillCountFieldNumber = 2;
        private int killCount_;
        public int KillCount {
          get { return killCount_; }
          set {
            killCount_ = value;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as CollectionEnemy);
        }

        /// <summary>
        /// Type and KillCount must both match for two entries to be equal.
        /// </summary>
        public bool Equals(CollectionEnemy other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (Type != other.Type) return false;
          if (KillCount != other.KillCount) return false;
          return true;
        }

        /// <summary>
        /// XOR of the two non-zero values. With Type 3 and KillCount 3 the result is 1 ^ 3 ^ 3 = 1,
        /// the same as an empty entry. Equals still separates them; only the hash collides.
        /// </summary>
        public override int GetHashCode() {
          int hash = 1;
          if (Type != 0) hash ^= Type.GetHashCode();
          if (KillCount != 0) hash ^= KillCount.GetHashCode();
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Tag 8 is field 1 as a varint and tag 16 is field 2; zero values are not written.
        /// </summary>
        public void WriteTo(pb::CodedOutputStream output) {
          if (Type != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(Type);
          }
          if (KillCount != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(KillCount);
          }
        }

        /// <summary>
        /// One tag byte plus the varint for each non-zero field; for example, KillCount = 200 takes
        /// 1 + 2 = 3 bytes.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
          if (Type != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Type);
          }
          if (KillCount != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(KillCount);
          }
          return size;
        }

        /// <summary>
        /// A non-zero KillCount in 'other' replaces this one rather than being added to it.
        /// </summary>
        public void MergeFrom(CollectionEnemy other) {
          if (other == null) {
            return;
          }
          if (other.Type != 0) {
            Type = other.Type;
          }
          if (other.KillCount != 0) {
            KillCount = other.KillCount;
          }
        }

        /// <summary>
        /// The last occurrence of each field wins; other tags are skipped.
        /// </summary>
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 8: {
                Type = input.ReadInt32();
                break;
              }
              case 16: {
                KillCount = input.ReadInt32();
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// Pair of an item Type and GetCount, held in GlobalSave.CollectionItems at descriptor index
      /// 5, with the same duplicate and merge behaviour as CollectionEnemy.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class CollectionItem : pb::IMessage<CollectionItem> {
        private static readonly pb::MessageParser<CollectionItem> _parser = new pb::MessageParser<CollectionItem>(() => new CollectionItem());
        public static pb::MessageParser<CollectionItem> Parser { get { return _parser; } }
        public static pbr::MessageDescriptor Descriptor {
          get { return global::com.pelnerix.dts.GlobalSave.Descriptor.NestedTypes[5]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public CollectionItem() {
        }

        /// <summary>
        /// Two int fields copied directly.
        /// </summary>
        public CollectionItem(CollectionItem other) : this() {
          type_ = other.type_;
          getCount_ = other.getCount_;
        }

        public CollectionItem Clone() {
          return new CollectionItem(this);
        }

        /// <summary>Field number for the "Type" field.</summary>
        public const int TypeFieldNumber = 1;
        private int type_;
        public int Type {
          get { return type_; }
          set {
            type_ = value;
          }
        }

        /// <summary>Field number for the "GetCount" field.</summary>
        public const int GetCountFieldNumber = 2;
        private int getCount_;
        public int GetCount {
          get { return getCount_; }
          set {
            getCount_ = value;
          }
        }

        public override bool Equals(object other) {
          return Equals(other as CollectionItem);
        }

        /// <summary>
        /// Type and GetCount must both match for two entries to be equal.
        /// </summary>
        public bool Equals(CollectionItem other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (Type != other.Type) return false;
          if (GetCount != other.GetCount) return false;
          return true;
        }

        /// <summary>
        /// Zero fields are skipped, so an entry with both fields at 0 hashes to 1.
        /// </summary>
        public override int GetHashCode() {
          int hash = 1;
          if (Type != 0) hash ^= Type.GetHashCode();
          if (GetCount != 0) hash ^= GetCount.GetHashCode();
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Same tag layout as CollectionEnemy: 8 for Type and 16 for GetCount, both varints written
        /// only when non-zero.
        /// </summary>
        public void WriteTo(pb::CodedOutputStream output) {
          if (Type != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(Type);
          }
          if (GetCount != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(GetCount);
          }
        }

        /// <summary>
        /// A negative GetCount would cost 1 + 10 bytes, because negative int32 values are
        /// sign-extended to ten varint bytes.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
          if (Type != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Type);
          }
          if (GetCount != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(GetCount);
          }
          return size;
        }

        /// <summary>
        /// Non-zero values in 'other' replace these; a GetCount of 0 in 'other' leaves the current
        /// count.
        /// </summary>
        public void MergeFrom(CollectionItem other) {
          if (other == null) {
            return;
          }
          if (other.Type != 0) {
            Type = other.Type;
          }
          if (other.GetCount != 0) {
            GetCount = other.GetCount;
          }
        }

        /// <summary>
        /// Reads the two varint fields in any order and skips every unrecognised tag.
        /// </summary>
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 8: {
                Type = input.ReadInt32();
                break;
              }
              case 16: {
                GetCount = input.ReadInt32();
                break;
              }
            }
          }
        }

      }

    }
    #endregion

  }

}
