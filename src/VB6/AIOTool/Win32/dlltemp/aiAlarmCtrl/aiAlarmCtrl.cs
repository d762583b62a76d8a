/*
 * Builds a grid of alarm controls, one row per AI channel, and fills each row from the module's
 * "@AARA" reply for that channel. When there is no reply, the row gets mode 0 and zero limits. A
 * row's Set button sends "@AASA" with its mode, DO and limits. The stored mode and DO are updated
 * only when the module replies or the tool is offline. UpdateUseTypeCode reads those stored
 * values, not the combo boxes, to tell which DOs an alarm drives.
 */
namespace LANNOTRA
{
	using System;
	using System.Windows.Forms;

	// the alarm of each AI channel: mode, the DO it drives, high and low limits
	public class aiAlarmCtrl : IOCtrl
	{
		private static string[] modes = { "Off", "Momentary", "Latched" };
		private ComboBox[] cboMode;
		private ComboBox[] cboDO;
		private TextBox[] txtHigh;
		private TextBox[] txtLow;
		private Label[] lbRange;
		//mode and DO as the module has them
		private int[] useMode;
		private int[] useDO;

		//7026: AI0 and AI1, driving DO0 and DO1
		public aiAlarmCtrl(CIO io, bool ifOffline, byte[] supportAiChannelTypeCode)
			: this(io, ifOffline, 2, false)
		{
		}

		protected aiAlarmCtrl(CIO io, bool ifOffline, int channels, bool chooseDO)
			: base(io, ifOffline)
		{
			string[] heads = { "Mode", "DO", "High", "Low" };
			int[] x = { 55, 160, 225, 300 };
			for (int i = 0; i < heads.Length; i++)
				Add(new Label(), x[i], 10, 60, heads[i]);
			cboMode = new ComboBox[channels];
			cboDO = new ComboBox[channels];
			txtHigh = new TextBox[channels];
			txtLow = new TextBox[channels];
			lbRange = new Label[channels];
			useMode = new int[channels];
			useDO = new int[channels];
			for (int i = 0; i < channels; i++)
			{
				// Rows sit 30 pixels apart below the headings, so AI1 gets top 64.
				int top = 34 + i * 30;
				// Each Set delegate captures this per-pass copy rather than the shared loop
				// variable i, so it acts on its own channel.
				int ch = i;
				Add(new Label(), 10, top + 4, 45, "AI" + i);
				cboMode[i] = Add(new ComboBox(), 55, top, 100, "");
				cboMode[i].Items.AddRange(modes);
				cboDO[i] = Add(new ComboBox(), 160, top, 60, "");
				for (int d = 0; d < gIO.module.doCh; d++)
					cboDO[i].Items.Add("DO" + d);
				cboDO[i].Enabled = chooseDO;
				txtHigh[i] = Add(new TextBox(), 225, top, 70, "");
				txtLow[i] = Add(new TextBox(), 300, top, 70, "");
				Add(new Button(), 375, top, 50, "Set").Click += delegate { SetAlarm(ch); };
				lbRange[i] = Add(new Label(), 430, top + 4, 150, "");
				string data = Send("@AARA" + i);
				// The reply's first two characters are the mode and DO digits, and the limits
				// follow them.
				double[] limits = data == null ? new double[2] : Protocol.Values(data.Substring(2));
				useMode[i] = data == null ? 0 : data[0] - '0';
				// Without a reply, or when the DO can't be chosen, channel i drives DO i modulo
				// doCh, so with two DOs AI0 drives DO0 and AI1 drives DO1.
				useDO[i] = data == null || !chooseDO ? i % gIO.module.doCh : data[1] - '0';
				cboMode[i].SelectedIndex = useMode[i];
				cboDO[i].SelectedIndex = useDO[i];
				txtHigh[i].Text = Protocol.Value(limits[0]);
				txtLow[i].Text = Protocol.Value(limits[1]);
			}
			Add(new Button(), 10, 40 + channels * 30, 150, "Clear Latched Alarms").Click += delegate { Send("@AACL"); };
		}

		//@AASAnMd(hi)(lo)
		private void SetAlarm(int ch)
		{
			double high, low;
			if (!Number(txtHigh[ch], out high) || !Number(txtLow[ch], out low)) return;
			// A failed send while online returns here, leaving useMode and useDO as they were.
			if (Send("@AASA" + ch + cboMode[ch].SelectedIndex + cboDO[ch].SelectedIndex + Protocol.Value(high) + Protocol.Value(low)) == null && !OfflineFlag) return;
			useMode[ch] = cboMode[ch].SelectedIndex;
			useDO[ch] = cboDO[ch].SelectedIndex;
		}

		//the range of each channel's type code; per DO, 1 when an alarm drives it
		public short[] UpdateUseTypeCode(byte[] aiTypeCodes)
		{
			short[] useAlarmDO = new short[gIO.module.doCh];
			for (int i = 0; i < cboMode.Length; i++)
			{
				lbRange[i].Text = Var.gsRangeCode[aiTypeCodes[i]];
				// Only channels whose alarm mode is not Off mark their DO, so several channels may
				// mark the same one.
				if (useMode[i] != 0) useAlarmDO[useDO[i]] = 1;
			}
			return useAlarmDO;
		}
	}
}
