// The host's part (the I/O utility that loads the plug-in; not rebuilt): finds the module,
// fills CIO and IOModule and opens the AO window through IPlugin.
namespace LANNOTRA
{
	using System;

	public class AOHost
	{
		[STAThread]
		static int Main(string[] args)
		{
			// With fewer than two arguments neither form of the command line can be filled, so
			// usage is printed and 2 returned before io is built.
			if (args.Length < 2)
			{
				Console.WriteLine("usage: AOHost HOST:PORT ADDRESS [options] | AOHost offline ID [FIRMWARE] [options]");
				Console.WriteLine("options: debug remote modbus autoconfig slot=N lang=NAME");
				return 2;
			}
			EventCenter.ExceptionEvent += delegate(string source, string msg) { Console.WriteLine(msg + ": " + source); };
			EventCenter.ModuleActivated += delegate(string id) { Console.WriteLine("Active window: " + id); };
			bool offline = args[0] == "offline";
			int first = 2;
			CIO io = new CIO();
			if (offline)
			{
				// A firmware counts as given only when the third argument starts with a hex digit
				// and holds a dot. offline 7024 A2.00 debug takes A2.00 and moves options to start
				// at 3; offline 7024 debug leaves it empty.
				string firmware = args.Length > 2 && Uri.IsHexDigit(args[2][0]) && args[2].Contains(".") ? args[first++] : "";
				io.isOffline = true;
				io.address = 1;
				io.TT = 0x30;
				io.CC = 6;
				io.module = new IOModule(args[1], firmware);
			}
			else
			{
				io.host = args[0].Split(':')[0];
				io.port = int.Parse(args[0].Split(':')[1]);
				io.address = Convert.ToByte(args[1], 16);
				// Each query runs only if the one before was answered, so a silent module leaves
				// config null and exits with 1.
				string name = io.Command("$AAM");
				string firmware = name == null ? null : io.Command("$AAF");
				string config = firmware == null ? null : io.Command("$AA2");
				if (config == null)
				{
					Console.WriteLine("No module answered at " + args[0] + " address " + args[1]);
					return 1;
				}
				// Replies start with ! and the two-digit address, hence Substring(3).
				io.module = new IOModule(name.Substring(3), firmware.Substring(3));
				io.TT = Convert.ToByte(config.Substring(3, 2), 16);
				io.CC = Convert.ToByte(config.Substring(5, 2), 16);
				io.FF = Convert.ToByte(config.Substring(7, 2), 16);
			}
			for (int i = first; i < args.Length; i++)
			{
				string[] opt = args[i].Split('=');
				switch (opt[0])
				{
					case "debug": io.ifDebug = 1; break;
					case "remote": io.isRemote = true; io.module.ru87K = io.module.ID.StartsWith("87"); break;
					case "modbus": io.useProtocol = io.remoteProtocol = (int)Var.Protocol.Modbus; break;
					case "slot": io.slotLocate = int.Parse(opt[1]); break;
					case "autoconfig": io.module.autoConfig = true; break;
					case "lang": Document.Language = opt[1]; break;
				}
			}
			new AO().Execute(io, offline);
			// Printed after Execute returns, so configuration changed in the window shows here.
			Console.WriteLine("TT=" + Utility.Hex(io.TT, 2) + " CC=" + Utility.Hex(io.CC, 2) + " FF=" + Utility.Hex(io.FF, 2));
			return 0;
		}
	}
}
