/*
 * Shows and writes the module's link settings. The constructor lists the choices and reads the
 * response delay; GetConfig then reads $AA2, stores CC on the link and selects address, baud rate
 * and parity, and keeps FF in useFF. SetFFBit edits that kept FF, and UpdateModuleConfig sends
 * %AANNTTCCFF built from the selections, updates the link's address, TT, CC and FF, and reads the
 * configuration back when the link is unchanged. UpdateZTSoftwareConfig decides whether writes are
 * allowed at all.
 */
namespace LANNOTRA
{
	using System;
	using System.Collections;
	using System.Windows.Forms;

	// address, baud rate, parity, response delay and protocol of the module; writes the configuration
	public class ConfigCtrl : IOCtrl
	{
		//CC codes 03..0A
		private static string[] baudRates = { "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" };

		/// <summary>
		/// Created with the fields so the constructor can lay them out from one array.
		/// </summary>
		private ComboBox cboAddress = new ComboBox();
		private ComboBox cboBaudRate = new ComboBox();
		private ComboBox cboParity = new ComboBox();
		private ComboBox cboDelay = new ComboBox();
		private ComboBox cboProtocol = new ComboBox();
		private bool supportParity = false;
		private bool supportDelay = false;
		/// <summary>
		/// Zero until GetConfig runs, so GetConfig must come before SetFFBit or a write.
		/// </summary>
		private byte useFF = 0;
		/// <summary>
		/// Writes are allowed until UpdateZTSoftwareConfig reports the DIP switches in control.
		/// </summary>
		private bool ztSoftware = true;

		public ConfigCtrl(CIO io, bool ifOffline, bool supportParity, bool supportDelay, bool supportModbusEngineer, bool supportModuleTypeCode)
			: base(io, ifOffline)
		{
			Name = "ConfigCtrl";
			this.supportParity = supportParity;
			this.supportDelay = supportDelay;
			string[] names = { "Address", "Baud Rate", "Parity", "Delay (ms)", "Protocol" };
			ComboBox[] fields = { cboAddress, cboBaudRate, cboParity, cboDelay, cboProtocol };
			// Hidden rows are skipped without leaving a gap; the protocol row appears only for a
			// remote module.
			bool[] shown = { true, true, supportParity, supportDelay, gIO.isRemote };
			int top = 8;
			for (int i = 0; i < fields.Length; i++)
			{
				if (!shown[i]) continue;
				Add(new Label(), 8, top + 4, 115, names[i]).Name = "lbConfig" + i;
				Add(fields[i], 125, top, 124, "");
				top += 26;
			}
			// Addresses 00 to FF; delays 0 to 30.
			for (int i = 0; i < 256; i++)
			{
				cboAddress.Items.Add(Utility.Hex(i, 2));
				if (i <= 30) cboDelay.Items.Add(i.ToString());
			}
			cboBaudRate.Items.AddRange(baudRates);
			cboParity.Items.AddRange(new string[] { "None", "Even", "Odd" });
			cboProtocol.Items.AddRange(new string[] { "DCON", "Modbus" });

			// Any protocol value from Modbus up selects Modbus.
			cboProtocol.SelectedIndex = gIO.remoteProtocol >= (int)Var.Protocol.Modbus ? 1 : 0;
			// Subscribed after the first selection, so setting it does not raise ProtocolChanged.
			cboProtocol.SelectedIndexChanged += delegate {
				gIO.remoteProtocol = cboProtocol.SelectedIndex;
				EventCenter.ProtocolChanged(gIO.remoteProtocol);
			};
			string delay = supportDelay ? Send("~AAD") : null;
			// The reply is hex, so "1E" gives 30; larger values are capped at 30, and offline or
			// no reply selects 0.
			cboDelay.SelectedIndex = delay == null ? 0 : Math.Min(Convert.ToInt32(delay, 16), 30);
		}

