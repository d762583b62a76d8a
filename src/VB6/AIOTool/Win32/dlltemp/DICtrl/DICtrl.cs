namespace LANNOTRA
{
	public class DICtrl : IOCtrl
	{
		public DICtrl(CIO io, bool ifOffline) : base(io, ifOffline) { }
		public void UpdateDI() { }
	}
}
