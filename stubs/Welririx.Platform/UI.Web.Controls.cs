// Stand-in for the Welririx web controls: plain Web Forms controls that render themselves and
// raise the applet method their markup names in the "Event" attribute by an ordinary postback.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	/// <summary>A control whose value and looks the platform keeps between requests.</summary>
	internal interface IStatefulControl
	{
		object SaveValue();
		void LoadValue(object p_Value);
		/// <summary>Takes the posted form value, if the control was posted.</summary>
		void LoadPosted(HttpRequest p_Request);
	}

	internal static class Html
	{
		public static string PostBack(Control p_Control, string p_Argument)
		{
			return p_Control.Page.ClientScript.GetPostBackClientHyperlink(p_Control, p_Argument);
		}

		public static void Link(HtmlTextWriter p_Writer, Control p_Control, string p_Argument, string p_Text)
		{
			p_Writer.Write("<a href=\"" + HttpUtility.HtmlAttributeEncode(PostBack(p_Control, p_Argument)) + "\">" + HttpUtility.HtmlEncode(p_Text) + "</a> ");
		}

		public static void Label(HtmlTextWriter p_Writer, Control p_Control, string p_Text)
		{
			if (!string.IsNullOrEmpty(p_Text))
				p_Writer.Write("<label for=\"" + p_Control.ClientID + "\">" + HttpUtility.HtmlEncode(p_Text) + "</label> ");
		}

		public static void Message(HtmlTextWriter p_Writer, WebControl p_Control)
		{
			string l_Msg = p_Control.Attributes["ValidationMessage"];
			if (!string.IsNullOrEmpty(l_Msg))
				p_Writer.Write(" <span class=\"validation\" id=\"" + p_Control.ClientID + "_msg\">" + HttpUtility.HtmlEncode(l_Msg) + "</span>");
		}
	}

	public class Button : System.Web.UI.WebControls.Button, IStatefulControl
	{
		public int ViewAccessId { get; set; }

		public Button() { UseSubmitBehavior = false; }

		object IStatefulControl.SaveValue() { return ViewAccessId; }
		void IStatefulControl.LoadValue(object p_Value) { ViewAccessId = (int)p_Value; }
		void IStatefulControl.LoadPosted(HttpRequest p_Request) { }

		protected override void Render(HtmlTextWriter p_Writer)
		{
			if (ViewAccessId == 0 || Welririx.Core.Security.UserSecurityService.CurrentUser.HasAccess(ViewAccessId))
				Write(p_Writer, this, Text);
		}

		internal static void Write(HtmlTextWriter p_Writer, WebControl p_Control, string p_Text)
		{
			p_Writer.Write("<input type=\"button\" id=\"" + p_Control.ClientID + "\" value=\"" + HttpUtility.HtmlAttributeEncode(p_Text) + "\"" +
				(p_Control.Enabled ? " onclick=\"" + HttpUtility.HtmlAttributeEncode(Html.PostBack(p_Control, "")) + "\"" : " disabled=\"disabled\"") + " /> ");
		}
	}

	public class CheckBox : System.Web.UI.WebControls.CheckBox, IStatefulControl
	{
		public bool IsVisible { get { return Visible; } set { Visible = value; } }

		protected override void OnPreRender(EventArgs e)
		{
			AutoPostBack = !string.IsNullOrEmpty(Attributes["Event"]);
			base.OnPreRender(e);
		}

		/// <summary>Whether the page last sent showed the box: only a shown box posts its unticked state by its absence.</summary>
		private bool m_Shown;

		object IStatefulControl.SaveValue() { return new object[] { Checked, m_Shown }; }
		void IStatefulControl.LoadValue(object p_Value) { Checked = (bool)((object[])p_Value)[0]; m_Shown = (bool)((object[])p_Value)[1]; }
		void IStatefulControl.LoadPosted(HttpRequest p_Request)
		{
			if (p_Request.Form[UniqueID] != null || m_Shown && Enabled && Visible && p_Request.Form["__EVENTTARGET"] != null)
				Checked = p_Request.Form[UniqueID] != null;
			m_Shown = false;
		}

		protected override void Render(HtmlTextWriter p_Writer)
		{
			m_Shown = true;
			base.Render(p_Writer);
			Html.Message(p_Writer, this);
		}
	}

	public abstract class PageCommand
	{
		internal abstract void Apply(Page p_Page);
	}

	public class CmdAddDropDownSelection : PageCommand
	{
		private readonly string m_Id, m_Text, m_Value;
		public CmdAddDropDownSelection(string p_Id, string p_Text, string p_Value) { m_Id = p_Id; m_Text = p_Text; m_Value = p_Value; }
		internal override void Apply(Page p_Page) { (p_Page.FindById(m_Id) as DropDownBox)?.Items.Add(new DropDownItem(m_Text, m_Value)); }
	}

	public class CmdAddTreeContextMenuCommands : PageCommand
	{
		private readonly string m_Tree, m_Node; private readonly MenuCommandCollection m_Menu;
		public CmdAddTreeContextMenuCommands(string p_Tree, string p_Node, bool p_Replace, MenuCommandCollection p_Menu) { m_Tree = p_Tree; m_Node = p_Node; m_Menu = p_Menu; }
		internal override void Apply(Page p_Page)
		{
			TreeNodeWeb l_Node = (p_Page.FindById(m_Tree) as Tree)?.Find(m_Node);
			if (l_Node != null)
				l_Node.ContextMenu.Items = m_Menu.Items.ToList();
		}
	}

	public class CmdAddTreeNode : PageCommand
	{
		private readonly string m_Tree, m_Parent; private readonly TreeNodeWeb m_Node;
		public CmdAddTreeNode(string p_Tree, string p_Parent, TreeNodeWeb p_Node) { m_Tree = p_Tree; m_Parent = p_Parent; m_Node = p_Node; }
		internal override void Apply(Page p_Page)
		{
			Tree l_Tree = p_Page.FindById(m_Tree) as Tree;
			TreeNodeWeb l_Parent = l_Tree?.Find(m_Parent);
			if (l_Parent == null && l_Tree != null)
				l_Tree.Find("Root").Children.Add(l_Parent = new TreeNodeWeb(m_Parent, m_Parent) { MightHaveChildren = true });
			if (l_Parent != null)
			{
				l_Parent.Children.RemoveAll(n => n.Id == m_Node.Id);
				l_Parent.Children.Add(m_Node);
			}
		}
	}

	public class CmdClearDropDownBox : PageCommand
	{
		private readonly string m_Id;
		public CmdClearDropDownBox(string p_Id) { m_Id = p_Id; }
		internal override void Apply(Page p_Page) { (p_Page.FindById(m_Id) as DropDownBox)?.Items.Clear(); }
	}

	public class CmdResetNode : PageCommand
	{
		private readonly string m_Tree, m_Node;
		public CmdResetNode(string p_Tree, string p_Node) { m_Tree = p_Tree; m_Node = p_Node; }
		internal override void Apply(Page p_Page) { (p_Page.FindById(m_Tree) as Tree)?.Find(m_Node)?.Children.Clear(); }
	}

	/// <summary>Sets Visible (any spelling), Enabled, Checked or Required of a control.</summary>
	public class CmdSetControlAttribute : PageCommand
	{
		private readonly string m_Id, m_Attribute; private readonly bool m_Value;
		public CmdSetControlAttribute(string p_Id, string p_Attribute, bool p_Value) { m_Id = p_Id; m_Attribute = p_Attribute; m_Value = p_Value; }
		internal override void Apply(Page p_Page)
		{
			Control l_Control = p_Page.FindById(m_Id);
			switch (m_Attribute.ToLowerInvariant())
			{
				case "visible": case "isvisible": if (l_Control != null) l_Control.Visible = m_Value; break;
				case "enabled": if (l_Control is WebControl) ((WebControl)l_Control).Enabled = m_Value; break;
				case "checked": if (l_Control is System.Web.UI.WebControls.CheckBox) ((System.Web.UI.WebControls.CheckBox)l_Control).Checked = m_Value; break;
				default: if (l_Control is WebControl) ((WebControl)l_Control).Attributes[m_Attribute] = m_Value.ToString(); break;
			}
		}
	}

	public class CmdSetControlValue : PageCommand
	{
		private readonly string m_Id, m_Value;
		public CmdSetControlValue(string p_Id, string p_Value) { m_Id = p_Id; m_Value = p_Value; }
		internal override void Apply(Page p_Page) { p_Page.SetValue(p_Page.FindById(m_Id), m_Value); }
	}

	public class CmdSetDropDownBoxSelectedValue : PageCommand
	{
		private readonly string m_Id, m_Value;
		public CmdSetDropDownBoxSelectedValue(string p_Id, string p_Value) { m_Id = p_Id; m_Value = p_Value; }
		internal override void Apply(Page p_Page) { DropDownBox l_Box = p_Page.FindById(m_Id) as DropDownBox; if (l_Box != null) l_Box.SelectedValue = m_Value; }
	}

	/// <summary>Shows a validation message beside its control.</summary>
	public class CmdSetValidationMsg : PageCommand
	{
		private readonly string m_Id, m_Message;
		public CmdSetValidationMsg(string p_Id, string p_Message) { m_Id = p_Id; m_Message = p_Message; }
		internal override void Apply(Page p_Page)
		{
			WebControl l_Control = p_Page.FindById(m_Id) as WebControl;
			if (l_Control != null)
				l_Control.Attributes["ValidationMessage"] = m_Message;
			else
				p_Page.Messages.Add(m_Message);
		}
	}

	/// <summary>A message box; its buttons post their answer to the applet's callback. A question asks Yes or No; the button argument is the default one.</summary>
	public class CmdShowMessageBox : PageCommand
	{
		public enum MessageBoxButton { OK, Yes, No, Cancel, OKCancel }
		public enum MessageBoxType { Information, Warning, Question, YesNo }

		internal readonly string Text;
		internal readonly string[] Buttons;

		internal CmdShowMessageBox(string p_Text, MessageBoxType p_Type, MessageBoxButton p_Default)
		{
			Text = p_Text;
			Buttons = p_Type == MessageBoxType.YesNo || p_Type == MessageBoxType.Question ? new[] { "Yes", "No" } : new[] { "OK" };
		}

		internal override void Apply(Page p_Page) { p_Page.MessageBox = this; }
	}

	public class DropDownItem
	{
		public string Text { get; }
		public string Value { get; }
		public DropDownItem(string p_Text, string p_Value) { Text = p_Text; Value = p_Value; }
		public DropDownItem(string p_Text, string p_Value, string p_Tip) : this(p_Text, p_Value) { }
	}

	public class DropDownBox : WebControl, IStatefulControl
	{
		public List<DropDownItem> Items { get; private set; } = new List<DropDownItem>();
		public string LabelText { get; set; }
		private string m_Selected;

		public DropDownBox() : base(HtmlTextWriterTag.Select) { }

		public string SelectedValue
		{
			get { return m_Selected ?? Items.Select(i => i.Value).FirstOrDefault(); }
			set { m_Selected = value; }
		}

		/// <summary>Selects the item with this value.</summary>
		public string SelectedItem { get { return SelectedValue; } set { SelectedValue = value; } }

		public int SelectedIndex
		{
			get { return Items.FindIndex(i => i.Value == SelectedValue); }
			set { m_Selected = value >= 0 && value < Items.Count ? Items[value].Value : null; }
		}

		object IStatefulControl.SaveValue() { return new object[] { Items.ToList(), m_Selected }; }
		void IStatefulControl.LoadValue(object p_Value) { object[] l_V = (object[])p_Value; Items = ((List<DropDownItem>)l_V[0]).ToList(); m_Selected = (string)l_V[1]; }
		void IStatefulControl.LoadPosted(HttpRequest p_Request) { if (p_Request.Form[UniqueID] != null) m_Selected = p_Request.Form[UniqueID]; }

		protected override void Render(HtmlTextWriter p_Writer)
		{
			Html.Label(p_Writer, this, LabelText);
			p_Writer.Write("<select id=\"" + ClientID + "\" name=\"" + UniqueID + "\"" + (Enabled ? "" : " disabled=\"disabled\"") +
				(string.IsNullOrEmpty(Attributes["Event"]) ? "" : " onchange=\"" + HttpUtility.HtmlAttributeEncode(Html.PostBack(this, "")) + "\"") + ">");
			foreach (DropDownItem l_Item in Items)
				p_Writer.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(l_Item.Value) + "\"" + (l_Item.Value == SelectedValue ? " selected=\"selected\"" : "") + ">" + HttpUtility.HtmlEncode(l_Item.Text) + "</option>");
			p_Writer.Write("</select>");
			Html.Message(p_Writer, this);
		}
	}

	public class EditBox : TextBox, IStatefulControl
	{
		public enum TextFormats { Text, Numeric, Date }

		/// <summary>A date as a date box shows it: yyyy-MM-dd, empty for DateTime.MinValue.</summary>
		internal static string DateText(DateTime p_Date)
		{
			return p_Date == DateTime.MinValue ? "" : p_Date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>The typed value: a date box gives a DateTime (DateTime.MinValue when empty), a numeric box a decimal (0 when empty).</summary>
		internal object Value
		{
			get
			{
				DateTime l_Date;
				decimal l_Number;
				if (FormatType == TextFormats.Numeric)
					return string.IsNullOrWhiteSpace(Text) ? 0m : decimal.TryParse(Text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out l_Number) ? (object)l_Number : Text;
				if (FormatType != TextFormats.Date)
					return Text;
				if (string.IsNullOrWhiteSpace(Text))
					return DateTime.MinValue;
				return DateTime.TryParse(Text, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out l_Date) ? (object)l_Date : Text;
			}
		}
		public TextFormats FormatType { get; set; }
		public Unit LabelOffset { get; set; }
		public bool HasPopupButton { get; set; }
		public int DecimalPlaces { get; set; }
		public string LabelText { get; set; }
		public string LabelTip { get; set; }
		public string Left { get; set; }
		public string Moniker { get; set; }
		public string RangeMinValid { get; set; }

		object IStatefulControl.SaveValue() { return new object[] { Text, HasPopupButton, MaxLength, Attributes["Required"] }; }
		void IStatefulControl.LoadValue(object p_Value)
		{
			object[] l_V = (object[])p_Value;
			Text = (string)l_V[0];
			HasPopupButton = (bool)l_V[1];
			MaxLength = (int)l_V[2];
			if (l_V[3] != null) Attributes["Required"] = (string)l_V[3];
		}
		void IStatefulControl.LoadPosted(HttpRequest p_Request) { if (p_Request.Form[UniqueID] != null) Text = p_Request.Form[UniqueID]; }

		protected override void OnPreRender(EventArgs e)
		{
			AutoPostBack = !string.IsNullOrEmpty(Attributes["Event"]);
			base.OnPreRender(e);
		}

		protected override void Render(HtmlTextWriter p_Writer)
		{
			Html.Label(p_Writer, this, LabelText);
			base.Render(p_Writer);
			if (HasPopupButton && Enabled && !string.IsNullOrEmpty(Attributes["PopupEvent"]))
				Html.Link(p_Writer, this, "popup", "...");
			Html.Message(p_Writer, this);
		}
	}

	public class GridColumn : WebControl, IStatefulControl
	{
		object IStatefulControl.SaveValue() { return HideAlways; }
		void IStatefulControl.LoadValue(object p_Value) { HideAlways = (bool)p_Value; }
		void IStatefulControl.LoadPosted(HttpRequest p_Request) { }

		public bool HideAlways { get; set; }
		public string Text { get; set; }
		private string m_DataField;
		public string DataField { get { return m_DataField ?? ID; } set { m_DataField = value; } }
	}

	public class GridColumnCollection
	{
		private readonly List<GridColumn> m_Columns;
		internal GridColumnCollection(IEnumerable<GridColumn> p_Columns) { m_Columns = p_Columns.ToList(); }
		public GridColumn this[string p_Id] { get { return m_Columns.FirstOrDefault(c => c.ID == p_Id || c.DataField == p_Id); } }
		internal List<GridColumn> List { get { return m_Columns; } }
	}

	/// <summary>
	/// A grid over a DataTable. Command columns (GridColumn with an Event) post "key|Event" for
	/// their row; the grid's own Event is its double-click; a row's radio button selects it.
	/// </summary>
	[ParseChildren(false)]
	public class Grid : WebControl, IStatefulControl
	{
		internal DataTable Data = new DataTable();
		internal string SelectedKey;
		/// <summary>The editor row's cell texts by column id.</summary>
		internal Dictionary<string, string> Editor = new Dictionary<string, string>();
		public int AddAccessID { get; set; }
		public int DeleteAccessID { get; set; }
		public int EditAccessID { get; set; }
		public string KeyColumn { get; set; }

		public Grid() : base(HtmlTextWriterTag.Table) { }

		public GridColumnCollection Columns { get { return new GridColumnCollection(Controls.OfType<GridColumn>()); } }

		public Result AddData(DataTable p_Data) { return AddData(p_Data, false); }

		/// <summary>Shows these rows (added to the rows shown when p_Append, else in their place); the editor row is emptied.</summary>
		public Result AddData(DataTable p_Data, bool p_Append)
		{
			if (!p_Append || Data.Columns.Count == 0)
				Data = p_Data.Copy();
			else
				Data.Merge(p_Data);
			Editor.Clear();
			return Result.Success;
		}

		/// <summary>Sets a cell of the editor row.</summary>
		internal void SetSelectedCell(string p_Column, object p_Value)
		{
			GridColumn l_Column = Columns[p_Column];
			Editor[l_Column == null ? p_Column : l_Column.ID] = p_Value.CastToString();
		}

		private bool IsCommand(GridColumn p_Column) { return !string.IsNullOrEmpty(p_Column.Attributes["Event"]); }

		internal string KeyField { get { GridColumn l_Key = Columns[KeyColumn ?? ""]; return l_Key != null ? l_Key.DataField : KeyColumn; } }

		/// <summary>After a delete command column's event (Delete="true") succeeded, the row it was raised for goes.</summary>
		internal void RemoveIfDeleteCommand(string p_Event, string p_Key)
		{
			if (!Columns.List.Any(c => c.Attributes["Event"] == p_Event && c.Attributes["Delete"] == "true"))
				return;
			DataRow l_Row = Data.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && KeyOf(r) == p_Key);
			if (l_Row != null)
				Data.Rows.Remove(l_Row);
		}

		internal string KeyOf(DataRow p_Row)
		{
			string l_Field = KeyField;
			return l_Field != null && Data.Columns.Contains(l_Field) ? p_Row[l_Field].CastToString() : Data.Rows.IndexOf(p_Row).ToString();
		}

		/// <summary>The grid's rows as a GridState, with the selected row.</summary>
		/// <remarks>
		/// The editor row is the added row; the selected row with the editor's non-empty cells over
		/// it is the updated row, and its key the deleted key, for the grid's commands to read.
		/// </remarks>
		internal GridState State()
		{
			GridState l_State = new GridState(Columns) { Owner = this };
			l_State.Data = Data;
			l_State.Select(SelectedKey, KeyField);
			DataTable l_EditorTable = new DataTable();
			foreach (GridColumn l_Column in Columns.List.Where(c => !IsCommand(c) && !l_EditorTable.Columns.Contains(c.DataField)))
				l_EditorTable.Columns.Add(l_Column.DataField);
			DataRow l_Editor = l_EditorTable.NewRow();
			foreach (GridColumn l_Column in Columns.List.Where(c => !IsCommand(c)))
			{
				string l_Text;
				if (Editor.TryGetValue(l_Column.ID, out l_Text))
					l_Editor[l_Column.DataField] = l_Text;
			}
			if (Editor.Values.Any(v => !string.IsNullOrEmpty(v)))
				l_State.AddedRows.Add(new GridState.GridRow(l_State, l_Editor));
			DataRow l_Selected = Data.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && KeyOf(r) == SelectedKey);
			if (l_Selected != null)
			{
				DataRow l_Updated = Data.NewRow();
				l_Updated.ItemArray = l_Selected.ItemArray;
				foreach (GridColumn l_Column in Columns.List.Where(c => !IsCommand(c) && Data.Columns.Contains(c.DataField) && c.DataField != KeyField))
				{
					string l_Text;
					if (Editor.TryGetValue(l_Column.ID, out l_Text) && l_Text != "")
						try { l_Updated[l_Column.DataField] = Convert.ChangeType(l_Text, Data.Columns[l_Column.DataField].DataType, System.Globalization.CultureInfo.InvariantCulture); }
						catch (FormatException) { }
				}
				l_State.UpdatedRows.Add(new GridState.GridRow(l_State, l_Updated));
				l_State.DeletedKeys.Add(KeyField != null && Data.Columns.Contains(KeyField) ? l_Selected[KeyField] : SelectedKey);
			}
			return l_State;
		}

		object IStatefulControl.SaveValue() { return new object[] { Data, SelectedKey, Editor }; }
		void IStatefulControl.LoadValue(object p_Value) { object[] l_V = (object[])p_Value; Data = (DataTable)l_V[0]; SelectedKey = (string)l_V[1]; Editor = new Dictionary<string, string>((Dictionary<string, string>)l_V[2]); }
		void IStatefulControl.LoadPosted(HttpRequest p_Request)
		{
			if (p_Request.Form[UniqueID] != null)
				SelectedKey = p_Request.Form[UniqueID];
			foreach (GridColumn l_Column in Columns.List.Where(c => !IsCommand(c)))
				if (p_Request.Form[UniqueID + "$edit$" + l_Column.ID] != null)
					Editor[l_Column.ID] = p_Request.Form[UniqueID + "$edit$" + l_Column.ID];
		}

		protected override void Render(HtmlTextWriter p_Writer)
		{
			List<GridColumn> l_Columns = Columns.List.Where(c => !c.HideAlways && c.Visible).ToList();
			p_Writer.Write("<table id=\"" + ClientID + "\" border=\"1\"><tr><th></th>");
			foreach (GridColumn l_Column in l_Columns)
				p_Writer.Write("<th>" + HttpUtility.HtmlEncode(l_Column.Text) + "</th>");
			p_Writer.Write("</tr>");
			foreach (DataRow l_Row in Data.Rows)
			{
				if (l_Row.RowState == DataRowState.Deleted)
					continue;
				string l_Key = KeyOf(l_Row);
				p_Writer.Write("<tr><td><input type=\"radio\" name=\"" + UniqueID + "\" value=\"" + HttpUtility.HtmlAttributeEncode(l_Key) + "\"" + (l_Key == SelectedKey ? " checked=\"checked\"" : "") + " />");
				if (!string.IsNullOrEmpty(Attributes["Event"]))
					Html.Link(p_Writer, this, l_Key + "|" + Attributes["Event"], "open");
				p_Writer.Write("</td>");
				foreach (GridColumn l_Column in l_Columns)
				{
					p_Writer.Write("<td>");
					if (!string.IsNullOrEmpty(l_Column.Attributes["Event"]))
						Html.Link(p_Writer, this, l_Key + "|" + l_Column.Attributes["Event"], l_Column.Text);
					else if (Data.Columns.Contains(l_Column.DataField))
						p_Writer.Write(HttpUtility.HtmlEncode(l_Row[l_Column.DataField].CastToString()));
					p_Writer.Write("</td>");
				}
				p_Writer.Write("</tr>");
			}
			if (Columns.List.Any(IsCommand))
			{
				p_Writer.Write("<tr><td></td>");
				foreach (GridColumn l_Column in l_Columns)
				{
					string l_Text;
					Editor.TryGetValue(l_Column.ID, out l_Text);
					p_Writer.Write(IsCommand(l_Column) ? "<td></td>" : "<td><input type=\"text\" name=\"" + UniqueID + "$edit$" + l_Column.ID + "\" value=\"" + HttpUtility.HtmlAttributeEncode(l_Text) + "\" />");
					if (!string.IsNullOrEmpty(l_Column.Attributes["PopupEvent"]))
						Html.Link(p_Writer, this, "!" + l_Column.ID, "...");
					p_Writer.Write(IsCommand(l_Column) ? "" : "</td>");
				}
				p_Writer.Write("</tr>");
			}
			p_Writer.Write("</table>");
		}
	}

	/// <summary>The rows of a grid as the applets read them.</summary>
	public class GridState
	{
		public class GridCell
		{
			public object Value { get; internal set; }
		}

		public class GridCellCollection
		{
			private readonly GridState m_State; private readonly DataRow m_Row;
			internal GridCellCollection(GridState p_State, DataRow p_Row) { m_State = p_State; m_Row = p_Row; }

			public GridCell this[int p_Index] { get { return new GridCell { Value = m_Row[p_Index] is DBNull ? null : m_Row[p_Index] }; } }

			public GridCell this[string p_Name]
			{
				get
				{
					GridColumn l_Column = m_State.Columns[p_Name];
					string l_Field = l_Column != null && m_Row.Table.Columns.Contains(l_Column.DataField) ? l_Column.DataField : p_Name;
					return new GridCell { Value = m_Row.Table.Columns.Contains(l_Field) && !(m_Row[l_Field] is DBNull) ? m_Row[l_Field] : null };
				}
			}
		}

		public class GridRow
		{
			internal readonly DataRow Row;
			internal GridRow(GridState p_State, DataRow p_Row) { Row = p_Row; Cells = new GridCellCollection(p_State, p_Row); }
			public GridCellCollection Cells { get; }
		}

		internal DataTable Data = new DataTable();
		internal Grid Owner;

		public GridState() : this(new GridColumnCollection(new GridColumn[0])) { }
		internal GridState(GridColumnCollection p_Columns) { Columns = p_Columns; }

		public GridColumnCollection Columns { get; }
		public List<GridRow> Rows { get { return Data.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).Select(r => new GridRow(this, r)).ToList(); } }
		public List<GridRow> AddedRows { get; } = new List<GridRow>();
		public List<GridRow> SelectedRows { get; } = new List<GridRow>();
		public List<GridRow> UpdatedRows { get; } = new List<GridRow>();
		public List<object> DeletedKeys { get; } = new List<object>();
		public object SelectedKey { get; internal set; }

		public Result AddData(DataTable p_Data) { return AddData(p_Data, false); }

		/// <summary>Shows these rows in the grid the state was read from.</summary>
		public Result AddData(DataTable p_Data, bool p_Append)
		{
			if (Owner != null)
			{
				Owner.AddData(p_Data, p_Append);
				Data = Owner.Data;
			}
			else if (!p_Append || Data.Columns.Count == 0)
				Data = p_Data.Copy();
			else
				Data.Merge(p_Data);
			return Result.Success;
		}

		/// <summary>Marks the row with this key (first column by default) as selected.</summary>
		internal void Select(string p_Key, string p_KeyField = null)
		{
			SelectedRows.Clear();
			SelectedKey = null;
			if (p_Key == null)
				return;
			foreach (DataRow l_Row in Data.Rows)
			{
				string l_Key = p_KeyField != null && Data.Columns.Contains(p_KeyField) ? l_Row[p_KeyField].CastToString() : Data.Rows.IndexOf(l_Row).ToString();
				if (l_Key == p_Key)
				{
					SelectedRows.Add(new GridRow(this, l_Row));
					SelectedKey = p_Key;
				}
			}
		}

		/// <summary>Sets a cell of the grid's editor row ("_EDITOR_RECORD_").</summary>
		public Result SetCellValue(string p_Key, GridColumn p_Column, object p_Value)
		{
			if (p_Column != null && Owner != null)
				Owner.Editor[p_Column.ID] = p_Value.CastToString();
			return Result.Success;
		}
	}

	public class GroupArea : Panel
	{
		public string Text { get; set; }
		public PositionedControlCollection PositionedControls { get { return new PositionedControlCollection(this); } }

		protected override void RenderContents(HtmlTextWriter p_Writer)
		{
			if (!string.IsNullOrEmpty(Text))
				p_Writer.Write("<b>" + HttpUtility.HtmlEncode(Text) + "</b><br/>");
			base.RenderContents(p_Writer);
		}
	}

	public class GroupBox : GroupArea { }

	public class HTMLComments : WebControl, IStatefulControl
	{
		public string Text { get; set; }
		object IStatefulControl.SaveValue() { return Text; }
		void IStatefulControl.LoadValue(object p_Value) { Text = (string)p_Value; }
		void IStatefulControl.LoadPosted(HttpRequest p_Request) { if (p_Request.Form[UniqueID] != null) Text = p_Request.Form[UniqueID]; }
		protected override void Render(HtmlTextWriter p_Writer)
		{
			p_Writer.Write("<textarea id=\"" + ClientID + "\" name=\"" + UniqueID + "\"" + (Enabled ? "" : " disabled=\"disabled\"") + ">" + HttpUtility.HtmlEncode(Text) + "</textarea>");
		}
	}

	public class Label : System.Web.UI.WebControls.Label { }

	public class MenuCommand
	{
		public string Text { get; }
		public string EventName { get; }
		public MenuCommand(string p_Text, string p_EventName) { Text = p_Text; EventName = p_EventName; }
	}

	public class MenuCommandCollection
	{
		internal List<MenuCommand> Items = new List<MenuCommand>();
		public void Add(MenuCommand p_Command) { Items.Add(p_Command); }
	}

	public class NavigationBar : WebControl
	{
		public string Text { get; set; }
		protected override void Render(HtmlTextWriter p_Writer) { p_Writer.Write("<h3>" + HttpUtility.HtmlEncode(Text ?? Page.Title) + "</h3>"); }
	}

	public class PositionedControlCollection
	{
		private readonly Control m_Owner;
		internal PositionedControlCollection(Control p_Owner) { m_Owner = p_Owner; }
		/// <summary>Adds a control on row p_Row, column p_Column (laid out in order).</summary>
		public void AddAtPosition(Control p_Control, int p_Row, int p_Column)
		{
			Add(m_Owner, p_Control);
			Page l_Page = (Page)m_Owner.Page;
			l_Page.Applet.Positioned.RemoveAll(p => p[1] == m_Owner.UniqueID && p[3] == p_Control.ID);
			l_Page.Applet.Positioned.Add(new[] { l_Page.Key, m_Owner.UniqueID, p_Control.GetType().FullName, p_Control.ID,
				(p_Control as EditBox)?.LabelText ?? (p_Control as System.Web.UI.WebControls.CheckBox)?.Text, ((WebControl)p_Control).ToolTip, (p_Control as EditBox)?.FormatType.ToString() });
		}

		internal static void Add(Control p_Owner, Control p_Control)
		{
			p_Owner.Controls.Add(p_Control);
			p_Owner.Controls.Add(new LiteralControl(" "));
		}

		/// <summary>Makes again a control added in code on an earlier request.</summary>
		internal static void Restore(Control p_Owner, string[] p_Entry)
		{
			WebControl l_Control = (WebControl)Activator.CreateInstance(typeof(PositionedControlCollection).Assembly.GetType(p_Entry[2]));
			l_Control.ID = p_Entry[3];
			l_Control.ToolTip = p_Entry[5];
			if (l_Control is EditBox)
			{
				((EditBox)l_Control).LabelText = p_Entry[4];
				((EditBox)l_Control).FormatType = (EditBox.TextFormats)Enum.Parse(typeof(EditBox.TextFormats), p_Entry[6]);
			}
			if (l_Control is System.Web.UI.WebControls.CheckBox) ((System.Web.UI.WebControls.CheckBox)l_Control).Text = p_Entry[4];
			Add(p_Owner, l_Control);
		}
	}

	/// <summary>Search criteria; its edit boxes, check boxes and drop-downs are named SearchEdit_, SearchCheck_, SearchCombo_ + id.</summary>
	public class SearchGridLayout : Panel
	{
		protected override void OnInit(EventArgs e)
		{
			foreach (Control l_Control in Controls)
			{
				string l_Prefix = l_Control is EditBox ? "SearchEdit_" : l_Control is System.Web.UI.WebControls.CheckBox ? "SearchCheck_" : l_Control is DropDownBox ? "SearchCombo_" : null;
				if (l_Prefix != null && !l_Control.ID.StartsWith(l_Prefix))
					l_Control.ID = l_Prefix + l_Control.ID;
			}
			base.OnInit(e);
		}
	}

	public class TabPage : Panel
	{
		public string Text { get; set; }
	}

	/// <summary>Tab headers post the tab page id to the tab page's Event; only the selected page shows.</summary>
	[ParseChildren(false)]
	public class TabPane : WebControl, IStatefulControl
	{
		internal string SelectedTab;
		public TabPane() : base(HtmlTextWriterTag.Div) { }

		object IStatefulControl.SaveValue() { return SelectedTab; }
		void IStatefulControl.LoadValue(object p_Value) { SelectedTab = (string)p_Value; }
		void IStatefulControl.LoadPosted(HttpRequest p_Request) { }

		protected override void RenderContents(HtmlTextWriter p_Writer)
		{
			foreach (TabPage l_Tab in Controls.OfType<TabPage>())
				if (l_Tab.ID == SelectedTab)
					p_Writer.Write("<b>[" + HttpUtility.HtmlEncode(l_Tab.Text) + "]</b> ");
				else
					Html.Link(p_Writer, this, l_Tab.ID, l_Tab.Text);
			foreach (TabPage l_Tab in Controls.OfType<TabPage>())
				if (l_Tab.ID == SelectedTab)
					l_Tab.RenderControl(p_Writer);
		}
	}

	public class TreeNodeWeb
	{
		public string Id { get; }
		public string Text { get; }
		public MenuCommandCollection ContextMenu { get; } = new MenuCommandCollection();
		public bool MightHaveChildren { get; set; }
		public string IconUrl { get; set; }
		internal List<TreeNodeWeb> Children = new List<TreeNodeWeb>();

		public TreeNodeWeb(string p_Id, string p_Text) { Id = p_Id; Text = p_Text; }

		internal TreeNodeWeb Find(string p_Id)
		{
			return Id == p_Id ? this : Children.Select(c => c.Find(p_Id)).FirstOrDefault(n => n != null);
		}
	}

	/// <summary>The tree node an event was raised for.</summary>
	public class TreeSelectionState
	{
		public string ActionNodeId { get; internal set; }
	}

	/// <summary>
	/// A tree whose nodes the applet adds by commands. "+" on a node raises the tree's Event for
	/// it; a context-menu entry posts "nodeId|EventName".
	/// </summary>
	public class Tree : WebControl, IStatefulControl
	{
		internal TreeNodeWeb Root;
		internal string ActionNodeId;
		public string RootText { get; set; }

		public Tree() : base(HtmlTextWriterTag.Div) { }

		internal TreeNodeWeb Find(string p_Id) { return RootNode.Find(p_Id); }
		private TreeNodeWeb RootNode { get { return Root ?? (Root = new TreeNodeWeb("Root", RootText ?? "Root") { MightHaveChildren = true }); } }

		object IStatefulControl.SaveValue() { return RootNode; }
		void IStatefulControl.LoadValue(object p_Value) { Root = (TreeNodeWeb)p_Value; }
		void IStatefulControl.LoadPosted(HttpRequest p_Request) { }

		protected override void RenderContents(HtmlTextWriter p_Writer) { Write(p_Writer, RootNode); }

		private void Write(HtmlTextWriter p_Writer, TreeNodeWeb p_Node)
		{
			p_Writer.Write("<ul><li id=\"" + ClientID + "_" + HttpUtility.HtmlAttributeEncode(p_Node.Id) + "\">");
			if (p_Node.MightHaveChildren)
				Html.Link(p_Writer, this, p_Node.Id, "+");
			p_Writer.Write(HttpUtility.HtmlEncode(p_Node.Text) + " ");
			foreach (MenuCommand l_Command in p_Node.ContextMenu.Items)
				Html.Link(p_Writer, this, p_Node.Id + "|" + l_Command.EventName, "[" + l_Command.Text + "]");
			foreach (TreeNodeWeb l_Child in p_Node.Children)
				Write(p_Writer, l_Child);
			p_Writer.Write("</li></ul>");
		}
	}

	public class UserControlContainer : PlaceHolder { }
}
