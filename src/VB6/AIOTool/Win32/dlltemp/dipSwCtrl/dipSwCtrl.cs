namespace LANNOTRA
{
	public class dipSwCtrl : IOCtrl
	{
		public dipSwCtrl(CIO io, bool ifOffline, int height, int count, System.Drawing.Color onColor) : base(io, ifOffline) { }
		public void UpdateDipSwich(byte[] dipArray, ref int address, ref bool hardwareConfig, ref int format, ref int typeCode, ref bool updateConfig) { }
	}
}
