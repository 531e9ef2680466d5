// Stand-in for the Welririx sign-in service: the user holds the access ids listed in Web.config
// ("AccessIds"); no server licence is ever purchased.
using System.Configuration;
using System.Linq;

namespace Welririx.Core.Security
{
	public interface IUserPrincipal
	{
		bool HasAccess(int p_AccessId);
		bool HasPurchasedServerLicense(string p_Product);
	}

	public static class UserSecurityService
	{
		private class ConfiguredUser : IUserPrincipal
		{
			public bool HasAccess(int p_AccessId)
			{
				return (ConfigurationManager.AppSettings["AccessIds"] ?? "").Split(',').Select(s => s.Trim()).Contains(p_AccessId.ToString());
			}

			/// <summary>The licence check stays in force: nothing here has purchased a licence.</summary>
			public bool HasPurchasedServerLicense(string p_Product) { return false; }
		}

		public static IUserPrincipal CurrentUser { get; } = new ConfiguredUser();
	}
}
