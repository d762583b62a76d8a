/*
 * Shows the DI states as one row of read-only check boxes, refreshed from the @AA reply.
 */
namespace LANNOTRA
{
	using System.Windows.Forms;

	// one indicator per DI channel
	public class DICtrl : IOCtrl
	{
		private CheckBox[] ckDI;

		public DICtrl(CIO io, bool ifOffline)
			: base(io, ifOffline)
		{
			Add(new Label(), 10, 14, 100, "DI Status");
			ckDI = Bits("DI", gIO.module.diCh, 115, 10, null);
		}

		public void UpdateDI()
		{
			string data = Send("@AA");
			// DI bits are the third and fourth characters of the reply data: "0003" sets DI0 and
			// DI1.
			ShowBits(ckDI, data == null ? null : data.Substring(2, 2));
		}
	}
}
