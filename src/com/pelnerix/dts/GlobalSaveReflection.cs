/*
 * Holds the protocol-buffer file descriptor for the GlobalSave schema, built once in the static
 * constructor from Base64-encoded serialized descriptor bytes and exposed through Descriptor.
 * FromGeneratedCode binds that descriptor to the GlobalSave type and its six nested types, listing
 * each type's property names so reflection and JSON formatting can map schema fields to C#
 * properties. The empty dependency array means this schema imports no other descriptor files.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;
namespace com.pelnerix.dts {
/// <summary>
/// Static holder only: the single descriptor is shared by all GlobalSave messages and never
/// rebuilt.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
public static class GlobalSaveReflection {

  #region Descriptor
  /// <summary>
  /// The static constructor runs before any static member is first used, so this never returns an
  /// uninitialized value; if construction throws, every later access raises
  /// TypeInitializationException.
  /// </summary>
  public static pbr::FileDescriptor Descriptor {
    get { return descriptor; }
  }
  /// <summary>
  /// Assigned only by the static constructor.
  /// </summary>
  private static pbr::FileDescriptor descriptor;

  static GlobalSaveReflection() {
    // The chunks are concatenated before decoding, so they form a single byte sequence; altering
    // any one chunk corrupts the whole descriptor.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
            "ChBHbG9iYWxTYXZlLnByb3RvEgNkdHMipAwKCkdsb2JhbFNhdmUSEgoKcGxh",
            "eWVyTmFtZRgBIAEoCRIMCgRnZW1zGAIgASgFEhAKCHJ1bkNvdW50GAMgASgF",
            "EhAKCHNhdmVEYXRlGAQgASgJEjgKD2xlYWRlcnNVbmxvY2tlZBgFIAMoCzIf",
            "LmR0cy5HbG9iYWxTYXZlLkxlYWRlckdlbmVyYXRlZBIcChRjb21wb3NpdGlv",
            "bnNVbmxvY2tlZBgGIAMoBRIYChBjdXJyZW50QWR2ZW50dXJlGAcgASgFEjIK",
            "CkFkdmVudHVyZXMYCCADKAsyHi5kdHMuR2xvYmFsU2F2ZS5BZHZlbnR1cmVT",
            "dGF0ZRISCgpzbG90c0NvdW50GAkgASgFEhQKDHR1dG9yaWFsU3RlcBgKIAEo",
            "BRIoCgVkYWlseRgLIAEoCzIZLmR0cy5HbG9iYWxTYXZlLkRhaWx5RGF0ZRIb",
            "ChNjbGFzc2ljTW9kZVVubG9ja2VkGAwgASgIEhAKCGxhbmd1YWdlGA0gASgJ",
            "Eg4KBmNyb3ducxgOIAEoBRIYChBjaGFwdGVyc1VubG9ja2VkGA8gAygFEjoK",
            "EUNvbGxlY3Rpb25FbmVtaWVzGBAgAygLMh8uZHRzLkdsb2JhbFNhdmUuQ29s",
            "bGVjdGlvbkVuZW15EhIKCnRpbWVQbGF5ZWQYESABKAUSGAoQZ2Vtc1NpbmNl",
            "SW5zdGFsbBgSIAEoBRITCgtnYW1lVmVyc2lvbhgTIAEoBRINCgVub0FkcxgU",
            "IAEoCBI3Cg9Db2xsZWN0aW9uSXRlbXMYFSADKAsyHi5kdHMuR2xvYmFsU2F2",
            "ZS5Db2xsZWN0aW9uSXRlbRIaChJSdW5FZmZlY3RzVW5sb2NrZWQYFiADKAUS",
            "GQoRc3RhcnRlclBhY2tCb3VnaHQYFyABKAgSMQoOc3RhcnRlclBhY2tFbmQY",
            "GCABKAsyGS5kdHMuR2xvYmFsU2F2ZS5EYWlseURhdGUSFwoPZGFpbHlIZXJv",
            "Qm91Z2h0GBkgASgIEi8KDGRhaWx5SGVyb0VuZBgaIAEoCzIZLmR0cy5HbG9i",
            "YWxTYXZlLkRhaWx5RGF0ZRIVCg1kYWlseUhlcm9UeXBlGBsgASgFEhsKE21l",
            "cmNlbmFyeVBhY2tCb3VnaHQYHCABKAgSOQoQcGVyc2lzdGVudExlYWRlchgd",
            "IAMoCzIfLmR0cy5HbG9iYWxTYXZlLkxlYWRlckdlbmVyYXRlZBIeChZuZXh0",
            "RGFpbHlDaGFsbGVuZ2VEYXRlGB4gASgJEhMKC211c2ljVm9sdW1lGB8gASgF",
            "EhMKC3NvdW5kVm9sdW1lGCAgASgFEhwKFGhhcmRjb3JlTW9kZVVubG9ja2Vk",
            "GCEgASgIGpwBCg9MZWFkZXJHZW5lcmF0ZWQSDAoEdHlwZRgBIAEoBRIPCgds",
            "aWZlTWF4GAIgASgCEgwKBGxpZmUYAyABKAISDgoGYXR0YWNrGAQgASgFEg0K",
            "BWxldmVsGAUgASgFEgoKAnhwGAYgASgFEgwKBG5hbWUYByABKAkSEAoIY2Fw",
            "YWNpdHkYCCABKAUSEQoJaGVyb0NsYXNzGAkgASgFGlwKDkFkdmVudHVyZVN0",
            "YXRlEhIKCmxldmVsSW5kZXgYASABKAUSNgoMYWNoaWV2ZW1lbnRzGAggAygL",
            "MiAuZHRzLkdsb2JhbFNhdmUuQWNoaWV2ZW1lbnRTdGF0ZRpjChBBY2hpZXZl",
            "bWVudFN0YXRlEhcKD2NvbXBsZXRpb25TdGF0ZRgBIAEoBRIYChBhY2hpZXZl",
            "bWVudENvdW50GAIgASgFEhwKFHRlbXBBY2hpZXZlbWVudENvdW50GAMgASgF",
            "GmMKCURhaWx5RGF0ZRIMCgR5ZWFyGAEgASgFEg0KBW1vbnRoGAIgASgFEgsK",
            "A2RheRgDIAEoBRIMCgRob3VyGAQgASgFEg4KBm1pbnV0ZRgFIAEoBRIOCgZz",
            "ZWNvbmQYBiABKAUaMgoPQ29sbGVjdGlvbkVuZW15EgwKBHR5cGUYASABKAUS",
            "EQoJa2lsbENvdW50GAIgASgFGjAKDkNvbGxlY3Rpb25JdGVtEgwKBHR5cGUY",
            "ASABKAUSEAoIZ2V0Q291bnQYAiABKAVCEaoCDmNvbS5hbmthbWEuZHRzYgZw",
            "cm90bzM="));
    // The arguments are the serialized bytes, no dependency files, and a type tree: file-level
    // enums null, then GlobalSave with 33 property names followed by its six nested types. Each
    // name array must follow the field order of the matching message in the descriptor, and the
    // nested list must follow its nested-type order, or properties get bound to the wrong fields.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { },
        new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::com.pelnerix.dts.GlobalSave), global::com.pelnerix.dts.GlobalSave.Parser, new[]{ "PlayerName", "Gems", "RunCount", "SaveDate", "LeadersUnlocked", "CompositionsUnlocked", "CurrentAdventure", "Adventures", "SlotsCount", "TutorialStep", "Daily", "ClassicModeUnlocked", "Language", "Crowns", "ChaptersUnlocked", "CollectionEnemies", "TimePlayed", "GemsSinceInstall", "GameVersion", "NoAds", "CollectionItems", "RunEffectsUnlocked", "StarterPackBought", "StarterPackEnd", "DailyHeroBought", "DailyHeroEnd", "DailyHeroType", "MercenaryPackBought", "PersistentLeader", "NextDailyChallengeDate", "MusicVolume", "SoundVolume", "HardcoreModeUnlocked" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::com.pelnerix.dts.GlobalSave.Types.LeaderGenerated), global::com.pelnerix.dts.GlobalSave.Types.LeaderGenerated.Parser, new[]{ "Type", "LifeMax", "Life", "Attack", "Level", "Xp", "Name", "Capacity", "HeroClass" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::com.pelnerix.dts.GlobalSave.Types.AdventureState), global::com.pelnerix.dts.GlobalSave.Types.AdventureState.Parser, new[]{ "LevelIndex", "Achievements" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::com.pelnerix.dts.GlobalSave.Types.AchievementState), global::com.pelnerix.dts.GlobalSave.Types.AchievementState.Parser, new[]{ "CompletionState", "AchievementCount", "TempAchievementCount" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::com.pelnerix.dts.GlobalSave.Types.DailyDate), global::com.pelnerix.dts.GlobalSave.Types.DailyDate.Parser, new[]{ "Year", "Month", "Day", "Hour", "Minute", "Second" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::com.pelnerix.dts.GlobalSave.Types.CollectionEnemy), global::com.pelnerix.dts.GlobalSave.Types.CollectionEnemy.Parser, new[]{ "Type", "KillCount" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::com.pelnerix.dts.GlobalSave.Types.CollectionItem), global::com.pelnerix.dts.GlobalSave.Types.CollectionItem.Parser, new[]{ "Type", "GetCount" }, null, null, null)})
        }));
  }
  #endregion

}
}
#endregion Designer generated code
