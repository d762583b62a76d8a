namespace LANNOTRA
{
	public class iniComment : IOCtrl
	{
		public iniComment(CIO io) : base(io, false) { }
		public void ToRemote() { }
	}
}
