/*
 * Shows the latched high and latched low DI states from $AAL1 and $AAL0 as two rows of read-only
 * check boxes; the Clear Latch button sends $AAC.
 */
namespace LANNOTRA
{
	using System.Windows.Forms;

	// the latched high and low DI, and their clearing
	public class DILatchCtrl : IOCtrl
	{
		private CheckBox[] ckHigh;
		private CheckBox[] ckLow;

		public DILatchCtrl(CIO io, bool ifOffline)
			: base(io, ifOffline)
		{
			Add(new Label(), 10, 14, 100, "Latched High");
			ckHigh = Bits("DI", gIO.module.diCh, 115, 10, null);
			Add(new Label(), 10, 44, 100, "Latched Low");
			ckLow = Bits("DI", gIO.module.diCh, 115, 40, null);
			Add(new Button(), 10, 70, 100, "Clear Latch").Click += delegate { Send("$AAC"); };
		}

		public void UpdateDILatch()
		{
			// The whole reply data is read as hex; with no reply the boxes keep their last state.
			ShowBits(ckHigh, Send("$AAL1"));
			ShowBits(ckLow, Send("$AAL0"));
		}
	}
}
