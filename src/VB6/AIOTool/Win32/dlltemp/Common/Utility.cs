namespace LANNOTRA
{
	using System;

	public class Utility
	{
		public static string assemName = typeof(Utility).Assembly.GetName().Name;
		public static string assemVer = typeof(Utility).Assembly.GetName().Version.ToString();

		public static string Hex(int value, int digits)
		{
			return value.ToString("X" + digits);
		}

		//hex digits of the firmware as one number: A2.00 -> 0xA200
		public static int ToFirmware(string firmware)
		{
			int val = 0;
			foreach (char c in firmware ?? "")
				if (Uri.IsHexDigit(c)) val = val * 16 + Convert.ToInt32(c.ToString(), 16);
			return val;
		}

		//the unit of a type code, read off its range text
		public static string Unit(byte typeCode)
		{
			string range = Var.gsRangeCode[typeCode] ?? "?";
			return range.Substring(range.LastIndexOf(' ') + 1);
		}
	}
}
