namespace LANNOTRA
{
	using System;
	using System.Windows.Forms;

	// the host watchdog: enable and timeout, its status, and the host OK the window sends
	public class WDTCtrl : IOCtrl
	{
		private CheckBox ckEnable;
		private NumericUpDown numTimeout;
		private Label lbStatus;
		private CheckBox ckHostOK;

		public WDTCtrl(CIO io, bool ifOffline)
			: base(io, ifOffline)
		{
			ckEnable = Add(new CheckBox(), 10, 10, 150, "Enable Host WDT");
			Add(new Label(), 10, 44, 110, "Timeout (s)");
			numTimeout = Add(new NumericUpDown(), 125, 40, 80, "");
			numTimeout.DecimalPlaces = 1;
			numTimeout.Increment = 0.1m;
			numTimeout.Maximum = 25.5m;
			Add(new Button(), 215, 40, 80, "Set").Click += delegate {
				Send("~AA3" + (ckEnable.Checked ? "1" : "0") + Utility.Hex((int)(numTimeout.Value * 10), 2));
			};
			lbStatus = Add(new Label(), 10, 78, 200, "");
			Add(new Button(), 215, 74, 80, "Clear").Click += delegate { Send("~AA1"); };
			ckHostOK = Add(new CheckBox(), 10, 108, 200, "Send Host OK");
			ckHostOK.Checked = true;
			string data = Send("~AA2");
			if (data == null) return;
			ckEnable.Checked = data[0] == '1';
			numTimeout.Value = Convert.ToInt32(data.Substring(1, 2), 16) / 10m;
		}

		//sends the host OK while that is on, and shows the status
		public void UpdateWDT()
		{
			if (!OfflineFlag && ckHostOK.Checked) gIO.Command("~**", false);
			string data = Send("~AA0");
			if (data != null) lbStatus.Text = data == "04" ? "Status: timed out" : "Status: OK";
		}
	}
}
