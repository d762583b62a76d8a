/*
 * Holds the ID and firmware of the module and sets its AO, AI, DI and DO channel counts from the
 * ID by exact, case-sensitive string match. An ID not listed leaves every count at zero, so the
 * controls sized from these counts get no channels.
 */
namespace LANNOTRA
{
	// the module the host found: its ID, firmware and channels
	public class IOModule
	{
		public static string assemName = Utility.assemName;
		public static string assemVer = Utility.assemVer;

		public string ID = string.Empty;
		public string Firmware = string.Empty;
		public short aoCh = 0;
		public short aiCh = 0;
		public short diCh = 0;
		public short doCh = 0;
		public bool ru87K = false;
		public bool autoConfig = false;

		public IOModule(string id, string firmware)
		{
			ID = id;
			Firmware = firmware;
			switch (id)
			{
				case "7021": case "7021P": case "7021A":
					aoCh = 1;
					break;
				case "7022": case "87022": case "87026":
					aoCh = 2;
					break;
				case "7024": case "87024": case "2024": case "7024U": case "87024U": case "87024C":
					aoCh = 4;
					break;
				case "7024R":
					aoCh = 4;
					diCh = 5;
					break;
				// The only IDs with AI channels, so AICtrl and the AI alarm windows get rows only
				// for these.
				case "7026": case "87026P": case "Z2026": case "ZT-2026":
					aoCh = 2;
					aiCh = 6;
					diCh = 2;
					doCh = 2;
					break;
				case "87028": case "87028C": case "87028V": case "87028V2":
					aoCh = 8;
					break;
				case "LC221": case "tDA1P1R1":
					aoCh = 1;
					diCh = 1;
					doCh = 1;
					break;
			}
		}
	}
}
