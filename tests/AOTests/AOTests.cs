/*
 * Drives the AO window (UI_AO) end to end, either against a DCONModule.Module listening on
 * loopback or offline with no module. Open builds a CIO the way the host does. It starts a module
 * on a fresh port with the channel counts IOModule gives, copies that module's configuration into
 * io and shows the window. Get and Activate reach private fields by reflection, Press fires the
 * protected OnClick on a control's tab, and RunMonitor runs the window's private monitor loop for
 * a set time while a timer closes any box that opens. Events from EventCenter.doConfigEvent are
 * collected per test, and TearDown closes the window and stops the module, so one test can reopen
 * several windows.
 */
namespace AOTests
{
	using System;
	using System.Collections;
	using System.IO;
	using System.Reflection;
	using System.Windows.Forms;
	using Module = DCONModule.Module;
	using LANNOTRA;
	using NUnit.Framework;

	// the jobs of the AO window against the module stand-in, as the host joins them
	[TestFixture]
	public class AOTests
	{
		/// <summary>
		/// Open pre-increments this, so the first window uses 9701 and each later one a port no
		/// earlier module listened on, even within one test method.
		/// </summary>
		private static int port = 9700;
		private Module module;
		private CIO io;
		private UI_AO form;
		private ArrayList events = new ArrayList();

		//opens the window as the host does: online against the stand-in, or offline
		private UI_AO Open(string id, string firmware, params string[] options)
		{
			io = new CIO();
			io.module = new IOModule(id, firmware);
			io.address = 1;
			io.useTimeout = 200;
			io.delayTime = 0;
			io.retry = 2;
			io.port = ++port;
			// Options count only when they match exactly; for example, slot=3 is not recognised
			// and leaves slotLocate at -1.
			io.isOffline = Array.IndexOf(options, "offline") >= 0;
			io.ifDebug = Array.IndexOf(options, "debug") >= 0 ? 1 : 0;
			io.isRemote = Array.IndexOf(options, "remote") >= 0;
			io.module.ru87K = io.isRemote && id.StartsWith("87");
			io.module.autoConfig = Array.IndexOf(options, "autoconfig") >= 0;
			io.slotLocate = Array.IndexOf(options, "slot=2") >= 0 ? 2 : -1;
			if (Array.IndexOf(options, "modbus") >= 0) io.useProtocol = io.remoteProtocol = (int)Var.Protocol.Modbus;
			io.TT = 0x30;
			io.CC = 6;
			if (!io.isOffline)
			{
				// The module is built with the AO, AI, DI and DO counts IOModule derives from the
				// ID, so it answers for as many channels as the window builds rows.
				module = new Module(id, 1, firmware, io.module.aoCh, io.module.aiCh, io.module.diCh, io.module.doCh);
				module.Listen(port);
				// The $AA2 reply is !01 followed by TT, CC and FF, two hex digits each from offset
				// 3. CC is not copied because io already holds 6, the module's default.
				string config = io.Command("$AA2");
				io.TT = Convert.ToByte(config.Substring(3, 2), 16);
				io.FF = Convert.ToByte(config.Substring(7, 2), 16);
			}
			form = new UI_AO(io, io.isOffline);
			form.Show();
			return form;
		}

		//a part of the window, by its field name
		private T Get<T>(object owner, string name)
		{
			Type type = owner.GetType();
			while (type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance) == null) type = type.BaseType;
			return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		//what RunMonitor's start sets: the window then takes the user's changes and shows events
		private void Activate()
		{
			// Without these two flags the window ignores changes the test makes to its boxes and
			// shows no events.
			typeof(UI_AO).GetField("frmActivated", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, true);
			typeof(UI_AO).GetField("activated", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, true);
		}

		private void OnEvent(int grade, string title, string message)
		{
			// The grade is cast to Var.LogGrade, so the enum's name, such as Alert or Error,
			// starts each entry the tests compare.
			events.Add((Var.LogGrade)grade + " " + title + " " + message);
		}

		//clicks the index-th button or box with that text on a control, on its tab
		private void Press(Control ctrl, string text, int index)
		{
			// The cast requires the control to sit directly on a TabPage.
			Get<TabControl>(form, "tabAO").SelectedTab = (TabPage)ctrl.Parent;
			// index counts down over the matches, so index 0 clicks the first one and Press(ao,
			// "Set", 3) skips three Set buttons. Later matches see a negative index and are not
			// clicked. OnClick is called directly, so the Click handlers run even on a disabled
			// control.
			foreach (Control button in ctrl.Controls)
				if (button.Text == text && index-- == 0)
					typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { EventArgs.Empty });
		}

