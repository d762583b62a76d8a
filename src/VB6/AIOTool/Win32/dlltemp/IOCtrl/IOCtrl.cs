namespace LANNOTRA
{
	using System;
	using System.Drawing;
	using System.Globalization;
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
			Size = new Size(0, 0);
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
			Size = new Size(Math.Max(Width, x + width + 5), Math.Max(Height, top + 28));
			return ctrl;
		}

		//the number typed in a box; an alert when it is none
		protected static bool Number(TextBox txt, out double val)
		{
			if (double.TryParse(txt.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out val)) return true;
			EventCenter.Config(Var.LogGrade.Alert, txt.Text, txt.Text + " is no number");
			return false;
		}

		//the type codes a channel can take: reads its own with $AA8 + channel, writes the one the user picks with $AA7 + channel
		protected ComboBox TypeCodeBox(int x, int top, byte[] codes, string channel, byte offlineCode)
		{
			ComboBox cbo = Add(new ComboBox(), x, top, 170, "");
			foreach (byte code in codes)
				cbo.Items.Add("[" + Utility.Hex(code, 2) + "] " + Var.gsRangeCode[code]);
			string data = Send("$AA8" + channel);
			cbo.SelectedIndex = Math.Max(Array.IndexOf(codes, data == null ? offlineCode : Convert.ToByte(data.Substring(3, 2), 16)), 0);
			cbo.SelectedIndexChanged += delegate { if (cbo.Enabled) Send("$AA7" + channel + "R" + Utility.Hex(codes[cbo.SelectedIndex], 2)); };
			return cbo;
		}

		//a row of check boxes, one per bit; the user's click toggles one and calls changed
		protected CheckBox[] Bits(string name, int count, int x, int top, EventHandler changed)
		{
			CheckBox[] boxes = new CheckBox[count];
			for (int i = 0; i < count; i++)
			{
				CheckBox box = boxes[i] = Add(new CheckBox(), x + i * 60, top, 58, name + i);
				box.AutoCheck = false;
				if (changed != null) box.Click += delegate(object sender, EventArgs e) { box.Checked = !box.Checked; changed(sender, e); };
			}
			return boxes;
		}

		//the bits of a hex value on the check boxes
		protected static void ShowBits(CheckBox[] boxes, string hex)
		{
			if (hex == null) return;
			int bits = Convert.ToInt32(hex, 16);
			for (int i = 0; i < boxes.Length; i++)
				boxes[i].Checked = (bits >> i & 1) == 1;
		}

		//the bits the check boxes show
		protected static int BitsOf(CheckBox[] boxes)
		{
			int bits = 0;
			for (int i = 0; i < boxes.Length; i++)
				if (boxes[i].Checked) bits |= 1 << i;
			return bits;
		}
	}
}
