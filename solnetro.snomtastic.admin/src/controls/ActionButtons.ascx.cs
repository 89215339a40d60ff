/*
 * Renders a list of ActionInfo entries as an unordered list of link buttons inside pnlButtons, and
 * re-raises each button click as ActionEvent carrying that action's name. A screen calls
 * UpdateButtons with its actions and subscribes to ActionEvent. The buttons are created in code,
 * so a click is only dispatched to lb_Click on postback if the same buttons are built again, with
 * matching IDs, before ASP.NET handles events.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using solnetro.snomtastic.admin.components;

namespace solnetro.snomtastic.admin.controls
{
    public partial class ActionButtons : UserControl
    {

        protected void Page_Load(object sender, EventArgs e)
        {
           
        }

        // create a delegate
        public delegate void ActionEventHandler(object sender, ActionClickArgs e);
        // create an event of the delegate type
        public event ActionEventHandler ActionEvent;

        public void UpdateButtons(List<ActionInfo> ActionList)
        {
            // Clearing first makes each call replace the previous buttons instead of adding a
            // second list.
            pnlButtons.Controls.Clear();
            HtmlGenericControl ul = new HtmlGenericControl("ul");
            ul.Attributes.Add("class", "ActionButtons");

            foreach (ActionInfo ai in ActionList)
            {
                HtmlGenericControl li = new HtmlGenericControl("li");

                // The control IDs are built from ActionName, so names must be unique within one
                // list. CommandArgument carries the name back to lb_Click.
                LinkButton lb = new LinkButton() { ID = "lb" + ai.ActionName, CommandArgument = ai.ActionName };
                lb.Controls.Add(new Image() { ID = "img" + ai.ActionName, ImageUrl = ai.ActionImage });
                lb.Controls.Add(new LiteralControl("<span>" + ai.ActionText + "</span>"));
                lb.Click += new EventHandler(lb_Click);
                lb.CausesValidation = ai.CausesValidation;

                if (!string.IsNullOrEmpty(ai.ActionConfirm))
                {
                    // When confirm returns false the click returns false, which cancels the
                    // postback, so the server-side click only runs after the user agrees.
                    lb.OnClientClick = "javascript:return(window.confirm('" + ai.ActionConfirm + "'))";
                }

                li.Controls.Add(lb);
                ul.Controls.Add(li);
                
                // A hidden action is still created and wired; only its list item is left out of
                // the rendered output.
                if (!ai.ActionVisible)
                {
                    li.Visible = false;
                }
            }

            pnlButtons.Controls.Add(ul);
        }

         public void lb_Click(object sender, EventArgs e)
         {
             // check if the object exists
             if (ActionEvent != null)
             {
                 // The action is identified by the CommandArgument that UpdateButtons set to
                 // ActionName.
                 var lb = (sender as LinkButton);
                 ActionEvent(this,  new ActionClickArgs(lb.CommandArgument));
             }
         }

    }
}
