// Stands in for Telerik.Web.UI's RadComboBox (commercial, not served by any registry): a drop-down list
// whose items and selection live in view state, taking the posted choice and raising SelectedIndexChanged.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>
    /// A drop-down drawn as a native select whose options post their index, unlike Telerik's combo
    /// box, which renders its own markup around a text input instead of a select.
    /// </summary>
    public enum RadComboBoxSort { None, Ascending, Descending }

    public delegate void RadComboBoxSelectedIndexChangedEventHandler(object sender, RadComboBoxSelectedIndexChangedEventArgs e);

    public class RadComboBoxSelectedIndexChangedEventArgs : EventArgs
    {
        public RadComboBoxSelectedIndexChangedEventArgs(string text, string value)
        {
            Text = text;
            Value = value;
        }

        public string Text { get; private set; }
        public string Value { get; private set; }
    }

    public class RadComboBoxItem
    {
        internal RadComboBox Owner;
        bool selected;

        public RadComboBoxItem() : this("", "") { }
        public RadComboBoxItem(string text) : this(text, "") { }
        public RadComboBoxItem(string text, string value)
        {
            Text = text;
            Value = value;
        }

        public string Text { get; set; }
        public string Value { get; set; }
        public string ImageUrl { get; set; }

        /// <summary>Selecting an item clears the others of its combo.</summary>
        public bool Selected
        {
            get { return selected; }
            set
            {
                if (value && Owner != null)
                    foreach (RadComboBoxItem i in Owner.Items) i.selected = false;
                selected = value;
            }
        }
    }

    public class RadComboBoxItemCollection : Collection<RadComboBoxItem>
    {
        readonly RadComboBox owner;

        internal RadComboBoxItemCollection(RadComboBox owner) { this.owner = owner; }

        protected override void InsertItem(int index, RadComboBoxItem item)
        {
            item.Owner = owner;
            base.InsertItem(index, item);
        }

        public RadComboBoxItem FindItemByValue(string value)
        {
            return this.FirstOrDefault(i => i.Value == value);
        }

        public RadComboBoxItem FindItemByText(string text)
        {
            return this.FirstOrDefault(i => i.Text == text);
        }
    }

    [ParseChildren(true), PersistChildren(false)]
    public class RadComboBox : WebControl, IPostBackDataHandler
    {
        RadComboBoxItemCollection items;

        public RadComboBox() { items = new RadComboBoxItemCollection(this); }

        public event RadComboBoxSelectedIndexChangedEventHandler SelectedIndexChanged;

        public object DataSource { get; set; }
        public string DataTextField { get; set; }
        public string DataValueField { get; set; }
        public bool AutoPostBack { get; set; }
        public RadComboBoxSort Sort { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadComboBoxItemCollection Items { get { return items; } }

        /// <summary>As a drop-down list: the first item counts as selected when none is.</summary>
        public int SelectedIndex
        {
            get
            {
                for (int i = 0; i < items.Count; i++)
                    if (items[i].Selected) return i;
                return items.Count > 0 ? 0 : -1;
            }
            set
            {
                foreach (RadComboBoxItem i in items) i.Selected = false;
                if (value >= 0 && value < items.Count) items[value].Selected = true;
            }
        }

        public RadComboBoxItem SelectedItem
        {
            get { return SelectedIndex < 0 ? null : items[SelectedIndex]; }
        }

        public string SelectedValue
        {
            get { return SelectedIndex < 0 ? "" : SelectedItem.Value; }
        }

        public RadComboBoxItem FindItemByValue(string value) { return items.FindItemByValue(value); }

        public RadComboBoxItem FindItemByText(string text) { return items.FindItemByText(text); }

        public void SortItems()
        {
            if (Sort == RadComboBoxSort.None) return;
            RadComboBoxItem[] sorted = (Sort == RadComboBoxSort.Ascending ? items.OrderBy(i => i.Text) : items.OrderByDescending(i => i.Text)).ToArray();
            items.Clear();
            foreach (RadComboBoxItem i in sorted) items.Add(i);
        }

        protected override void OnDataBinding(EventArgs e)
        {
            base.OnDataBinding(e);
            if (DataSource == null) return;
            items.Clear();
            foreach (object o in (IEnumerable)DataSource)
                items.Add(new RadComboBoxItem(Field(o, DataTextField), Field(o, DataValueField)));
        }

        static string Field(object o, string field)
        {
            return Convert.ToString(string.IsNullOrEmpty(field) ? o : DataBinder.Eval(o, field));
        }

        protected override object SaveViewState()
        {
            return new object[] { base.SaveViewState(), items.Select(i => i.Text).ToArray(), items.Select(i => i.Value).ToArray(), SelectedIndex };
        }

        /// <summary>Items and selection come back as rendered, replacing any bound in Init, so a disabled combo keeps its choice.</summary>
        protected override void LoadViewState(object savedState)
        {
            object[] state = (object[])savedState;
            base.LoadViewState(state[0]);
            string[] texts = (string[])state[1], values = (string[])state[2];
            items.Clear();
            for (int i = 0; i < texts.Length; i++) items.Add(new RadComboBoxItem(texts[i], values[i]));
            SelectedIndex = (int)state[3];
        }

        /// <summary>The browser posts the index of the chosen option.</summary>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            int i;
            if (!int.TryParse(postCollection[postDataKey], out i) || i < 0 || i >= items.Count || i == SelectedIndex) return false;
            SelectedIndex = i;
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(this, new RadComboBoxSelectedIndexChangedEventArgs(SelectedItem.Text, SelectedItem.Value));
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Select; } }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            if (AutoPostBack) writer.AddAttribute(HtmlTextWriterAttribute.Onchange, Page.ClientScript.GetPostBackEventReference(this, ""));
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            int selected = SelectedIndex;
            for (int i = 0; i < items.Count; i++)
                writer.Write("<option value=\"{0}\"{1}>{2}</option>", i, i == selected ? " selected=\"selected\"" : "", HttpUtility.HtmlEncode(items[i].Text));
        }
    }
}
