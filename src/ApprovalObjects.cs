using System;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Billing
{
	/// <summary>
	/// An approval group of advanced approval (APPROVALGROUP). Key 1 is the empty "not set" group.
	/// </summary>
	public class ApprovalGroup : IApprovalGroup
	{
		#region Fields
		private int m_ApprovalGroupKey;
		private string m_ApprovalGroupName = NullDefault.StringDefault;
		#endregion

		#region Constructors
		/// <summary>An empty group (key 0).</summary>
		public ApprovalGroup()
		{
		}

		/// <summary>A group with its key and name.</summary>
		internal ApprovalGroup(int p_ApprovalGroupKey, string p_ApprovalGroupName)
		{
			m_ApprovalGroupKey = p_ApprovalGroupKey;
			m_ApprovalGroupName = p_ApprovalGroupName ?? NullDefault.StringDefault;
		}
		#endregion

		#region Properties
		/// <summary>Key of the group; 1 when not set.</summary>
		public int ApprovalGroupKey
		{
			get { return m_ApprovalGroupKey; }
			set { m_ApprovalGroupKey = value; }
		}

		/// <summary>Name of the group.</summary>
		public string ApprovalGroupName
		{
			get { return m_ApprovalGroupName; }
			set { m_ApprovalGroupName = value ?? NullDefault.StringDefault; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Loads the first stored group (the placeholder excluded, lowest key first) for which the
		/// condition holds, e.g. <c>x =&gt; x.ApprovalGroupName == name</c>; NoDataFound when none
		/// does. Names compare exactly, as the condition says.
		/// </summary>
		public Result Load(Expression<Func<IApprovalGroup, bool>> p_Condition)
		{
			Result l_r = Result.Success;
			l_r += BillingData.LoadFirst(this, "ApprovalGroup.Load", p_Condition,
				l_Row => new ApprovalGroup(BillingData.ToInt(l_Row["APPROVALGROUPKEY"]), BillingData.ToText(l_Row["APPROVALGROUPNAME"])),
				l_Group =>
				{
					m_ApprovalGroupKey = l_Group.m_ApprovalGroupKey;
					m_ApprovalGroupName = l_Group.m_ApprovalGroupName;
				},
				"SELECT APPROVALGROUPKEY, APPROVALGROUPNAME FROM APPROVALGROUP WHERE APPROVALGROUPKEY > @p0 ORDER BY APPROVALGROUPKEY", BillingData.m_NOTSetKey);
			return l_r;
		}
		#endregion
	}

	/// <summary>
	/// An approval scheme of advanced approval (APPROVALSCHEME), which belongs to an approval group.
	/// Key 1 is the empty "not set" scheme.
	/// </summary>
	public class ApprovalScheme : IApprovalScheme
	{
		#region Fields
		private int m_ApprovalSchemeKey;
		private string m_SchemeName = NullDefault.StringDefault;
		private ApprovalGroup m_ApprovalGroup;
		#endregion

		#region Constructors
		/// <summary>An empty scheme (key 0).</summary>
		public ApprovalScheme()
		{
		}

		/// <summary>A scheme with its key, name and group.</summary>
		internal ApprovalScheme(int p_ApprovalSchemeKey, string p_SchemeName, ApprovalGroup p_ApprovalGroup)
		{
			m_ApprovalSchemeKey = p_ApprovalSchemeKey;
			m_SchemeName = p_SchemeName ?? NullDefault.StringDefault;
			m_ApprovalGroup = p_ApprovalGroup;
		}
		#endregion

		#region Properties
		/// <summary>Key of the scheme; 1 when not set.</summary>
		public int ApprovalSchemeKey
		{
			get { return m_ApprovalSchemeKey; }
			set { m_ApprovalSchemeKey = value; }
		}

		/// <summary>Name of the scheme.</summary>
		public string SchemeName
		{
			get { return m_SchemeName; }
			set { m_SchemeName = value ?? NullDefault.StringDefault; }
		}

		/// <summary>The group the scheme belongs to.</summary>
		public IApprovalGroup ApprovalGroup
		{
			get
			{
				if (m_ApprovalGroup == null)
				{
					m_ApprovalGroup = new ApprovalGroup();
				}
				return m_ApprovalGroup;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Loads the first stored scheme (the placeholder excluded, lowest key first) for which the
		/// condition holds, e.g. <c>x =&gt; x.SchemeName == name &amp;&amp; x.ApprovalGroup.ApprovalGroupKey == key</c>;
		/// NoDataFound when none does.
		/// </summary>
		public Result Load(Expression<Func<IApprovalScheme, bool>> p_Condition)
		{
			Result l_r = Result.Success;
			l_r += BillingData.LoadFirst(this, "ApprovalScheme.Load", p_Condition,
				l_Row => new ApprovalScheme(BillingData.ToInt(l_Row["APPROVALSCHEMEKEY"]), BillingData.ToText(l_Row["SCHEMENAME"]),
					new ApprovalGroup(BillingData.ToInt(l_Row["APPROVALGROUPKEY"]), BillingData.ToText(l_Row["APPROVALGROUPNAME"]))),
				l_Scheme =>
				{
					m_ApprovalSchemeKey = l_Scheme.m_ApprovalSchemeKey;
					m_SchemeName = l_Scheme.m_SchemeName;
					m_ApprovalGroup = l_Scheme.m_ApprovalGroup;
				},
				"SELECT S.APPROVALSCHEMEKEY, S.SCHEMENAME, S.APPROVALGROUPKEY, IFNULL(G.APPROVALGROUPNAME, '') AS APPROVALGROUPNAME " +
				"FROM APPROVALSCHEME S LEFT JOIN APPROVALGROUP G ON G.APPROVALGROUPKEY = S.APPROVALGROUPKEY " +
				"WHERE S.APPROVALSCHEMEKEY > @p0 ORDER BY S.APPROVALSCHEMEKEY", BillingData.m_NOTSetKey);
			return l_r;
		}
		#endregion
	}

	/// <summary>One approval level (APPROVALLEVELSETUP): its name and its place in the order.</summary>
	public class ApprovalLevelSetup : IApprovalLevelSetup
	{
		#region Fields
		private int m_ApprovalLevelSetupKey;
		private int m_Order;
		private string m_Name = NullDefault.StringDefault;
		#endregion

		#region Properties
		/// <summary>Key of the level.</summary>
		public int ApprovalLevelSetupKey
		{
			get { return m_ApprovalLevelSetupKey; }
			set { m_ApprovalLevelSetupKey = value; }
		}

		/// <summary>Place of the level; 1 is the first (highest) level.</summary>
		public int Order
		{
			get { return m_Order; }
			set { m_Order = value; }
		}

		/// <summary>Name of the level.</summary>
		public string Name
		{
			get { return m_Name; }
			set { m_Name = value ?? NullDefault.StringDefault; }
		}
		#endregion

		#region Methods
		/// <summary>Fills the level from a row with APPROVALLEVELSETUPKEY, NAME and LEVELORDER; returns the level.</summary>
		internal ApprovalLevelSetup Fill(DataRow p_Row)
		{
			m_ApprovalLevelSetupKey = BillingData.ToInt(p_Row["APPROVALLEVELSETUPKEY"]);
			m_Name = BillingData.ToText(p_Row["NAME"]);
			m_Order = BillingData.ToInt(p_Row["LEVELORDER"]);
			return this;
		}
		#endregion
	}

	/// <summary>The approval levels, in the order <see cref="SetOrderBy"/> asks for.</summary>
	public class ApprovalLevelSetupCollection : BillingCollection<IApprovalLevelSetup>, IApprovalLevelSetupCollection
	{
		#region Constants
		/// <summary>The members a list can be ordered by and their columns.</summary>
		private static readonly Dictionary<string, string> m_ORDERColumns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			{ "Order", "LEVELORDER" },
			{ "Name", "NAME" },
			{ "ApprovalLevelSetupKey", "APPROVALLEVELSETUPKEY" }
		};
		#endregion

		#region Fields
		private string m_OrderBy = "LEVELORDER, APPROVALLEVELSETUPKEY";
		#endregion

		#region Methods
		/// <summary>
		/// Sets the order of the next Load from pairs of member name and OrderByDirection, e.g.
		/// <c>{ "Order", OrderByDirection.Ascending }</c>. A direction named "Descending" sorts
		/// downwards; an unknown member fails with INVALID_ARGUMENT.
		/// </summary>
		public Result SetOrderBy(object[] p_OrderBy)
		{
			Result l_r = Result.Success;
			List<string> l_Terms = new List<string>();
			for (int i = 0; p_OrderBy != null && i < p_OrderBy.Length; i += 2)
			{
				string l_Column;
				if (!m_ORDERColumns.TryGetValue(Converter.CastToString(p_OrderBy[i]), out l_Column))
				{
					l_r += new Result(this, BillingData.m_INVALIDArgument, ResultSeverity.Error, "Approval levels cannot be ordered by " + p_OrderBy[i] + ".");
					return l_r;
				}
				bool l_Descending = i + 1 < p_OrderBy.Length && Converter.CastToString(p_OrderBy[i + 1]) == OrderByDirection.Descending.ToString();
				l_Terms.Add(l_Column + (l_Descending ? " DESC" : " ASC"));
			}
			l_Terms.Add("APPROVALLEVELSETUPKEY");
			m_OrderBy = string.Join(", ", l_Terms);
			return l_r;
		}

		/// <summary>Loads every approval level; NoDataFound when there are none.</summary>
		public Result Load()
		{
			Result l_r = Result.Success;
			l_r += LoadItems("ApprovalLevelSetupCollection.Load", l_Row => new ApprovalLevelSetup().Fill(l_Row),
				"SELECT APPROVALLEVELSETUPKEY, NAME, LEVELORDER FROM APPROVALLEVELSETUP ORDER BY " + m_OrderBy);
			return l_r;
		}
		#endregion
	}

	/// <summary>
	/// The approval amount and co-sign flag of one approval level for one line item setup
	/// (APPROVALLINK), found by the pair of keys.
	/// </summary>
	public class ApprovalLink : IApprovalLink
	{
		#region Fields
		private readonly ApprovalLevelSetup m_ApprovalLevel = new ApprovalLevelSetup();
		private readonly LineItemSetup m_LineItemSetup = new LineItemSetup();
		private decimal m_Amount;
		private bool m_CoSign;
		#endregion

		#region Properties
		/// <summary>The approval level; set its key before LoadByKey.</summary>
		public IApprovalLevelSetup ApprovalLevel
		{
			get { return m_ApprovalLevel; }
		}

		/// <summary>The line item setup; set its key before LoadByKey.</summary>
		public ILineItemSetup LineItemSetup
		{
			get { return m_LineItemSetup; }
		}

		/// <summary>Amount up to which the level approves.</summary>
		public decimal Amount
		{
			get { return m_Amount; }
			set { m_Amount = value; }
		}

		/// <summary>True when the level's approval needs a co-signature.</summary>
		public bool CoSign
		{
			get { return m_CoSign; }
			set { m_CoSign = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Loads the amount and co-sign flag of the level and setup set in <see cref="ApprovalLevel"/>
		/// and <see cref="LineItemSetup"/>; NoDataFound (amount 0, no co-sign) when there is no link.
		/// </summary>
		public Result LoadByKey()
		{
			Result l_r = Result.Success;
			l_r += BillingData.LoadRow(this, "ApprovalLink.LoadByKey", l_Row =>
			{
				m_Amount = BillingData.ToDecimal(l_Row["AMOUNT"]);
				m_CoSign = BillingData.ToBool(l_Row["COSIGN"]);
				m_ApprovalLevel.Fill(l_Row);
			}, () =>
			{
				m_Amount = NullDefault.DecimalDefault;
				m_CoSign = NullDefault.BoolDefault;
			},
				"SELECT A.APPROVALLEVELSETUPKEY, A.AMOUNT, A.COSIGN, IFNULL(V.NAME, '') AS NAME, IFNULL(V.LEVELORDER, 0) AS LEVELORDER " +
				"FROM APPROVALLINK A LEFT JOIN APPROVALLEVELSETUP V ON V.APPROVALLEVELSETUPKEY = A.APPROVALLEVELSETUPKEY " +
				"WHERE A.APPROVALLEVELSETUPKEY = @p0 AND A.LINEITEMSETUPKEY = @p1",
				m_ApprovalLevel.ApprovalLevelSetupKey, m_LineItemSetup.LineItemSetupKey);
			return l_r;
		}
		#endregion
	}

	/// <summary>
	/// A list of approval links the applet fills with Add, then stores: AddApprovalLevels for new
	/// links, UpdateApprovalLevels for links loaded before.
	/// </summary>
	public class ApprovalLinkCollection : BillingCollection<IApprovalLink>, IApprovalLinkCollection
	{
		#region Fields
		private int m_LineItemSetupKey;
		#endregion

		#region Properties
		/// <summary>
		/// Key of the setup the new links belong to; when set (above 0) AddApprovalLevels stores
		/// every link under it, since a new setup gets its key only when it is saved.
		/// </summary>
		public int LineItemSetup
		{
			get { return m_LineItemSetupKey; }
			set { m_LineItemSetupKey = value; }
		}
		#endregion

		#region Methods
		/// <summary>Adds an approval link to the list; anything else fails with INVALID_ARGUMENT.</summary>
		public Result Add(IComponent p_Link)
		{
			Result l_r = Result.Success;
			IApprovalLink l_Link = p_Link as IApprovalLink;
			if (l_Link != null)
			{
				m_Items.Add(l_Link);
			}
			else
			{
				l_r += new Result(this, BillingData.m_INVALIDArgument, ResultSeverity.Error, "Only approval links can be added to an approval link collection.");
			}
			return l_r;
		}

		/// <summary>Empties the list (nothing stored changes).</summary>
		public Result Clear()
		{
			Result l_r = Result.Success;
			m_Items.Clear();
			return l_r;
		}

		/// <summary>
		/// Stores every link of the list as a new link of its level and setup (the setup key of the
		/// collection when set); a link already stored for that pair is replaced.
		/// </summary>
		public Result AddApprovalLevels()
		{
			Result l_r = Result.Success;
			l_r += BillingData.Run(this, "ApprovalLinkCollection.AddApprovalLevels", () =>
			{
				foreach (IApprovalLink l_Link in m_Items)
				{
					if (m_LineItemSetupKey > NullDefault.IntDefault)
					{
						l_Link.LineItemSetup.LineItemSetupKey = m_LineItemSetupKey;
					}
					Database.Execute("INSERT OR REPLACE INTO APPROVALLINK (APPROVALLEVELSETUPKEY, LINEITEMSETUPKEY, AMOUNT, COSIGN) VALUES (@p0, @p1, @p2, @p3)",
						l_Link.ApprovalLevel.ApprovalLevelSetupKey, l_Link.LineItemSetup.LineItemSetupKey, l_Link.Amount, BillingData.FlagValue(l_Link.CoSign));
				}
			});
			return l_r;
		}

		/// <summary>Writes the amount and co-sign flag of every link of the list to its stored link.</summary>
		public Result UpdateApprovalLevels()
		{
			Result l_r = Result.Success;
			l_r += BillingData.Run(this, "ApprovalLinkCollection.UpdateApprovalLevels", () =>
			{
				foreach (IApprovalLink l_Link in m_Items)
				{
					Database.Execute("UPDATE APPROVALLINK SET AMOUNT = @p0, COSIGN = @p1 WHERE APPROVALLEVELSETUPKEY = @p2 AND LINEITEMSETUPKEY = @p3",
						l_Link.Amount, BillingData.FlagValue(l_Link.CoSign), l_Link.ApprovalLevel.ApprovalLevelSetupKey, l_Link.LineItemSetup.LineItemSetupKey);
				}
			});
			return l_r;
		}
		#endregion
	}
}
