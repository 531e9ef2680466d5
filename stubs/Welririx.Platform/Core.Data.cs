using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Configuration;
using Welririx.Core.Data;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Core.Data
{
	public enum ComparisonOperator
	{
		Equal,
		Greater,
		GreaterOrEqual,
		Is,
		IsNot,
		In,
		NotIn,
		Contains,
	}

	public enum Concatinator
	{
		And,
		Or,
	}

	public abstract class DBOperative
	{
	}

	public class DBOperativeCollection
	{
		public DBOperativeCollection() { }
		public int Count { get { throw new NotImplementedException(); } }
		public void Add(DBOperative p0) { }
	}

	public class IDOpFreeForm : Welririx.Core.Data.DBOperative
	{
		public IDOpFreeForm(string p0) { }
	}

	public class IDOpNestCollection : Welririx.Core.Data.DBOperative
	{
		public IDOpNestCollection(DBOperativeCollection p0, Concatinator p1, Concatinator p2) { }
	}

	public class IDOperativeByCommonID : Welririx.Core.Data.DBOperative
	{
		public IDOperativeByCommonID(string p0, string p1, ComparisonOperator p2, object p3) { }
	}

	public enum OrderByDirection
	{
		Ascending,
	}

}
