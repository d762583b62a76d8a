namespace LANNOTRA
{
	using System;
	using System.Windows.Forms;

	// one row per AI channel: its value with unit and its type code
	public class AICtrl : IOCtrl
	{
		private byte[] supportTypeCode;
		private Label[] lbValue;
		private ComboBox[] cboTypeCode;
		private int[] ownIndex;

		public AICtrl(CIO io, bool ifOffline, bool multiTypeCode, byte[] supportAiChannelTypeCode, byte[] useAiChannelTypeCode)
			: base(io, ifOffline)
		{
			supportTypeCode = supportAiChannelTypeCode;
			lbValue = new Label[gIO.module.aiCh];
			cboTypeCode = new ComboBox[lbValue.Length];
			ownIndex = new int[lbValue.Length];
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
				if (vals != null) lbValue[i].Text = Protocol.Value(vals[i]) + " " + Utility.Unit(typeCode[i]);
			}
			return typeCode;
		}

		//Z2026, ZT-2026: under hardware configuration every channel shows the switches' type code and cannot be changed;
		//the first argument is false at every call and changes nothing
		public void UpdateZTDipswitchConfig(bool reserved, int address, bool hardwareConfig, int typeCode, bool updateConfig)
		{
			if (!updateConfig) return;
			for (int i = 0; i < cboTypeCode.Length; i++)
			{
				if (cboTypeCode[i].Enabled) ownIndex[i] = cboTypeCode[i].SelectedIndex;
				cboTypeCode[i].Enabled = false;
				cboTypeCode[i].SelectedIndex = hardwareConfig ? Math.Min(typeCode, supportTypeCode.Length - 1) : ownIndex[i];
				cboTypeCode[i].Enabled = !hardwareConfig;
			}
		}
	}
}
