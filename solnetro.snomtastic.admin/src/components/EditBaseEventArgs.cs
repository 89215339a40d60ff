/*
 * Event argument types passed between the admin edit controls: ActionClickArgs carries the name of
 * a clicked toolbar action, and NavEventArgs names the control to show next along with an item id
 * and a parent id, either of which is Guid.Empty when not given.
 */
using System;

namespace solnetro.snomtastic.admin.components {
    public class ActionClickArgs : EventArgs {
        private string _actionName;

        public string ActionName {
            get { return _actionName; }
            set { _actionName = value; }
        }

        public ActionClickArgs(string actionName) {
            ActionName = actionName;
        }
    }

    public class NavEventArgs : EventArgs {
        public string ControlName { get; set; }
        public Guid ItemId { get; set; }
        public Guid ParentId { get; set; }

        /// <summary>
        /// With only a control name, both ItemId and ParentId are Guid.Empty.
        /// </summary>
        public NavEventArgs(string controlName) : this(controlName, Guid.Empty) { }

        public NavEventArgs(string controlName, Guid itemId) {
            ControlName = controlName;
            ItemId = itemId;
            ParentId = Guid.Empty;
        }

        public NavEventArgs(string controlName, Guid itemId, Guid parentId) {
            ControlName = controlName;
            ItemId = itemId;
            ParentId = parentId;
        }
    }
}
