namespace LANNOTRA
{
	using System.Windows.Forms;

	// one counter of rising edges per DI channel, each with its clear button
	public class DICntCtrl : IOCtrl
	{
		private Label[] lbCount;

		//the third argument is false at every call and changes nothing
		public DICntCtrl(CIO io, bool ifOffline, bool reserved)
			: base(io, ifOffline)
		{
			lbCount = new Label[gIO.module.diCh];
			Add(new Label(), 10, 14, 100, "Counter");
			for (int i = 0; i < lbCount.Length; i++)
			{
				int ch = i;
				lbCount[i] = Add(new Label(), 115 + i * 60, 14, 58, "0");
				Add(new Button(), 115 + i * 60, 36, 55, "Clear").Click += delegate { Send("$AAC" + ch); };
			}
		}

		public void UpdateCnt()
		{
			for (int i = 0; i < lbCount.Length; i++)
			{
				string data = Send("#AA" + i);
				if (data != null) lbCount[i].Text = int.Parse(data).ToString();
			}
		}
	}
}