		//types a value into an AO row and presses its Set
		private void WriteAO(AOCtrl ao, int ch, string value)
		{
			Get<TextBox[]>(ao, "txtValue")[ch].Text = value;
			Press(ao, "Set", ch);
		}

		//runs the window's monitor loop for a while; the captions of the boxes it showed
		private string RunMonitor(int ms)
		{
			string boxes = "";
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			FieldInfo runFlag = typeof(UI_AO).GetField("runFlag", BindingFlags.NonPublic | BindingFlags.Instance);
			// A Windows Forms timer ticks on the UI thread, so it fires only while the monitor
			// loop lets messages through. It both ends the loop after ms and closes every other
			// open form, recording its caption.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate {
				// Copied first, because closing a form removes it from Application.OpenForms while
				// it is being enumerated.
				foreach (Form box in new ArrayList(Application.OpenForms))
					if (box != form) { boxes += box.Text + ";"; box.Close(); }
				if (DateTime.Now > end) runFlag.SetValue(form, false);
			};
			timer.Start();
			// Set before the call, because RunMonitor runs only while runFlag is true and the tick
			// clears it once the time is up.
			runFlag.SetValue(form, true);
			typeof(UI_AO).GetMethod("RunMonitor", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
			timer.Stop();
			return boxes;
		}

		[SetUp]
		public void SetUp()
		{
			events.Clear();
			EventCenter.doConfigEvent += OnEvent;
		}

		[TearDown]
		public void TearDown()
		{
			// Also called inside tests between two Open calls, so it checks for a closed window
			// and a stopped module and nulls both.
			EventCenter.doConfigEvent -= OnEvent;
			if (form != null && !form.IsDisposed) form.Close();
			if (module != null) module.Stop();
			form = null;
			module = null;
		}

		private string Tabs()
		{
			string tabs = "";
			foreach (TabPage page in Get<TabControl>(form, "tabAO").TabPages) tabs += page.Text + ",";
			return tabs;
		}

		[Test]
		public void OpensA7024WithItsConfiguration()
		{
			Open("7024", "A2.00");
			Assert.AreEqual("7024 Firmware[A200]", form.Text);
			Assert.AreEqual("Configuration,AO,Host WDT,About,", Tabs());
			ConfigCtrl config = Get<ConfigCtrl>(form, "ioConfig");
			Assert.AreEqual("01", Get<ComboBox>(config, "cboAddress").Text);
			Assert.AreEqual("9600", Get<ComboBox>(config, "cboBaudRate").Text);
			StringAssert.StartsWith("[30] ", Get<ComboBox>(form, "cboTypeCode").Text);
			Assert.AreEqual("Immediate", Get<ComboBox>(form, "cboSlewRate").Text);
		}

		[Test]
		public void SetsTypeCodeSlewRateAndDataFormat()
		{
			Open("7024", "A2.00", "modbus");
			Activate();
			Get<ComboBox>(form, "cboTypeCode").SelectedIndex = 2;
			Get<ComboBox>(form, "cboSlewRate").SelectedIndex = 5;
			Get<ComboBox>(form, "cboDataFormat").SelectedIndex = 0;
			Get<Button>(form, "btnSetting").PerformClick();
			Assert.AreEqual(0x32, module.TT);
			// Slew rate index 5 lands in bits 2 and up and the low bits hold 2, giving 22 (0x16).
			// The logged message ends with TT, CC and FF as 32 06 16.
			Assert.AreEqual(5 << 2 | 2, module.FF);
			Assert.AreEqual("Information Set Module Configurations 320616", events[events.Count - 1]);
			StringAssert.StartsWith("[32] ", Get<ComboBox>(form, "cboTypeCode").Text);
			Assert.AreEqual(Var.gsSlewRate_Voltage[5], Get<ComboBox>(form, "cboSlewRate").Text);
			Assert.AreEqual("Engineering", Get<ComboBox>(form, "cboDataFormat").Text);
		}

