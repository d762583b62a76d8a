namespace LANNOTRA
{
	using System;
	using System.Collections;
	using System.IO;
	using System.Windows.Forms;

	// logs and language files under the program's folder
	public class Document
	{
		//the language the host chose
		public static string Language = "English";

		private static string Folder(string name)
		{
			string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
			Directory.CreateDirectory(path);
			return path;
		}

		public static void TLog(string id, string line)
		{
			File.AppendAllText(Path.Combine(Folder("log_report"), id + "_" + DateTime.Now.ToString("yyyyMMdd") + ".log"), line + Environment.NewLine);
		}

		private static string LanguageFile(string id, string language)
		{
			return Path.Combine(Folder("language"), id + "_" + language + ".txt");
		}

		//name=text a line; kept if it exists and overwrite is false
		public static void SaveUILanguage(string id, string language, ArrayList names, ArrayList texts, bool overwrite)
		{
			string file = LanguageFile(id, language);
			if (File.Exists(file) && !overwrite) return;
			string[] lines = new string[names.Count];
			for (int i = 0; i < names.Count; i++)
				lines[i] = names[i] + "=" + texts[i];
			File.WriteAllLines(file, lines);
		}

		//puts the texts of the chosen language on the controls of that window; English is the windows' own
		public static void LoadUILanguage(string id, Control.ControlCollection ctrls)
		{
			string file = LanguageFile(id, Language);
			if (Language == "English" || !File.Exists(file)) return;
			Hashtable texts = new Hashtable();
			foreach (string line in File.ReadAllLines(file))
				if (line.IndexOf('=') > 0) texts[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
			SetTexts(texts, ctrls);
		}

		private static void SetTexts(Hashtable texts, Control.ControlCollection ctrls)
		{
			foreach (Control ctrl in ctrls)
			{
				if (texts.ContainsKey(ctrl.Name)) ctrl.Text = (string)texts[ctrl.Name];
				SetTexts(texts, ctrl.Controls);
			}
		}
	}
}
