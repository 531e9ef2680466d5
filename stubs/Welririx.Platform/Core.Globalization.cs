// Stand-in for the Welririx platform's globalisation helper: texts come from the local strings.
namespace Welririx.Core.Globalization
{
	public static class GlobalizationHelper
	{
		public static string GetLocalString(string p_Id, GlobalizationPageCategories p_Category, string p_Family)
		{
			return Welririx.Core.Business.ServerApplication.Strings.LoadLocalString(p_Id);
		}
	}

	public enum GlobalizationPageCategories { LineItem }
}