		[Test]
		public void NewAddressClosesTheWindow()
		{
			Open("7024", "A2.00");
			Activate();
			Get<ComboBox>(Get<ConfigCtrl>(form, "ioConfig"), "cboAddress").SelectedIndex = 2;
			Get<Button>(form, "btnSetting").PerformClick();
			// After the address change the module answers only at 02: $012 gets no reply, while
			// $022 returns the unchanged configuration 30 06 00.
			Assert.IsTrue(form.IsDisposed || !form.Visible);
			Assert.AreEqual(2, module.Address);
			Assert.IsNull(module.Answer("$012"));
			Assert.AreEqual("!02300600", module.Answer("$022"));
		}

		[Test]
		public void FirmwareDecidesParityDelayAndDataFormats()
		{
			Open("7022", "B1.02");
			Assert.AreEqual(3, Get<ComboBox>(form, "cboDataFormat").Items.Count);
			Assert.IsTrue(Get<ComboBox>(Get<ConfigCtrl>(form, "ioConfig"), "cboParity").Parent != null);
			Assert.IsTrue(Get<ComboBox>(Get<ConfigCtrl>(form, "ioConfig"), "cboDelay").Parent != null);
			// Closes the first window and its module so the second Open gets a new window and a
			// new port.
			TearDown();
			Open("7022", "A1.00", "modbus");
			Assert.AreEqual(1, Get<ComboBox>(form, "cboDataFormat").Items.Count);
			Assert.AreEqual(0, Get<ComboBox>(form, "cboDataFormat").SelectedIndex);
			Assert.IsNull(Get<ComboBox>(Get<ConfigCtrl>(form, "ioConfig"), "cboParity").Parent);
			Assert.IsNull(Get<ComboBox>(Get<ConfigCtrl>(form, "ioConfig"), "cboDelay").Parent);
		}

		[Test]
		public void EventLogShowsSavesAndClearsCommands()
		{
			Open("7024", "A2.00", "debug");
			StringAssert.Contains("Event Log", Tabs());
			Activate();
			Get<TabControl>(form, "tabAO").SelectedTab = Get<TabPage>(form, "tbEvent");
			Get<CheckBox>(form, "ckLogOption").Checked = true;
			byte tt = 0, ff = 0;
			Get<ConfigCtrl>(form, "ioConfig").GetConfig(ref tt, ref ff);
			ListBox lstEvent = Get<ListBox>(form, "lstEvent");
			// Each logged exchange is the command with AA replaced by the address, then ==>, then
			// the reply.
			Assert.AreEqual("$012==>!01300600", lstEvent.Items[lstEvent.Items.Count - 1]);
			string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log_report", "7024_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
			File.Delete(log);
			Get<Button>(form, "btnSaveEvent").PerformClick();
			StringAssert.Contains("$012==>!01300600", File.ReadAllText(log));
			Get<Button>(form, "btnClear").PerformClick();
			Assert.AreEqual(0, lstEvent.Items.Count);
		}

		[Test]
		public void AboutListsTheAssemblies()
		{
			Open("7024", "A2.00");
			ListBox lstAbout = Get<ListBox>(form, "lstAbout");
			Assert.GreaterOrEqual(lstAbout.Items.Count, 6);
			StringAssert.StartsWith("AO.dll Version :", (string)lstAbout.Items[0]);
		}

