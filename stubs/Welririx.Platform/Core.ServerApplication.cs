// Stand-in for the Welririx platform's string loader.
using Welririx.Core.Business;

namespace Welririx.Core.ServerApplication
{
	public static class Strings
	{
		public static Result LoadLocalString(ref string p_Text, object p_Sender, string p_Id)
		{
			return Business.ServerApplication.Strings.LoadLocalString(ref p_Text, p_Sender, p_Id, null);
		}

		public static string LoadLocalString(string p_Id) { return Business.ServerApplication.Strings.LoadLocalString(p_Id); }

		public static string LoadLocalString(string p_Id, object p_Arg) { return Business.ServerApplication.Strings.LoadLocalString(p_Id, p_Arg); }
	}
}
