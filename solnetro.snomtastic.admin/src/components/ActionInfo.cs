/*
 * Holds the description of one toolbar action that an edit control offers: the name its action
 * handler switches on, the text and image shown, an optional confirmation prompt, a visibility
 * flag and a CausesValidation flag. Edit controls build lists of these in their ActionList
 * property, and the names match the cases in their EditBase_ActionEvent switch.
 */
namespace solnetro.snomtastic.admin.components
{
    public class ActionInfo
    {
        private string _actionName;
        private string _actionText;
        private string _actionImage;
        private string _actionConfirm;
        /// <summary>
        /// eFirmware sets this from !IsNewItem, so its Delete action is hidden while a record has
        /// not been saved yet.
        /// </summary>
        private bool _actionVisible;
        private bool _causesValidation;

        public string ActionName
        {
            get { return _actionName; }
            set { _actionName = value; }
        }

        public string ActionText
        {
            get { return _actionText; }
            set { _actionText = value; }
        }

        public string ActionImage
        {
            get { return _actionImage; }
            set { _actionImage = value; }
        }

        public string ActionConfirm
        {
            get { return _actionConfirm; }
            set { _actionConfirm = value; }
        }

        public bool ActionVisible
        {
            get { return _actionVisible; }
            set { _actionVisible = value; }
        }
        public bool CausesValidation
        {
            get { return _causesValidation; }
            set { _causesValidation = value; }
        }

        /// <summary>
        /// Shortest form: no confirmation text, visible, and CausesValidation false, as used for
        /// Add, Edit and Return.
        /// </summary>
        public ActionInfo(string actionName,
                            string actionText,
                            string actionImage)
        {
            ActionName = actionName;
            ActionText = actionText;
            ActionImage = actionImage;
            ActionConfirm = "";
            ActionVisible = true;
            CausesValidation = false;
        }

        /// <summary>
        /// ActionConfirm holds the confirmation text; an empty string means none is shown.
        /// </summary>
        public ActionInfo(string actionName,
                            string actionText,
                            string actionImage,
                            string actionConfirm,
                            bool actionVisible)
        {
            ActionName = actionName;
            ActionText = actionText;
            ActionImage = actionImage;
            ActionConfirm = actionConfirm;
            ActionVisible = actionVisible;
            CausesValidation = false;
        }

        /// <summary>
        /// Only this overload sets CausesValidation; eFirmware builds its Save action with it and
        /// passes true, while every other action shown leaves the flag false.
        /// </summary>
        public ActionInfo(string actionName,
                            string actionText,
                            string actionImage,
                            string actionConfirm,
                            bool actionVisible,
                            bool causesValidation)
        {
            ActionName = actionName;
            ActionText = actionText;
            ActionImage = actionImage;
            ActionConfirm = actionConfirm;
            ActionVisible = actionVisible;
            CausesValidation = causesValidation;
        }
    }
}
