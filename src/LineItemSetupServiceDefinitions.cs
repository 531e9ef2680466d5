using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Billing
{
	/// <summary>
	/// One service of an initial deposit charge setup (LINEITEMSETUPSERVICEDEFINITIONS): the
	/// service, whether it is the primary one, its value formula and its unit of measure.
	/// </summary>
	public class LineItemSetupServiceDefinitions : ILineItemSetupServiceDefinitions
	{
		#region Constants
		/// <summary>The row of a service with the service's name, by key.</summary>
		internal const string m_SELECTServiceDefinitions =
			"SELECT T.LINEITEMSETUPSERVICEDEFINIKEY, T.LINEITEMSETUPKEY, T.SERVICEDEFINITIONKEY, T.ISPRIMARY, T.VALUEFORMULAKEY, T.UNITOFMEASURE, " +
			"IFNULL(D.SERVICE, '') AS SERVICE FROM LINEITEMSETUPSERVICEDEFINITIONS T " +
			"LEFT JOIN SERVICEDEFINITION D ON D.SERVICEDEFINITIONKEY = T.SERVICEDEFINITIONKEY";
		#endregion

		#region Fields
		private int m_LineItemSetupServiceDefiniKey;
		private readonly LineItemSetup m_LineItemSetup = new LineItemSetup();
		private readonly ServiceDefinition m_ServiceDefinition = new ServiceDefinition();
		private bool m_IsPrimary;
		private string m_UnitOfMeasure = NullDefault.StringDefault;
		private int m_ValueFormulaKey;
		private IEventHandler m_ValueFormula;
		#endregion

		#region Properties
		/// <summary>Key of the row.</summary>
		public int LineItemSetupServiceDefiniKey
		{
			get { return m_LineItemSetupServiceDefiniKey; }
			set { m_LineItemSetupServiceDefiniKey = value; }
		}

		/// <summary>The setup the service belongs to (its key is stored).</summary>
		public ILineItemSetup LineItemSetup
		{
			get { return m_LineItemSetup; }
		}

		/// <summary>The service (its key is stored).</summary>
		public IServiceDefinition ServiceDefinition
		{
			get { return m_ServiceDefinition; }
		}

		/// <summary>True for the primary service of the setup.</summary>
		public bool IsPrimary
		{
			get { return m_IsPrimary; }
			set { m_IsPrimary = value; }
		}

		/// <summary>Code of the unit of measure (an UNITOFMEASURE id).</summary>
		public string UnitOfMeasure
		{
			get { return m_UnitOfMeasure; }
			set { m_UnitOfMeasure = value ?? NullDefault.StringDefault; }
		}

		/// <summary>The value formula of the service; HandlerKey 0 when none.</summary>
		public IEventHandler ValueFormula
		{
			get
			{
				if (m_ValueFormula == null)
				{
					m_ValueFormula = Formula.New(m_ValueFormulaKey);
				}
				return m_ValueFormula;
			}
		}
		#endregion

		#region Methods
		/// <summary>Stores the service as a new row of its setup and takes the new key.</summary>
		public Result Add()
		{
			Result l_r = Result.Success;
			l_r += BillingData.Run(this, "LineItemSetupServiceDefinitions.Add", () => m_LineItemSetupServiceDefiniKey = (int)Database.Execute(
				"INSERT INTO LINEITEMSETUPSERVICEDEFINITIONS (LINEITEMSETUPKEY, SERVICEDEFINITIONKEY, ISPRIMARY, VALUEFORMULAKEY, UNITOFMEASURE) VALUES (@p0, @p1, @p2, @p3, @p4)",
				m_LineItemSetup.LineItemSetupKey, m_ServiceDefinition.ServiceDefinitionKey, BillingData.FlagValue(m_IsPrimary),
				Formula.Key(m_ValueFormula, m_ValueFormulaKey), m_UnitOfMeasure));
			return l_r;
		}

		/// <summary>Writes the service's values to its row.</summary>
		public Result Update()
		{
			Result l_r = Result.Success;
			l_r += BillingData.Run(this, "LineItemSetupServiceDefinitions.Update", () => Database.Execute(
				"UPDATE LINEITEMSETUPSERVICEDEFINITIONS SET LINEITEMSETUPKEY = @p0, SERVICEDEFINITIONKEY = @p1, ISPRIMARY = @p2, VALUEFORMULAKEY = @p3, UNITOFMEASURE = @p4 " +
				"WHERE LINEITEMSETUPSERVICEDEFINIKEY = @p5",
				m_LineItemSetup.LineItemSetupKey, m_ServiceDefinition.ServiceDefinitionKey, BillingData.FlagValue(m_IsPrimary),
				Formula.Key(m_ValueFormula, m_ValueFormulaKey), m_UnitOfMeasure, m_LineItemSetupServiceDefiniKey));
			return l_r;
		}

		/// <summary>Deletes the service's row.</summary>
		public Result Delete()
		{
			Result l_r = Result.Success;
			l_r += BillingData.Run(this, "LineItemSetupServiceDefinitions.Delete",
				() => Database.Execute("DELETE FROM LINEITEMSETUPSERVICEDEFINITIONS WHERE LINEITEMSETUPSERVICEDEFINIKEY = @p0", m_LineItemSetupServiceDefiniKey));
			return l_r;
		}

		/// <summary>
		/// Loads the row with <see cref="LineItemSetupServiceDefiniKey"/>; NoDataFound when there is
		/// none (a row only added on the page so far).
		/// </summary>
		public Result LoadByKey()
		{
			Result l_r = Result.Success;
			l_r += BillingData.LoadRow(this, "LineItemSetupServiceDefinitions.LoadByKey", l_Row => Fill(l_Row), null,
				m_SELECTServiceDefinitions + " WHERE T.LINEITEMSETUPSERVICEDEFINIKEY = @p0", m_LineItemSetupServiceDefiniKey);
			return l_r;
		}

		/// <summary>
		/// The units of measure, in a new table with columns "id" (the code stored as
		/// <see cref="UnitOfMeasure"/>) and "value" (its text).
		/// </summary>
		public Result GetUnitOFMeasurementList(ref DataTable p_UnitsOfMeasure)
		{
			Result l_r = Result.Success;
			DataTable l_List = p_UnitsOfMeasure;
			l_r += BillingData.Run(this, "LineItemSetupServiceDefinitions.GetUnitOFMeasurementList",
				() => l_List = Database.Query("SELECT ID AS id, VALUE AS value FROM UNITOFMEASURE ORDER BY SORTORDER, ID"));
			p_UnitsOfMeasure = l_List;
			return l_r;
		}

		/// <summary>Fills the service from a row of <see cref="m_SELECTServiceDefinitions"/>; returns the service.</summary>
		internal LineItemSetupServiceDefinitions Fill(DataRow p_Row)
		{
			m_LineItemSetupServiceDefiniKey = BillingData.ToInt(p_Row["LINEITEMSETUPSERVICEDEFINIKEY"]);
			m_LineItemSetup.LineItemSetupKey = BillingData.ToInt(p_Row["LINEITEMSETUPKEY"]);
			m_ServiceDefinition.ServiceDefinitionKey = BillingData.ToInt(p_Row["SERVICEDEFINITIONKEY"]);
			m_ServiceDefinition.Service = BillingData.ToText(p_Row["SERVICE"]);
			m_IsPrimary = BillingData.ToBool(p_Row["ISPRIMARY"]);
			m_UnitOfMeasure = BillingData.ToText(p_Row["UNITOFMEASURE"]);
			m_ValueFormulaKey = BillingData.ToInt(p_Row["VALUEFORMULAKEY"]);
			m_ValueFormula = null;
			return this;
		}
		#endregion
	}

	/// <summary>The services of one setup.</summary>
	public class LineItemSetupServiceDefinitionsCollection : BillingCollection<ILineItemSetupServiceDefinitions>, ILineItemSetupServiceDefinitionsCollection
	{
		#region Methods
		/// <summary>Loads the services of the setup with key <paramref name="p_LineItemSetupKey"/>; NoDataFound when it has none.</summary>
		public Result GetAllLineItemSetupServiceDefinitions(int p_LineItemSetupKey)
		{
			Result l_r = Result.Success;
			l_r += LoadItems("LineItemSetupServiceDefinitionsCollection.GetAllLineItemSetupServiceDefinitions", l_Row => new LineItemSetupServiceDefinitions().Fill(l_Row),
				LineItemSetupServiceDefinitions.m_SELECTServiceDefinitions + " WHERE T.LINEITEMSETUPKEY = @p0 ORDER BY T.ISPRIMARY DESC, T.LINEITEMSETUPSERVICEDEFINIKEY", p_LineItemSetupKey);
			return l_r;
		}

		/// <summary>Deletes every loaded service and empties the list.</summary>
		public Result Delete()
		{
			Result l_r = Result.Success;
			foreach (ILineItemSetupServiceDefinitions l_Service in m_Items)
			{
				l_r += l_Service.Delete();
			}
			if (l_r.IsSuccess)
			{
				m_Items.Clear();
			}
			return l_r;
		}
		#endregion
	}
}
