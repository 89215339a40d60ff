/*
 * Pairs a toast hide mode with a presence state and derives from them whether the toast is hidden.
 */
using System;

namespace solnetro.snomtastic.systray.components
{
    public class HideToastInfo
    {

        /// <summary>
        /// The values are also used as numbers: MainApplication adds 5 to them to pick menu images,
        /// so Never, Always and Busy must stay 0, 1 and 2.
        /// </summary>
        public enum HideToastModeType {
            Never = 0,
            Always = 1,
            Busy = 2
        };

        public HideToastModeType HideToastMode { get; set; }

        public PresenceStateInfo.PresenceStateType PresenceState { get; set; }

        /// <summary>
        /// Never gives false and Always gives true. Under Busy, the listed presence states decide
        /// case by case. Any state not listed, like any unlisted mode, falls through to the final
        /// false.
        /// </summary>
        public Boolean HideToast
        {
            get

            {
                switch (this.HideToastMode)
                {
                    case HideToastModeType.Never:
                        return false;
                    case HideToastModeType.Always:
                        return true;
                    case HideToastModeType.Busy:

                        switch (this.PresenceState)
                        {
                            case PresenceStateInfo.PresenceStateType.Available:
                            case PresenceStateInfo.PresenceStateType.AvailableIdle:
                            case PresenceStateInfo.PresenceStateType.BeRightBack:
                            case PresenceStateInfo.PresenceStateType.Away:
                            case PresenceStateInfo.PresenceStateType.Offline:
                            case PresenceStateInfo.PresenceStateType.unknown:
                                return true;
                            case PresenceStateInfo.PresenceStateType.Busy:
                            case PresenceStateInfo.PresenceStateType.BusyIdle:
                            case PresenceStateInfo.PresenceStateType.DoNotDisturb:
                                return false;
                        }

                        break;
                }

                return false;
                
            }
        }

        /// <summary>
        /// Stores both values as given; HideToast reads them again on every get.
        /// </summary>
        public HideToastInfo(HideToastModeType hideToastMode, PresenceStateInfo.PresenceStateType presenceState)
        {
            this.HideToastMode = hideToastMode;
            this.PresenceState = presenceState;
        }
    }
}
