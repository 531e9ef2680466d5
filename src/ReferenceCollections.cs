using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Billing
{
	#region Records that refer to a setup
	/// <summary>
	/// The records of one table of another part of billing that refer to a line item setup; the
	/// delete check needs only how many there are.
	/// </summary>
	public abstract class LineItemSetupReferences
	{
		#region Fields
		private int m_Key;
		private int m_Count;
		#endregion

		#region Properties
		/// <summary>Number of records found by the last Load.</summary>
		public int Count
		{
			get { return m_Count; }
		}

		/// <summary>Key of the setup the records refer to.</summary>
		protected int Key
		{
			get { return m_Key; }
			set { m_Key = value; }
		}

		/// <summary>The table of the records.</summary>
		protected abstract string Table { get; }

		/// <summary>The column of <see cref="Table"/> that holds the setup key.</summary>
		protected abstract string KeyColumn { get; }
		#endregion

		#region Methods
		/// <summary>Counts the records that refer to the setup; NoDataFound when there are none.</summary>
		public Result Load()
		{
			Result l_r = Result.Success;
			try
			{
				// Table and column are constants of the derived class; the key is a parameter.
				m_Count = BillingData.FirstInt(Database.Query("SELECT COUNT(*) FROM " + Table + " WHERE " + KeyColumn + " = @p0", m_Key));
				if (m_Count == 0)
				{
					l_r += Result.NoDataFound;
				}
			}
			catch (Exception e)
			{
				m_Count = NullDefault.IntDefault;
				l_r += BillingData.Failed(this, GetType().Name + ".Load", e);
			}
			return l_r;
		}
		#endregion
	}

	/// <summary>The account activity (ACCOUNTACTIVITY) posted with a line item setup.</summary>
	public class AccountActivityCollection : LineItemSetupReferences, IAccountActivityCollection
	{
		/// <summary>Key of the line item setup.</summary>
		public int LineItemSetup
		{
			get { return Key; }
			set { Key = value; }
		}

		/// <summary>ACCOUNTACTIVITY.</summary>
		protected override string Table
		{
			get { return "ACCOUNTACTIVITY"; }
		}

		/// <summary>LINEITEMSETUPKEY.</summary>
		protected override string KeyColumn
		{
			get { return "LINEITEMSETUPKEY"; }
		}
	}

	/// <summary>The bill line items (LINEITEM) raised with a line item setup.</summary>
	public class LineItemCollection : LineItemSetupReferences, ILineItemCollection
	{
		/// <summary>Key of the line item setup.</summary>
		public int LineItemSetup
		{
			get { return Key; }
			set { Key = value; }
		}

		/// <summary>LINEITEM.</summary>
		protected override string Table
		{
			get { return "LINEITEM"; }
		}

		/// <summary>LINEITEMSETUPKEY.</summary>
		protected override string KeyColumn
		{
			get { return "LINEITEMSETUPKEY"; }
		}
	}

	/// <summary>The one-off charges (ONEOFFCHARGE) raised with a line item setup.</summary>
	public class OneoffChargeCollection : LineItemSetupReferences, IOneoffChargeCollection
	{
		/// <summary>Key of the line item setup.</summary>
		public int LineItemSetup
		{
			get { return Key; }
			set { Key = value; }
		}

		/// <summary>ONEOFFCHARGE.</summary>
		protected override string Table
		{
			get { return "ONEOFFCHARGE"; }
		}

		/// <summary>LINEITEMSETUPKEY.</summary>
		protected override string KeyColumn
		{
			get { return "LINEITEMSETUPKEY"; }
		}
	}

	/// <summary>The adjustments (ADJUSTMENT) whose adjustment type is a line item setup.</summary>
	public class AdjustmentCollection : LineItemSetupReferences, IAdjustmentCollection
	{
		/// <summary>Key of the adjustment type's line item setup.</summary>
		public int AdjustmentTypeSetup
		{
			get { return Key; }
			set { Key = value; }
		}

		/// <summary>ADJUSTMENT.</summary>
		protected override string Table
		{
			get { return "ADJUSTMENT"; }
		}

		/// <summary>ADJUSTMENTTYPESETUPKEY.</summary>
		protected override string KeyColumn
		{
			get { return "ADJUSTMENTTYPESETUPKEY"; }
		}
	}
	#endregion

	#region Rebate groups
	/// <summary>
	/// Rebate groups (REBATEGROUP). A group has versions that share its GROUPCODE, each with its own
	/// code and effective date; the latest version is the one that took effect last on or before the
	/// reference date (today by default), or the first one when none has taken effect yet.
	/// </summary>
	public class RebateGroupCollection : IRebateGroupCollection
	{
		#region Methods
		/// <summary>
		/// Fills <paramref name="p_Table"/> (columns gcRebateGroupKey, gcRebateGroupCode, gcDescription,
		/// gcEffectiveDate; added when missing) with the latest version of each rebate group. With a
		/// code, only the group that has a version (or group code) of that code, any case, is given;
		/// so an older version's code is replaced by the latest one's. No row means no such group.
		/// </summary>
		/// <param name="p_Code">Code of a rebate group or of one of its versions; "" for every group.</param>
		/// <param name="p_ReferenceDate">Reference date as text; "" for today.</param>
		/// <param name="p_Table">The table to fill.</param>
		public Result GetLatestRebateGroups(string p_Code, string p_ReferenceDate, ref DataTable p_Table)
		{
			Result l_r = Result.Success;
			DateTime l_AsOf = DateTime.Today;
			if (!string.IsNullOrEmpty(p_ReferenceDate) && !DateTime.TryParse(p_ReferenceDate, out l_AsOf))
			{
				l_r += new Result(this, BillingData.m_INVALIDArgument, ResultSeverity.Error, "Not a date: \"" + p_ReferenceDate + "\".");
				return l_r;
			}
			if (p_Table == null)
			{
				p_Table = new DataTable();
			}
			AddColumn(p_Table, "gcRebateGroupKey", typeof(int));
			AddColumn(p_Table, "gcRebateGroupCode", typeof(string));
			AddColumn(p_Table, "gcDescription", typeof(string));
			AddColumn(p_Table, "gcEffectiveDate", typeof(DateTime));
			try
			{
				string l_Code = p_Code ?? NullDefault.StringDefault;
				DataTable l_Versions = Database.Query(
					"SELECT REBATEGROUPKEY, CODE, GROUPCODE, DESCRIPTION, EFFECTIVEDATE FROM REBATEGROUP " +
					"WHERE @p0 = '' OR GROUPCODE IN (SELECT GROUPCODE FROM REBATEGROUP WHERE CODE = @p0 COLLATE NOCASE OR GROUPCODE = @p0 COLLATE NOCASE) " +
					"ORDER BY GROUPCODE COLLATE NOCASE, EFFECTIVEDATE IS NULL, EFFECTIVEDATE, VERSION",
					l_Code);
				// The rows come by group, oldest first: the last one in force by the reference date
				// wins, else the group's first one.
				Dictionary<string, DataRow> l_Latest = new Dictionary<string, DataRow>(StringComparer.OrdinalIgnoreCase);
				List<string> l_Groups = new List<string>();
				foreach (DataRow l_Row in l_Versions.Rows)
				{
					string l_Group = BillingData.ToText(l_Row["GROUPCODE"]);
					DateTime l_Effective = BillingData.ToDate(l_Row["EFFECTIVEDATE"]);
					bool l_InForce = !BillingData.IsUnset(l_Effective) && l_Effective.Date <= l_AsOf.Date;
					if (!l_Latest.ContainsKey(l_Group))
					{
						l_Groups.Add(l_Group);
						l_Latest[l_Group] = l_Row;
					}
					else if (l_InForce)
					{
						l_Latest[l_Group] = l_Row;
					}
				}
				foreach (string l_Group in l_Groups)
				{
					DataRow l_Row = l_Latest[l_Group];
					DataRow l_New = p_Table.NewRow();
					l_New["gcRebateGroupKey"] = BillingData.ToInt(l_Row["REBATEGROUPKEY"]);
					l_New["gcRebateGroupCode"] = BillingData.ToText(l_Row["CODE"]);
					l_New["gcDescription"] = BillingData.ToText(l_Row["DESCRIPTION"]);
					l_New["gcEffectiveDate"] = l_Row["EFFECTIVEDATE"] is DBNull ? (object)DBNull.Value : BillingData.ToDate(l_Row["EFFECTIVEDATE"]);
					p_Table.Rows.Add(l_New);
				}
			}
			catch (Exception e)
			{
				l_r += BillingData.Failed(this, "RebateGroupCollection.GetLatestRebateGroups", e);
			}
			return l_r;
		}

		/// <summary>Adds a column the caller's table lacks.</summary>
		private static void AddColumn(DataTable p_Table, string p_Name, Type p_Type)
		{
			if (!p_Table.Columns.Contains(p_Name))
			{
				p_Table.Columns.Add(p_Name, p_Type);
			}
		}
		#endregion
	}
	#endregion

	#region Penalty code
	/// <summary>A penalty code (PENALTYCODE). Key 1 is the empty "no penalty" code.</summary>
	public class PenaltyCode : IPenaltyCode
	{
		#region Fields
		private int m_PenaltyCodeKey;
		private string m_Code = NullDefault.StringDefault;
		private string m_Description = NullDefault.StringDefault;
		#endregion

		#region Properties
		/// <summary>Key of the penalty code; 1 when none.</summary>
		public int PenaltyCodeKey
		{
			get { return m_PenaltyCodeKey; }
			set { m_PenaltyCodeKey = value; }
		}

		/// <summary>The penalty code.</summary>
		public string Code
		{
			get { return m_Code; }
			set { m_Code = value ?? NullDefault.StringDefault; }
		}

		/// <summary>Description of the penalty code.</summary>
		public string Description
		{
			get { return m_Description; }
			set { m_Description = value ?? NullDefault.StringDefault; }
		}
		#endregion

		#region Methods
		/// <summary>Empties the penalty code (key 0, code "").</summary>
		public Result Clear()
		{
			Result l_r = Result.Success;
			m_PenaltyCodeKey = NullDefault.IntDefault;
			m_Code = NullDefault.StringDefault;
			m_Description = NullDefault.StringDefault;
			return l_r;
		}

		/// <summary>
		/// Loads the penalty code whose code is <see cref="Code"/> (any case); code "" finds the
		/// placeholder, key 1. NoDataFound, with key 0, when there is no such code.
		/// </summary>
		public Result LoadByID()
		{
			Result l_r = Result.Success;
			l_r += BillingData.LoadRow(this, "PenaltyCode.LoadByID", l_Row =>
			{
				m_PenaltyCodeKey = BillingData.ToInt(l_Row["PENALTYCODEKEY"]);
				m_Code = BillingData.ToText(l_Row["CODE"]);
				m_Description = BillingData.ToText(l_Row["DESCRIPTION"]);
			}, () =>
			{
				m_PenaltyCodeKey = NullDefault.IntDefault;
				m_Description = NullDefault.StringDefault;
			}, "SELECT PENALTYCODEKEY, CODE, DESCRIPTION FROM PENALTYCODE WHERE CODE = @p0 COLLATE NOCASE ORDER BY PENALTYCODEKEY", m_Code);
			return l_r;
		}
		#endregion
	}
	#endregion

	#region Service option
	/// <summary>A service (SERVICEDEFINITION), such as WATER.</summary>
	public class ServiceDefinition : IServiceDefinition
	{
		#region Fields
		private int m_ServiceDefinitionKey;
		private string m_Service = NullDefault.StringDefault;
		#endregion

		#region Properties
		/// <summary>Key of the service.</summary>
		public int ServiceDefinitionKey
		{
			get { return m_ServiceDefinitionKey; }
			set { m_ServiceDefinitionKey = value; }
		}

		/// <summary>Name of the service.</summary>
		public string Service
		{
			get { return m_Service; }
			set { m_Service = value ?? NullDefault.StringDefault; }
		}
		#endregion
	}

	/// <summary>A reference of a service option that is only a code: its district or its class.</summary>
	public abstract class ServiceOptionCode
	{
		#region Fields
		private string m_Code = NullDefault.StringDefault;
		#endregion

		#region Properties
		/// <summary>Code of the district or class.</summary>
		public string Code
		{
			get { return m_Code; }
			set { m_Code = value ?? NullDefault.StringDefault; }
		}
		#endregion
	}

	/// <summary>A service district (SERVICEDISTRICT).</summary>
	public class ServiceDistrict : ServiceOptionCode, IServiceDistrict
	{
	}

	/// <summary>A service class (SERVICECLASS).</summary>
	public class ServiceClass : ServiceOptionCode, IServiceClass
	{
	}

	/// <summary>A service option (SERVICEOPTION): a service in a district for a class of customer.</summary>
	public class ServiceOption : IServiceOption
	{
		#region Fields
		private int m_ServiceOptionsKey;
		private readonly ServiceDefinition m_ServiceDefinition = new ServiceDefinition();
		private readonly ServiceDistrict m_ServiceDistrict = new ServiceDistrict();
		private readonly ServiceClass m_Class = new ServiceClass();
		#endregion

		#region Properties
		/// <summary>Key of the service option; 0 when none.</summary>
		public int ServiceOptionsKey
		{
			get { return m_ServiceOptionsKey; }
			set { m_ServiceOptionsKey = value; }
		}

		/// <summary>The service.</summary>
		public IServiceDefinition ServiceDefinition
		{
			get { return m_ServiceDefinition; }
		}

		/// <summary>The district.</summary>
		public IServiceDistrict ServiceDistrict
		{
			get { return m_ServiceDistrict; }
		}

		/// <summary>The class of customer.</summary>
		public IServiceClass Class
		{
			get { return m_Class; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Loads the service option with <see cref="ServiceOptionsKey"/>; NoDataFound, with empty
		/// service, district and class, when there is none.
		/// </summary>
		public Result LoadByKey()
		{
			Result l_r = Result.Success;
			l_r += BillingData.LoadRow(this, "ServiceOption.LoadByKey",
				l_Row => Fill(m_ServiceOptionsKey, BillingData.ToInt(l_Row["SERVICEDEFINITIONKEY"]), BillingData.ToText(l_Row["SERVICE"]),
					BillingData.ToText(l_Row["DISTRICTCODE"]), BillingData.ToText(l_Row["CLASSCODE"])),
				() => Fill(m_ServiceOptionsKey, NullDefault.IntDefault, NullDefault.StringDefault, NullDefault.StringDefault, NullDefault.StringDefault),
				"SELECT O.SERVICEDEFINITIONKEY, IFNULL(D.SERVICE, '') AS SERVICE, IFNULL(DI.CODE, '') AS DISTRICTCODE, IFNULL(C.CODE, '') AS CLASSCODE " +
				"FROM SERVICEOPTION O LEFT JOIN SERVICEDEFINITION D ON D.SERVICEDEFINITIONKEY = O.SERVICEDEFINITIONKEY " +
				"LEFT JOIN SERVICEDISTRICT DI ON DI.SERVICEDISTRICTKEY = O.SERVICEDISTRICTKEY " +
				"LEFT JOIN SERVICECLASS C ON C.SERVICECLASSKEY = O.SERVICECLASSKEY WHERE O.SERVICEOPTIONSKEY = @p0",
				m_ServiceOptionsKey);
			return l_r;
		}

		/// <summary>Sets the key and the texts of the service option.</summary>
		internal void Fill(int p_ServiceOptionsKey, int p_ServiceDefinitionKey, string p_Service, string p_DistrictCode, string p_ClassCode)
		{
			m_ServiceOptionsKey = p_ServiceOptionsKey;
			m_ServiceDefinition.ServiceDefinitionKey = p_ServiceDefinitionKey;
			m_ServiceDefinition.Service = p_Service;
			m_ServiceDistrict.Code = p_DistrictCode;
			m_Class.Code = p_ClassCode;
		}
		#endregion
	}
	#endregion
}
