namespace LANNOTRA
{
	using System;
	using System.Windows.Forms;

	// DO states and which are in alarm; the user switches only the DOs no alarm drives
	public class DOAlarmCtrl : IOCtrl
	{
		protected CheckBox[] ckDO;
		private CheckBox[] ckAlarm;

		public DOAlarmCtrl(CIO io, bool ifOffline, short doCh)
			: base(io, ifOffline)
		{
			Add(new Label(), 10, 14, 100, "DO");
			ckDO = Bits("DO", doCh, 115, 10, delegate { Send("@AA" + Utility.Hex(BitsOf(ckDO), 2)); });
			Add(new Label(), 10, 44, 100, "In Alarm");
			ckAlarm = Bits("DO", doCh, 115, 40, null);
		}

		//7026: the alarm of AI n drives DO n
		public void UpdateAlarmDO(short[] useAlarmDO)
		{
			int[] driveDO = new int[useAlarmDO.Length];
			for (int i = 0; i < driveDO.Length; i++)
				driveDO[i] = useAlarmDO[i] == 1 ? i : -1;
			ShowAlarmDO(driveDO);
		}

		//driveDO: the DO each AI channel's alarm drives, -1 for none
		protected void ShowAlarmDO(int[] driveDO)
		{
			string data = Send("@AA");
			ShowBits(ckDO, data == null ? null : data.Substring(0, 2));
			data = Send("@AARS");
			int inAlarm = data == null ? 0 : Convert.ToInt32(data, 16);
			for (int i = 0; i < ckDO.Length; i++)
			{
				ckDO[i].Enabled = Array.IndexOf(driveDO, i) < 0;
				ckAlarm[i].Checked = false;
			}
			for (int j = 0; j < driveDO.Length; j++)
				if (driveDO[j] >= 0 && (inAlarm >> j & 1) == 1) ckAlarm[driveDO[j]].Checked = true;
		}
	}
}
