// Stands in for Telerik.Web.UI (commercial, not served by any registry): the text box, the script
// manager, the splitter layout and the controls the admin site only declares, on System.Web's own controls.
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadTextBox : TextBox { }

    public class RadScriptManager : ScriptManager { }

    /// <summary>Lays its panes side by side (Vertical, the default) or one above the other.</summary>
    public class RadSplitter : Panel
    {
        public Orientation Orientation { get; set; }

        public RadSplitter() { Orientation = Orientation.Vertical; }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            Style["display"] = "flex";
            Style["flex-direction"] = Orientation == Orientation.Vertical ? "row" : "column";
            base.AddAttributesToRender(writer);
        }
    }

    /// <summary>A pane with no size of its own takes the room left in its splitter.</summary>
    public class RadPane : Panel
    {
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (Width.IsEmpty && Height.IsEmpty) Style["flex"] = "1";
            base.AddAttributesToRender(writer);
        }
    }

    public class RadSplitBar : Panel { }

    /// <summary>Skins the page's form elements; here the browser's own look is kept.</summary>
    public class RadFormDecorator : WebControl
    {
        protected override void Render(HtmlTextWriter writer) { }
    }

    /// <summary>Declared by the editors; their checks are made by the page's validators.</summary>
    public class RadInputManager : WebControl
    {
        protected override void Render(HtmlTextWriter writer) { }
    }

    /// <summary>The client script shared by the controls, added once to a page or a partial update.</summary>
    internal static class ClientScript
    {
        static string text;

        internal static void Register(Control control, string startup)
        {
            if (text == null)
                using (StreamReader r = new StreamReader(typeof(ClientScript).Assembly.GetManifestResourceStream("Telerik.Web.UI.js")))
                    text = r.ReadToEnd();
            ClientScriptManager page = control.Page.ClientScript;
            page.GetPostBackEventReference(control, "");
            if (ScriptManager.GetCurrent(control.Page) == null)
            {
                page.RegisterClientScriptBlock(typeof(ClientScript), "Telerik.Web.UI", text, true);
                page.RegisterStartupScript(typeof(ClientScript), control.ClientID, startup, true);
                return;
            }
            ScriptManager.RegisterClientScriptBlock(control, typeof(ClientScript), "Telerik.Web.UI", text, true);
            ScriptManager.RegisterStartupScript(control, typeof(ClientScript), control.ClientID, startup, true);
        }

        internal static string Quote(string s)
        {
            return "'" + (s ?? "").Replace("\\", "\\\\").Replace("'", "\\'") + "'";
        }
    }
}
