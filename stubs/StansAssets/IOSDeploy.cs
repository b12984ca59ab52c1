// Stand-in for Stan's Assets' IOS Deploy types (iOSLibrary, FlagType, ISD_LibHandler; Xcode export is not done here):
// the library and build-flag kinds the game's SA.IOSDeploy.Lib and Flag name.
namespace SA.IOSDeploy
{
	public enum iOSLibrary
	{
		libz,
		libsqlite3,
		libxml2
	}

	public enum FlagType
	{
		LinkerFlag,
		CompilerFlag
	}

	public static class ISD_LibHandler
	{
		/// <summary>The library's file name as Xcode lists it.</summary>
		public static string stringValueOf(iOSLibrary lib)
		{
			return lib + ".tbd";
		}
	}
}
