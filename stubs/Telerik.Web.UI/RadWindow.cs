// Stands in for Telerik.Web.UI's RadWindowManager and RadWindow (commercial, not served by any registry):
// a hidden frame shown over the page on a URL, whose page hands an argument back to OnClientClose.
using System;
using System.Collections.ObjectModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>Holds its windows, declared in &lt;Windows&gt;.</summary>
    [ParseChildren(true), PersistChildren(false)]
    public class RadWindowManager : WebControl
    {
        Collection<RadWindow> windows = new Collection<RadWindow>();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public Collection<RadWindow> Windows { get { return windows; } }

        protected override void OnInit(EventArgs e)
        {
            foreach (RadWindow w in windows) Controls.Add(w);
            base.OnInit(e);
        }

        protected override void Render(HtmlTextWriter writer) { RenderChildren(writer); }
    }

    /// <summary>
    /// Shows NavigateUrl in a frame when the element OpenerElementID names is clicked, or on $find(id).show().
    /// The page in the frame calls frameElement.radWindow.close(argument); OnClientClose names a page
    /// function called as f(window, args) with args.get_argument().
    /// </summary>
    public class RadWindow : WebControl
    {
        public string NavigateUrl { get; set; }
        public string OnClientClose { get; set; }
        public string OpenerElementID { get; set; }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Control opener = string.IsNullOrEmpty(OpenerElementID) ? null : NamingContainer.FindControl(OpenerElementID);
            ClientScript.Register(this, string.Format("TkWindow({0},{1},{2},{3});", ClientScript.Quote(ClientID),
                ClientScript.Quote(string.IsNullOrEmpty(NavigateUrl) ? "about:blank" : ResolveClientUrl(NavigateUrl)),
                ClientScript.Quote(OnClientClose), ClientScript.Quote(opener == null ? OpenerElementID : opener.ClientID)));
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            Style["display"] = "none";
            Style["position"] = "fixed";
            Style["left"] = Style["top"] = "10%";
            Style["z-index"] = "1000";
            Style["background"] = "#fff";
            Style["border"] = "1px solid #888";
            if (Width.IsEmpty) Style["width"] = "500px";
            if (Height.IsEmpty) Style["height"] = "300px";
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write("<div style=\"text-align:right\"><a href=\"#\" onclick=\"$find({0}).close();return false;\">&#215;</a></div>", ClientScript.Quote(ClientID));
            writer.Write("<iframe style=\"width:100%;height:90%;border:0\"></iframe>");
        }
    }
}
