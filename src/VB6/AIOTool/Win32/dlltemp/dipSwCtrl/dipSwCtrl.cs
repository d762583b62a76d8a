/*
 * Draws a column of numbered DIP switches, each shown shifted right in the given colour when on
 * and grey when off. UpdateDipSwitch decodes the $AAS reply into these bits for painting, copies
 * them to the caller and returns the decoded fields through its ref arguments.
 */
namespace LANNOTRA
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	// the module's DIP switches, the ones on in the given colour
	public class dipSwCtrl : IOCtrl
	{
		private byte[] dip;
		private Color onColor;
		private int lastSwitches = -1;

		public dipSwCtrl(CIO io, bool ifOffline, int height, int count, Color onColor)
			: base(io, ifOffline)
		{
			dip = new byte[count];
			this.onColor = onColor;
			Size = new Size(70, height);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			int h = (Height - 10) / dip.Length;
			for (int i = 0; i < dip.Length; i++)
			{
				int top = 5 + i * h;
				e.Graphics.DrawString((i + 1).ToString(), Font, Brushes.Black, 5, top);
				e.Graphics.DrawRectangle(Pens.Black, 30, top, 30, h - 6);
				using (Brush brush = new SolidBrush(dip[i] == 1 ? onColor : Color.Gray))
					e.Graphics.FillRectangle(brush, dip[i] == 1 ? 45 : 30, top, 15, h - 6);
			}
		}

		//$AAS: switch 1 configuration by DIP switch, 2-3 data format, 4-7 index of the AI type code, 8-12 address
		public void UpdateDipSwitch(byte[] dipArray, ref int address, ref bool hardwareConfig, ref int format, ref int typeCode, ref bool updateConfig)
		{
			string data = Send("$AAS");
			if (data == null) return;
			int switches = Convert.ToInt32(data, 16);
			Protocol.toBinary((uint)switches, dip.Length, dip);
			Array.Copy(dip, dipArray, dip.Length);
			hardwareConfig = dip[0] == 1;
			// Example 0x009B: bit 0 is 1 so hardwareConfig, format (0x9B>>1)&3 = 1, typeCode
			// (0x9B>>3)&15 = 3, address 0x9B>>7 = 1.
			format = switches >> 1 & 3;
			typeCode = switches >> 3 & 0x0F;
			address = switches >> 7 & 0x1F;
			// lastSwitches starts at -1, so the first reading counts as a change.
			updateConfig = switches != lastSwitches;
			lastSwitches = switches;
			Invalidate();
		}
	}
}
