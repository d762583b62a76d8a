namespace LANNOTRA
{
	using System.Windows.Forms;

	// one row per AO channel: value to write, its button, the value read back and the channel's type code
	public class AOCtrl : IOCtrl
	{
		private bool multiTypeCode = false;
		private byte[] supportTypeCode;
		private TextBox[] txtValue;
		private Label[] lbValue;
		private ComboBox[] cboTypeCode;

		public AOCtrl(CIO io, bool ifOffline, bool multiTypeCode, byte[] supportAoChannelTypeCode)
			: base(io, ifOffline)
		{
			this.multiTypeCode = multiTypeCode;
			supportTypeCode = supportAoChannelTypeCode;
			int aoCh = gIO.module.aoCh;
			txtValue = new TextBox[aoCh];
			lbValue = new Label[aoCh];
			cboTypeCode = new ComboBox[aoCh];
			for (int i = 0; i < aoCh; i++)
			{
				int top = 10 + i * 30;
				int ch = i;
				Add(new Label(), 10, top + 4, 50, "AO" + i);
				txtValue[i] = Add(new TextBox(), 65, top, 80, "0");
				Add(new Button(), 150, top, 60, "Set").Click += delegate { SetValue(ch); };
				lbValue[i] = Add(new Label(), 220, top + 4, 110, "");
				if (multiTypeCode) cboTypeCode[i] = TypeCodeBox(340, top, supportTypeCode, "O" + i, supportTypeCode[0]);
			}
		}

		//the type code of a channel: its own, or the module's
		private byte TypeCode(int ch)
		{
			return multiTypeCode ? supportTypeCode[cboTypeCode[ch].SelectedIndex] : gIO.TT;
		}

		private void SetValue(int ch)
		{
			double val;
			if (!Number(txtValue[ch], out val)) return;
			if (OfflineFlag)
				lbValue[ch].Text = Protocol.Value(val) + " " + Unit(ch);
			else
				Send("#AA" + ch + Protocol.Value(val));
		}

		private string Unit(int ch)
		{
			return Utility.Unit(TypeCode(ch));
		}

		//reads the values back; the type code of each channel
		public byte[] UpdateAO()
		{
			byte[] typeCode = new byte[lbValue.Length];
			for (int i = 0; i < lbValue.Length; i++)
			{
				typeCode[i] = TypeCode(i);
				string data = Send("$AA6" + i);
				if (data != null) lbValue[i].Text = data + " " + Unit(i);
			}
			return typeCode;
		}
	}
}
