using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Billing
{
	/// <summary>A bill type (BILLTYPE) with the line item setups used on it. Key 1 is the empty placeholder.</summary>
	public class BillType : IBillType
	{
		#region Fields
		private int m_BillTypeKey;
		private string m_Code = NullDefault.StringDefault;
		private string m_Description = NullDefault.StringDefault;
		private BillingFamily m_BillingFamily;
		private DateTime m_EffectiveDate = NullDefault.DateTimeDefault;
		private DateTime m_ExpireDate = NullDefault.DateTimeDefault;
		private BillTypeLineItemSetupCollection m_BillTypeLineItemSetups;
		#endregion

		#region Properties
		/// <summary>Key of the bill type.</summary>
		public int BillTypeKey
		{
			get { return m_BillTypeKey; }
			set { m_BillTypeKey = value; }
		}

		/// <summary>Code of the bill type.</summary>
		public string Code
		{
			get { return m_Code; }
			set { m_Code = value ?? NullDefault.StringDefault; }
		}

		/// <summary>Description of the bill type.</summary>
		public string Description
		{
			get { return m_Description; }
			set { m_Description = value ?? NullDefault.StringDefault; }
		}

		/// <summary>Billing family of the bill type.</summary>
		public BillingFamily BillingFamily
		{
			get { return m_BillingFamily; }
			set { m_BillingFamily = value; }
		}

		/// <summary>First day the bill type is in force; DateTimeDefault when not set.</summary>
		public DateTime EffectiveDate
		{
			get { return m_EffectiveDate; }
			set { m_EffectiveDate = value; }
		}

		/// <summary>Last day the bill type is in force; DateTimeDefault when open-ended.</summary>
		public DateTime ExpireDate
		{
			get { return m_ExpireDate; }
			set { m_ExpireDate = value; }
		}

		/// <summary>True when the bill type is in force today: effective on or before today, not expired.</summary>
		public bool IsEffective
		{
			get { return !BillingData.IsFuture(m_EffectiveDate) && !BillingData.IsExpired(m_ExpireDate); }
		}

		/// <summary>The setups used on this bill type (loaded by Load, or on first enumeration).</summary>
		public IBillTypeLineItemSetupCollection BillTypeLineItemSetups
		{
			get
			{
				if (m_BillTypeLineItemSetups == null || m_BillTypeLineItemSetups.BillTypeKey != m_BillTypeKey)
				{
					m_BillTypeLineItemSetups = new BillTypeLineItemSetupCollection();
					m_BillTypeLineItemSetups.BillTypeKey = m_BillTypeKey;
				}
				return m_BillTypeLineItemSetups;
			}
		}
		#endregion

		#region Methods
		/// <summary>Fills the bill type from a BILLTYPE row (columns BILLTYPEKEY, CODE, DESCRIPTION, BILLINGFAMILY, EFFECTIVEDATE, EXPIREDATE); returns the bill type.</summary>
		internal BillType Fill(DataRow p_Row)
		{
			m_BillTypeKey = BillingData.ToInt(p_Row["BILLTYPEKEY"]);
			m_Code = BillingData.ToText(p_Row["CODE"]);
			m_Description = BillingData.ToText(p_Row["DESCRIPTION"]);
			m_BillingFamily = (BillingFamily)BillingData.ToInt(p_Row["BILLINGFAMILY"]);
			m_EffectiveDate = BillingData.ToDate(p_Row["EFFECTIVEDATE"]);
			m_ExpireDate = BillingData.ToDate(p_Row["EXPIREDATE"]);
			m_BillTypeLineItemSetups = null;
			return this;
		}
		#endregion
	}

	/// <summary>Every bill type but the placeholder.</summary>
	public class BillTypeCollection : BillingCollection<IBillType>, IBillTypeCollection
	{
		#region Methods
		/// <summary>Loads every bill type (placeholder excluded) by code; NoDataFound when there are none.</summary>
		public Result Load()
		{
			Result l_r = Result.Success;
			l_r += LoadItems("BillTypeCollection.Load", l_Row => new BillType().Fill(l_Row),
				"SELECT BILLTYPEKEY, CODE, DESCRIPTION, BILLINGFAMILY, EFFECTIVEDATE, EXPIREDATE FROM BILLTYPE WHERE BILLTYPEKEY > @p0 ORDER BY CODE COLLATE NOCASE",
				BillingData.m_NOTSetKey);
			return l_r;
		}
		#endregion
	}

	/// <summary>The use of a line item setup on a bill type (BILLTYPELINEITEMSETUP).</summary>
	public class BillTypeLineItemSetup : IBillTypeLineItemSetup
	{
		#region Constants
		/// <summary>Account bill type flag stored when a pair gives none.</summary>
		private const string m_DEFAULTAccountBillType = "N";
		#endregion

		#region Fields
		private readonly BillType m_BillType = new BillType();
		private readonly LineItemSetup m_LineItemSetup = new LineItemSetup();
		private string m_IsAccountBillType = m_DEFAULTAccountBillType;
		#endregion

		#region Properties
		/// <summary>The bill type (key, code, family, dates).</summary>
		public IBillType BillType
		{
			get { return m_BillType; }
		}

		/// <summary>The line item setup (key and code).</summary>
		public ILineItemSetup LineItemSetup
		{
			get { return m_LineItemSetup; }
		}

		/// <summary>Account bill type flag, "Y" or "N".</summary>
		public string IsAccountBillType
		{
			get { return m_IsAccountBillType; }
			set { m_IsAccountBillType = value ?? m_DEFAULTAccountBillType; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Stores a batch of bill type uses, each given as the text "billTypeKey,lineItemSetupKey,flag"
		/// (e.g. "12,345,N"). A pair already stored is left as it is; an empty batch stores nothing.
		/// A text that is not of that form fails the call with INVALID_ARGUMENT before anything is stored.
		/// </summary>
		public Result AddBillTypeLineItemSetup(object[] p_Entries)
		{
			Result l_r = Result.Success;
			List<object[]> l_Pairs = new List<object[]>();
			foreach (object l_Entry in p_Entries ?? new object[0])
			{
				string[] l_Parts = Converter.CastToString(l_Entry).Split(',');
				int l_BillTypeKey;
				int l_LineItemSetupKey;
				if (l_Parts.Length < 2 || !int.TryParse(l_Parts[0].Trim(), out l_BillTypeKey) || !int.TryParse(l_Parts[1].Trim(), out l_LineItemSetupKey))
				{
					l_r += new Result(this, BillingData.m_INVALIDArgument, ResultSeverity.Error, "Not a bill type use: \"" + l_Entry + "\".");
					return l_r;
				}
				string l_Flag = l_Parts.Length > 2 && l_Parts[2].Trim().Length > 0 ? l_Parts[2].Trim() : m_DEFAULTAccountBillType;
				l_Pairs.Add(new object[] { l_BillTypeKey, l_LineItemSetupKey, l_Flag });
			}
			l_r += BillingData.Run(this, "BillTypeLineItemSetup.AddBillTypeLineItemSetup", () =>
			{
				foreach (object[] l_Pair in l_Pairs)
				{
					Database.Execute("INSERT OR IGNORE INTO BILLTYPELINEITEMSETUP (BILLTYPEKEY, LINEITEMSETUPKEY, ISACCOUNTBILLTYPE) VALUES (@p0, @p1, @p2)", l_Pair);
				}
			});
			return l_r;
		}

		/// <summary>Fills the use from a row of the collection's query; returns the use.</summary>
		internal BillTypeLineItemSetup Fill(DataRow p_Row)
		{
			m_BillType.Fill(p_Row);
			m_LineItemSetup.LineItemSetupKey = BillingData.ToInt(p_Row["LINEITEMSETUPKEY"]);
			m_LineItemSetup.Code = BillingData.ToText(p_Row["LINEITEMSETUPCODE"]);
			m_IsAccountBillType = BillingData.ToText(p_Row["ISACCOUNTBILLTYPE"]);
			return this;
		}
		#endregion
	}

	/// <summary>
	/// The bill type uses of one line item setup (<see cref="LineItemSetup"/>) or of one bill type
	/// (the collection a BillType gives); with both filters set, the one pair.
	/// </summary>
	public class BillTypeLineItemSetupCollection : BillingCollection<IBillTypeLineItemSetup>, IBillTypeLineItemSetupCollection
	{
		#region Fields
		private int m_LineItemSetupKey;
		private int m_BillTypeKey;
		private bool m_IsLoaded;
		#endregion

		#region Properties
		/// <summary>Filter: key of the line item setup (0 for any).</summary>
		public int LineItemSetup
		{
			get { return m_LineItemSetupKey; }
			set
			{
				m_LineItemSetupKey = value;
				m_IsLoaded = false;
			}
		}

		/// <summary>Filter: key of the bill type (0 for any).</summary>
		public int BillTypeKey
		{
			get { return m_BillTypeKey; }
			set
			{
				m_BillTypeKey = value;
				m_IsLoaded = false;
			}
		}
		#endregion

		#region Methods
		/// <summary>Loads the uses the filters select, by bill type code; NoDataFound when there are none.</summary>
		public Result Load()
		{
			Result l_r = Result.Success;
			m_IsLoaded = true;
			l_r += LoadItems("BillTypeLineItemSetupCollection.Load", l_Row => new BillTypeLineItemSetup().Fill(l_Row),
				"SELECT B.BILLTYPEKEY, B.CODE, B.DESCRIPTION, B.BILLINGFAMILY, B.EFFECTIVEDATE, B.EXPIREDATE, " +
				"T.LINEITEMSETUPKEY, T.ISACCOUNTBILLTYPE, IFNULL(L.CODE, '') AS LINEITEMSETUPCODE " +
				"FROM BILLTYPELINEITEMSETUP T JOIN BILLTYPE B ON B.BILLTYPEKEY = T.BILLTYPEKEY " +
				"LEFT JOIN LINEITEMSETUP L ON L.LINEITEMSETUPKEY = T.LINEITEMSETUPKEY " +
				"WHERE (@p0 = 0 OR T.LINEITEMSETUPKEY = @p0) AND (@p1 = 0 OR T.BILLTYPEKEY = @p1) " +
				"ORDER BY B.CODE COLLATE NOCASE, T.LINEITEMSETUPKEY",
				m_LineItemSetupKey, m_BillTypeKey);
			return l_r;
		}

		/// <summary>
		/// Loads the uses once, for callers that count or enumerate without loading (the first
		/// enumeration loads them when Load was not called).
		/// </summary>
		protected override void EnsureLoaded()
		{
			if (!m_IsLoaded && (m_LineItemSetupKey > NullDefault.IntDefault || m_BillTypeKey > NullDefault.IntDefault))
			{
				Load();
			}
		}
		#endregion
	}
}
