// Stands in for Telerik.Web.UI's RadTreeView (commercial, not served by any registry): nodes bound from
// a flat list into a hierarchy by id and parent id, kept in view state, each a link posting NodeClick.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>
    /// Renders every node expanded as nested lists of postback links, with no expand or collapse
    /// toggles like those Telerik's tree has.
    /// </summary>
    public delegate void RadTreeViewEventHandler(object sender, RadTreeNodeEventArgs e);

    public class RadTreeNodeEventArgs : EventArgs
    {
        public RadTreeNodeEventArgs(RadTreeNode node) { Node = node; }

        public RadTreeNode Node { get; private set; }
    }

    public class ControlItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
        /// <summary>The bound object, set while the tree binds.</summary>
        public object DataItem { get; internal set; }
    }

    public class NavigationItem : ControlItem
    {
        public string ImageUrl { get; set; }
    }

    public class RadTreeNode : NavigationItem
    {
        /// <summary>
        /// Internal here, while in Telerik Nodes is a public collection that pages can read and add
        /// to.
        /// </summary>
        internal List<RadTreeNode> Nodes = new List<RadTreeNode>();
    }

    public class RadTreeView : WebControl, IPostBackEventHandler
    {
        List<RadTreeNode> nodes = new List<RadTreeNode>();

        public event RadTreeViewEventHandler NodeClick;
        public event RadTreeViewEventHandler NodeDataBound;

        public object DataSource { get; set; }
        public string DataTextField { get; set; }
        public string DataValueField { get; set; }
        public string DataFieldID { get; set; }
        public string DataFieldParentID { get; set; }

        static string Field(object o, string field)
        {
            return string.IsNullOrEmpty(field) ? null : Convert.ToString(DataBinder.Eval(o, field));
        }

        /// <summary>A row whose parent id names no other row (an empty Guid, say) is a root.</summary>
        protected override void OnDataBinding(EventArgs e)
        {
            base.OnDataBinding(e);
            nodes.Clear();
            Dictionary<string, RadTreeNode> byId = new Dictionary<string, RadTreeNode>();
            List<KeyValuePair<RadTreeNode, string>> parents = new List<KeyValuePair<RadTreeNode, string>>();
            foreach (object o in (IEnumerable)DataSource)
            {
                RadTreeNode node = new RadTreeNode { Text = Field(o, DataTextField), Value = Field(o, DataValueField), DataItem = o };
                string id = Field(o, DataFieldID);
                if (id != null) byId[id] = node;
                parents.Add(new KeyValuePair<RadTreeNode, string>(node, Field(o, DataFieldParentID)));
                if (NodeDataBound != null) NodeDataBound(this, new RadTreeNodeEventArgs(node));
            }
            foreach (KeyValuePair<RadTreeNode, string> p in parents)
            {
                RadTreeNode parent;
                if (p.Value != null && byId.TryGetValue(p.Value, out parent) && parent != p.Key) parent.Nodes.Add(p.Key);
                else nodes.Add(p.Key);
            }
        }

        /// <summary>The nodes in document order with their depths.</summary>
        List<KeyValuePair<RadTreeNode, int>> Flatten()
        {
            List<KeyValuePair<RadTreeNode, int>> list = new List<KeyValuePair<RadTreeNode, int>>();
            Action<List<RadTreeNode>, int> add = null;
            add = (level, depth) =>
            {
                foreach (RadTreeNode n in level)
                {
                    list.Add(new KeyValuePair<RadTreeNode, int>(n, depth));
                    add(n.Nodes, depth + 1);
                }
            };
            add(nodes, 0);
            return list;
        }

        protected override object SaveViewState()
        {
            ArrayList state = new ArrayList();
            foreach (KeyValuePair<RadTreeNode, int> n in Flatten())
                state.Add(new string[] { n.Value.ToString(), n.Key.Text, n.Key.Value, n.Key.ImageUrl });
            return new Pair(base.SaveViewState(), state);
        }

        protected override void LoadViewState(object savedState)
        {
            Pair state = (Pair)savedState;
            base.LoadViewState(state.First);
            nodes.Clear();
            List<List<RadTreeNode>> levels = new List<List<RadTreeNode>> { nodes };
            foreach (string[] s in (ArrayList)state.Second)
            {
                int depth = int.Parse(s[0]);
                RadTreeNode node = new RadTreeNode { Text = s[1], Value = s[2], ImageUrl = s[3] };
                levels[depth].Add(node);
                levels.RemoveRange(depth + 1, levels.Count - depth - 1);
                levels.Add(node.Nodes);
            }
        }

        /// <summary>The argument is the node's position in document order.</summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            List<KeyValuePair<RadTreeNode, int>> list = Flatten();
            int i;
            if (NodeClick != null && int.TryParse(eventArgument, out i) && i >= 0 && i < list.Count)
                NodeClick(this, new RadTreeNodeEventArgs(list[i].Key));
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void RenderContents(HtmlTextWriter w)
        {
            int index = 0, open = 0;
            foreach (KeyValuePair<RadTreeNode, int> n in Flatten())
            {
                for (; open > n.Value + 1; open--) w.Write("</li></ul>");
                if (open == n.Value + 1) w.Write("</li>");
                else { w.Write("<ul>"); open++; }
                w.Write("<li>");
                if (!string.IsNullOrEmpty(n.Key.ImageUrl)) w.Write("<img src=\"{0}\" alt=\"\" /> ", ResolveClientUrl(n.Key.ImageUrl));
                w.Write("<a href=\"{0}\">{1}</a>", HttpUtility.HtmlAttributeEncode(Page.ClientScript.GetPostBackClientHyperlink(this, (index++).ToString())), HttpUtility.HtmlEncode(n.Key.Text));
            }
            for (; open > 0; open--) w.Write("</li></ul>");
        }
    }
}
