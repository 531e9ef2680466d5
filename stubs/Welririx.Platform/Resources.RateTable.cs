// Stand-in for the Welririx rate table module: the rate code type and value.

namespace Welririx.Resources.RateTable
{
	public interface IRateCode : Welririx.Core.Business.IComponent
	{
		int RateCodeKey { get; set; }
		string RateCode { get; set; }
	}

	public enum RateCodeType
	{
		AllRateCodeType,
		WaterServiceRateCode,
		WaterBandRateCode,
	}

}
