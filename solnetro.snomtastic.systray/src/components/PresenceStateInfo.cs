/*
 * Maps a numeric presence value onto a small set of states by fixed ranges. A new instance starts
 * as unknown. SetState accepts either an enum value or a raw integer, and the integer goes through
 * getStateFromInteger.
 */
namespace solnetro.snomtastic.systray.components
{
	public class PresenceStateInfo
	{
		
		public enum PresenceStateType
		{
			Available = 0,
			AvailableIdle = 1,
			Busy = 2,
			BusyIdle = 3,
			DoNotDisturb = 4,
			BeRightBack = 5,
			Away = 6,
			Offline = 7,
			unknown = 8
		}

		public PresenceStateType State{ get; set;}

		public PresenceStateInfo()
		{
			State = PresenceStateType.unknown;
		}

		public void SetState(int i)
		{
			State = getStateFromInteger(i);
		}
		public void SetState(PresenceStateType pst)
		{
			State = pst;
		}

		public PresenceStateType getStateFromInteger(int i)
		{
			// The ranges are checked in ascending order: 3500 gives Available, 6000 gives Busy,
			// and 20000 falls into the open-ended Offline case.
			if (i >= 2999 & i <= 4499)
			{
				return PresenceStateType.Available;
			}
			if (i >= 4500 & i <= 5999)
			{
				return PresenceStateType.AvailableIdle;
			}
			if (i >= 6000 & i <= 7499)
			{
				return PresenceStateType.Busy;
			}
			if (i >= 7500 & i <= 8999)
			{
				return PresenceStateType.BusyIdle;
			}
			if (i >= 9000 & i <= 11999)
			{
				return PresenceStateType.DoNotDisturb;
			}
			if (i >= 12000 & i <= 14999)
			{
				return PresenceStateType.BeRightBack;
			}
			if (i >= 15000 & i <= 17999)
			{
				return PresenceStateType.Away;
			}
			if(i >= 18000)
			{
				return PresenceStateType.Offline;
			}
			// Reached only for values below 2999, including zero and negative numbers.
			return PresenceStateType.unknown;
		}



	}
}
