/*
 * Base class for the admin edit user controls. Each subclass supplies its toolbar actions through
 * ActionList and reacts to a chosen action in EditBase_ActionEvent. To ask the host to show
 * another control, it raises NavEvent with a target control name and an item id. ItemId and
 * ParentId carry the ids the host hands in.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace solnetro.snomtastic.admin.components
{
    public abstract class EditBase : System.Web.UI.UserControl
    {
        public abstract void EditBase_ActionEvent(object sender, ActionClickArgs e);
        public abstract List<ActionInfo> ActionList { get; }

        // Delegates
        public delegate void NavEventHandler(object sender, NavEventArgs e);
        public delegate void ActionEventHandler(object sender, ActionClickArgs e);

        // Events
        public event NavEventHandler NavEvent;
        public event ActionEventHandler ActionEvent;

        // Properties
        public Guid ItemId { get; set; }
        public Guid ParentId { get; set; }

        protected void RaiseNavEvent(object sender, NavEventArgs e)
        {
            // The null check means raising an event with no subscriber does nothing instead of
            // throwing; RaiseActionEvent below follows the same rule.
            if (this.NavEvent != null)
                this.NavEvent(sender, e);
        }

        protected void RaiseActionEvent(object sender, ActionClickArgs e)
        {
            if (this.ActionEvent != null)
                this.ActionEvent(sender, e);
        }

        private void EditBase_Init(object sender, EventArgs e)
        {
            this.ActionEvent += new ActionEventHandler(this.EditBase_ActionEvent);
        }
    }
}
