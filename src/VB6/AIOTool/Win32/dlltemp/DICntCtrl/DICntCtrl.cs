namespace LANNOTRA
{
	public class DICntCtrl : IOCtrl
	{
		public DICntCtrl(CIO io, bool ifOffline, bool flag) : base(io, ifOffline) { }
		public void UpdateCnt() { }
	}
}