		//TT and FF of the module (offline: as the host keeps them)
		public void GetConfig(ref byte tt, ref byte ff)
		{
			string data = Send("$AA2");
			// The data after !AA is TTCCFF: "300600" gives TT 0x30, CC 0x06, FF 0x00; with no
			// reply the link's values stay.
			tt = data == null ? gIO.TT : Convert.ToByte(data.Substring(0, 2), 16);
			ff = data == null ? gIO.FF : Convert.ToByte(data.Substring(4, 2), 16);
			if (data != null) gIO.CC = Convert.ToByte(data.Substring(2, 2), 16);
			useFF = ff;
			cboAddress.SelectedIndex = gIO.address;
			// Baud codes 3 to 0x0A in the low six bits map to indexes 0 to 7: CC 0x06 selects 3,
			// "9600"; other codes are clamped to the ends.
			cboBaudRate.SelectedIndex = Math.Max(0, Math.Min((gIO.CC & 0x3F) - 3, baudRates.Length - 1));
			// Bits 6-7 are the parity; 3 is shown as the last entry.
			cboParity.SelectedIndex = Math.Min(gIO.CC >> 6, 2);
		}

		//bit of the FF the next write sends
		public void SetFFBit(int bit, byte val)
		{
			// Clears the bit, then sets it from val's lowest bit: useFF 0x02, bit 0, val 1 gives
			// 0x03.
			useFF = (byte)((useFF & ~(1 << bit)) | ((val & 1) << bit));
		}

		//writes %AANNTTCCFF: 0 when the link is unchanged, else the window closes
		public short UpdateModuleConfig(byte typeCode)
		{
			// With the switches in control nothing is written and 0 is returned.
			if (!ztSoftware)
			{
				EventCenter.Config(Var.LogGrade.Alert4, "Set Module Configurations", Var.ZTConfigInfo);
				return 0;
			}
			byte nn = (byte)cboAddress.SelectedIndex;
			// Parity comes from the combo only when supported, else it is kept from the current
			// CC: baud index 7 and parity index 1 give 0x0A | 0x40 = 0x4A.
			byte cc = (byte)((cboBaudRate.SelectedIndex + 3) | (supportParity ? cboParity.SelectedIndex << 6 : gIO.CC & 0xC0));
			// Only the baud bits count as a change of link.
			bool baudChanged = ((cc ^ gIO.CC) & 0x3F) != 0;
			bool moved = baudChanged || nn != gIO.address;
			string config = Utility.Hex(typeCode, 2) + Utility.Hex(cc, 2) + Utility.Hex(useFF, 2);
			// -1 when the write is refused or unanswered; the link's fields are then left as they
			// were.
			if (!OfflineFlag && Send("%AA" + Utility.Hex(nn, 2) + config) == null) return -1;
			// Set before the delay command so ~AAD goes to the new address.
			gIO.address = nn;
			if (supportDelay) Send("~AAD" + Utility.Hex(cboDelay.SelectedIndex, 2));
			gIO.TT = typeCode;
			gIO.CC = cc;
			gIO.FF = useFF;
			if (OfflineFlag) return 0;
			if (baudChanged) EventCenter.Config(Var.LogGrade.Alert3, "Baud Rate", baudRates[(cc & 0x3F) - 3]);
			// When address or baud rate changed the read-back is skipped, since the module no
			// longer answers on the old settings.
			if (moved) return 1;
			// Compares the read-back TTCCFF with what was written.
			if (Send("$AA2") != config)
				EventCenter.Config(Var.LogGrade.Alert2, "Set Module Configurations", config);
			else
				EventCenter.Config(Var.LogGrade.Information, "Set Module Configurations", config);
			return 0;
		}

		public void SaveUILanguage(Control.ControlCollection ctrls)
		{
			ArrayList names = new ArrayList();
			ArrayList texts = new ArrayList();
			// Only labels are saved, under their names, and an existing English file is kept.
			foreach (Control ctrl in Controls)
			{
				if (!(ctrl is Label)) continue;
				names.Add(ctrl.Name);
				texts.Add(ctrl.Text);
			}
			Document.SaveUILanguage(Name, "English", names, texts, false);
		}

		public void LoadUILanguage(Control.ControlCollection ctrls)
		{
			// The file is chosen by this control's Name, "ConfigCtrl".
			Document.LoadUILanguage(Name, Controls);
		}

		//ZT-2026: true when DIP switch 1 leaves the configuration to software; the address is then editable
		public bool UpdateZTSoftwareConfig(byte[] dipArray)
		{
			// Switch 1 off (0) leaves the configuration to software.
			ztSoftware = dipArray[0] == 0;
			cboAddress.Enabled = ztSoftware;
			return ztSoftware;
		}
	}
}
