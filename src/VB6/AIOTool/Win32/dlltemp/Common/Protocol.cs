namespace LANNOTRA
{
	using System.Collections;
	using System.Globalization;

	// DCON framing that CIO and the controls share
	public class Protocol
	{
		public static string assemName = Utility.assemName;
		public static string assemVer = Utility.assemVer;

		//bit i of value into result[i]
		public static void toBinary(uint value, int bits, byte[] result)
		{
			for (int i = 0; i < bits; i++)
				result[i] = (byte)((value >> i) & 1);
		}

		//engineering value as the wire has it: +05.000
		public static string Value(double val)
		{
			return val.ToString("+00.000;-00.000", CultureInfo.InvariantCulture);
		}

		//the values of a reply such as +05.000-02.500
		public static double[] Values(string data)
		{
			ArrayList vals = new ArrayList();
			int start = 0;
			for (int i = 1; i <= data.Length; i++)
				if (i == data.Length || data[i] == '+' || data[i] == '-')
				{
					vals.Add(double.Parse(data.Substring(start, i - start), CultureInfo.InvariantCulture));
					start = i;
				}
			return (double[])vals.ToArray(typeof(double));
		}

		//the data of a reply: after !AA, or after >
		public static string Data(string reply)
		{
			return reply.Substring(reply.StartsWith(">") ? 1 : 3);
		}
	}
}
