namespace LANNOTRA
{
	using System;
	using System.Collections;
	using System.IO;
	using System.Windows.Forms;

	// a comment for this module's entry in the configuration file of its unit, and the writing of that entry
	public class iniComment : IOCtrl
	{
		public static string fileName = "RemoteUnit.ini";
		private TextBox txtComment;

		public iniComment(CIO io)
			: base(io, true)
		{
			Add(new Label(), 0, 4, 70, "Comment");
			txtComment = Add(new TextBox(), 75, 0, 226, "");
		}

		//writes the module's entry into the file under the program's folder, in place of its earlier one
		public void ToRemote()
		{
			string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
			string section = gIO.slotLocate >= 0 ? "[Slot " + gIO.slotLocate + "]" : "[Address " + Utility.Hex(gIO.address, 2) + "]";
			ArrayList lines = new ArrayList();
			bool inEntry = false;
			foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
			{
				if (line.StartsWith("[")) inEntry = line == section;
				if (!inEntry) lines.Add(line);
			}
			lines.AddRange(new string[] { section, "ID=" + gIO.module.ID, "TT=" + Utility.Hex(gIO.TT, 2), "CC=" + Utility.Hex(gIO.CC, 2),
				"FF=" + Utility.Hex(gIO.FF, 2), "Protocol=" + (gIO.remoteProtocol >= (int)Var.Protocol.Modbus ? "Modbus" : "DCON"), "Comment=" + txtComment.Text });
			File.WriteAllLines(file, (string[])lines.ToArray(typeof(string)));
		}
	}
}