		[Test]
		public void LanguageFilePutsItsTexts()
		{
			string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "language");
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "7024_Test.txt"), "tbAO=Analog Output");
			// Language files are named after the form or control plus the language, with one
			// name=text line each.
			File.WriteAllText(Path.Combine(folder, "ConfigCtrl_Test.txt"), "lbConfig1=Baudrate");
			Document.Language = "Test";
			try
			{
				Open("7024", "A2.00");
			}
			finally
			{
				// Restored in finally so that a failing Open does not leave the Test language for
				// later tests.
				Document.Language = "English";
			}
			Assert.AreEqual("Configuration,Analog Output,Host WDT,About,", Tabs());
			// Relies on the baud rate caption being the third child of ConfigCtrl.
			Assert.AreEqual("Baudrate", Get<ConfigCtrl>(form, "ioConfig").Controls[2].Text);
		}

		[Test]
		public void FailedRepliesRaiseAlertOrErrorOnce()
		{
			Open("7024", "A2.00");
			// Under TT 30 the module accepts only 0 to 20, so +25.000 gets no reply, and CIO
			// raises an Alert naming #010+25.000.
			Assert.IsNull(io.Command("#AA0+25.000"));
			StringAssert.StartsWith("Alert #010+25.000", (string)events[events.Count - 1]);
			module.Stop();
			module = null;
			events.Clear();
			// With the listener stopped nothing answers; despite retry 2 only a single Error event
			// may be raised.
			Assert.IsNull(io.Command("$AA2"));
			Assert.AreEqual(1, events.Count);
			StringAssert.StartsWith("Error $012", (string)events[0]);
		}

		[Test]
		public void OfflineKeepsTheSettingsAndSendsNothing()
		{
			Open("7024", "", "offline");
			Assert.AreEqual("7024 [Offline Configuration]", form.Text);
			Activate();
			Get<ComboBox>(form, "cboTypeCode").SelectedIndex = 3;
			Get<ComboBox>(form, "cboSlewRate").SelectedIndex = 1;
			Get<Button>(form, "btnSetting").PerformClick();
			// Offline, Set only stores the choices in io: type code index 3 gives 0x33, slew index
			// 1 shifted by 2 gives FF 4, and nothing is sent.
			Assert.AreEqual(0x33, io.TT);
			Assert.AreEqual(1 << 2, io.FF);
			Assert.AreEqual(0, events.Count);
		}
		[Test]
		public void WritesAndReadsBackAOAndRefusesOutOfRange()
		{
			Open("7024", "A2.00");
			AOCtrl ao = Get<AOCtrl>(form, "ao");
			WriteAO(ao, 0, "5");
			WriteAO(ao, 3, "2.5");
			// +25.000 is refused, so channel 1 still reads back +00.000. A 7024 has no per-channel
			// type code, so UpdateAO returns io.TT, 0x30, for every channel.
			WriteAO(ao, 1, "25");
			CollectionAssert.AreEqual(new byte[] { 0x30, 0x30, 0x30, 0x30 }, ao.UpdateAO());
			Assert.AreEqual("+05.000 mA", Get<Label[]>(ao, "lbValue")[0].Text);
			Assert.AreEqual("+02.500 mA", Get<Label[]>(ao, "lbValue")[3].Text);
			Assert.AreEqual("+00.000 mA", Get<Label[]>(ao, "lbValue")[1].Text);
			Assert.IsTrue(events.Contains("Alert #011+25.000 The module refused #011+25.000"));
		}

		[Test]
		public void ChannelTypeCodeOfA87028()
		{
			Open("87028", "A2.00");
			AOCtrl ao = Get<AOCtrl>(form, "ao");
			// Changing the box sends $017O2R03. Type code 3 spans -10 to 10 in the module's table,
			// so the later -7.5 is accepted and read back in V.
			Get<ComboBox[]>(ao, "cboTypeCode")[2].SelectedIndex = 3;
			Assert.AreEqual("!01O2R03", module.Answer("$018O2"));
			WriteAO(ao, 2, "-7.5");
			Assert.AreEqual(3, ao.UpdateAO()[2]);
			Assert.AreEqual("-07.500 V", Get<Label[]>(ao, "lbValue")[2].Text);
		}

		[Test]
		public void EveryAOFamilyOpensAndWrites()
		{
			string[] ids = { "7021", "7021A", "7022", "87026", "2024", "87024C", "87028V" };
			for (int i = 0; i < ids.Length; i++)
			{
				Open(ids[i], "B1.02");
				Assert.AreEqual("Configuration,AO,Host WDT,About,", Tabs(), ids[i]);
				AOCtrl ao = Get<AOCtrl>(form, "ao");
				// 4.5 lies inside every range the module's table holds (0-20, 4-20, 0-10, -10-10,
				// 0-5, -5-5, -10-10), so the write succeeds whatever code a family's last channel
				// starts with.
				WriteAO(ao, io.module.aoCh - 1, "4.5");
				ao.UpdateAO();
				StringAssert.StartsWith("+04.500 ", Get<Label[]>(ao, "lbValue")[io.module.aoCh - 1].Text, ids[i]);
				TearDown();
			}
		}

		[Test]
		public void HostWatchdogTimesOutAndClears()
		{
			Open("7024", "A2.00");
			WDTCtrl wdt = Get<WDTCtrl>(form, "wdt");
			AOCtrl ao = Get<AOCtrl>(form, "ao");
			WriteAO(ao, 0, "5");
			Get<CheckBox>(wdt, "ckEnable").Checked = true;
			Get<NumericUpDown>(wdt, "numTimeout").Value = 0.3m;
			// Sends ~AA3 with 1 and 03, since 0.3 s times 10 is 3. The module then times out after
			// 300 ms without a host OK.
			Press(wdt, "Set", 0);
			// This call still sends ~**, which restarts the module's timer, so the status is OK.
			wdt.UpdateWDT();
			Assert.AreEqual("Status: OK", Get<Label>(wdt, "lbStatus").Text);
			Get<CheckBox>(wdt, "ckHostOK").Checked = false;
			// 600 ms with ckHostOK off exceeds the 300 ms limit, and the module's 100 ms update
			// loop sets status 04 and zeroes every AO.
			System.Threading.Thread.Sleep(600);
			wdt.UpdateWDT();
			ao.UpdateAO();
			Assert.AreEqual("Status: timed out", Get<Label>(wdt, "lbStatus").Text);
			Assert.AreEqual("+00.000 mA", Get<Label[]>(ao, "lbValue")[0].Text);
			// ~AA1 clears the status and restarts the timer; with ckHostOK still off, the next
			// read comes soon enough to show OK.
			Press(wdt, "Clear", 0);
			wdt.UpdateWDT();
			Assert.AreEqual("Status: OK", Get<Label>(wdt, "lbStatus").Text);
		}

		[Test]
		public void OfflineAOKeepsWhatIsTyped()
		{
			Open("7024", "", "offline");
			AOCtrl ao = Get<AOCtrl>(form, "ao");
			WriteAO(ao, 2, "7");
			// Offline, Send returns null, so UpdateAO keeps the label SetValue filled from the
			// typed 7.
			ao.UpdateAO();
			Assert.AreEqual("+07.000 mA", Get<Label[]>(ao, "lbValue")[2].Text);
			Assert.AreEqual(0, events.Count);
		}
		private string Checked(IOCtrl ctrl, string field)
		{
			string bits = "";
			// Channel 0 comes first, so "10" means DO0 on and DO1 off.
			foreach (CheckBox box in Get<CheckBox[]>(ctrl, field)) bits += box.Checked ? "1" : "0";
			return bits;
		}

		[Test]
		public void DIFollowsDOAndCountsAndLatchesItsEdges()
		{
			Open("LC221", "A2.00");
			Assert.AreEqual("Configuration,AO,DO,DI,Host WDT,About,", Tabs());
			DOCtrl dout = Get<DOCtrl>(form, "dout");
			// DO0 goes on, off, on. The module feeds DO back into DI, so after each pass the DI
			// boxes equal the DO boxes.
			for (int i = 0; i < 3; i++)
			{
				Press(dout, "DO0", 0);
				Assert.AreEqual("", RunMonitor(100));
				Assert.AreEqual(Checked(dout, "ckDO"), Checked(Get<DICtrl>(form, "di"), "ckDI"));
			}
			// The fourth press turns DO0 off: DI0 falls, both latches are set, and the counter
			// shows 2 for the two rising edges from presses 1 and 3.
			Press(dout, "DO0", 0);
			RunMonitor(100);
			DILatchCtrl diLatch = Get<DILatchCtrl>(form, "diLatch");
			DICntCtrl diCnt = Get<DICntCtrl>(form, "diCnt");
			Assert.AreEqual("0", Checked(Get<DICtrl>(form, "di"), "ckDI"));
			Assert.AreEqual("1", Checked(diLatch, "ckHigh"));
			Assert.AreEqual("1", Checked(diLatch, "ckLow"));
			Assert.AreEqual("2", Get<Label[]>(diCnt, "lbCount")[0].Text);
			Press(diLatch, "Clear Latch", 0);
			Press(diCnt, "Clear", 0);
			RunMonitor(100);
			// The low latch string loses its zeros, so "0" holds only when the high latch shows 0
			// and no low latch is set.
			Assert.AreEqual("0", Checked(diLatch, "ckHigh") + Checked(diLatch, "ckLow").Replace("0", ""));
			Assert.AreEqual("0", Get<Label[]>(diCnt, "lbCount")[0].Text);
		}

		[Test]
		public void DIOfA7024RFromItsInputs()
		{
			Open("7024R", "A2.00");
			// 0x15 sets bits 0, 2 and 4, read channel first as 10101. Going back to 00 latches
			// those three falls and counts one rising edge on channel 4.
			module.Input("di 15");
			RunMonitor(100);
			Assert.AreEqual("10101", Checked(Get<DICtrl>(form, "di"), "ckDI"));
			module.Input("di 00");
			RunMonitor(100);
			Assert.AreEqual("00000", Checked(Get<DICtrl>(form, "di"), "ckDI"));
			Assert.AreEqual("10101", Checked(Get<DILatchCtrl>(form, "diLatch"), "ckLow"));
			Assert.AreEqual("1", Get<Label[]>(Get<DICntCtrl>(form, "diCnt"), "lbCount")[4].Text);
		}

		[Test]
		public void MonitorShowsOneExceptionBoxOnlyWhenAPassFails()
		{
			Open("tDA1P1R1", "A2.00");
			Assert.AreEqual("", RunMonitor(300));
			TearDown();
			Open("7026", "A2.00");
			// The module now replies to #AA with one value while six AI rows exist, so UpdateAI
			// reads past that reply. Exactly one exception box is expected from that time.
			module.AICh = 1;
			Assert.AreEqual("Exception happened at Step 6;", RunMonitor(300));
		}

		[Test]
		public void DIOfA7026StandsBesideCountersAndLatches()
		{
			Open("7026", "A2.00");
			DICtrl di = Get<DICtrl>(form, "di");
			Assert.AreEqual(di.Parent, Get<DICntCtrl>(form, "diCnt").Parent);
			Assert.GreaterOrEqual(Get<DICntCtrl>(form, "diCnt").Top, di.Bottom);
			Assert.Greater(Get<DILatchCtrl>(form, "diLatch").Left, di.Right);
		}
		[Test]
		public void AIOfA7026ReadsItsAOAndTakesATypeCode()
		{
			Open("7026", "A2.00");
			Assert.AreEqual("Configuration,AO,AI,AI Alarm,DO/Alarm Status,DI,Host WDT,About,", Tabs());
			WriteAO(Get<AOCtrl>(form, "ao"), 1, "3");
			Assert.AreEqual("", RunMonitor(100));
			Label[] lbValue = Get<Label[]>(Get<AICtrl>(form, "ai"), "lbValue");
			// The module gives AI n the value of AO n modulo the AO count; here AO1 = 3 shows on
			// the odd AI channels and AO0 = 0 on the even ones.
			Assert.AreEqual("+00.000 V,+03.000 V,+00.000 V,+03.000 V,+00.000 V,+03.000 V", string.Join(",", Array.ConvertAll(lbValue, l => l.Text)));
			Get<ComboBox[]>(Get<AICtrl>(form, "ai"), "cboTypeCode")[1].SelectedIndex = 2;
			// Index 2 of the channel's list is sent as $017C1R09, and the module then reports 09
			// for channel 1.
			Assert.AreEqual("!01C1R09", module.Answer("$018C1"));
			Assert.AreEqual(9, Get<AICtrl>(form, "ai").UpdateAI()[1]);
		}

		//sets the alarm of an AI channel as the user does
		private void SetAlarm(aiAlarmCtrl alarm, int ch, int mode, int dout, string high, string low)
		{
			Get<ComboBox[]>(alarm, "cboMode")[ch].SelectedIndex = mode;
			Get<ComboBox[]>(alarm, "cboDO")[ch].SelectedIndex = dout;
			Get<TextBox[]>(alarm, "txtHigh")[ch].Text = high;
			Get<TextBox[]>(alarm, "txtLow")[ch].Text = low;
			Press(alarm, "Set", ch);
		}

		[Test]
		public void AlarmsOfA7026DriveTheirDO()
		{
			Open("7026", "A2.00");
			aiAlarmCtrl alarm = Get<aiAlarmCtrl>(form, "simpleAIAlrm");
			DOAlarmCtrl alarmDO = Get<DOAlarmCtrl>(form, "simpleDOAlrm");
			AOCtrl ao = Get<AOCtrl>(form, "ao");
			// Mode 1 with DO0, high 4 and low 2. AI0 equals AO0, so 5 and 1 lie outside and turn
			// DO0 and its alarm on, while 3 lies inside and turns both off.
			SetAlarm(alarm, 0, 1, 0, "4", "2");
			string[] values = { "5", "3", "1" };
			string[] states = { "10", "00", "10" };
			for (int i = 0; i < values.Length; i++)
			{
				WriteAO(ao, 0, values[i]);
				RunMonitor(100);
				Assert.AreEqual(states[i], Checked(alarmDO, "ckDO"), "AO0 " + values[i]);
				Assert.AreEqual(states[i], Checked(alarmDO, "ckAlarm"), "AO0 " + values[i]);
			}
			// In mode 2 the module only sets the alarm: after 5, the value 1 lies inside 0 to 4
			// yet DO0 stays on until Clear Latched Alarms.
			SetAlarm(alarm, 0, 2, 0, "4", "0");
			WriteAO(ao, 0, "5");
			WriteAO(ao, 0, "1");
			RunMonitor(100);
			Assert.AreEqual("10", Checked(alarmDO, "ckDO"));
			Press(alarm, "Clear Latched Alarms", 0);
			RunMonitor(100);
			Assert.AreEqual("00", Checked(alarmDO, "ckDO"));
			// Clicking DO0 sends @AA01, but the module clears the alarm-driven DO0 on its next
			// update. The DO1 click sends @AA03, leaving only DO1 on.
			Press(alarmDO, "DO0", 0);
			Press(alarmDO, "DO1", 0);
			RunMonitor(100);
			Assert.AreEqual("01", Checked(alarmDO, "ckDO"));
		}

		[Test]
		public void AlarmOfA87026PDrivesTheDOItChooses()
		{
			Open("87026P", "A2.00");
			// AI4 is given AO channel 4 modulo the AO count; the test expects that to be AO0. The
			// 5 written there then exceeds the high limit 4 and drives DO1.
			SetAlarm(Get<MultiAIAlarmCtrl>(form, "aiAlarm"), 4, 1, 1, "4", "0");
			WriteAO(Get<AOCtrl>(form, "ao"), 0, "5");
			Assert.AreEqual("", RunMonitor(100));
			MultiDOAlarmCtrl alarmDO = Get<MultiDOAlarmCtrl>(form, "alarmDO");
			Assert.AreEqual("01", Checked(alarmDO, "ckDO"));
			Assert.AreEqual("01", Checked(alarmDO, "ckAlarm"));
			Assert.AreEqual("AI4 ", Get<Label[]>(alarmDO, "lbDrive")[1].Text);
		}
		private string AITypeCodes()
		{
			string codes = "";
			foreach (ComboBox cbo in Get<ComboBox[]>(Get<AICtrl>(form, "ai"), "cboTypeCode"))
				codes += cbo.Text.Substring(0, 4) + (cbo.Enabled ? "" : "-");
			return codes;
		}

		[Test]
		public void DipSwitchesOfAZ2026ConfigureFormatAndAITypeCodes()
		{
			Open("Z2026", "A2.00");
			io.delayTime = 0;
			// 0x009B: bit 0 turns hardware configuration on, bits 1-2 give format 1, bits 3-6 give
			// type code index 3 and bits 7-11 give address 1. Every AI box is set to index 3
			// ([0A]) and disabled.
			module.Input("dip 009B");
			Assert.AreEqual("", RunMonitor(50));
			Assert.AreEqual(new object[] { 1, true, 1, 3 }, new object[] { Get<int>(form, "hardwareAddress"), Get<bool>(form, "hardwareConfig"),
				Get<int>(form, "hardwareFormat"), Get<int>(form, "hardwareTypeCode") });
			Assert.IsFalse(Get<ComboBox>(form, "cboDataFormat").Enabled);
			Assert.AreEqual(Var.formatString[Var.HexCode], Get<ComboBox>(form, "cboDataFormat").Text);
			Assert.AreEqual("[0A]-[0A]-[0A]-[0A]-[0A]-[0A]-", AITypeCodes());
			// Bit 0 off gives the configuration back to software: each AI box returns to the index
			// it held before it was disabled, [08].
			module.Input("dip 009A");
			RunMonitor(50);
			Assert.IsTrue(Get<ComboBox>(form, "cboDataFormat").Enabled);
			Assert.AreEqual(Var.formatString[Var.Modbus], Get<ComboBox>(form, "cboDataFormat").Text);
			Assert.AreEqual("[08][08][08][08][08][08]", AITypeCodes());
		}

		[Test]
		public void DipSwitchesOfAZT2026LeaveOrTakeTheSoftwareConfiguration()
		{
			Open("ZT-2026", "A2.00");
			io.delayTime = 0;
			Assert.AreEqual("Configuration,AO,AI,AI Alarm,DO/Alarm Status,DI,Host WDT,About,", Tabs());
			// Hardware configuration with type code index 0 gives [07] on every AI channel and
			// disables the address box. Set then only raises an Alert.
			module.Input("dip 0001");
			Assert.AreEqual("", RunMonitor(50));
			Assert.IsFalse(Get<ComboBox>(Get<ConfigCtrl>(form, "ioConfig"), "cboAddress").Enabled);
			Assert.AreEqual("[07]-[07]-[07]-[07]-[07]-[07]-", AITypeCodes());
			Get<Button>(form, "btnSetting").PerformClick();
			Assert.AreEqual("Alert4 Set Module Configurations " + Var.ZTConfigInfo, events[events.Count - 1]);
			module.Input("dip 0000");
			RunMonitor(50);
			Assert.IsTrue(Get<ComboBox>(Get<ConfigCtrl>(form, "ioConfig"), "cboAddress").Enabled);
			Assert.AreEqual("[08][08][08][08][08][08]", AITypeCodes());
		}
		[Test]
		public void OfflineWindowsKeepTheirSettingsAndConnectNowhere()
		{
			foreach (string id in new string[] { "7021", "7022", "7024", "7026", "87028", "LC221" })
			{
				Open(id, "", "offline");
				Assert.AreEqual(id + " [Offline Configuration]", form.Text);
				// Baud rate index 7 is stored as CC 0x0A; offline the window sends nothing, raises
				// no event and opens no box.
				Get<ComboBox>(Get<ConfigCtrl>(form, "ioConfig"), "cboBaudRate").SelectedIndex = 7;
				Get<Button>(form, "btnSetting").PerformClick();
				Assert.AreEqual(0x0A, io.CC, id);
				Assert.AreEqual("", RunMonitor(50), id);
				Assert.AreEqual(0, events.Count, id);
				TearDown();
			}
		}

		[Test]
		public void RemoteModuleTakesModbusAndWritesItsEntry()
		{
			string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, iniComment.fileName);
			File.Delete(file);
			Open("87024", "A2.00", "offline", "remote");
			Assert.AreEqual("87024 Firmware[A200] [Offline Configuration]", form.Text);
			Get<ComboBox>(Get<ConfigCtrl>(form, "ioConfig"), "cboProtocol").SelectedIndex = 1;
			ComboBox cboDataFormat = Get<ComboBox>(form, "cboDataFormat");
			Assert.AreEqual("Engineering,Modbus", cboDataFormat.Items[0] + "," + cboDataFormat.Items[1]);
			// Set is pressed twice, but ToRemote drops the earlier [Address 01] section before
			// appending, so the file holds one entry with the last comment.
			foreach (string comment in new string[] { "tank 1", "tank 2" })
			{
				Get<TextBox>(Get<iniComment>(form, "iniCtrl"), "txtComment").Text = comment;
				Get<Button>(form, "btnSetting").PerformClick();
			}
			Assert.AreEqual("[Address 01],ID=87024,TT=30,CC=06,FF=00,Protocol=Modbus,Comment=tank 2", string.Join(",", File.ReadAllLines(file)));
		}

		[Test]
		public void ModuleInASlotHasACommentButNoEntry()
		{
			string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, iniComment.fileName);
			File.Delete(file);
			Open("7024", "A2.00", "slot=2");
			Assert.IsNotNull(Get<iniComment>(form, "iniCtrl").Parent);
			// A module in a slot shows the comment box, yet Set is expected to write no
			// RemoteUnit.ini.
			Get<Button>(form, "btnSetting").PerformClick();
			Assert.IsFalse(File.Exists(file));
		}

		[Test]
		public void AutoConfiguredRemoteModuleCannotBeSet()
		{
			Open("87024", "A2.00", "offline", "remote", "autoconfig");
			Assert.IsFalse(Get<Button>(form, "btnSetting").Enabled);
			Assert.IsFalse(Get<ComboBox>(form, "cboDataFormat").Enabled);
		}
	}
}
