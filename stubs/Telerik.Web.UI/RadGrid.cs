// Stands in for Telerik.Web.UI's RadGrid (commercial, not served by any registry): a table of the bound
// rows with the declared columns, a data key per row, row selection kept in a posted hidden field, and
// Edit, Sort, Filter and button-column commands posted back to the grid and raised as ItemCommand.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>
    /// Renders a plain table with no paging and no NeedDataSource event, unlike Telerik's grid. For
    /// Sort and Filter to rebind, the page must have set DataSource again by the time the postback
    /// event is raised.
    /// </summary>
    public delegate void GridCommandEventHandler(object source, GridCommandEventArgs e);

    public class GridCommandEventArgs : CommandEventArgs
    {
        public GridCommandEventArgs(GridItem item, string commandName, object argument) : base(commandName, argument)
        {
            Item = item;
        }

        public GridItem Item { get; private set; }
        public bool Canceled { get; set; }
    }

    public class GridItem
    {
        internal object[] Keys;
        internal string[] Cells;

        public int ItemIndex { get; internal set; }
        /// <summary>The bound object; set on the rows of this request's DataBind, null on rows restored from view state.</summary>
        public object DataItem { get; internal set; }
    }

    public class GridEditableItem : GridItem
    {
        internal string[] KeyNames;

        public object GetDataKeyValue(string keyName)
        {
            int i = Array.IndexOf(KeyNames, keyName);
            return i < 0 ? null : Keys[i];
        }
    }

    public class GridDataItem : GridEditableItem { }

    public abstract class GridColumn
    {
        public string HeaderText { get; set; }
        public virtual string UniqueName { get; set; }

        internal virtual string GetText(object dataItem) { return null; }
        internal virtual string Field { get { return null; } }
    }

    public class GridBoundColumn : GridColumn
    {
        public string DataField { get; set; }
        public string DataFormatString { get; set; }
        public override string UniqueName { get { return base.UniqueName ?? DataField; } set { base.UniqueName = value; } }

        internal override string GetText(object dataItem)
        {
            return DataBinder.Eval(dataItem, DataField, string.IsNullOrEmpty(DataFormatString) ? "{0}" : DataFormatString);
        }

        internal override string Field { get { return DataField; } }
    }

    /// <summary>A link (an image when ImageUrl is set) raising CommandName for its row.</summary>
    public class GridButtonColumn : GridColumn
    {
        /// <summary>
        /// Telerik picks a link, an image or a push button by the column's ButtonType, which
        /// defaults to a link; here ImageUrl alone decides.
        /// </summary>
        public string CommandName { get; set; }
        public string Text { get; set; }
        public string ImageUrl { get; set; }
    }

    [ParseChildren(true)]
    public class GridTableView
    {
        List<GridColumn> columns = new List<GridColumn>();

        public GridTableView() { DataKeyNames = new string[0]; }

        [TypeConverter(typeof(StringArrayConverter))]
        public string[] DataKeyNames { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<GridColumn> Columns { get { return columns; } }
    }

    [ParseChildren(true)]
    public class GridClientSettings
    {
        ClientSelectingSettings selecting = new ClientSelectingSettings();
        GridClientEvents clientEvents = new GridClientEvents();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ClientSelectingSettings Selecting { get { return selecting; } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridClientEvents ClientEvents { get { return clientEvents; } }
    }

    public class ClientSelectingSettings
    {
        public bool AllowRowSelect { get; set; }
    }

    public class GridClientEvents
    {
        /// <summary>Name of a page function called as f(grid, args) with args.get_itemIndexHierarchical().</summary>
        public string OnRowDblClick { get; set; }
    }

    [ParseChildren(true), PersistChildren(false)]
    public class RadGrid : WebControl, IPostBackDataHandler, IPostBackEventHandler
    {
        public const string EditCommandName = "Edit";
        public const string SortCommandName = "Sort";
        public const string FilterCommandName = "Filter";

        GridTableView masterTableView = new GridTableView();
        GridClientSettings clientSettings = new GridClientSettings();
        List<GridDataItem> items = new List<GridDataItem>();
        List<int> selected = new List<int>();
        bool bound;

        public event GridCommandEventHandler ItemCommand;

        public object DataSource { get; set; }
        public bool AllowMultiRowSelection { get; set; }
        public bool AllowSorting { get; set; }
        public bool AllowFilteringByColumn { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridTableView MasterTableView { get { return masterTableView; } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridClientSettings ClientSettings { get { return clientSettings; } }

        public List<GridDataItem> Items { get { return items; } }

        public List<GridDataItem> SelectedItems
        {
            get { return items.FindAll(i => selected.Contains(i.ItemIndex)); }
        }

        /// <summary>The first data key of the first selected row; null when no row is selected.</summary>
        public object SelectedValue
        {
            get
            {
                List<GridDataItem> s = SelectedItems;
                return s.Count == 0 ? null : s[0].Keys[0];
            }
        }

        /// <summary>Filter text by column UniqueName; a row shows when each column's text contains its filter.</summary>
        Hashtable Filters
        {
            get { return (Hashtable)ViewState["Filters"] ?? new Hashtable(); }
        }

        string FieldOf(string uniqueName)
        {
            GridColumn c = masterTableView.Columns.Find(x => x.UniqueName == uniqueName);
            return c == null ? uniqueName : c.Field;
        }

        protected override void OnDataBinding(EventArgs e)
        {
            base.OnDataBinding(e);
            Build();
            bound = true;
        }

        void Build()
        {
            IEnumerable<object> rows = ((IEnumerable)DataSource ?? new object[0]).Cast<object>();
            foreach (DictionaryEntry f in Filters)
            {
                string field = FieldOf((string)f.Key), text = (string)f.Value;
                // Every filter is a case-insensitive contains test, whereas Telerik's grid applies
                // each column's CurrentFilterFunction.
                rows = rows.Where(o => Convert.ToString(DataBinder.Eval(o, field)).IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0);
            }
            string sort = (string)ViewState["Sort"];
            if (sort != null)
            {
                string field = FieldOf(sort);
                rows = ViewState["SortDesc"] != null
                    ? rows.OrderByDescending(o => DataBinder.Eval(o, field), Comparer<object>.Default)
                    : rows.OrderBy(o => DataBinder.Eval(o, field), Comparer<object>.Default);
            }
            items.Clear();
            foreach (object o in rows)
            {
                items.Add(new GridDataItem
                {
                    ItemIndex = items.Count,
                    DataItem = o,
                    KeyNames = masterTableView.DataKeyNames,
                    Keys = Array.ConvertAll(masterTableView.DataKeyNames, k => DataBinder.Eval(o, k)),
                    Cells = masterTableView.Columns.ConvertAll(c => c.GetText(o)).ToArray()
                });
            }
        }

        protected override object SaveViewState()
        {
            ArrayList rows = new ArrayList();
            foreach (GridDataItem i in items)
                rows.Add(new Pair(Array.ConvertAll(i.Keys, Convert.ToString), i.Cells));
            return new Pair(base.SaveViewState(), rows);
        }

        /// <summary>
        /// Rows come back from view state, unless this request has already bound the grid (in Init):
        /// then its rows are built again with the sort and filter just restored.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            Pair state = (Pair)savedState;
            base.LoadViewState(state.First);
            if (bound)
            {
                Build();
                return;
            }
            items.Clear();
            foreach (Pair row in (ArrayList)state.Second)
                items.Add(new GridDataItem { ItemIndex = items.Count, KeyNames = masterTableView.DataKeyNames, Keys = (string[])row.First, Cells = (string[])row.Second });
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            selected.Clear();
            foreach (string s in (postCollection[postDataKey] ?? "").Split(','))
            {
                int i;
                if (int.TryParse(s, out i)) selected.Add(i);
            }
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        /// <summary>
        /// Takes "Sort$column", "Filter$column$text" or "Command$rowIndex". Sort and Filter change the
        /// grid's state before ItemCommand, and the grid binds its data source again unless cancelled.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            string[] a = eventArgument.Split(new[] { '$' }, 3);
            GridDataItem item = null;
            if (a[0] == SortCommandName)
            {
                // Clicking the sorted column again switches between descending and ascending and
                // never clears the sort. Telerik's grid, with its default natural sort, goes back
                // to unsorted on the third click.
                ViewState["SortDesc"] = (string)ViewState["Sort"] == a[1] && ViewState["SortDesc"] == null ? (object)true : null;
                ViewState["Sort"] = a[1];
            }
            else if (a[0] == FilterCommandName)
            {
                Hashtable filters = Filters;
                if (a[2].Length == 0) filters.Remove(a[1]); else filters[a[1]] = a[2];
                ViewState["Filters"] = filters;
            }
            else
            {
                int i;
                if (a.Length < 2 || !int.TryParse(a[1], out i) || i < 0 || i >= items.Count) return;
                item = items[i];
            }
            GridCommandEventArgs e = new GridCommandEventArgs(item, a[0], a.Length > 1 ? a[1] : null);
            if (ItemCommand != null) ItemCommand(this, e);
            if (item == null && !e.Canceled && DataSource != null) DataBind();
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            ClientScript.Register(this, string.Format("TkGrid({0},{1},{2},{3},{4});", ClientScript.Quote(ClientID), ClientScript.Quote(UniqueID),
                ClientScript.Quote(clientSettings.ClientEvents.OnRowDblClick), clientSettings.Selecting.AllowRowSelect ? 1 : 0, AllowMultiRowSelection ? 1 : 0));
        }

        protected override void RenderContents(HtmlTextWriter w)
        {
            List<GridColumn> columns = masterTableView.Columns;
            w.Write("<style>.rgSelectedRow td{background:#cde}</style>");
            w.Write("<input type=\"hidden\" id=\"{0}_sel\" name=\"{1}\" value=\"{2}\" />", ClientID, UniqueID, string.Join(",", selected));
            w.Write("<table class=\"rgMasterTable\"><thead><tr>");
            foreach (GridColumn c in columns)
            {
                string text = HttpUtility.HtmlEncode(c.HeaderText);
                if (AllowSorting && c.Field != null)
                    text = "<a href=\"" + HttpUtility.HtmlAttributeEncode(Page.ClientScript.GetPostBackClientHyperlink(this, SortCommandName + "$" + c.UniqueName)) + "\">" + text + "</a>";
                w.Write("<th>" + text + "</th>");
            }
            w.Write("</tr>");
            if (AllowFilteringByColumn)
            {
                w.Write("<tr class=\"rgFilterRow\">");
                foreach (GridColumn c in columns)
                {
                    w.Write("<td>");
                    if (c.Field != null)
                        w.Write("<input type=\"text\" value=\"{0}\" onkeydown=\"{1}\" />", HttpUtility.HtmlAttributeEncode((string)Filters[c.UniqueName]),
                            HttpUtility.HtmlAttributeEncode("if(event.keyCode==13){$find(" + ClientScript.Quote(ClientID) + ").get_masterTableView().filter(" + ClientScript.Quote(c.UniqueName) + ",this.value,1);return false;}"));
                    w.Write("</td>");
                }
                w.Write("</tr>");
            }
            w.Write("</thead><tbody>");
            foreach (GridDataItem item in items)
            {
                w.Write("<tr data-i=\"{0}\" class=\"rgRow{1}\">", item.ItemIndex, selected.Contains(item.ItemIndex) ? " rgSelectedRow" : "");
                for (int i = 0; i < columns.Count; i++)
                {
                    GridButtonColumn b = columns[i] as GridButtonColumn;
                    if (b == null)
                        w.Write("<td>" + HttpUtility.HtmlEncode(item.Cells[i]) + "</td>");
                    else
                        w.Write("<td><a href=\"{0}\">{1}</a></td>", HttpUtility.HtmlAttributeEncode(Page.ClientScript.GetPostBackClientHyperlink(this, b.CommandName + "$" + item.ItemIndex)),
                            string.IsNullOrEmpty(b.ImageUrl) ? HttpUtility.HtmlEncode(b.Text) : "<img src=\"" + ResolveClientUrl(b.ImageUrl) + "\" alt=\"" + HttpUtility.HtmlAttributeEncode(b.Text) + "\" />");
                }
                w.Write("</tr>");
            }
            w.Write("</tbody></table>");
        }
    }
}
