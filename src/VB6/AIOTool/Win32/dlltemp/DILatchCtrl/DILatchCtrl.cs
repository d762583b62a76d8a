namespace LANNOTRA
{
	public class DILatchCtrl : IOCtrl
	{
		public DILatchCtrl(CIO io, bool ifOffline) : base(io, ifOffline) { }
		public void UpdateDILatch() { }
	}
}
