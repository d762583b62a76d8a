namespace LANNOTRA
{
	using System.Windows.Forms;

	// one switch per DO channel
	public class DOCtrl : IOCtrl
	{
		private CheckBox[] ckDO;

		public DOCtrl(CIO io, bool ifOffline)
			: base(io, ifOffline)
		{
			ckDO = Bits("DO", gIO.module.doCh, 10, 10, delegate { Send("@AA" + Utility.Hex(BitsOf(ckDO), 2)); });
		}

		//what the module reports
		public void UpdateDO()
		{
			string data = Send("@AA");
			ShowBits(ckDO, data == null ? null : data.Substring(0, 2));
		}
	}
}
