/*
 * Static tables the windows share: range texts by type code, names of the FF data formats and slew
 * rates, and alert texts. The static constructor fills gsRangeCode before first use; codes it does
 * not fill stay null, which Utility.Unit shows as "?".
 */
namespace LANNOTRA
{
	// constants and texts the windows share
	public class Var
	{
		/// <summary>
		/// ConfigCtrl uses the protocol combo's index as this value directly, so DCON must stay 0
		/// and Modbus 1.
		/// </summary>
		public enum Protocol { DCON = 0, Modbus = 1 }
		/// <summary>
		/// EventCenter.Config passes these as int, so their order gives the grade numbers.
		/// </summary>
		public enum LogGrade { Information, Log, Alert, Error, Alert2, Alert3, Alert4 }

		//data format, FF bits 0-1
		public const byte Modbus = 0, HexCode = 1, Engineer = 2;
		/// <summary>
		/// Indexed by the constants above.
		/// </summary>
		public static string[] formatString = { "Modbus", "Hex Code", "Engineering" };

		//indexed by type code: AO 0-6 and 0x30-0x35, AI 0x07-0x0D and 0x1A
		public static string[] gsRangeCode = new string[0x36];
		//FF bits 2-5
		public static string[] gsSlewRate_Current = { "Immediate", "0.125 mA/s", "0.25 mA/s", "0.5 mA/s", "1 mA/s", "2 mA/s", "4 mA/s", "8 mA/s",
			"16 mA/s", "32 mA/s", "64 mA/s", "128 mA/s", "256 mA/s", "512 mA/s", "1024 mA/s", "2048 mA/s" };
		/// <summary>
		/// Sixteen entries each, one per value of the four FF bits 2-5.
		/// </summary>
		public static string[] gsSlewRate_Voltage = { "Immediate", "0.0625 V/s", "0.125 V/s", "0.25 V/s", "0.5 V/s", "1 V/s", "2 V/s", "4 V/s",
			"8 V/s", "16 V/s", "32 V/s", "64 V/s", "128 V/s", "256 V/s", "512 V/s", "1024 V/s" };

		public static string communicationConfigInfo = "The module does not answer. Check the connection, address, baud rate and protocol.";
		public static string communicationConfigError = "The module reads back another configuration than was written.";
		public static string possibleInitConfigInfo = "A new baud rate may take effect only in the module's INIT mode: set the INIT switch and power the module again.";
		public static string ZTConfigInfo = "The DIP switches fix this setting: turn switch 1 off to configure by software.";

		static Var()
		{
			string[] ao = { "0 ~ +20 mA", "+4 ~ +20 mA", "0 ~ +10 V", "-10 ~ +10 V", "0 ~ +5 V", "-5 ~ +5 V", "-10 ~ +10 V" };
			string[] ai = { "+4 ~ +20 mA", "-10 ~ +10 V", "-5 ~ +5 V", "-1 ~ +1 V", "-500 ~ +500 mV", "-150 ~ +150 mV", "-20 ~ +20 mA" };
			// Example: i = 2 sets code 2 and 0x32 to "0 ~ +10 V" and code 9 to "-5 ~ +5 V"; the i
			// < 6 guard stops at 0x35, the array's last index.
			for (int i = 0; i < 7; i++)
			{
				gsRangeCode[i] = ao[i];
				gsRangeCode[i + 7] = ai[i];
				if (i < 6) gsRangeCode[i + 0x30] = ao[i];
			}
			// The only AI code outside 0x07-0x0D.
			gsRangeCode[0x1A] = "0 ~ +20 mA";
		}
	}
}
