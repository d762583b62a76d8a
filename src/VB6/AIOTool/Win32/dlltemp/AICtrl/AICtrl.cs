namespace LANNOTRA
{
	using System.Windows.Forms;

	// one row per AI channel: its value with unit and its type code
	public class AICtrl : IOCtrl
	{
		private byte[] supportTypeCode;
		private Label[] lbValue;
		private ComboBox[] cboTypeCode;

		public AICtrl(CIO io, bool ifOffline, bool multiTypeCode, byte[] supportAiChannelTypeCode, byte[] useAiChannelTypeCode)
			: base(io, ifOffline)
		{
			supportTypeCode = supportAiChannelTypeCode;
			lbValue = new Label[gIO.module.aiCh];
			cboTypeCode = new ComboBox[lbValue.Length];
			for (int i = 0; i < lbValue.Length; i++)
			{
				int top = 10 + i * 30;
				Add(new Label(), 10, top + 4, 50, "AI" + i);
				lbValue[i] = Add(new Label(), 65, top + 4, 120, "");
				cboTypeCode[i] = TypeCodeBox(190, top, supportTypeCode, "C" + i, useAiChannelTypeCode[i]);
			}
		}

		//refreshes the values; the type code of each channel
		public byte[] UpdateAI()
		{
			byte[] typeCode = new byte[lbValue.Length];
			string data = Send("#AA");
			double[] vals = data == null ? null : Protocol.Values(data);
			for (int i = 0; i < lbValue.Length; i++)
			{
				typeCode[i] = supportTypeCode[cboTypeCode[i].SelectedIndex];
				double low, high;
				if (vals != null) lbValue[i].Text = Protocol.Value(vals[i]) + " " + Utility.Range(typeCode[i], out low, out high);
			}
			return typeCode;
		}

		public void UpdateZTDipswitchConfig(bool flag, int address, bool hardwareConfig, int typeCode, bool updateConfig) { }
	}
}
