// Stand-in for a DCON module on an RS-485 bus behind a serial device server (not the real module):
// answers the DCON commands over TCP on 127.0.0.1 with the state it keeps, wired as on a bench.
namespace DCONModule
{
	using System;
	using System.Globalization;
	using System.Net;
	using System.Net.Sockets;
	using System.Text;
	using System.Threading;

	public class Module
	{
		//limits of the AO type codes 0-6 (0x30-0x35 as 0-5)
		private static double[] low = { 0, 4, 0, -10, 0, -5, -10 };
		private static double[] high = { 20, 20, 10, 10, 5, 5, 10 };

		public string ID, Firmware;
		public int Address, TT = 0x30, CC = 6, FF = 0, Delay = 0;
		public double[] AO;
		public int[] AOType, AIType, Counter, AlarmMode, AlarmDO;
		public double[] AlarmHigh, AlarmLow;
		public int AICh, DICh, DOCh, DO, DIInput, DI, LatchHigh, LatchLow, InAlarm, Dip;
		public int WDTOn, WDTTime, WDTStatus;
		private DateTime lastHostOK = DateTime.Now;
		private TcpListener listener;

		public Module(string id, int address, string firmware, int ao, int ai, int di, int dout)
		{
			ID = id;
			Address = address;
			Firmware = firmware;
			AO = new double[ao];
			AOType = new int[ao];
			for (int i = 0; i < ao; i++) AOType[i] = -1;
			AICh = ai;
			AIType = new int[ai];
			for (int i = 0; i < ai; i++) AIType[i] = 8;
			AlarmMode = new int[ai];
			AlarmDO = new int[ai];
			AlarmHigh = new double[ai];
			AlarmLow = new double[ai];
			DICh = di;
			Counter = new int[di];
			DOCh = dout;
		}

		public void Listen(int port)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			new Thread(delegate() {
				try { while (true) Serve(listener.AcceptTcpClient()); } catch (Exception) { }
			}) { IsBackground = true }.Start();
			new Thread(delegate() {
				while (listener != null) { Thread.Sleep(100); lock (this) Update(); }
			}) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Stop();
			listener = null;
		}

		private void Serve(TcpClient client)
		{
			new Thread(delegate() {
				try
				{
					NetworkStream stream = client.GetStream();
					StringBuilder cmd = new StringBuilder();
					int c;
					while (listener != null && (c = stream.ReadByte()) >= 0)
					{
						if (c != '\r') { cmd.Append((char)c); continue; }
						string reply;
						lock (this) reply = Answer(cmd.ToString());
						cmd.Length = 0;
						if (reply == null) continue;
						byte[] data = Encoding.ASCII.GetBytes(reply + "\r");
						stream.Write(data, 0, data.Length);
					}
				}
				catch (Exception) { }
				client.Close();
			}) { IsBackground = true }.Start();
		}

		//lines typed on stdin: di hh, dip hhhh
		public void Input(string line)
		{
			string[] part = line.Split(' ');
			lock (this)
			{
				if (part[0] == "di") DIInput = Convert.ToInt32(part[1], 16);
				if (part[0] == "dip") Dip = Convert.ToInt32(part[1], 16);
				Update();
			}
		}

		private static string Hex(int val, int digits) { return val.ToString("X" + digits); }
		private static string Value(double val) { return val.ToString("+00.000;-00.000", CultureInfo.InvariantCulture); }
		private static double Parse(string val) { return double.Parse(val, CultureInfo.InvariantCulture); }
		/// <summary>
		/// In this stub AI channel n returns the value last written to AO channel n modulo the AO
		/// count; a real analog input module measures the signal on its own input terminals.
		/// </summary>
		private double AI(int n) { return AO.Length == 0 ? 0 : AO[n % AO.Length]; }
		private static int Ch(string rest, int i) { return Convert.ToInt32(rest.Substring(i, 1), 16); }

		//the reply to one command, null for none
		public string Answer(string cmd)
		{
			if (cmd == "~**") { lastHostOK = DateTime.Now; return null; }
			if (cmd.Length < 3 || cmd.Substring(1, 2) != Hex(Address, 2)) return null;
			string ok = "!" + Hex(Address, 2), rest = cmd.Substring(3);
			try
			{
				string reply = Reply(cmd[0], rest, ok);
				Update();
				return reply ?? "?" + Hex(Address, 2);
			}
			catch (Exception) { return "?" + Hex(Address, 2); }
		}

