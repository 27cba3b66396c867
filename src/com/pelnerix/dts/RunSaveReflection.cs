#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace com.pelnerix.dts {

  /// <summary>Holder for reflection information generated from RunSave.proto</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static partial class RunSaveReflection {
    #region Descriptor
    /// <summary>File descriptor for RunSave.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned once by the static constructor, which the runtime runs before the first access to
    /// Descriptor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    static RunSaveReflection() {
      // Base64 text of the serialized descriptor, joined and decoded into bytes before parsing.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg1SdW5TYXZlLnByb3RvEgNkdHMaEEdsb2JhbFNhdmUucHJvdG8isAQKB1J1",
            "blNhdmUSDwoHcnVuU2VlZBgBIAEoBRISCgp3b3JsZEluZGV4GAIgASgFEhEK",
            "CW5vZGVJbmRleBgDIAEoBRIUCgxub2Rlc1Zpc2l0ZWQYBCADKAUSDAoEZ29s",
            "ZBgFIAEoBRIhCgZoZXJvZXMYBiADKAsyES5kdHMuUnVuU2F2ZS5IZXJvEiIK",
            "Bmdyb3VwcxgHIAMoCzISLmR0cy5SdW5TYXZlLkdyb3VwEhoKEmN1cnJlbnRC",
            "ZW5lZGljdGlvbhgIIAEoBRInCh9jdXJyZW50QmVuZWRpY3Rpb25UdXJuUmVt",
            "YWluaW5nGAkgASgFEjAKB0xlYWRlcnMYCiADKAsyHy5kdHMuR2xvYmFsU2F2",
            "ZS5MZWFkZXJHZW5lcmF0ZWQSKQoKZW5jb3VudGVycxgLIAMoCzIVLmR0cy5S",
            "dW5TYXZlLkVuY291dGVyEhcKD3dvcmxkRGlmZmljdWx0eRgMIAEoBRIYChBy",
            "dW5FZmZlY3RJbmRleGVzGA0gAygFEhYKDml0ZW1zUG93ZXJQb29sGA4gASgF",
            "GicKBEhlcm8SEQoJY2xhc3NUeXBlGAEgASgFEgwKBGxpZmUYAiABKAIaOAoF",
            "R3JvdXASEQoJaGVyb0NsYXNzGAEgASgFEg0KBWxldmVsGAIgASgFEg0KBWl0",
            "ZW1zGAMgAygFGjIKCEVuY291dGVyEhUKDWVuY291bnRlclR5cGUYASABKAUS",
            "DwoHZW5lbWllcxgCIAMoBUIRqgIOY29tLmFua2FtYS5kdHNiBnByb3RvMw=="));
      // The outer type info passes null for top-level enums. The nulls in each message entry mean
      // no oneofs and no nested enums. RunSave lists fourteen property names and three nested
      // message types.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::com.pelnerix.dts.GlobalSaveReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::com.pelnerix.dts.RunSave), global::com.pelnerix.dts.RunSave.Parser, new[]{ "RunSeed", "WorldIndex", "NodeIndex", "NodesVisited", "Gold", "Heroes", "Groups", "CurrentBenediction", "CurrentBenedictionTurnRemaining", "Leaders", "Encounters", "WorldDifficulty", "RunEffectIndexes", "ItemsPowerPool" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::com.pelnerix.dts.RunSave.Types.Hero), global::com.pelnerix.dts.RunSave.Types.Hero.Parser, new[]{ "ClassType", "Life" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.pelnerix.dts.RunSave.Types.Group), global::com.pelnerix.dts.RunSave.Types.Group.Parser, new[]{ "HeroClass", "Level", "Items" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.pelnerix.dts.RunSave.Types.Encouter), global::com.pelnerix.dts.RunSave.Types.Encouter.Parser, new[]{ "EncounterType", "Enemies" }, null, null, null)})
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
