namespace LANNOTRA
{
	using System.Reflection;
	using System.Windows.Forms;

	// what the module controls share: the link, the offline flag, the wire and the row builder
	public class IOCtrl : UserControl
	{
		//for revision & Document class
		public string assemName = string.Empty;
		public string assemVer = string.Empty;

		protected CIO gIO;
		protected bool OfflineFlag = false;

		public IOCtrl(CIO io, bool ifOffline)
		{
			AssemblyName _assName = Assembly.GetExecutingAssembly().GetName();
			assemName = _assName.Name;
			assemVer = _assName.Version.ToString();
			gIO = io;
			OfflineFlag = ifOffline;
			AutoSize = true;
		}

		//one command to the module: the data of its reply, null when offline, refused or not answered
		protected string Send(string cmd)
		{
			if (OfflineFlag) return null;
			string reply = gIO.Command(cmd);
			return reply == null ? null : Protocol.Data(reply);
		}

		//puts one control of a row at x, top
		protected T Add<T>(T ctrl, int x, int top, int width, string text) where T : Control
		{
			ctrl.SetBounds(x, top, width, 23);
			ctrl.Text = text;
			ComboBox cbo = ctrl as ComboBox;
			if (cbo != null) cbo.DropDownStyle = ComboBoxStyle.DropDownList;
			Controls.Add(ctrl);
			return ctrl;
		}
	}
}
