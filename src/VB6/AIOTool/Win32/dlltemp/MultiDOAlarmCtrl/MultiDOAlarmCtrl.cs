/*
 * Adds to the DO alarm view a row naming, for each DO, the AI channels whose alarms drive it.
 * UpdateMultiDOAlarmStatus asks each AI channel with @AARA which DO it drives, fills that row,
 * then hands the mapping to ShowAlarmDO for states and alarms.
 */
namespace LANNOTRA
{
	using System.Windows.Forms;

	// each DO with its state, the AI channels whose alarms drive it and whether they are in alarm
	public class MultiDOAlarmCtrl : DOAlarmCtrl
	{
		private Label[] lbDrive;

		public MultiDOAlarmCtrl(CIO io, bool ifOffline)
			: base(io, ifOffline, io.module.doCh)
		{
			Add(new Label(), 10, 74, 100, "Driven by");
			lbDrive = new Label[ckDO.Length];
			for (int i = 0; i < lbDrive.Length; i++)
				lbDrive[i] = Add(new Label(), 115 + i * 60, 74, 58, "");
		}

		public void UpdateMultiDOAlarmStatus(byte[] aiTypeCodes)
		{
			int[] driveDO = new int[gIO.module.aiCh];
			string[] drivers = new string[ckDO.Length];
			for (int j = 0; j < driveDO.Length; j++)
			{
				string data = Send("@AARA" + j);
				// A reply starting with '0', or none, means no DO; otherwise the second character
				// is the DO index, so "12" gives DO 2.
				driveDO[j] = data == null || data[0] == '0' ? -1 : data[1] - '0';
				// Appending to a null entry starts from empty: AI0 and AI3 both driving DO 1 show
				// "AI0 AI3 ".
				if (driveDO[j] >= 0) drivers[driveDO[j]] += "AI" + j + " ";
			}
			for (int i = 0; i < lbDrive.Length; i++)
				lbDrive[i].Text = drivers[i];
			ShowAlarmDO(driveDO);
		}
	}
}
