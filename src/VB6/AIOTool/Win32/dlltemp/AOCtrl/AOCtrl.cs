namespace LANNOTRA
{
	public class AOCtrl : IOCtrl
	{
		public AOCtrl(CIO io, bool ifOffline, bool multiTypeCode, byte[] supportAoChannelTypeCode) : base(io, ifOffline) { }
		public byte[] UpdateAO() { return new byte[gIO.module.aoCh]; }
	}
}
