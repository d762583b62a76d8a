/*
 * Builds and runs a configuration and monitoring dialog for an analog-output I/O module whose
 * identity, firmware and protocol are read from the CIO object passed to the constructor. The
 * constructor calls ConfigID, which removes tab pages the module lacks, creates the feature
 * controls on the pages that remain and sets the capability flags and combo lists. frmAO_Load then
 * fills the About list and language texts and copies the module's TT and FF values into the combos
 * through LoadConfig. The first Activated event starts RunMonitor, a polling loop on the UI thread
 * that runs until runFlag is cleared by Exit, closing, an Error-grade config event, a failed
 * module update or an exception. Combo changes write FF bits through ConfigCtrl.SetFFBit only
 * after activation, and the Set button sends the configuration to the module and reloads the
 * combos.
 */
namespace LANNOTRA
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Threading;
	using System.Resources;
	using System.Reflection;
	
	public partial class UI_AO : System.Windows.Forms.Form
	{
		#region Designer Code
		
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.TabPage tbEvent;
		private System.Windows.Forms.ListBox lstEvent;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.TabPage tbWDT;
		private System.Windows.Forms.TabPage tbAO;
		private System.Windows.Forms.TabPage tbConfiguration;
		private System.Windows.Forms.Button btnSetting;
		private System.Windows.Forms.Label lbAddress;
		private System.Windows.Forms.TabControl tabAO;
		private System.Windows.Forms.Label lbDataFormat;
		private System.Windows.Forms.ComboBox cboDataFormat;
		private System.Windows.Forms.Label lbSlewRate;
		private System.Windows.Forms.ComboBox cboSlewRate;
		private System.Windows.Forms.Label lbTypeCode;
		private System.Windows.Forms.ComboBox cboTypeCode;
		private System.Windows.Forms.CheckBox ckLogOption;
		private System.Windows.Forms.Button btnSaveEvent;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.TabPage tbAbout;
		private System.Windows.Forms.ListBox lstAbout;
		/// <summary>
		/// Analog-output channel control; each ID branch of ConfigID creates it on the second tab,
		/// and RunMonitor polls it on every pass without a flag check.
		/// </summary>
		private AOCtrl ao;
		private System.Windows.Forms.TabPage tbAI;
		private System.Windows.Forms.TabPage tbAlarm;
		private System.Windows.Forms.TabPage tbDO;
		private System.Windows.Forms.ImageList imgList;
		private System.Windows.Forms.TabPage tbDI;
		private DICntCtrl diCnt;
		private System.Windows.Forms.Label lbFastMode;
		private System.Windows.Forms.ComboBox cboFastMode;
		
		/// <summary>
		/// ConfigID creates the feature controls below only for module IDs that have the feature;
		/// the has* flags and ID tests mark which ones exist, and RunMonitor and LoadVer check them
		/// before touching a control.
		/// </summary>
		private DICtrl di;
        private DILatchCtrl diLatch;
        private AICtrl ai;
        private DOCtrl dout;
        /// <summary>
        /// Holds the module's TT/FF configuration: every data-format, fast-mode and slew-rate
        /// change goes through its SetFFBit, and btnSetting_Click writes the result to the module
        /// through UpdateModuleConfig.
        /// </summary>
        private ConfigCtrl ioConfig;
        private WDTCtrl wdt;
        private MultiAIAlarmCtrl aiAlarm;
        private MultiDOAlarmCtrl alarmDO;
        private aiAlarmCtrl simpleAIAlrm;
        private DOAlarmCtrl simpleDOAlrm;
        /// <summary>
        /// Created only when the module is remote or slotLocate is 0 or more.
        /// </summary>
        private iniComment iniCtrl;

        /// <summary>
        /// Shared I/O object; ID, Firmware, channel counts, protocol, TT and FF are all read
        /// through it, so it must be assigned before ConfigID runs.
        /// </summary>
        private CIO gIO;
       
        /// <summary>
        /// Exists only for Z2026 and ZT-2026, where hasDipSW is also set.
        /// </summary>
        private dipSwCtrl dipSW;

		/// <summary>
		/// Builds nine tab pages in a fixed order: Configuration, AO, AI, AI Alarm, DO/Alarm
		/// Status, DI, Host WDT, Event Log, About. ConfigID later removes and fills pages by
		/// position, so reordering the Controls.Add calls on tabAO changes which pages each ID
		/// branch deletes and where its controls land.
		/// </summary>
		void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UI_AO));
            this.btnExit = new System.Windows.Forms.Button();
            this.tbEvent = new System.Windows.Forms.TabPage();
            this.ckLogOption = new System.Windows.Forms.CheckBox();
            this.btnSaveEvent = new System.Windows.Forms.Button();
            this.lstEvent = new System.Windows.Forms.ListBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.tbWDT = new System.Windows.Forms.TabPage();
            this.tbAO = new System.Windows.Forms.TabPage();
            this.tbConfiguration = new System.Windows.Forms.TabPage();
            this.lbFastMode = new System.Windows.Forms.Label();
            this.cboFastMode = new System.Windows.Forms.ComboBox();
            this.lbDataFormat = new System.Windows.Forms.Label();
            this.cboDataFormat = new System.Windows.Forms.ComboBox();
            this.lbSlewRate = new System.Windows.Forms.Label();
            this.cboSlewRate = new System.Windows.Forms.ComboBox();
            this.lbTypeCode = new System.Windows.Forms.Label();
            this.cboTypeCode = new System.Windows.Forms.ComboBox();
            this.btnSetting = new System.Windows.Forms.Button();
            this.lbAddress = new System.Windows.Forms.Label();
            this.tabAO = new System.Windows.Forms.TabControl();
            this.tbAI = new System.Windows.Forms.TabPage();
            this.tbAlarm = new System.Windows.Forms.TabPage();
            this.tbDO = new System.Windows.Forms.TabPage();
            this.tbDI = new System.Windows.Forms.TabPage();
            this.tbAbout = new System.Windows.Forms.TabPage();
            this.lstAbout = new System.Windows.Forms.ListBox();
            this.imgList = new System.Windows.Forms.ImageList();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.tbEvent.SuspendLayout();
            this.tbConfiguration.SuspendLayout();
            this.tabAO.SuspendLayout();
            this.tbAbout.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(6, 347);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(74, 24);
            this.btnExit.TabIndex = 50;
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // tbEvent
            // 
            this.tbEvent.Controls.Add(this.ckLogOption);
            this.tbEvent.Controls.Add(this.btnSaveEvent);
            this.tbEvent.Controls.Add(this.lstEvent);
            this.tbEvent.Controls.Add(this.btnClear);
            this.tbEvent.Location = new System.Drawing.Point(4, 25);
            this.tbEvent.Name = "tbEvent";
            this.tbEvent.Size = new System.Drawing.Size(667, 308);
            this.tbEvent.Text = "Event Log";
            // 
            // ckLogOption
            // 
            this.ckLogOption.Location = new System.Drawing.Point(321, 286);
            this.ckLogOption.Name = "ckLogOption";
            this.ckLogOption.Size = new System.Drawing.Size(147, 15);
            this.ckLogOption.TabIndex = 114;
            this.ckLogOption.Text = "Log All Commands";
            // 
            // btnSaveEvent
            // 
            this.btnSaveEvent.Location = new System.Drawing.Point(20, 282);
            this.btnSaveEvent.Name = "btnSaveEvent";
            this.btnSaveEvent.Size = new System.Drawing.Size(177, 23);
            this.btnSaveEvent.TabIndex = 113;
            this.btnSaveEvent.Text = "Save to path\\log_report\\";
            this.btnSaveEvent.Click += new System.EventHandler(this.btnSaveEvent_Click);
            // 
            // lstEvent
            // 
            this.lstEvent.Location = new System.Drawing.Point(3, 3);
            this.lstEvent.Name = "lstEvent";
            this.lstEvent.Size = new System.Drawing.Size(617, 274);
            this.lstEvent.TabIndex = 109;
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(203, 282);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(102, 23);
            this.btnClear.TabIndex = 107;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // tbWDT
            // 
            this.tbWDT.Location = new System.Drawing.Point(4, 25);
            this.tbWDT.Name = "tbWDT";
            this.tbWDT.Size = new System.Drawing.Size(667, 308);
            this.tbWDT.Text = "Host WDT";
            // 
            // tbAO
            // 
            this.tbAO.Location = new System.Drawing.Point(4, 25);
            this.tbAO.Name = "tbAO";
            this.tbAO.Size = new System.Drawing.Size(667, 308);
            this.tbAO.Text = "AO";
            // 
            // tbConfiguration
            // 
            this.tbConfiguration.Controls.Add(this.lbFastMode);
            this.tbConfiguration.Controls.Add(this.cboFastMode);
            this.tbConfiguration.Controls.Add(this.lbDataFormat);
            this.tbConfiguration.Controls.Add(this.cboDataFormat);
            this.tbConfiguration.Controls.Add(this.lbSlewRate);
            this.tbConfiguration.Controls.Add(this.cboSlewRate);
            this.tbConfiguration.Controls.Add(this.lbTypeCode);
            this.tbConfiguration.Controls.Add(this.cboTypeCode);
            this.tbConfiguration.Controls.Add(this.btnSetting);
            this.tbConfiguration.Location = new System.Drawing.Point(4, 25);
            this.tbConfiguration.Name = "tbConfiguration";
            this.tbConfiguration.Size = new System.Drawing.Size(667, 308);
            this.tbConfiguration.Text = "Configuration";
            // 
            // lbFastMode
            // 
            this.lbFastMode.Location = new System.Drawing.Point(8, 230);
            this.lbFastMode.Name = "lbFastMode";
            this.lbFastMode.Size = new System.Drawing.Size(110, 16);
            this.lbFastMode.Text = "Fast Mode";
            // 
            // cboFastMode
            // 
            this.cboFastMode.Items.Add("Normal Mode");
            this.cboFastMode.Items.Add("Fast Mode");
            this.cboFastMode.Location = new System.Drawing.Point(125, 225);
            this.cboFastMode.Name = "cboFastMode";
            this.cboFastMode.Size = new System.Drawing.Size(124, 23);
            this.cboFastMode.TabIndex = 99;
            this.cboFastMode.SelectedIndexChanged += new System.EventHandler(this.cboFastMode_SelectedIndexChanged);
            // 
            // lbDataFormat
            // 
            this.lbDataFormat.Location = new System.Drawing.Point(8, 142);
            this.lbDataFormat.Name = "lbDataFormat";
            this.lbDataFormat.Size = new System.Drawing.Size(93, 16);
            this.lbDataFormat.Text = "Data Format";
            // 
            // cboDataFormat
            // 
            this.cboDataFormat.Location = new System.Drawing.Point(125, 138);
            this.cboDataFormat.Name = "cboDataFormat";
            this.cboDataFormat.Size = new System.Drawing.Size(124, 23);
            this.cboDataFormat.TabIndex = 84;
            this.cboDataFormat.SelectedIndexChanged += new System.EventHandler(this.cboDataFormat_SelectedIndexChanged);
            // 
            // lbSlewRate
            // 
            this.lbSlewRate.Location = new System.Drawing.Point(8, 172);
            this.lbSlewRate.Name = "lbSlewRate";
            this.lbSlewRate.Size = new System.Drawing.Size(76, 16);
            this.lbSlewRate.Text = "Slew Rate";
            // 
            // cboSlewRate
            // 
            this.cboSlewRate.Location = new System.Drawing.Point(125, 167);
            this.cboSlewRate.Name = "cboSlewRate";
            this.cboSlewRate.Size = new System.Drawing.Size(124, 23);
            this.cboSlewRate.TabIndex = 83;
            this.cboSlewRate.SelectedIndexChanged += new System.EventHandler(this.cboSlewRate_SelectedIndexChanged);
            // 
            // lbTypeCode
            // 
            this.lbTypeCode.Location = new System.Drawing.Point(8, 201);
            this.lbTypeCode.Name = "lbTypeCode";
            this.lbTypeCode.Size = new System.Drawing.Size(76, 16);
            this.lbTypeCode.Text = "Type Code";
            // 
            // cboTypeCode
            // 
            this.cboTypeCode.Location = new System.Drawing.Point(125, 196);
            this.cboTypeCode.Name = "cboTypeCode";
            this.cboTypeCode.Size = new System.Drawing.Size(124, 23);
            this.cboTypeCode.TabIndex = 82;
            // 
            // btnSetting
            // 
            this.btnSetting.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.btnSetting.Location = new System.Drawing.Point(313, 243);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(221, 27);
            this.btnSetting.TabIndex = 60;
            this.btnSetting.Text = "Set Module Configurations";
            this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
            // 
            // lbAddress
            // 
            this.lbAddress.Location = new System.Drawing.Point(8, 43);
            this.lbAddress.Name = "lbAddress";
            this.lbAddress.Size = new System.Drawing.Size(65, 17);
            this.lbAddress.Text = "Address";
            // 
            // tabAO
            // 
            this.tabAO.Controls.Add(this.tbConfiguration);
            this.tabAO.Controls.Add(this.tbAO);
            this.tabAO.Controls.Add(this.tbAI);
            this.tabAO.Controls.Add(this.tbAlarm);
            this.tabAO.Controls.Add(this.tbDO);
            this.tabAO.Controls.Add(this.tbDI);
            this.tabAO.Controls.Add(this.tbWDT);
            this.tabAO.Controls.Add(this.tbEvent);
            this.tabAO.Controls.Add(this.tbAbout);
            this.tabAO.Location = new System.Drawing.Point(2, 4);
            this.tabAO.Name = "tabAO";
            this.tabAO.SelectedIndex = 0;
            this.tabAO.Size = new System.Drawing.Size(675, 337);
            this.tabAO.TabIndex = 51;
            // 
            // tbAI
            // 
            this.tbAI.Location = new System.Drawing.Point(4, 25);
            this.tbAI.Name = "tbAI";
            this.tbAI.Size = new System.Drawing.Size(667, 308);
            this.tbAI.Text = "AI";
            // 
            // tbAlarm
            // 
            this.tbAlarm.Location = new System.Drawing.Point(4, 25);
            this.tbAlarm.Name = "tbAlarm";
            this.tbAlarm.Size = new System.Drawing.Size(667, 308);
            this.tbAlarm.Text = "AI Alarm";
            // 
            // tbDO
            // 
            this.tbDO.Location = new System.Drawing.Point(4, 25);
            this.tbDO.Name = "tbDO";
            this.tbDO.Size = new System.Drawing.Size(667, 308);
            this.tbDO.Text = "DO/Alarm Status";
            // 
            // tbDI
            // 
            this.tbDI.Location = new System.Drawing.Point(4, 25);
            this.tbDI.Name = "tbDI";
            this.tbDI.Size = new System.Drawing.Size(667, 308);
            this.tbDI.Text = "DI";
            // 
            // tbAbout
            // 
            this.tbAbout.Controls.Add(this.lstAbout);
            this.tbAbout.Location = new System.Drawing.Point(4, 25);
            this.tbAbout.Name = "tbAbout";
            this.tbAbout.Size = new System.Drawing.Size(667, 308);
            this.tbAbout.Text = "About";
            // 
            // lstAbout
            // 
            this.lstAbout.Location = new System.Drawing.Point(10, 14);
            this.lstAbout.Name = "lstAbout";
            this.lstAbout.Size = new System.Drawing.Size(602, 274);
            this.lstAbout.TabIndex = 0;
            // 
            // imgList
            // 
            this.imgList.Images.Clear();
            this.imgList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource"))));
            this.imgList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource1"))));
            this.imgList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource2"))));
            this.imgList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource3"))));
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 386);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(680, 24);
            this.statusBar.ParentChanged += new System.EventHandler(this.statusBar_ParentChanged);
            // 
            // UI_AO
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(680, 410);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.tabAO);
            this.Controls.Add(this.btnExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UI_AO";
            this.Text = "frmAO";
            this.Load += new System.EventHandler(this.frmAO_Load);
            this.Activated += new System.EventHandler(this.frmAO_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmAO_Closing);
            this.tbEvent.ResumeLayout(false);
            this.tbConfiguration.ResumeLayout(false);
            this.tabAO.ResumeLayout(false);
            this.tbAbout.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Receive the type code and format byte that ConfigCtrl.GetConfig reports when ConfigID
		/// creates the config control.
		/// </summary>
		private byte useTT = 0;
		private byte useFF = 0;

		/// <summary>
		/// Low two bits of gIO.FF, refreshed by LoadConfig and by each dip-switch pass of
		/// RunMonitor.
		/// </summary>
		private short useDataFormat = 0;
		/// <summary>
		/// Set by ConfigID per module ID; RunMonitor polls a control only when its flag is set, so
		/// a flag set without its control being created would throw inside the loop.
		/// </summary>
		private bool	hasDILatch = false;
		private bool	hasWDT = false;
		private bool	hasCnt = false;
		private bool	hasAI = false;
		private bool	hasDI = false;
		private bool	hasDO = false;
		/// <summary>
		/// Also decides whether the fast-mode label and combo are shown and whether LoadConfig
		/// reads FF bit 5 into cboFastMode.
		/// </summary>
		private bool    hasFastMode = false;
		/// <summary>
		/// True when type codes are per channel and handled by the AO control; false means one
		/// module-wide code chosen in cboTypeCode, which LoadConfig matches against gIO.TT and
		/// btnSetting_Click parses.
		/// </summary>
		private bool	multiTypeCode = false;
		
        //for revision & Document class
        public string assemName = string.Empty;
        public string assemVer = string.Empty;
		    
		/// <summary>
		/// Both must be true for the combo handlers to write FF bits, so the SelectedIndex changes
		/// LoadConfig makes during Load do not reach ioConfig. activated also makes frmAO_Activated
		/// start RunMonitor only once.
		/// </summary>
		private bool frmActivated = false;
		private bool activated = false;
		/// <summary>
		/// Keeps RunMonitor looping; cleared by Exit, Closing, an Error-grade config event, a
		/// nonzero module update result, or an exception inside the loop.
		/// </summary>
		private bool runFlag = false;
		private bool OfflineFlag = false;
		/// <summary>
		/// ConfigID replaces the 256-byte defaults with arrays sized to the codes each module
		/// supports; the support arrays go to the AO, AI and alarm controls, and the use arrays
		/// hold what UpdateAO and UpdateAI return on each pass.
		/// </summary>
		private byte[] useAoChannelTypeCode = new byte[256];
		private byte[] supportAoChannelTypeCode = new byte[256];
		private byte[] useAiChannelTypeCode = new byte[256];
		private byte[] supportAiChannelTypeCode = new byte[256];
		/// <summary>
		/// Capability flags handed to the ConfigCtrl constructor; as bools they are passed by
		/// value, so a change ConfigID makes after that call does not reach the control.
		/// </summary>
		private bool supportParity = false;
		private bool supportDelay = false;
		private bool supportModbusEngineer = false;
		private bool supportSafeValue = false;
		/// <summary>
		/// Also decides whether the type-code and slew-rate labels and combos are visible.
		/// </summary>
		private bool supportModuleTypeCode = false;
		
	  private bool hasDipSW = false;
    /// <summary>
    /// Buffer passed to dipSW.UpdateDipSwitch and, for ZT modules, to
    /// ioConfig.UpdateZTSoftwareConfig in the same pass.
    /// </summary>
    private byte[] dipArray = new byte[16];
    /// <summary>
    /// Written by reference by dipSW.UpdateDipSwitch on each pass; hardwareFormat is copied into
    /// gIO.FF while hardwareConfig is true, and the values are forwarded to
    /// ai.UpdateZTDipswitchConfig.
    /// </summary>
    private int hardwareAddress = 0;
    private bool hardwareConfig = false;
    private int hardwareFormat = 0;
    private int hardwareTypeCode = 0;
    /// <summary>
    /// For ZT modules, the latest result of UpdateZTSoftwareConfig and its previous value; a change
    /// between passes forces updateConfig so the software config is re-read from ioConfig.
    /// </summary>
    private bool enableSoftwareConfig = false;
    private bool preSoftwareFlag = false;
		private string savePath=string.Empty;

        /// <summary>
        /// gIO and OfflineFlag are stored before ConfigID because ID and Firmware read through gIO
        /// and every feature control receives both.
        /// </summary>
        public UI_AO(CIO io, bool ifOffline)
        {
            #region for revision & Document class
            // Name and version of the assembly holding this form, listed first on the About page
            // by LoadVer.
            AssemblyName _assName = Assembly.GetExecutingAssembly().GetName();
            assemName = _assName.Name;
            assemVer = _assName.Version.ToString();
            #endregion

            InitializeComponent();

            // These events are accessed through the EventCenter type, so they are static and keep
            // the form reachable until frmAO_Closing removes the same handlers.
            EventCenter.doConfigEvent += new EventCenter.ConfigEventHandler(OnConfigEvent);
            EventCenter.ExceptionEvent += new EventCenter.ExceptionHandler(OnExceptionMessage);
            EventCenter.ProtocolChangedEvent += new EventCenter.ProtocolChangedHandler(OnProtocolChanged);
            try
            {
                gIO = io;
                OfflineFlag = ifOffline;
                ConfigID();
            }
            catch (Exception ex)
            {
                EventCenter.Raise(ex.Message, "Init UI failed ");
            }
        }

		/// <summary>
		/// Runs after the constructor's ConfigID, so the feature controls already exist when
		/// LoadVer lists versions and LoadConfig fills the combos.
		/// </summary>
		private void frmAO_Load(object sender, System.EventArgs e)
		{
            try
            {
                LoadVer();
				// SaveUILanguage runs before LoadUILanguage, so the texts stored as English are
				// those set by the designer and ConfigID rather than those LoadUILanguage applies;
				// ioConfig then runs the same pair of calls on the form's controls.
				SaveUILanguage();
				LoadUILanguage();
				ioConfig.SaveUILanguage(this.Controls);
				ioConfig.LoadUILanguage(this.Controls);
                // Runs before the first activation, so the SelectedIndex changes it makes are
                // ignored by the gated combo handlers and write no FF bits.
                LoadConfig(gIO);
            }
            catch (Exception exe)
            {
                EventCenter.Raise(exe.Message, "Exception at FormLoad");
            }

            // Remote modules show firmware plus the offline label, local offline modules only the
            // label, all others firmware alone; firmware is printed as four upper-case hex digits,
            // so 255 would appear as 00FF.
            if (gIO.isRemote)
            {
                this.Text = ID + " Firmware[" + String.Format("{0:X4}", Firmware) + "] [Offline Configuration]";
            }
            else
            {
                if (gIO.isOffline && !gIO.isRemote)
                  this.Text = ID + " [Offline Configuration]";
                else
                  this.Text = ID + " Firmware[" + String.Format("{0:X4}", Firmware) + "]";
            }
            // Opens on the Configuration page, which stays at index 0 because ConfigID only
            // removes pages from index 2 on and the Event Log page by name.
            tabAO.SelectedIndex = 0;

			EventCenter.ActivatedEvent(ID);
		}

        /// <summary>
        /// Rebuilds the data-format list when a remote module's protocol changes, using the same ID
        /// tests and firmware thresholds as ConfigID; local modules are left untouched. Only the
        /// list and supportModbusEngineer change, not ioConfig. The list order is what
        /// cboDataFormat_SelectedIndexChanged decodes: below Modbus the index is the format value,
        /// at Modbus or above index 0 is Engineer and index 1 is Modbus.
        /// </summary>
        private void OnProtocolChanged(int protocol)
        {
        	    int i;	

            if (gIO.isRemote == true)
            {
                cboDataFormat.Items.Clear();
                // Exact IDs are tested before the substring tests because LC221 also contains "22"
                // and would otherwise fall into that branch.
                if ((ID == "LC221") || (ID == "tDA1P1R1"))
                {
                    if (protocol < (int)Var.Protocol.Modbus)
                    {
                        supportModbusEngineer = false;
                        cboDataFormat.Items.Add(Var.formatString[Var.Modbus]);
                        cboDataFormat.Items.Add(Var.formatString[Var.HexCode]);
                        cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);
                    }
                    else
                    {
                        supportModbusEngineer = true;
                        cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);
                        cboDataFormat.Items.Add(Var.formatString[Var.Modbus]);
                    }
                }
                else if ((ID == "7021") || (ID ==  "7021P") )
                {
                    return;
                }
                else if (ID == "7021A")
                {
                    if (protocol < (int)Var.Protocol.Modbus)
                    {
                        supportModbusEngineer = false;
                        cboDataFormat.Items.Add(Var.formatString[Var.Modbus]);
                        cboDataFormat.Items.Add(Var.formatString[Var.HexCode]);
                        cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);
                    }
                    else
                    {
                        supportModbusEngineer = true;
                        cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);
                        cboDataFormat.Items.Add(Var.formatString[Var.Modbus]);
                    }

                }
                else if ((ID.IndexOf("22") >= 0) || (ID == "87026"))
                {
                    if (protocol < (int)Var.Protocol.Modbus)
                    {
                        supportModbusEngineer = false;
                        cboDataFormat.Items.Add(Var.formatString[Var.Modbus]);
                        cboDataFormat.Items.Add(Var.formatString[Var.HexCode]);
                        cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);
                    }
                    else
                    {
                        // Below the threshold a Modbus-protocol module gets only the Engineer
                        // entry, so index 1 does not exist; LoadConfig guards for that with its
                        // Items.Count check.
                        if (Firmware >= 45314)
                        {
                            supportModbusEngineer = true;
                            cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);
                            cboDataFormat.Items.Add(Var.formatString[Var.Modbus]);
                        }
                        else
                        {
                            supportModbusEngineer = false;
                            cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);
                        }
                    }
                }
                else if ((ID.IndexOf("24") >= 0 && ID.IndexOf("24C") < 0) && ID.IndexOf("24U") < 0)
                {
                    if (protocol < (int)Var.Protocol.Modbus)
                    {
                        supportModbusEngineer = false;
                        cboDataFormat.Items.Add(Var.formatString[Var.Modbus]);
                    }
                    else
                    {
                        if (Firmware >= 41224)
                        {
                            supportModbusEngineer = true;
                            cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);
                            cboDataFormat.Items.Add(Var.formatString[Var.Modbus]);
                        }
                        else
                        {
                            supportModbusEngineer = false;
                            cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);
                        }
                    }
                }
                else if ((ID.IndexOf("26") >= 0) && (ID != "87026"))
                {
                    if (protocol < (int)Var.Protocol.Modbus)
                    {
                        // Takes the first three entries of Var.formatString, so the list index
                        // equals the format index.
                        for (i = 0; i < 3; i++)
                            cboDataFormat.Items.Add(Var.formatString[i]);
                    }
                    else
                    {
                        supportModbusEngineer = true;
                        cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);
                        cboDataFormat.Items.Add(Var.formatString[Var.Modbus]);
                    }                    
                }
                else if (ID.IndexOf("28") >= 0 || ID.IndexOf("24C") >= 0 || ID.IndexOf("24U") >= 0)
                {
                    supportModbusEngineer = false;
                    cboDataFormat.Items.Add(Var.formatString[Var.Modbus]);
                    cboDataFormat.Items.Add(Var.formatString[Var.HexCode]);
                    cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);
                }

            }
        }

        /// <summary>
        /// Tailors the form to the module: removes tab pages it lacks, creates feature controls on
        /// the pages that remain, fills the data-format and type-code lists and sets the flags
        /// RunMonitor, LoadConfig and the combo handlers read. Branch order matters because several
        /// IDs match more than one substring test. An exception is reported through EventCenter and
        /// leaves the form built only up to the failing step.
        /// </summary>
        private void ConfigID()
        {            
            try
            {
                byte i;
                if ((ID == "LC221") || (ID == "tDA1P1R1"))
                {
                    // RemoveAt(2) removes whatever page sits at index 2 at that moment; from the
                    // designer order, two calls drop AI and AI Alarm, leaving DO/Alarm Status at
                    // 2, DI at 3 and Host WDT at 4.
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);

                    supportModuleTypeCode = false;
                    hasFastMode = false;
                    multiTypeCode = true;
                    supportDelay = true;
                    supportParity = true;

                    hasDO = true;
                    dout = new DOCtrl(gIO, OfflineFlag);
                    tabAO.TabPages[2].Controls.Add(dout);
                    dout.Location = new System.Drawing.Point(20, 40);
                    dout.Width = 400;                    
                    // The page now holds only the DO control, and its caption is changed to match.
                    tabAO.TabPages[2].Text = "DO";

                    hasDI = true;
                    di = new DICtrl(gIO, OfflineFlag);
                    tabAO.TabPages[3].Controls.Add(di);
                    di.Location = new System.Drawing.Point(20, 40);

                    hasDILatch = true;
                    diLatch = new DILatchCtrl(gIO, OfflineFlag);
                    tabAO.TabPages[3].Controls.Add(diLatch);
                    // DI, latch and counter controls are stacked on one page, each placed 20
                    // pixels below the previous control's bottom edge.
                    diLatch.Location = new System.Drawing.Point(di.Left, di.Top + di.Height + 20);

                    hasCnt = true;
                    diCnt = new DICntCtrl(gIO, OfflineFlag,false);
                    tabAO.TabPages[3].Controls.Add(diCnt);
                    diCnt.Location = new System.Drawing.Point(diLatch.Left, diLatch.Top + diLatch.Height + 20);

                    hasWDT = true;
                    wdt = new WDTCtrl(gIO, OfflineFlag);
                    tabAO.TabPages[4].Controls.Add(wdt);

                    // Per-channel AO codes become {0, 1, 2, 4}: the loop fills the first three and
                    // index 3 is set on its own.
                    supportAoChannelTypeCode = new byte[4];
                    for (i = 0; i < 3; i++)
                        supportAoChannelTypeCode[i] = i;
                    supportAoChannelTypeCode[3] = 4;
                    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
                    tabAO.TabPages[0].Controls.Add(ioConfig);
                    ioConfig.GetConfig(ref useTT, ref useFF);

                    if (gIO.useProtocol < (int)Var.Protocol.Modbus)
                    {
                        supportModbusEngineer = false;
                        cboDataFormat.Items.Add(Var.formatString[Var.Modbus]);
                        cboDataFormat.Items.Add(Var.formatString[Var.HexCode]);
                        cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);
                    }
                    else
                    {
                        supportModbusEngineer = true;
                        cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);
                        cboDataFormat.Items.Add(Var.formatString[Var.Modbus]);
                    }

                    ao = new AOCtrl(gIO, OfflineFlag, multiTypeCode,supportAoChannelTypeCode);
                    tabAO.TabPages[1].Controls.Add(ao);
                }
                else if ((ID == "7021") || (ID == "7021P"))
                {
                    // Four removals drop AI, AI Alarm, DO/Alarm Status and DI, so Host WDT moves
                    // to index 2.
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);
                    
                    //for fast mode
                    supportModuleTypeCode = true;
                    hasFastMode = false;
                    
                    multiTypeCode = false;
                    supportDelay = false;
                    supportParity = false;
                    supportModbusEngineer = false;


                    hasWDT = true;
                    wdt = new WDTCtrl(gIO, OfflineFlag);
                    tabAO.TabPages[2].Controls.Add(wdt);

                    // AO codes are 0x30 to 0x32, and the same codes fill cboTypeCode as bracketed
                    // entries whose two characters after the bracket LoadConfig and
                    // btnSetting_Click parse back as hex.
                    supportAoChannelTypeCode = new byte[3];
                    for (i = 0; i < 3; i++)
                        supportAoChannelTypeCode[i] = (byte)(i + 0x30);

                    //use TypeCode
                    int j;
                    for (j = 0; j < 3; j++)
                        cboTypeCode.Items.Add("[" + Utility.Hex(0x30 + j, 2) + "] " + Var.gsRangeCode[0x30 + j]);

                    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
                    tabAO.TabPages[0].Controls.Add(ioConfig);
                    ioConfig.GetConfig(ref useTT, ref useFF);

                    cboDataFormat.Items.Add(Var.formatString[Var.Modbus]);
                    cboDataFormat.Items.Add(Var.formatString[Var.HexCode]);
                    cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);

                    ao = new AOCtrl(gIO, OfflineFlag, multiTypeCode,supportAoChannelTypeCode);
                    tabAO.TabPages[1].Controls.Add(ao);
                }
                else if (ID == "7021A")
                {
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);
                    
                    //for fast mode
                    supportModuleTypeCode = true;
                    hasFastMode = false;
                    
                    multiTypeCode = false;
                    supportDelay = true;
                    supportParity = true;

                    hasWDT = true;
                    wdt = new WDTCtrl(gIO, OfflineFlag);
                    tabAO.TabPages[2].Controls.Add(wdt);

                    // Same pattern as 7021 with six codes, 0x30 to 0x35.
                    supportAoChannelTypeCode = new byte[6];
                    for (i = 0; i < 6; i++)
                        supportAoChannelTypeCode[i] = (byte)(i + 0x30);

                    //use TypeCode
                    int j;
                    for (j = 0; j < 6; j++)
                        cboTypeCode.Items.Add("[" + Utility.Hex(0x30 + j, 2) + "] " + Var.gsRangeCode[0x30 + j]);

                    if (gIO.useProtocol < (int)Var.Protocol.Modbus)
                    {
                        supportModbusEngineer = false;
                        cboDataFormat.Items.Add(Var.formatString[Var.Modbus]);
                        cboDataFormat.Items.Add(Var.formatString[Var.HexCode]);
                        cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);
                    }
                    else
                    {
                        supportModbusEngineer = true;
                        cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);
                        cboDataFormat.Items.Add(Var.formatString[Var.Modbus]);
                    }

                    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
                    tabAO.TabPages[0].Controls.Add(ioConfig);
                    ioConfig.GetConfig(ref useTT, ref useFF);

                    ao = new AOCtrl(gIO, OfflineFlag, multiTypeCode,supportAoChannelTypeCode);
                    tabAO.TabPages[1].Controls.Add(ao);
                }
                else if (ID.IndexOf("22") >= 0 || ID == "87026")
                {
                    hasFastMode = false;
                    supportModuleTypeCode = false;
                    // Four removals again leave Host WDT at index 2.
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);

                    multiTypeCode = true;

                    hasWDT = true;
                    wdt = new WDTCtrl(gIO, OfflineFlag);
                    tabAO.TabPages[2].Controls.Add(wdt);

                    // Only the exact ID 7022 at firmware 45314 or later gets delay, parity and a
                    // fourth AO code; every other ID in this branch keeps three codes {0, 1, 2}.
                    if (ID == "7022" && Firmware >= 45314)
                    {
                        supportDelay = true;
                        supportParity = true;

                        supportAoChannelTypeCode = new byte[4];
                        for (i = 0; i < 3; i++)
                            supportAoChannelTypeCode[i] = i;
                        supportAoChannelTypeCode[3] = 4;
                      }
                      else
                      {
                        supportDelay = false;
                        supportParity = false;

                        supportAoChannelTypeCode = new byte[3];
                        for (i = 0; i < 3; i++)
                          supportAoChannelTypeCode[i] = i;
                      }

                    if (gIO.useProtocol < (int)Var.Protocol.Modbus)
                    {
                        supportModbusEngineer = false;
                        cboDataFormat.Items.Add(Var.formatString[Var.Modbus]);
                        cboDataFormat.Items.Add(Var.formatString[Var.HexCode]);
                        cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);

                    }
                    else
                    {
                        if (Firmware >= 45314)
                        {
                            supportModbusEngineer = true;
                            cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);
                            cboDataFormat.Items.Add(Var.formatString[Var.Modbus]);
                        }
                        else
                        {
                            supportModbusEngineer = false;
                            cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);
                        }

                    }

                    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
                    tabAO.TabPages[0].Controls.Add(ioConfig);
                    ioConfig.GetConfig(ref useTT, ref useFF);

                    ao = new AOCtrl(gIO, OfflineFlag, multiTypeCode,supportAoChannelTypeCode);
                    tabAO.TabPages[1].Controls.Add(ao);
                }
                else if (ID.IndexOf("24") >= 0 && ID.IndexOf("24C") < 0 && ID.IndexOf("24U") < 0)
                {
                    hasFastMode = false;
                    // Three removals leave DI at index 2 and Host WDT at 3; 7024R uses both, other
                    // IDs remove DI as well.
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);

                    if (ID == "7024R")
                    {
                        hasDI = true;
                        di = new DICtrl(gIO, OfflineFlag);
                        tabAO.TabPages[2].Controls.Add(di);
                        di.Location = new Point(20, 20);

                        hasDILatch = true;
                        diLatch = new DILatchCtrl(gIO, OfflineFlag);
                        tabAO.TabPages[2].Controls.Add(diLatch);
                        diLatch.Location = new System.Drawing.Point(di.Left, di.Top + di.Height + 20);

                        hasCnt = true;
                        diCnt = new DICntCtrl(gIO, OfflineFlag,false);
                        tabAO.TabPages[2].Controls.Add(diCnt);
                        diCnt.Location = new System.Drawing.Point(diLatch.Left, diLatch.Top + diLatch.Height + 20);

                        hasWDT = true;
                        wdt = new WDTCtrl(gIO, OfflineFlag);
                        tabAO.TabPages[3].Controls.Add(wdt);
                    }
                    else
                    {
                        // Dropping DI moves Host WDT to index 2.
                        tabAO.TabPages.RemoveAt(2);
                        // Below Modbus the WDT control is always created; at Modbus or above only
                        // from firmware 41224. When hasWDT stays false the Host WDT page remains
                        // empty and RunMonitor skips wdt and the alarm block.
                        if (gIO.useProtocol < (int)Var.Protocol.Modbus)
                        {
                            hasWDT = true;
                        }
                        else
                        {
                            hasWDT = false;
                            if (Firmware >= 41224)
                            {
                                hasWDT = true;
                            }
                        }

                        if (hasWDT)
                        {
                            wdt = new WDTCtrl(gIO, OfflineFlag);
                            tabAO.TabPages[2].Controls.Add(wdt);
                        }
                    }

                    // 2024 IDs use per-channel codes; the other IDs here use one module code from
                    // cboTypeCode, which also makes the slew-rate combo visible.
                    if (ID.IndexOf("2024") >= 0)
                    {
                        supportModuleTypeCode = false;                        
                        supportDelay = true;
                        multiTypeCode = true;
                    }
                    else
                    {
                        supportModuleTypeCode = true;                        
                        multiTypeCode = false;
                    }

                    //for both fast mode & range code
                    if (gIO.useProtocol < (int)Var.Protocol.Modbus)
                    {
                        if (Firmware >= 41472)
                            supportDelay = true;
                        if (Firmware >= 41224)
                            supportParity = true;
                        else
                            supportParity = false;
                        supportSafeValue = true;

                    }
                    else
                    {
                        supportDelay = true;

                        if (Firmware >= 41224)
                        {
                            supportParity = true;
                            supportSafeValue = true;
                        }
                        else
                        {
                            supportParity = false;
                            supportSafeValue = false;
                        }
                    }

                    if (gIO.useProtocol < (int)Var.Protocol.Modbus)
                    {
                        supportModbusEngineer = false;
                        cboDataFormat.Items.Add(Var.formatString[Var.Modbus]);
                    }
                    else
                    {
                        if (Firmware >= 41224)
                        {
                            supportModbusEngineer = true;
                            cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);
                            cboDataFormat.Items.Add(Var.formatString[Var.Modbus]);
                        }
                        else
                        {
                            supportModbusEngineer = false;
                            cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);
                        }

                    }

                    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
                    tabAO.TabPages[0].Controls.Add(ioConfig);
                    ioConfig.GetConfig(ref useTT, ref useFF);

                    supportAoChannelTypeCode = new byte[6];

                    if (ID.IndexOf("2024") >= 0)
                    {
                        for (i = 0; i < 6; i++)
                            supportAoChannelTypeCode[i] = i;
                    }
                    else
                    {

                        for (i = 0; i < 6; i++)
                            supportAoChannelTypeCode[i] = (byte)(i + 0x30);

                        int j;
                        for (j = 0; j < 6; j++)
                            cboTypeCode.Items.Add("[" + Utility.Hex(0x30 + j, 2) + "] " + Var.gsRangeCode[0x30 + j]);
                    }

                    ao = new AOCtrl(gIO, OfflineFlag, multiTypeCode,supportAoChannelTypeCode);
                    tabAO.TabPages[1].Controls.Add(ao);
                }
                else if (ID.IndexOf("26") >= 0 && ID != "87026")
                {
                    // This branch keeps all nine pages: AO at 1, AI at 2, AI Alarm at 3, DO/Alarm
                    // Status at 4, DI at 5, Host WDT at 6.
                    multiTypeCode = true;
                    hasAI = true;
                    hasFastMode = true;
                    // Slew rate is hidden when supportModuleTypeCode is false, so the fast-mode
                    // pair takes its place on the page.
                    lbFastMode.Location = lbSlewRate.Location;
                    cboFastMode.Location = cboSlewRate.Location;
                    supportModuleTypeCode = false;

                    //common combobox
                    if (gIO.useProtocol < (int)Var.Protocol.Modbus)
                    {
                        for (i = 0; i < 3; i++)
                            cboDataFormat.Items.Add(Var.formatString[i]);
                    }
                    else
                    {
                        cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);
                        cboDataFormat.Items.Add(Var.formatString[Var.Modbus]);
                    }

                    // Z2026 and ZT-2026 get no delay and no fast mode, and their fast-mode
                    // controls are hidden.
                    if (ID == "Z2026" || ID == "ZT-2026")
                    {
                        supportDelay = false;
                        hasFastMode = false;
                        lbFastMode.Visible = false;
                        cboFastMode.Visible = false;
                    }
                    else
                        supportDelay = true;

                    supportParity = true;
                    supportModbusEngineer = true;

                    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
                    tabAO.TabPages[0].Controls.Add(ioConfig);
                    ioConfig.GetConfig(ref useTT, ref useFF);

                    supportAoChannelTypeCode = new byte[6];
                    if (ID == "87026P")
                    {
                        for (i = 0; i < 6; i++)
                            supportAoChannelTypeCode[i] = (byte)(i + 0x30);
                    }
                    else if (ID == "Z2026" || ID == "ZT-2026")
                    {
                        // Timeout, delay and retry on the shared gIO are overwritten for these two
                        // IDs before any control polls the module.
                        gIO.useTimeout = 200;
                        gIO.delayTime = 150;
                        gIO.retry = 3;

                        // Fills the first four entries with 2, 3, 4 and 5; entries 4 and 5 keep
                        // the zero from new byte[6].
                        for (i = 2; i < 6; i++)
                            supportAoChannelTypeCode[i - 2] = i;

                        // The dip-switch control takes the page height and is aligned to the right
                        // edge of the Configuration page: Left is the page width minus its own
                        // width.
                        dipSW = new dipSwCtrl(gIO, OfflineFlag, tbConfiguration.Height, 12, Color.Red);
                        tbConfiguration.Controls.Add(dipSW);
                        dipSW.Left = tbConfiguration.Width - dipSW.Width;

                        hasDipSW = true;
                    }
                    else if (ID == "7026")
                    {
                        for (i = 0; i < 6; i++)
                            supportAoChannelTypeCode[i] = i;
                    }


                    ao = new AOCtrl(gIO, OfflineFlag, multiTypeCode,supportAoChannelTypeCode);                    
                    tabAO.TabPages[1].Controls.Add(ao);

                    // Indexes 0 to 6 get 7 to 13 because the loop runs while i <= 6, and index 7
                    // is set to 0x1A.
                    supportAiChannelTypeCode = new byte[8];
                    for (i = 0; i <= 6; i++)
                        supportAiChannelTypeCode[i] = (byte)(i + 7);
                    supportAiChannelTypeCode[7] = 0x1A;

                    ai = new AICtrl(gIO, OfflineFlag, multiTypeCode,supportAiChannelTypeCode, useAiChannelTypeCode);                    
                    tabAO.TabPages[2].Controls.Add(ai);

                    ai.Top = 0;

                    // These three IDs get the multi-channel alarm controls; the others get the
                    // simple ones, which simpleAIAlrm builds from the AI codes and simpleDOAlrm
                    // from the module's DO channel count.
                    if (ID == "Z2026" || ID == "ZT-2026" || ID == "87026P")
                    {
                        alarmDO = new MultiDOAlarmCtrl(gIO, OfflineFlag);
                        tabAO.TabPages[4].Controls.Add(alarmDO);

                        aiAlarm = new MultiAIAlarmCtrl(gIO, OfflineFlag);
                        tabAO.TabPages[3].Controls.Add(aiAlarm);
                    }
                    else
                    {
                        simpleAIAlrm = new aiAlarmCtrl(gIO, OfflineFlag, supportAiChannelTypeCode);
                        tabAO.TabPages[3].Controls.Add(simpleAIAlrm);

                        simpleDOAlrm = new DOAlarmCtrl(gIO, OfflineFlag, gIO.module.doCh);
                        tabAO.TabPages[4].Controls.Add(simpleDOAlrm);
                    }

                    hasDI = true;
                    di = new DICtrl(gIO, OfflineFlag);
                    tabAO.TabPages[5].Controls.Add(di);

                    hasCnt = true;
                    diCnt = new DICntCtrl(gIO, OfflineFlag,false);
                    tabAO.TabPages[5].Controls.Add(diCnt);
                    // The counter goes directly below DI and the latch to its right, level with
                    // DI's top.
                    diCnt.Location = new System.Drawing.Point(di.Left, di.Top + di.Height);

                    hasDILatch = true;
                    diLatch = new DILatchCtrl(gIO, OfflineFlag);
                    tabAO.TabPages[5].Controls.Add(diLatch);
                    diLatch.Location = new System.Drawing.Point(di.Left + di.Width + 10, di.Top);

                    hasWDT = true;
                    wdt = new WDTCtrl(gIO, OfflineFlag);
                    tabAO.TabPages[6].Controls.Add(wdt);
                    wdt.Top = 0;
                }
                else if (ID.IndexOf("28") >= 0 || ID.IndexOf("24C") >= 0 || ID.IndexOf("24U") >= 0)
                {
                    // Four removals leave Host WDT at index 2.
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);

                    hasWDT = true;
                    wdt = new WDTCtrl(gIO, OfflineFlag);
                    tabAO.TabPages[2].Controls.Add(wdt);

                    multiTypeCode = true;
                    supportDelay = true;
                    supportModbusEngineer = false;
                    supportParity = true;
                    supportModuleTypeCode = false;
                    cboDataFormat.Items.Add(Var.formatString[Var.Modbus]);
                    cboDataFormat.Items.Add(Var.formatString[Var.HexCode]);
                    cboDataFormat.Items.Add(Var.formatString[Var.Engineer]);

                    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay, supportModbusEngineer, supportModuleTypeCode);
                    tabAO.TabPages[0].Controls.Add(ioConfig);
                    ioConfig.GetConfig(ref useTT, ref useFF);

                    // The "C" test also matches 24C IDs routed here; a "V" ID other than the two
                    // exact names keeps the single code 0 from the new array.
                    if (ID.IndexOf("C") >= 0)
                    {
                        supportAoChannelTypeCode = new byte[2];
                        for (i = 0; i < 2; i++)
                            supportAoChannelTypeCode[i] = i;
                    }
                    else if (ID.IndexOf("V") >= 0)
                    {
                        supportAoChannelTypeCode = new byte[1];
                        if (ID == "87028V")
                            supportAoChannelTypeCode[0] = 2;
                        else if (ID == "87028V2")
                            supportAoChannelTypeCode[0] = 6;

                    }
                    else
                    {
                        supportAoChannelTypeCode = new byte[6];
                        for (i = 0; i < 6; i++)
                            supportAoChannelTypeCode[i] = i;

                    }


                    ao = new AOCtrl(gIO, OfflineFlag, multiTypeCode,supportAoChannelTypeCode);
                    tabAO.TabPages[1].Controls.Add(ao);

                }
            

                //new ini UI
                if (gIO.isRemote || gIO.slotLocate >= 0)
                {
                    // With btnSetting at (313, 243) and height 27, the ini control lands at (313,
                    // 206), just above it; the button is then widened to match and relabelled.
                    iniCtrl = new iniComment(gIO);                    
                    tabAO.TabPages[0].Controls.Add(iniCtrl);
                    iniCtrl.Location = new Point(btnSetting.Left, btnSetting.Top - btnSetting.Height - 10);
                    btnSetting.Width = iniCtrl.Width;
                    btnSetting.Text = "Write Configurations to I/O Module";
                }

                //remove event & trace table
                if (gIO.ifDebug==0)
                {
                    int j = 0;
                    foreach (TabPage item in tabAO .TabPages)
                    {                        
                        if (item.Name=="tbEvent")
                        {
                            break;
                        }
                        j += 1;
                    }
                    tabAO.TabPages.RemoveAt(j);
                }
                
                cboFastMode.Visible = hasFastMode;
                cboTypeCode.Visible = supportModuleTypeCode;
                lbFastMode.Visible = hasFastMode;
                lbTypeCode.Visible = supportModuleTypeCode;
                lbSlewRate.Visible = supportModuleTypeCode;
                cboSlewRate.Visible = supportModuleTypeCode;

				// With auto configuration on this module type, all configuration inputs and the
				// Set button are disabled.
				if (gIO.module.ru87K && gIO.module.autoConfig)
				{
					cboFastMode.Enabled = false;
					cboDataFormat.Enabled = false;
					cboTypeCode.Enabled = false;
					btnSetting.Enabled = false;
					cboSlewRate.Enabled = false;					
				}
            }
            catch (System.Exception exc)
            {
                EventCenter.Raise(exc.Message, "ConfigID failed ");
            }
        }

        /// <summary>
        /// Polls each feature control in a loop on the UI thread until runFlag is cleared;
        /// Application.DoEvents at the end of each pass lets clicks, closing and config events run,
        /// and those handlers are what clear runFlag. step records the last stage reached so the
        /// message box on an exception names it, and any exception ends the loop.
        /// </summary>
        private void RunMonitor()
        {
            int step = 0;
            bool updateConfig = false;
            byte tt = 0;
            byte ff = 0;
            short[] useAlarmDO = new short[gIO.module.doCh];
            while (runFlag)
            {
                try
                {
                    // Dip-switch pass for Z2026 and ZT-2026 only: reads the switches, decides
                    // whether hardware or software config applies, and keeps gIO.FF and the
                    // data-format combo in step with it.
                    if (hasDipSW)
                    {
                        step = 0;
                        dipSW.UpdateDipSwitch(dipArray, ref hardwareAddress, ref hardwareConfig, ref hardwareFormat, ref hardwareTypeCode, ref updateConfig);
                        step = 1;
                        // For a ZT prefix the software-config result overrides the hardware flag
                        // reported by the dip switches.
                        if (gIO.module.ID.Substring(0, 2) == "ZT")
                        {
                            step = 4;
                            enableSoftwareConfig = ioConfig.UpdateZTSoftwareConfig(dipArray);
                            if (enableSoftwareConfig != preSoftwareFlag)
                            {
                                updateConfig = true;
                                preSoftwareFlag = enableSoftwareConfig;
                            }
                            hardwareConfig = !enableSoftwareConfig;
                        }

                        // With hardware config, the dip-switch format replaces gIO.FF on every
                        // pass; otherwise TT and FF are re-read from ioConfig only when
                        // updateConfig is set.
                        if (hardwareConfig)
                        {
                            gIO.FF = (byte)hardwareFormat;
                            if (gIO.useProtocol < (int)Var.Protocol.Modbus)
                            {
                                // Below Modbus the list index equals FF & 3; at Modbus or above
                                // the list is Engineer then Modbus, so FF & 3 of 0 selects index 1
                                // and any other value index 0. Example: FF = 0x06 gives index 2
                                // below Modbus and index 0 otherwise.
                                cboDataFormat.SelectedIndex = gIO.FF & 3;
                            }
                            else
                            {
                                if ((gIO.FF & 3) == 0)
                                    cboDataFormat.SelectedIndex = 1;
                                else
                                    cboDataFormat.SelectedIndex = 0;
                            }
                        }
                        else
                        {
                            if (updateConfig)
                            {
                                step = 2;
                                ioConfig.GetConfig(ref tt, ref ff);
                                step = 3;
                                gIO.TT = tt;
                                gIO.FF = ff;

                                //for data format
                                if (gIO.useProtocol < (int)Var.Protocol.Modbus)
                                {
                                    cboDataFormat.SelectedIndex = gIO.FF & 3;
                                }
                                else
                                {
                                    if ((gIO.FF & 3) == 0)
                                        cboDataFormat.SelectedIndex = 1;
                                    else
                                        cboDataFormat.SelectedIndex = 0;
                                }
                            }
                        }

                        useDataFormat = (short)(gIO.FF & 3);

                        // When the switches own the format, the combo is locked so a user change
                        // cannot fight the hardware value.
                        step = 4;
                        //Software Config
                        if (hardwareConfig)
                            cboDataFormat.Enabled = false;
                        else
                            cboDataFormat.Enabled = true;

                        ai.UpdateZTDipswitchConfig(false, hardwareAddress, hardwareConfig, hardwareTypeCode, updateConfig);

                        step = 5;
                    }

                    step = 6;
                    // The AI codes returned here feed both alarm blocks below in the same pass, so
                    // AI must be polled before the WDT block.
                    if (hasAI) useAiChannelTypeCode = ai.UpdateAI();

                    step = 7;
                    // Alarm controls are polled only inside this block; the one branch that
                    // creates them also sets hasWDT.
                    if (hasWDT)
                    {
                        wdt.UpdateWDT();
                        step = 8;
                        if (ID == "87026P" || ID == "Z2026" || ID == "ZT-2026")
                        {
                            step = 9;
                            alarmDO.UpdateMultiDOAlarmStatus(useAiChannelTypeCode);
                            step = 10;
                            aiAlarm.UpdateAlarmTypeCode(useAiChannelTypeCode);
                            step = 11;
                        }
                        else
                        {
                            step = 9;
                            // The array returned by UpdateUseTypeCode goes straight to
                            // UpdateAlarmDO; modules with no DO channel skip both.
                            if (gIO.module.doCh > 0 && simpleAIAlrm != null)
                            {
                                useAlarmDO = simpleAIAlrm.UpdateUseTypeCode(useAiChannelTypeCode);
                                simpleDOAlrm.UpdateAlarmDO(useAlarmDO);
                            }
                        }
                    }


                    // Every branch that sets hasDI also creates diLatch and diCnt, so the three
                    // are polled together.
                    if (hasDI)
                    {
                        step = 12;
                        di.UpdateDI();
                        System.Threading.Thread.Sleep(2);
                        step = 13;
                        diLatch.UpdateDILatch();
                        step = 14;
                        System.Threading.Thread.Sleep(2);
                        diCnt.UpdateCnt();
                        step = 15;
                        System.Threading.Thread.Sleep(2);
                    }

                    if (hasDO) dout.UpdateDO();

                    step = 16;
                    // The AO control is polled on every pass; its returned codes replace
                    // useAoChannelTypeCode, whose first entry btnSetting_Click also writes.
                    useAoChannelTypeCode = ao.UpdateAO();
                    System.Threading.Thread.Sleep(2);

                    step = 17;
                    Application.DoEvents();
                }
                catch (Exception ex)
                {
                    // The loop stops but the form stays open, and because activated stays true a
                    // later activation does not restart it.
                    MessageBox.Show(ex.Message, "Exception happened at Step " + step.ToString());
                    runFlag = false;
                }
            }
        }

        /// <summary>
        /// Called from frmAO_Load after ConfigID, so it lists the controls that ConfigID created,
        /// selected by the same flags and ID tests.
        /// </summary>
        private void LoadVer()
        {
            lstAbout.Items.Add(assemName + ".dll Version :" + assemVer);
            lstAbout.Items.Add(IOModule.assemName + ".dll Version :" + IOModule.assemVer);
            lstAbout.Items.Add(Utility.assemName + ".dll Version :" + Utility.assemVer);
            lstAbout.Items.Add(Protocol.assemName + ".dll Version :" + Protocol.assemVer);
            lstAbout.Items.Add(ioConfig.assemName + ".dll Version :" + ioConfig.assemVer);
            if (gIO.module.aiCh > 0)
                lstAbout.Items.Add(ai.assemName + ".dll Version :" + ai.assemVer);

            if (hasWDT)
            {                
                if (aiAlarm != null) lstAbout.Items.Add(aiAlarm.assemName + ".dll Version :" + aiAlarm.assemVer);
                lstAbout.Items.Add(wdt.assemName + ".dll Version :" + wdt.assemVer);

                // Z-prefixed IDs and 87026P list the multi-channel alarm controls; only the exact
                // ID 7026 lists the simple ones.
                if (ID.Substring(0, 1) == "Z" || ID == "87026P")
                {
                    lstAbout.Items.Add(alarmDO.assemName + ".dll Version :" + alarmDO.assemVer);
                    lstAbout.Items.Add(aiAlarm.assemName + ".dll Version :" + aiAlarm.assemVer);
                }
                else if (ID == "7026")
                {
                    lstAbout.Items.Add(simpleDOAlrm.assemName + ".dll Version :" + simpleDOAlrm.assemVer);
                    lstAbout.Items.Add(simpleAIAlrm.assemName + ".dll Version :" + simpleAIAlrm.assemVer);
                }
            }

            if (hasDI)
            {

                lstAbout.Items.Add(di.assemName + ".dll Version :" + di.assemVer);
                if (hasCnt)
                    lstAbout.Items.Add(diCnt.assemName + ".dll Version :" + diCnt.assemVer);
                if (hasDILatch)
                    lstAbout.Items.Add(diLatch.assemName + ".dll Version :" + diLatch.assemVer);
            }

            if (gIO.isRemote) lstAbout.Items.Add(iniCtrl.assemName + ".dll Version :" + iniCtrl.assemVer);
        }

        /// <summary>
        /// Converted by Utility.ToFirmware from the module's firmware value on every read; this is
        /// the number ConfigID and OnProtocolChanged compare with thresholds such as 41224 and
        /// 45314.
        /// </summary>
        public int Firmware
        {
            get
            { return Utility.ToFirmware(gIO.module.Firmware); }
        }

        public string ID
        {
            get
            { return gIO.module.ID; }
        }

        public short DOCh
        {
            get
            { return gIO.module.doCh; }
        }

        public short DICh
        {
            get
            { return gIO.module.diCh; }
        }

        public short AICh
        {
            get
            { return gIO.module.aiCh; }
        }

        /// <summary>
        /// Turns the selected entry back into a format value and writes it to FF bits 0 and 1
        /// through ioConfig. At Modbus or above index 0 maps to Var.Engineer and index 1 to
        /// Var.Modbus; below Modbus the index itself is the value. Modbus and HexCode put the value
        /// in bit 0 and clear bit 1; Engineer clears bit 0 and sets bit 1.
        /// </summary>
        private void cboDataFormat_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (frmActivated && activated)
            {
                byte val = 0;
                // A remote module decides by remoteProtocol rather than useProtocol, matching
                // LoadConfig; only this path handles value 3, which sets both bits.
                if (gIO.isRemote == true)
                {
                    if (gIO.remoteProtocol >= (int)Var.Protocol.Modbus)
                    {
                        switch (cboDataFormat.SelectedIndex)
                        {
                            case 0: val = Var.Engineer;
                                break;
                            case 1: val = Var.Modbus;
                                break;
                        }
                    }
                    else
                        val = (byte)cboDataFormat.SelectedIndex;

                    switch (val)
                    {
                        case Var.Modbus:
                        case Var.HexCode:
                            ioConfig.SetFFBit(0, val);
                            ioConfig.SetFFBit(1, 0);
                            break;
                        case Var.Engineer:
                            ioConfig.SetFFBit(0, 0);
                            ioConfig.SetFFBit(1, 1);
                            break;
                        case 3:
                            ioConfig.SetFFBit(0, 1);
                            ioConfig.SetFFBit(1, 1);
                            break;
                    }
                }
                else
                {
                    if (gIO.useProtocol >= (int)Var.Protocol.Modbus)
                    {
                        switch (cboDataFormat.SelectedIndex)
                        {
                            case 0: val = Var.Engineer;
                                break;
                            case 1: val = Var.Modbus;
                                break;
                        }
                    }
                    else
                        val = (byte)cboDataFormat.SelectedIndex;

                    switch (val)
                    {
                        case Var.Modbus:
                        case Var.HexCode:
                            ioConfig.SetFFBit(0, val);
                            ioConfig.SetFFBit(1, 0);
                            break;
                        case Var.Engineer:
                            ioConfig.SetFFBit(0, 0);
                            ioConfig.SetFFBit(1, 1);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Normal Mode at index 0 clears FF bit 5 and Fast Mode at index 1 sets it; LoadConfig
        /// reads the same bit back with (FF &amp; 0x20) &gt;&gt; 5.
        /// </summary>
        private void cboFastMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (frmActivated && activated)
            {

                byte val = (byte)cboFastMode.SelectedIndex;
                ioConfig.SetFFBit(5, val);
            }
        }
        /// <summary>
        /// The four entries Protocol.toBinary produces from the slew-rate index go to FF bits 2 to
        /// 5, the bits LoadConfig reads back with (FF &amp; 0x3C) &gt;&gt; 2.
        /// </summary>
        private void cboSlewRate_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (frmActivated && activated)
            {
                byte[] val = new byte[4];
                Protocol.toBinary((uint)cboSlewRate.SelectedIndex, 4, val);
                int i;
                for (i = 0; i < 4; i++)
                    ioConfig.SetFFBit(i + 2, val[i]);
            }
        }

        /// <summary>
        /// Picks the type code to send, writes the module configuration through ioConfig, then
        /// either closes the form on failure or reloads the combos; remote modules also push the
        /// ini data.
        /// </summary>
        private void btnSetting_Click(object sender, System.EventArgs e)
        {
            try
            {
                byte tempType = 0;
                short retVal = 0;
                string sTemp;

                if (multiTypeCode == false)
                {
                    // Entries look like "[hh] text", so Substring(1, 2) is the two hex digits
                    // after the bracket: "[32] ..." yields 0x32. With nothing selected Items[-1]
                    // throws, and the catch reports it.
                    sTemp = (string)cboTypeCode.Items[cboTypeCode.SelectedIndex];
                    tempType = Convert.ToByte(sTemp.Substring(1, 2), 16);
                    useAoChannelTypeCode[0] = tempType;
                }
                else
                {
                    // Per-channel modules send 0x3F for the listed ID families and 0 for the rest.
                    if (ID.IndexOf("28C") >= 0 || ID.IndexOf("22") >= 0 || ID == "87026" || ID.IndexOf("24C") >= 0)
                    {
                        tempType = 0x3F;
                    }
                    else
                    {
                        tempType = 0;
                    }
                }
                // A nonzero result stops the monitor and closes the form; zero reloads the combos
                // from gIO so they show what the module now holds.
                retVal = ioConfig.UpdateModuleConfig(tempType);
                if (retVal != 0)
                {
                    runFlag = false;
                    Close();
                }
                else
                {
                    LoadConfig(gIO);
                }
                if (gIO.isRemote) iniCtrl.ToRemote();
            }
            catch (System.Exception exc)
            {
                EventCenter.Raise(exc.Message, "Show type code error");
            }

        }

        /// <summary>
        /// Copies gIO's FF and TT into the configuration combos. For a single module type code it
        /// searches cboTypeCode for the entry whose hex code equals TT, fills the slew-rate list
        /// and selects the rate from FF; if no entry matches, a message box names the missing type.
        /// </summary>
        private void LoadConfig(CIO io)
        {
            bool ifLoad = false;
            gIO = io;
            int useProtocol = 0;
            int i;
            string sTemp;
            // Remote modules use remoteProtocol, local ones useProtocol, matching the handler that
            // writes these bits back.
            if (gIO.isRemote == true)
                useProtocol = gIO.remoteProtocol;
            else useProtocol = gIO.useProtocol;

            if (useProtocol < (int)Var.Protocol.Modbus)
            {
                cboDataFormat.SelectedIndex = gIO.FF & 3;
            }
            else
            {
                // The Count check keeps index 1 from being selected when the Modbus list holds
                // only the Engineer entry.
                if ((gIO.FF & 3) == 0 && cboDataFormat.Items.Count > 1)
                    cboDataFormat.SelectedIndex = 1;
                else
                    cboDataFormat.SelectedIndex = 0;
            }
            useDataFormat = (short)(gIO.FF & 3);

            if (hasFastMode) cboFastMode.SelectedIndex = (gIO.FF & 0x20) >> 5;

            //return the config was saved in I/O Module
            if (multiTypeCode == false)
            {

                for (i = 0; i < cboTypeCode.Items.Count; i++)
                {

                    sTemp = (string)cboTypeCode.Items[i];
                    if (Convert.ToByte(sTemp.Substring(1, 2), 16) == gIO.TT)
                    {
                        useAoChannelTypeCode[0] = gIO.TT;
                        cboTypeCode.SelectedIndex = i;
                        ifLoad = true;

                        //set slew rate, for PAC R version
                        cboSlewRate.Items.Clear();
                        // TT % 48 is below 2 for TT of 0x30 or 0x31, which get the current
                        // slew-rate texts; 0x32 and up get the voltage texts. The rate index comes
                        // from FF bits 2 to 5: FF = 0x26 gives 0x24 >> 2 = 9.
                        if ((gIO.TT % 48) < 2)
                        {
                            for (int j = 0; j < 16; j++)
                                cboSlewRate.Items.Add(Var.gsSlewRate_Current[j]);
                        }
                        else
                        {
                            for (int j = 0; j < 16; j++)
                                cboSlewRate.Items.Add(Var.gsSlewRate_Voltage[j]);
                        }
                        cboSlewRate.SelectedIndex = (gIO.FF & 0x3C) >> 2;
                    }
                }
                if (!ifLoad)
                    MessageBox.Show(gIO.module.ID + "has not type " + String.Format("{0:X2}h", gIO.TT), "Error");
            }
        }

        /// <summary>
        /// RunMonitor is called synchronously, so this handler does not return until the loop ends;
        /// activated keeps the Activated events raised during DoEvents from starting a second loop.
        /// </summary>
        private void frmAO_Activated(object sender, System.EventArgs e)
        {
            if (!activated)
            {
                runFlag = true;
                frmActivated = true;
                activated = true;
                try
                {
                    RunMonitor();
                }
                catch (System.Exception exc)
                {
                    runFlag = false;
                    EventCenter.Raise(exc.Message, "Run Monitor Error");
                }
            }
        }

        /// <summary>
        /// Clearing runFlag lets RunMonitor finish its current pass and leave the loop; removing
        /// handlers with new delegate instances works because delegate equality compares target and
        /// method.
        /// </summary>
        private void frmAO_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            frmActivated = false;
            EventCenter.doConfigEvent -= new EventCenter.ConfigEventHandler(OnConfigEvent);
            EventCenter.ExceptionEvent -= new EventCenter.ExceptionHandler(OnExceptionMessage);
            EventCenter.ProtocolChangedEvent -= new EventCenter.ProtocolChangedHandler(OnProtocolChanged);
            runFlag = false;
            activated = false;
        }

        /// <summary>
        /// Each event line is handed to Document.TLog together with the module ID; the first
        /// failure stops the loop and is reported.
        /// </summary>
        private void btnSaveEvent_Click(object sender, System.EventArgs e)
        {
             try
            {
        		for (int i = 0; i < lstEvent.Items.Count; i++)
		            {
		                Document.TLog(ID, lstEvent.Items[i].ToString());
		            }
        	}
        	catch (Exception exc)
            {
            	EventCenter.Raise(exc.Message, "Exception at SaveEventMessage");
            }
        }

	    private void btnClear_Click(object sender, System.EventArgs e)
		{
        	lstEvent.Items.Clear();
		}


        #region Offline Configuration
        
        /// <summary>
        /// Collects name/text pairs for the form's top-level controls and for each tab page and its
        /// direct children, then stores them under the module ID as English. Combo boxes, text
        /// boxes, numeric up-downs and list boxes are skipped, and controls with empty text are
        /// left out, though tab pages are always recorded.
        /// </summary>
        private void SaveUILanguage()
        {
            string sName = string.Empty;
            string sText = string.Empty;
            ArrayList nameAL = new ArrayList();
            ArrayList textAL = new ArrayList();
            try
            {
                foreach (Control ctrl in this.Controls)
                {
                    if (ctrl is ComboBox)
                        continue;
                    if (ctrl is TextBox)
                        continue;

                    if (ctrl is TabControl)
                    {
                        TabControl tabCtrl = (TabControl)ctrl;
                        for (int i = 0; i < tabCtrl.TabPages.Count; i++)
                        {
                            sName = tabCtrl.TabPages[i].Name;
                            sText = tabCtrl.TabPages[i].Text;
                            nameAL.Add(sName);
                            textAL.Add(sText);
                            // Only direct children of each page are visited; controls inside the
                            // feature user controls are not collected here.
                            foreach (Control ct in tabCtrl.TabPages[i].Controls)
                            {
                                if (ct is ComboBox)
                                    continue;
                                if (ct is TextBox)
                                    continue;
                                if (ct is NumericUpDown)
                                    continue;
                                if (ct is ListBox)
                                    continue;
                                sName = ct.Name;
                                sText = ct.Text;
                                if (sText != "" && sText != null)
                                {
                                    nameAL.Add(sName);
                                    textAL.Add(sText);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (ctrl is ListBox)
                            continue; 
                        sName = ctrl.Name;
                        sText = ctrl.Text;
                        if (sText != "" && sText != null)
                        {
                            nameAL.Add(sName);
                            textAL.Add(sText);
                        }

                    }


                }
                Document.SaveUILanguage(ID, "English", nameAL, textAL,false);
            }
            catch (System.Exception exc)
            {
                EventCenter.Raise(exc.Message, "Exception at SaveUILanguage");
            }
        }

        private void LoadUILanguage()
        {
            try
            {
                Document.LoadUILanguage(ID, this.Controls);
            }
            catch (System.Exception exc)
            {
                EventCenter.Raise(exc.Message, "Exception at LoadUILanguage");
            }
        }


        #endregion

        /// <summary>
        /// Shown only after activation; exceptionSource becomes the message text and msg the
        /// caption.
        /// </summary>
        private void OnExceptionMessage(string exceptionSource, string msg)
        {
            if (activated==true){
                MessageBox.Show(exceptionSource, msg);
            }
        }

        /// <summary>
        /// Dispatches config events by grade once the form is active: Information and Log update
        /// the status bar and are logged only when "Log All Commands" is checked; the Alert grades
        /// always log and show a message box; Error shows the communication info, stops the monitor
        /// and closes the form.
        /// </summary>
        private void OnConfigEvent(int grade, string title, string message)
        {
            if (activated==true){
                switch (grade)
                {
                    case (int)Var.LogGrade.Information:
                    case (int)Var.LogGrade.Log:
                        if ( ckLogOption.Checked == true)
                            lstEvent.Items.Add(title + "==>" + message);
                        statusBar.Text = title + "==>" + message;
                        break;
                    case (int)Var.LogGrade.Alert:
                        MessageBox.Show(message, title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;
                    case (int)Var.LogGrade.Error:
                        if (ckLogOption.Checked == true)
                            lstEvent.Items.Add(title + "==>" + message);
                        MessageBox.Show(Var.communicationConfigInfo, message);
                        runFlag = false;
                        Close();
                        break;
                    case (int)Var.LogGrade.Alert2:
                        lstEvent.Items.Add(title + "==>" + message);
                        MessageBox.Show(Var.communicationConfigError, message);
                        break;
                    case (int)Var.LogGrade.Alert3:
                        MessageBox.Show(Var.possibleInitConfigInfo, title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;
                    case (int)Var.LogGrade.Alert4:
                        MessageBox.Show(Var.ZTConfigInfo, title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;
                }
                // Lets the UI repaint the log and status bar before control returns to the caller,
                // which may be RunMonitor's current pass.
                Application.DoEvents();
            }
        }

        private void btnExit_Click(object sender, System.EventArgs e)
        {
            // runFlag is cleared before Close so RunMonitor leaves its loop after the current
            // pass.
            runFlag = false;
            Close();
        }
        private void statusBar_ParentChanged(object sender, System.EventArgs e)
        {

        }

    }
}
