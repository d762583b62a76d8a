namespace LANNOTRA
{
	public class MultiAIAlarmCtrl : IOCtrl
	{
		public MultiAIAlarmCtrl(CIO io, bool ifOffline) : base(io, ifOffline) { }
		public void UpdateAlarmTypeCode(byte[] aiTypeCodes) { }
	}
}
