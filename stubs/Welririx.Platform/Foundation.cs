// Stand-in for the Welririx foundation result codes.
namespace Welririx.Foundation
{
	public enum ResultCodesFoundation { MESSAGE_EXTRACT_FAILED = 45001 }
}
