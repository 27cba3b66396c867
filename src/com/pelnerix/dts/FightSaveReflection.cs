/*
 * Builds the protobuf file descriptor for the fight save schema and exposes it through Descriptor.
 * The static constructor reads the descriptor from an embedded serialized form once, on first use
 * of the class. It links the descriptor to the FightSave message class and its nested PlayerGroup,
 * Enemy and BoardCase types, listing each one's parser and property names.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace com.pelnerix.dts {

  /// <summary>Holder for reflection information generated from fightSave.proto</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static class FightSaveReflection {
    /// <summary>
    /// Assigned once by the static constructor and read only through Descriptor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    static FightSaveReflection() {
      // The serialized descriptor is kept as Base64 text in chunks, which are joined before
      // decoding; changing it changes the schema the runtime sees.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg9maWdodFNhdmUucHJvdG8SA2R0cyK1AgoJRmlnaHRTYXZlEjAKDHBsYXll",
            "ckdyb3VwcxgBIAMoCzIaLmR0cy5GaWdodFNhdmUuUGxheWVyR3JvdXASJQoH",
            "ZW5lbWllcxgCIAMoCzIULmR0cy5GaWdodFNhdmUuRW5lbXkabQoLUGxheWVy",
            "R3JvdXASHgoWc3BlbGxDYXN0VGltZXJNb2RpZmllchgBIAEoAhIrCglib2Fy",
            "ZENhc2UYAiABKAsyGC5kdHMuRmlnaHRTYXZlLkJvYXJkQ2FzZRIRCgljbGFz",
            "c1R5cGUYAyABKAUaPQoFRW5lbXkSDAoEbGlmZRgBIAEoAhIRCglrZWVwQWxp",
            "dmUYAiABKAgSEwoLY3VycmVudENlbGwYAyABKAUaIQoJQm9hcmRDYXNlEgkK",
            "AXgYASABKAUSCQoBeRgCIAEoBUIRqgIOY29tLmFua2FtYS5kdHNiBnByb3Rv",
            "Mw=="));
      // The empty array means the schema has no imported dependencies, and the outer null means it
      // has no top-level enums. Each nested entry pairs a message with its class, parser and
      // property names.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::com.pelnerix.dts.FightSave), global::com.pelnerix.dts.FightSave.Parser, new[]{ "PlayerGroups", "Enemies" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::com.pelnerix.dts.FightSave.Types.PlayerGroup), global::com.pelnerix.dts.FightSave.Types.PlayerGroup.Parser, new[]{ "SpellCastTimerModifier", "BoardCase", "ClassType" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.pelnerix.dts.FightSave.Types.Enemy), global::com.pelnerix.dts.FightSave.Types.Enemy.Parser, new[]{ "Life", "KeepAlive", "CurrentCell" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.pelnerix.dts.FightSave.Types.BoardCase), global::com.pelnerix.dts.FightSave.Types.BoardCase.Parser, new[]{ "X", "Y" }, null, null, null)})
          }));
    }
    #region Descriptor
    /// <summary>
    /// The first access runs the static constructor, so this never returns an unbuilt descriptor.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    #endregion
  }
}

#endregion Designer generated code
