namespace LANNOTRA
{
	public class DOCtrl : IOCtrl
	{
		public DOCtrl(CIO io, bool ifOffline) : base(io, ifOffline) { }
		public void UpdateDO() { }
	}
}
