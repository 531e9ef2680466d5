// Stand-in for the Welririx platform core (Result, conversions, monikers, event and event handler interfaces), which cannot be had.
using System;
using System.Globalization;

namespace Welririx.Core
{
	public static class Converter
	{
		public static bool StringToBoolean(string p_Value)
		{
			bool l_Value;
			return bool.TryParse(p_Value, out l_Value) ? l_Value : p_Value == "1";
		}

		/// <summary>Converts a value to int; null, empty or unreadable gives 0.</summary>
		public static int CastToInt(this object p_Value)
		{
			int l_Value;
			if (p_Value == null || p_Value is DBNull)
				return 0;
			if (p_Value is IConvertible && !(p_Value is string))
				return Convert.ToInt32(p_Value, CultureInfo.InvariantCulture);
			return int.TryParse(p_Value.ToString(), out l_Value) ? l_Value : 0;
		}

		/// <summary>Converts a value to string; null gives "".</summary>
		public static string CastToString(this object p_Value)
		{
			return p_Value == null || p_Value is DBNull ? "" : Convert.ToString(p_Value, CultureInfo.InvariantCulture);
		}
	}

	public interface IEventHandler : Welririx.Core.Business.IComponent
	{
		Result BeginTransaction();
		Result Clear();
		Result CommitTransaction();
		Result Delete();
		Result Load();
		Result RollBackTransaction();
		int HandlerKey { get; set; }
		string HandlerDisplayName { get; set; }
	}

	public interface IEventHandlerCollection : System.Collections.IEnumerable
	{
		Result Load();
	}

	public interface IWelririxEvent : Welririx.Core.Business.IComponent
	{
		IEventHandlerCollection AssociatedEvents { get; }
		Result Load();
		string BusinessObjectName { get; set; }
		string Name { get; set; }
		string ProductFamilyName { get; set; }
	}

	/// <summary>A moniker is "Family.Component", e.g. "Welririx.Billing.LineItemSetup".</summary>
	public static class Moniker
	{
		public static string GetCompName(string p_Moniker)
		{
			return p_Moniker.Substring(p_Moniker.LastIndexOf('.') + 1);
		}

		public static string GetFamilyName(string p_Moniker)
		{
			int l_Dot = p_Moniker.LastIndexOf('.');
			return l_Dot < 0 ? "" : p_Moniker.Substring(0, l_Dot);
		}
	}

	/// <summary>
	/// Outcome of a call. Adding two results keeps the more severe one (the later on a tie);
	/// Informational and Warning still count as success.
	/// </summary>
	public class Result
	{
		public enum Severity { Error = ResultSeverity.Error, Fatal = ResultSeverity.Severe }

		private readonly ResultSeverity m_Severity;
		private readonly bool m_NoData;

		public long Code { get; }
		public string Message { get; }
		public Exception Exception { get; }

		private Result(long p_Code, ResultSeverity p_Severity, string p_Message, Exception p_Exception, bool p_NoData)
		{
			Code = p_Code;
			m_Severity = p_Severity;
			Message = p_Message;
			Exception = p_Exception;
			m_NoData = p_NoData;
		}

		public Result(long p_Code, ResultSeverity p_Severity, string p_Message) : this(p_Code, p_Severity, p_Message, null, false) { }
		public Result(long p_Code, ResultSeverity p_Severity, string p_Message, Exception p_Exception) : this(p_Code, p_Severity, p_Message, p_Exception, false) { }
		public Result(object p_Sender, long p_Code, Result.Severity p_Severity, string p_Message) : this(p_Code, (ResultSeverity)p_Severity, p_Message, null, false) { }
		public Result(object p_Sender, long p_Code, ResultSeverity p_Severity, string p_Message) : this(p_Code, p_Severity, p_Message, null, false) { }
		public Result(object p_Sender, long p_Code, ResultSeverity p_Severity, string p_Message, Exception p_Exception) : this(p_Code, p_Severity, p_Message, p_Exception, false) { }

		public static Result Success { get { return new Result(0, ResultSeverity.Informational, "", null, false); } }

		/// <summary>A successful load that found no rows.</summary>
		public static Result NoDataFound { get { return new Result(0, ResultSeverity.Informational, "", null, true); } }

		public bool IsSuccess { get { return m_Severity < ResultSeverity.Error; } }
		public bool IsNoDataFound { get { return m_NoData && IsSuccess; } }

		public static Result operator +(Result p_Left, Result p_Right)
		{
			if (p_Left == null || p_Right == null)
				return p_Left ?? p_Right;
			if (p_Right.m_Severity >= p_Left.m_Severity && !(p_Right.IsSuccess && p_Left.Code != 0 && p_Right.Code == 0))
				return new Result(p_Right.Code, p_Right.m_Severity, p_Right.Message, p_Right.Exception, p_Right.m_NoData || p_Left.m_NoData && p_Right.IsSuccess);
			return p_Left;
		}

		public override string ToString() { return IsSuccess ? "Success" : m_Severity + " " + Code + ": " + Message; }
	}

	public static class ResultCodes
	{
		public const long INVALIDConversion = 44100;
		public const long r44109 = 44109;
	}

	public enum ResultCodesCommon { APP_NOT_FOUND = 44001, INVALID_ARGUMENT = 44002 }

	public enum ResultSeverity { Informational, Warning, Error, Failure, Severe }

	public static class StringExtensions
	{
		public static bool IsNullOrWhitespace(this string p_Value) { return string.IsNullOrWhiteSpace(p_Value); }
	}
}
