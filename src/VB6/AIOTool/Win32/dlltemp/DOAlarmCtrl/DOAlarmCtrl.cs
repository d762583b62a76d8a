namespace LANNOTRA
{
	public class DOAlarmCtrl : IOCtrl
	{
		public DOAlarmCtrl(CIO io, bool ifOffline, short doCh) : base(io, ifOffline) { }
		public void UpdateAlarmDO(short[] useAlarmDO) { }
	}
}
