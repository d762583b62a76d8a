namespace LANNOTRA
{
	public class MultiDOAlarmCtrl : IOCtrl
	{
		public MultiDOAlarmCtrl(CIO io, bool ifOffline) : base(io, ifOffline) { }
		public void UpdateMultiDOAlarmStatus(byte[] aiTypeCodes) { }
	}
}
