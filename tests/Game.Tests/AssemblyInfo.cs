using System.Globalization;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in is one static world (objects, scenes, time): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

internal static class EnglishDevice
{
	/// <summary>The tests play on an English device, whatever this machine's LANG (the stand-in's system
	/// language follows it).</summary>
	[ModuleInitializer]
	internal static void Set() => CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
}
