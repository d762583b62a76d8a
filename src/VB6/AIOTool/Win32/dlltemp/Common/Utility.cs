namespace LANNOTRA
{
	using System;
	using System.Globalization;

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

		//low and high limit and unit of a type code, read off its range text
		public static string Range(byte typeCode, out double low, out double high)
		{
			string[] part = (Var.gsRangeCode[typeCode] ?? "0 ~ 0 ?").Split(' ');
			low = double.Parse(part[0], CultureInfo.InvariantCulture);
			high = double.Parse(part[2], CultureInfo.InvariantCulture);
			return part[3];
		}
	}
}