		private string Reply(char c, string rest, string ok)
		{
			if (c == '$' && rest == "M") return ok + ID;
			if (c == '$' && rest == "F") return ok + Firmware;
			if (c == '$' && rest == "2") return ok + Hex(TT, 2) + Hex(CC, 2) + Hex(FF, 2);
			if (c == '%' && rest.Length == 8)
			{
				Address = Convert.ToInt32(rest.Substring(0, 2), 16);
				TT = Convert.ToInt32(rest.Substring(2, 2), 16);
				CC = Convert.ToInt32(rest.Substring(4, 2), 16);
				FF = Convert.ToInt32(rest.Substring(6, 2), 16);
				return "!" + Hex(Address, 2);
			}
			if (c == '~' && rest == "D") return ok + Hex(Delay, 2);
			if (c == '~' && rest.StartsWith("D")) { Delay = Convert.ToInt32(rest.Substring(1), 16); return ok; }
			//AO
			if (c == '$' && rest.StartsWith("6")) return ok + Value(AO[Ch(rest, 1)]);
			if (c == '#' && rest.Length > 1)
			{
				int n = Ch(rest, 0), code = AOType[n] < 0 ? TT : AOType[n];
				double val = Parse(rest.Substring(1));
				if ((code & 0x0F) < low.Length && (code < 7 || code >= 0x30) && (val < low[code & 0x0F] || val > high[code & 0x0F])) return null;
				AO[n] = val;
				return ">";
			}
			if (c == '$' && rest.StartsWith("7O")) { AOType[Ch(rest, 2)] = Convert.ToInt32(rest.Substring(4), 16); return ok; }
			if (c == '$' && rest.StartsWith("8O")) return ok + "O" + rest[2] + "R" + Hex(AOType[Ch(rest, 2)] < 0 ? TT : AOType[Ch(rest, 2)], 2);
			//AI
			if (c == '#' && rest == "" && AICh > 0)
			{
				string vals = ">";
				for (int i = 0; i < AICh; i++) vals += Value(AI(i));
				return vals;
			}
			if (c == '$' && rest.StartsWith("7C")) { AIType[Ch(rest, 2)] = Convert.ToInt32(rest.Substring(4), 16); return ok; }
			if (c == '$' && rest.StartsWith("8C")) return ok + "C" + rest[2] + "R" + Hex(AIType[Ch(rest, 2)], 2);
			//DI, DO, latches, counters
			if (c == '@' && rest == "") return ">" + Hex(DO, 2) + Hex(DI, 2);
			if (c == '$' && rest.StartsWith("L")) return ok + Hex(rest == "L1" ? LatchHigh : LatchLow, 2);
			if (c == '$' && rest == "C") { LatchHigh = LatchLow = 0; return ok; }
			if (c == '#' && rest.Length == 1) return ok + Counter[Ch(rest, 0)].ToString("00000");
			if (c == '$' && rest.StartsWith("C")) { Counter[Ch(rest, 1)] = 0; return ok; }
			//host watchdog
			if (c == '~' && rest == "0") return ok + Hex(WDTStatus, 2);
			if (c == '~' && rest == "1") { WDTStatus = 0; lastHostOK = DateTime.Now; return ok; }
			if (c == '~' && rest == "2") return ok + WDTOn + Hex(WDTTime, 2);
			if (c == '~' && rest.StartsWith("3"))
			{
				WDTOn = rest[1] - '0';
				WDTTime = Convert.ToInt32(rest.Substring(2), 16);
				lastHostOK = DateTime.Now;
				return ok;
			}
			//alarms
			int a = rest.Length > 2 ? Ch(rest, 2) : 0;
			if (c == '@' && rest.StartsWith("RA")) return ok + AlarmMode[a] + AlarmDO[a] + Value(AlarmHigh[a]) + Value(AlarmLow[a]);
			if (c == '@' && rest.StartsWith("SA"))
			{
				AlarmMode[a] = rest[3] - '0';
				AlarmDO[a] = rest[4] - '0';
				AlarmHigh[a] = Parse(rest.Substring(5, 7));
				AlarmLow[a] = Parse(rest.Substring(12, 7));
				InAlarm &= ~(1 << a);
				return ok;
			}
			if (c == '@' && rest == "RS") return ok + Hex(InAlarm, 2);
			if (c == '@' && rest == "CL") { InAlarm = 0; return ok; }
			if (c == '@' && rest.Length == 2) { DO = Convert.ToInt32(rest, 16) & ((1 << DOCh) - 1); return ">"; }
			if (c == '$' && rest == "S") return ok + Hex(Dip, 4);
			return null;
		}

		//watchdog, alarms driving their DO, DI from DO and stdin, latches and counters
		private void Update()
		{
			if (WDTOn == 1 && WDTStatus == 0 && (DateTime.Now - lastHostOK).TotalMilliseconds > WDTTime * 100)
			{
				WDTStatus = 4;
				for (int i = 0; i < AO.Length; i++) AO[i] = 0;
				DO = 0;
			}
			for (int i = 0; i < AICh; i++)
			{
				if (AlarmMode[i] == 0) continue;
				bool outside = AI(i) > AlarmHigh[i] || AI(i) < AlarmLow[i];
				if (outside || AlarmMode[i] == 1) InAlarm = outside ? InAlarm | (1 << i) : InAlarm & ~(1 << i);
			}
			for (int i = 0; i < AICh; i++)
				if (AlarmMode[i] != 0) DO &= ~(1 << AlarmDO[i]);
			for (int i = 0; i < AICh; i++)
				if (AlarmMode[i] != 0 && (InAlarm & (1 << i)) != 0) DO |= 1 << AlarmDO[i];
			// Here DI is the OR of the module's own DO bits and the bits typed as di; a real
			// module's digital inputs read their terminals, not its outputs.
			int di = (DO | DIInput) & ((1 << DICh) - 1);
			LatchHigh |= di & ~DI;
			LatchLow |= DI & ~di;
			for (int i = 0; i < DICh; i++)
				if ((di & ~DI & (1 << i)) != 0) Counter[i]++;
			DI = di;
		}

		static void Main(string[] args)
		{
			int[] ch = { 4, 0, 0, 0 };
			for (int i = 4; i < args.Length; i++) ch[i - 4] = int.Parse(args[i]);
			Module module = new Module(args[0], Convert.ToInt32(args[1], 16), args.Length > 3 ? args[3] : "A2.00", ch[0], ch[1], ch[2], ch[3]);
			module.Listen(int.Parse(args[2]));
			Console.WriteLine("DCON module " + args[0] + " at address " + args[1] + " on 127.0.0.1:" + args[2] + "; type di hh or dip hhhh");
			string line;
			while ((line = Console.ReadLine()) != null)
				if (line.Trim() != "") module.Input(line.Trim());
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
