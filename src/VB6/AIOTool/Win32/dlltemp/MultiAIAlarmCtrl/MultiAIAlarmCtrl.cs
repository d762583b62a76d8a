namespace LANNOTRA
{
	// the alarm of every AI channel, each choosing its DO
	public class MultiAIAlarmCtrl : aiAlarmCtrl
	{
		public MultiAIAlarmCtrl(CIO io, bool ifOffline)
			: base(io, ifOffline, io.module.aiCh, true)
		{
		}

		public void UpdateAlarmTypeCode(byte[] aiTypeCodes)
		{
			UpdateUseTypeCode(aiTypeCodes);
		}
	}
}
