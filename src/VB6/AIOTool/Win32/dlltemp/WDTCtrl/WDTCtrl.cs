namespace LANNOTRA
{
	public class WDTCtrl : IOCtrl
	{
		public WDTCtrl(CIO io, bool ifOffline) : base(io, ifOffline) { }
		public void UpdateWDT() { }
	}
}
