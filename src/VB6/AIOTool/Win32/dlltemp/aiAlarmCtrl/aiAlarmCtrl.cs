namespace LANNOTRA
{
	public class aiAlarmCtrl : IOCtrl
	{
		public aiAlarmCtrl(CIO io, bool ifOffline, byte[] supportAiChannelTypeCode) : base(io, ifOffline) { }
		public short[] UpdateUseTypeCode(byte[] aiTypeCodes) { return new short[gIO.module.doCh]; }
	}
}
