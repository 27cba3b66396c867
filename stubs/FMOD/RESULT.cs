// Stand-in for the FMOD low-level API (FMOD.RESULT): the result code every FMOD call returns.
namespace FMOD
{
	public enum RESULT
	{
		OK,
		ERR_INVALID_HANDLE
	}
}
