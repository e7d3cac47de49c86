/*
 * A settings form for four power profiles: a ProfileSelector picks the profile, and four
 * TimeoutChooser controls show and edit its AC and battery backlight and suspend timeouts. Edits
 * go straight into the selected Profile object through the ValueChanged handlers, but reach the
 * device only when ApplyActiveProfile runs, from the Apply menu or at startup. The Options menu
 * stores startup choices in Profiles and Program, and each Refresh method re-checks its menu items
 * from the stored value after every change. When created for startup, the form arms one-shot
 * timers that hide it, apply the profile after a delay and can force the device off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PowerTweaker2 {
	public class MainWindow : System.Windows.Forms.Form {
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuItemApply;
		private System.Windows.Forms.MenuItem menuMenuOptions;
		private System.Windows.Forms.MenuItem menuItemClose;
		private System.Windows.Forms.MenuItem menuItemExit;		
		private ProfileSelector profileSelector;
		private TimeoutChooser profileACBacklight;
		private TimeoutChooser profileACSuspend;
		private TimeoutChooser profileBattBacklight;
		private TimeoutChooser profileBattSuspend;
		private System.Windows.Forms.Label labelAC;
		private System.Windows.Forms.Label labelBatt;
		/// <summary>
		/// One-shot timer armed only in startup mode; its tick hides the form.
		/// </summary>
		private System.Windows.Forms.Timer idleMinimizeTimer;
		private System.Windows.Forms.MenuItem menuItemStartup;
		private System.Windows.Forms.MenuItem menuOptionsSeparator;
		private System.Windows.Forms.MenuItem menuStartupProfileChooser;
		private System.Windows.Forms.MenuItem menuStartupProfileX;
		private System.Windows.Forms.MenuItem menuStartupProfileSeparator;
		private System.Windows.Forms.MenuItem menuStartupProfile0;
		private System.Windows.Forms.MenuItem menuStartupProfile1;
		private System.Windows.Forms.MenuItem menuStartupProfile2;
		private System.Windows.Forms.MenuItem menuStartupProfile3;
		private System.Windows.Forms.MenuItem menuStartupPoweroffChooser;
		private System.Windows.Forms.MenuItem menuStartupPoweroff0;
		private System.Windows.Forms.MenuItem menuStartupPoweroffSeparator;
		private System.Windows.Forms.MenuItem menuStartupPoweroff30;
		private System.Windows.Forms.MenuItem menuStartupPoweroff60;
		private System.Windows.Forms.MenuItem menuStartupPoweroff120;
		private System.Windows.Forms.MenuItem menuStartupPoweroff180;
		private System.Windows.Forms.MenuItem menuStartupPoweroff240;
		/// <summary>
		/// One-shot timer whose interval is Profiles.StartupPoweroff converted to milliseconds; its
		/// tick forces a power-off.
		/// </summary>
		private System.Windows.Forms.Timer startupPoweroffTimer;
		private System.Windows.Forms.MenuItem menuStartupProfileDelay;
		private System.Windows.Forms.MenuItem menuStartupProfileDelay0;
		private System.Windows.Forms.MenuItem menuStartupProfileDelay30;
		private System.Windows.Forms.MenuItem menuStartupProfileDelay60;
		private System.Windows.Forms.MenuItem menuStartupProfileDelay90;
		private System.Windows.Forms.MenuItem menuStartupProfileDelay120;
		/// <summary>
		/// One-shot timer used when Profiles.StartupProfileDelay is nonzero, so the active profile
		/// is applied after that delay instead of at once.
		/// </summary>
		private System.Windows.Forms.Timer idleActiveProfileApplyTimer;

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
    // This method is required for Windows Forms designer support.
    // Do not change the method contents inside the source code editor. The Forms designer might
    // not be able to load this method if it was changed manually.
    private void InitializeComponent() {
      this.mainMenu = new System.Windows.Forms.MainMenu();
      this.menuItemApply = new System.Windows.Forms.MenuItem();
      this.menuMenuOptions = new System.Windows.Forms.MenuItem();
      this.menuItemStartup = new System.Windows.Forms.MenuItem();
      this.menuStartupProfileChooser = new System.Windows.Forms.MenuItem();
      this.menuStartupProfileX = new System.Windows.Forms.MenuItem();
      this.menuStartupProfileSeparator = new System.Windows.Forms.MenuItem();
      this.menuStartupProfile0 = new System.Windows.Forms.MenuItem();
      this.menuStartupProfile1 = new System.Windows.Forms.MenuItem();
      this.menuStartupProfile2 = new System.Windows.Forms.MenuItem();
      this.menuStartupProfile3 = new System.Windows.Forms.MenuItem();
      this.menuStartupPoweroffChooser = new System.Windows.Forms.MenuItem();
      this.menuStartupPoweroff0 = new System.Windows.Forms.MenuItem();
      this.menuStartupPoweroffSeparator = new System.Windows.Forms.MenuItem();
      this.menuStartupPoweroff30 = new System.Windows.Forms.MenuItem();
      this.menuStartupPoweroff60 = new System.Windows.Forms.MenuItem();
      this.menuStartupPoweroff120 = new System.Windows.Forms.MenuItem();
      this.menuStartupPoweroff180 = new System.Windows.Forms.MenuItem();
      this.menuStartupPoweroff240 = new System.Windows.Forms.MenuItem();
      this.menuOptionsSeparator = new System.Windows.Forms.MenuItem();
      this.menuItemClose = new System.Windows.Forms.MenuItem();
      this.menuItemExit = new System.Windows.Forms.MenuItem();
      this.labelAC = new System.Windows.Forms.Label();
      this.labelBatt = new System.Windows.Forms.Label();
      this.idleMinimizeTimer = new System.Windows.Forms.Timer();
      this.startupPoweroffTimer = new System.Windows.Forms.Timer();
      this.profileBattSuspend = new TimeoutChooser();
      this.profileBattBacklight = new TimeoutChooser();
      this.profileACSuspend = new TimeoutChooser();
      this.profileACBacklight = new TimeoutChooser();
      this.profileSelector = new ProfileSelector();
      this.menuStartupProfileDelay = new System.Windows.Forms.MenuItem();
      this.menuStartupProfileDelay0 = new System.Windows.Forms.MenuItem();
      this.menuStartupProfileDelay30 = new System.Windows.Forms.MenuItem();
      this.menuStartupProfileDelay60 = new System.Windows.Forms.MenuItem();
      this.menuStartupProfileDelay90 = new System.Windows.Forms.MenuItem();
      this.menuStartupProfileDelay120 = new System.Windows.Forms.MenuItem();
      this.idleActiveProfileApplyTimer = new System.Windows.Forms.Timer();
      this.SuspendLayout();
      // 
      // mainMenu
      // 
      this.mainMenu.MenuItems.Add(this.menuItemApply);
      this.mainMenu.MenuItems.Add(this.menuMenuOptions);
      // 
      // menuItemApply
      // 
      this.menuItemApply.Text = "Apply";
      this.menuItemApply.Click += new System.EventHandler(this.menuItemApply_Click);
      // 
      // menuMenuOptions
      // 
      this.menuMenuOptions.MenuItems.Add(this.menuItemStartup);
      this.menuMenuOptions.MenuItems.Add(this.menuStartupProfileChooser);
      this.menuMenuOptions.MenuItems.Add(this.menuStartupProfileDelay);
      this.menuMenuOptions.MenuItems.Add(this.menuStartupPoweroffChooser);
      this.menuMenuOptions.MenuItems.Add(this.menuOptionsSeparator);
      this.menuMenuOptions.MenuItems.Add(this.menuItemClose);
      this.menuMenuOptions.MenuItems.Add(this.menuItemExit);
      this.menuMenuOptions.Text = "Options";
      // 
      // menuItemStartup
      // 
      this.menuItemStartup.Text = "Run at startup";
      this.menuItemStartup.Click += new System.EventHandler(this.menuItemStartup_Click);
      // 
      // menuStartupProfileChooser
      // 
      this.menuStartupProfileChooser.Enabled = false;
      this.menuStartupProfileChooser.MenuItems.Add(this.menuStartupProfileX);
      this.menuStartupProfileChooser.MenuItems.Add(this.menuStartupProfileSeparator);
      this.menuStartupProfileChooser.MenuItems.Add(this.menuStartupProfile0);
      this.menuStartupProfileChooser.MenuItems.Add(this.menuStartupProfile1);
      this.menuStartupProfileChooser.MenuItems.Add(this.menuStartupProfile2);
      this.menuStartupProfileChooser.MenuItems.Add(this.menuStartupProfile3);
      this.menuStartupProfileChooser.Text = "Default startup profile";
      // 
      // menuStartupProfileX
      // 
      this.menuStartupProfileX.Text = "Leave as is";
      this.menuStartupProfileX.Click += new System.EventHandler(this.menuStartupProfileX_Click);
      // 
      // menuStartupProfileSeparator (-)
      // 
      this.menuStartupProfileSeparator.Text = "-";
      // 
      // menuStartupProfile0
      // 
      this.menuStartupProfile0.Text = "Profile 0";
      this.menuStartupProfile0.Click += new System.EventHandler(this.menuStartupProfile0_Click);
      // 
      // menuStartupProfile1
      // 
      this.menuStartupProfile1.Text = "Profile 1";
      this.menuStartupProfile1.Click += new System.EventHandler(this.menuStartupProfile1_Click);
      // 
      // menuStartupProfile2
      // 
      this.menuStartupProfile2.Text = "Profile 2";
      this.menuStartupProfile2.Click += new System.EventHandler(this.menuStartupProfile2_Click);
      // 
      // menuStartupProfile3
      // 
      this.menuStartupProfile3.Text = "Profile 3";
      this.menuStartupProfile3.Click += new System.EventHandler(this.menuStartupProfile3_Click);
      // 
      // menuStartupPoweroffChooser
      // 
      this.menuStartupPoweroffChooser.Enabled = false;
      this.menuStartupPoweroffChooser.MenuItems.Add(this.menuStartupPoweroff0);
      this.menuStartupPoweroffChooser.MenuItems.Add(this.menuStartupPoweroffSeparator);
      this.menuStartupPoweroffChooser.MenuItems.Add(this.menuStartupPoweroff30);
      this.menuStartupPoweroffChooser.MenuItems.Add(this.menuStartupPoweroff60);
      this.menuStartupPoweroffChooser.MenuItems.Add(this.menuStartupPoweroff120);
      this.menuStartupPoweroffChooser.MenuItems.Add(this.menuStartupPoweroff180);
      this.menuStartupPoweroffChooser.MenuItems.Add(this.menuStartupPoweroff240);
      this.menuStartupPoweroffChooser.Text = "Power off device at startup";
      // 
      // menuStartupPoweroff0
      // 
      this.menuStartupPoweroff0.Text = "Never";
      this.menuStartupPoweroff0.Click += new System.EventHandler(this.menuStartupPoweroff0_Click);
      // 
      // menuStartupPoweroffSeparator (-)
      // 
      this.menuStartupPoweroffSeparator.Text = "-";
      // 
      // menuStartupPoweroff30
      // 
      this.menuStartupPoweroff30.Text = "After 30 seconds";
      this.menuStartupPoweroff30.Click += new System.EventHandler(this.menuStartupPoweroff30_Click);
      // 
      // menuStartupPoweroff60
      // 
      this.menuStartupPoweroff60.Text = "After 1 minute";
      this.menuStartupPoweroff60.Click += new System.EventHandler(this.menuStartupPoweroff60_Click);
      // 
      // menuStartupPoweroff120
      // 
      this.menuStartupPoweroff120.Text = "After 2 minutes";
      this.menuStartupPoweroff120.Click += new System.EventHandler(this.menuStartupPoweroff120_Click);
      // 
      // menuStartupPoweroff180
      // 
      this.menuStartupPoweroff180.Text = "After 3 minutes";
      this.menuStartupPoweroff180.Click += new System.EventHandler(this.menuStartupPoweroff180_Click);
      // 
      // menuStartupPoweroff240
      // 
      this.menuStartupPoweroff240.Text = "After 4 minutes";
      this.menuStartupPoweroff240.Click += new System.EventHandler(this.menuStartupPoweroff240_Click);
      // 
      // menuOptionsSeparator (-)
      // 
      this.menuOptionsSeparator.Text = "-";
      // 
      // menuItemClose
      // 
      this.menuItemClose.Text = "Close";
      this.menuItemClose.Click += new System.EventHandler(this.menuItemClose_Click);
      // 
      // menuItemExit
      // 
      this.menuItemExit.Text = "Exit";
      this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
      // 
      // labelAC
      // 
      this.labelAC.Anchor = System.Windows.Forms.AnchorStyles.Top 
        | System.Windows.Forms.AnchorStyles.Left 
        | System.Windows.Forms.AnchorStyles.Right;
      this.labelAC.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular );
      this.labelAC.ForeColor = System.Drawing.Color.Silver;
      this.labelAC.Location = new System.Drawing.Point(105, 7);
      this.labelAC.Name = "labelAC";
      this.labelAC.Size = new System.Drawing.Size(372, 26);
      this.labelAC.Text = "AC power settings";
      this.labelAC.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // labelBatt
      // 
      this.labelBatt.Anchor = System.Windows.Forms.AnchorStyles.Top 
        | System.Windows.Forms.AnchorStyles.Left 
        | System.Windows.Forms.AnchorStyles.Right;
      this.labelBatt.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular );
      this.labelBatt.ForeColor = System.Drawing.Color.Silver;
      this.labelBatt.Location = new System.Drawing.Point(105, 214);
      this.labelBatt.Name = "labelBatt";
      this.labelBatt.Size = new System.Drawing.Size(372, 26);
      this.labelBatt.Text = "Battery power settings";
      this.labelBatt.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // idleMinimizeTimer
      // 
      this.idleMinimizeTimer.Tick += new System.EventHandler(this.idleMinimizeTimer_Tick);
      // 
      // startupPoweroffTimer
      // 
      this.startupPoweroffTimer.Tick += new System.EventHandler(this.startupPoweroffTimer_Tick);
      // 
      // profileBattSuspend
      // 
      this.profileBattSuspend.Anchor = System.Windows.Forms.AnchorStyles.Top 
        | System.Windows.Forms.AnchorStyles.Left 
        | System.Windows.Forms.AnchorStyles.Right;
      this.profileBattSuspend.LabelText = "Suspend timeout";
      this.profileBattSuspend.Location = new System.Drawing.Point(105, 312);
      this.profileBattSuspend.Name = "profileBattSuspend";
      this.profileBattSuspend.Size = new System.Drawing.Size(372, 64);
      this.profileBattSuspend.TabIndex = 4;
      this.profileBattSuspend.ValueChanged += new System.EventHandler(this.profileBattSuspend_ValueChanged);
      // 
      // profileBattBacklight
      // 
      this.profileBattBacklight.Anchor = System.Windows.Forms.AnchorStyles.Top 
        | System.Windows.Forms.AnchorStyles.Left 
        | System.Windows.Forms.AnchorStyles.Right;
      this.profileBattBacklight.LabelText = "Backlight timeout";
      this.profileBattBacklight.Location = new System.Drawing.Point(105, 240);
      this.profileBattBacklight.Name = "profileBattBacklight";
      this.profileBattBacklight.Size = new System.Drawing.Size(372, 64);
      this.profileBattBacklight.TabIndex = 3;
      this.profileBattBacklight.ValueChanged += new System.EventHandler(this.profileBattBacklight_ValueChanged);
      // 
      // profileACSuspend
      // 
      this.profileACSuspend.Anchor = System.Windows.Forms.AnchorStyles.Top
        | System.Windows.Forms.AnchorStyles.Left
        | System.Windows.Forms.AnchorStyles.Right;
      this.profileACSuspend.LabelText = "Suspend timeout";
      this.profileACSuspend.Location = new System.Drawing.Point(105, 105);
      this.profileACSuspend.Name = "profileACSuspend";
      this.profileACSuspend.Size = new System.Drawing.Size(372, 64);
      this.profileACSuspend.TabIndex = 2;
      this.profileACSuspend.ValueChanged += new System.EventHandler(this.profileACSuspend_ValueChanged);
      // 
      // profileACBacklight
      // 
      this.profileACBacklight.Anchor = System.Windows.Forms.AnchorStyles.Top 
        | System.Windows.Forms.AnchorStyles.Left 
        | System.Windows.Forms.AnchorStyles.Right;
      this.profileACBacklight.LabelText = "Backlight timeout";
      this.profileACBacklight.Location = new System.Drawing.Point(105, 33);
      this.profileACBacklight.Name = "profileACBacklight";
      this.profileACBacklight.Size = new System.Drawing.Size(372, 64);
      this.profileACBacklight.TabIndex = 1;
      this.profileACBacklight.ValueChanged += new System.EventHandler(this.profileACBacklight_ValueChanged);
      // 
      // profileSelector
      // 
      this.profileSelector.Anchor = System.Windows.Forms.AnchorStyles.Top 
        | System.Windows.Forms.AnchorStyles.Bottom 
        | System.Windows.Forms.AnchorStyles.Left;
      this.profileSelector.BackColor = System.Drawing.Color.Black;
      this.profileSelector.Location = new System.Drawing.Point(3, 3);
      this.profileSelector.Name = "profileSelector";
      this.profileSelector.Size = new System.Drawing.Size(100, 520);
      this.profileSelector.TabIndex = 0;
      this.profileSelector.ValueChanged += new System.EventHandler(this.profileSelector_ValueChanged);
      // 
      // menuStartupProfileDelay
      // 
      this.menuStartupProfileDelay.Enabled = false;
      this.menuStartupProfileDelay.MenuItems.Add(this.menuStartupProfileDelay0);
      this.menuStartupProfileDelay.MenuItems.Add(this.menuStartupProfileDelay30);
      this.menuStartupProfileDelay.MenuItems.Add(this.menuStartupProfileDelay60);
      this.menuStartupProfileDelay.MenuItems.Add(this.menuStartupProfileDelay90);
      this.menuStartupProfileDelay.MenuItems.Add(this.menuStartupProfileDelay120);
      this.menuStartupProfileDelay.Text = "Startup profile apply delay";
      // 
      // menuStartupProfileDelay0
      // 
      this.menuStartupProfileDelay0.Text = "0 s";
      this.menuStartupProfileDelay0.Click += new System.EventHandler(this.menuStartupProfileDelay0_Click);
      // 
      // menuStartupProfileDelay30
      // 
      this.menuStartupProfileDelay30.Text = "30 s";
      this.menuStartupProfileDelay30.Click += new System.EventHandler(this.menuStartupProfileDelay30_Click);
      // 
      // menuStartupProfileDelay60
      // 
      this.menuStartupProfileDelay60.Text = "60 s";
      this.menuStartupProfileDelay60.Click += new System.EventHandler(this.menuStartupProfileDelay60_Click);
      // 
      // menuStartupProfileDelay90
      // 
      this.menuStartupProfileDelay90.Text = "90 s";
      this.menuStartupProfileDelay90.Click += new System.EventHandler(this.menuStartupProfileDelay90_Click);
      // 
      // menuStartupProfileDelay120
      // 
      this.menuStartupProfileDelay120.Text = "120 s";
      this.menuStartupProfileDelay120.Click += new System.EventHandler(this.menuStartupProfileDelay120_Click);
      // 
      // idleActiveProfileApplyTimer
      // 
      this.idleActiveProfileApplyTimer.Tick += new System.EventHandler(this.idleActiveProfileApplyTimer_Tick);
      // 
      // MainWindow
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoScroll = true;
      this.BackColor = System.Drawing.Color.Black;
      this.ClientSize = new System.Drawing.Size(480, 536);
      this.Controls.Add(this.labelBatt);
      this.Controls.Add(this.labelAC);
      this.Controls.Add(this.profileBattSuspend);
      this.Controls.Add(this.profileBattBacklight);
      this.Controls.Add(this.profileACSuspend);
      this.Controls.Add(this.profileACBacklight);
      this.Controls.Add(this.profileSelector);
      this.Location = new System.Drawing.Point(0, 52);
      this.Menu = this.mainMenu;
      this.Name = "MainWindow";
      this.Text = "Power Tweaker 2.0";
      this.ResumeLayout(false);
    }
		#endregion

		/// <summary>
		/// The Profile currently being edited. The selector handler replaces it, and every chooser
		/// handler and ApplyActiveProfile read it, so InitializeConfiguration must set it before
		/// any of those run.
		/// </summary>
		private Profile activeProfile;

		/// <summary>
		/// startup is true when the form is created for a run at startup; only then are the startup
		/// timers armed, otherwise the form just shows the saved settings.
		/// </summary>
		public MainWindow(bool startup)
		{
			// InitializeComponent must run first because the lines below use the controls it
			// creates. After it, the four choosers are linked into a ring: AC backlight, AC
			// suspend, battery backlight, battery suspend, with the last pointing back to the
			// first, so each has a neighbour in both directions.
			InitializeComponent();

			//
			// Manual initializations
			profileACBacklight.PreviousItem = profileBattSuspend;
			profileACBacklight.NextItem = profileACSuspend;
			profileACSuspend.PreviousItem = profileACBacklight;
			profileACSuspend.NextItem = profileBattBacklight;
			profileBattBacklight.PreviousItem = profileACSuspend;
			profileBattBacklight.NextItem = profileBattSuspend;
			profileBattSuspend.PreviousItem = profileBattBacklight;
			profileBattSuspend.NextItem = profileACBacklight;

			// The configuration is loaded before the menus are refreshed and before the startup
			// branch, because ApplyActiveProfile needs activeProfile to be set.
			InitializeConfiguration();
      SetRunAtStartup();
			RefreshStartupProfile();
			RefreshStartupPoweroff();
			RefreshStartupProfileDelay();

      if (startup) {
        idleMinimizeTimer.Enabled = true;
        if (Profiles.StartupPoweroff > 0) {
          // Stored seconds become timer milliseconds, for example 120 becomes 120000. A value of 0
          // means Never and arms no timer.
          startupPoweroffTimer.Interval = Profiles.StartupPoweroff * 1000;
          startupPoweroffTimer.Enabled = true;
        }
        // A delay of 0 applies the profile right away; otherwise a value such as 30 gives a 30000
        // ms timer whose tick applies it.
        if (Profiles.StartupProfileDelay == 0) {
          ApplyActiveProfile();
        } else {
          idleActiveProfileApplyTimer.Interval = Profiles.StartupProfileDelay * 1000;
          idleActiveProfileApplyTimer.Enabled = true;
        }
      }

		}

		/// <summary>
		/// Initializes the view to the current saved configuration: The active profile is set, as are the profile settings.
		/// </summary>
		private void InitializeConfiguration() {
			// The selector is set first, and activeProfile then comes from
			// Profiles.GetActiveProfile, so the view and the edited profile both follow the stored
			// selection.
			profileSelector.ActiveProfile = Profiles.ActiveProfile;

			activeProfile = Profiles.GetActiveProfile();

			// Get current profile settings
			getCurrentProfileSettings();
		}

		/// <summary>
		/// Sets the profile controls to the current profile's settings.
		/// </summary>
		private void getCurrentProfileSettings() {
			// Each getter loads its value from the profile's registry key on first read, falling
			// back to the profile's default.
			profileACBacklight.Value = activeProfile.ACBacklightTimeout;
			profileACSuspend.Value = activeProfile.ACSuspendTimeout;
			profileBattBacklight.Value = activeProfile.BattBacklightTimeout;
			profileBattSuspend.Value = activeProfile.BattSuspendTimeout;
		}

		private void SetRunAtStartup() {
			// The three startup submenus are usable only while run at startup is on;
			// InitializeComponent creates them disabled.
			menuItemStartup.Checked = Program.RunAtStartup;
			menuStartupProfileDelay.Enabled = Program.RunAtStartup;
			menuStartupProfileChooser.Enabled = Program.RunAtStartup;
			menuStartupPoweroffChooser.Enabled = Program.RunAtStartup;
		}

		private void RefreshStartupProfile() {
			// -1 is the Leave as is choice. A stored value outside -1 to 3 leaves no item checked.
			menuStartupProfileX.Checked = (Profiles.StartupProfile == -1);
			menuStartupProfile0.Checked = (Profiles.StartupProfile == 0);
			menuStartupProfile1.Checked = (Profiles.StartupProfile == 1);
			menuStartupProfile2.Checked = (Profiles.StartupProfile == 2);
			menuStartupProfile3.Checked = (Profiles.StartupProfile == 3);
		}

		private void RefreshStartupPoweroff() {
			// Only the listed second counts have items, so any other stored value leaves this
			// menu, like the delay menu, with nothing checked.
			menuStartupPoweroff0.Checked = (Profiles.StartupPoweroff == 0);
			menuStartupPoweroff30.Checked = (Profiles.StartupPoweroff == 30);
			menuStartupPoweroff60.Checked = (Profiles.StartupPoweroff == 60);
			menuStartupPoweroff120.Checked = (Profiles.StartupPoweroff == 120);
			menuStartupPoweroff180.Checked = (Profiles.StartupPoweroff == 180);
			menuStartupPoweroff240.Checked = (Profiles.StartupPoweroff == 240);
		}

		private void RefreshStartupProfileDelay() {
			menuStartupProfileDelay0.Checked = (Profiles.StartupProfileDelay == 0);
			menuStartupProfileDelay30.Checked = (Profiles.StartupProfileDelay == 30);
			menuStartupProfileDelay60.Checked = (Profiles.StartupProfileDelay == 60);
			menuStartupProfileDelay90.Checked = (Profiles.StartupProfileDelay == 90);
			menuStartupProfileDelay120.Checked = (Profiles.StartupProfileDelay == 120);
		}

		/// <summary>
		/// Writes the profile's four timeouts into the system registry; the chooser handlers only
		/// change the profile's own stored values.
		/// </summary>
		private void ApplyActiveProfile() {
			activeProfile.Apply();
		}

		#region Event handlers

		private void menuItemExit_Click(object sender, System.EventArgs e) {
			Application.Exit();
		}

		private void menuItemClose_Click(object sender, System.EventArgs e) {
			// Hides the form but leaves the application running, unlike Exit.
			NativeMethods.HideForm(this);
		}

		private void idleMinimizeTimer_Tick(object sender, System.EventArgs e) {
			// Disabling the timer first makes it one-shot, so the form is hidden once and the
			// timer does not tick again.
			idleMinimizeTimer.Enabled = false;
			NativeMethods.HideForm(this);
		}

		private void idleActiveProfileApplyTimer_Tick(object sender, System.EventArgs e) {
			idleActiveProfileApplyTimer.Enabled = false;
			ApplyActiveProfile();
		}

		private void profileSelector_ValueChanged(object sender, System.EventArgs e) {
			// The new selection is stored, the matching Profile is fetched, and its values are
			// pushed into the choosers. If setting a chooser's Value raises ValueChanged, the
			// handlers write the same number back, and the Profile setters skip the registry write
			// because nothing changed.
			Profiles.ActiveProfile = profileSelector.ActiveProfile;

			activeProfile = Profiles.GetActiveProfile();
			// Get current profile settings
			getCurrentProfileSettings();
		}

		private void profileACBacklight_ValueChanged(object sender, System.EventArgs e) {
			// Writes through to the profile's registry key at once; the device settings change
			// only when the profile is applied.
			activeProfile.ACBacklightTimeout = profileACBacklight.Value;
		}

		private void profileACSuspend_ValueChanged(object sender, System.EventArgs e) {
			activeProfile.ACSuspendTimeout = profileACSuspend.Value;
		}

		private void profileBattBacklight_ValueChanged(object sender, System.EventArgs e) {
			activeProfile.BattBacklightTimeout = profileBattBacklight.Value;
		}

		private void profileBattSuspend_ValueChanged(object sender, System.EventArgs e) {
			activeProfile.BattSuspendTimeout = profileBattSuspend.Value;
		}

		private void menuItemApply_Click(object sender, System.EventArgs e) {
			ApplyActiveProfile();
			NativeMethods.HideForm(this);
		}

		private void menuItemStartup_Click(object sender, System.EventArgs e) {
			// The toggle is stored first, then SetRunAtStartup reads it back for the check mark
			// and the submenu states.
			Program.RunAtStartup = !Program.RunAtStartup;
			SetRunAtStartup();
		}

		private void menuStartupProfileX_Click(object sender, System.EventArgs e) {
			// Each startup profile handler stores its number and then redraws all the checks, so
			// only the clicked item stays checked.
			Profiles.StartupProfile = -1;
			RefreshStartupProfile();
		}

		private void menuStartupProfile0_Click(object sender, System.EventArgs e) {
			Profiles.StartupProfile = 0;
			RefreshStartupProfile();
		}

		private void menuStartupProfile1_Click(object sender, System.EventArgs e) {
			Profiles.StartupProfile = 1;
			RefreshStartupProfile();
		}

		private void menuStartupProfile2_Click(object sender, System.EventArgs e) {
			Profiles.StartupProfile = 2;
			RefreshStartupProfile();
		}

		private void menuStartupProfile3_Click(object sender, System.EventArgs e) {
			Profiles.StartupProfile = 3;
			RefreshStartupProfile();
		}

		private void menuStartupPoweroff0_Click(object sender, System.EventArgs e) {
			Profiles.StartupPoweroff = 0;
			RefreshStartupPoweroff();
		}

		private void menuStartupPoweroff30_Click(object sender, System.EventArgs e) {
			Profiles.StartupPoweroff = 30;
			RefreshStartupPoweroff();
		}

		private void menuStartupPoweroff60_Click(object sender, System.EventArgs e) {
			Profiles.StartupPoweroff = 60;
			RefreshStartupPoweroff();
		}

		private void menuStartupPoweroff120_Click(object sender, System.EventArgs e) {
			Profiles.StartupPoweroff = 120;
			RefreshStartupPoweroff();
		}

		private void menuStartupPoweroff180_Click(object sender, System.EventArgs e) {
			Profiles.StartupPoweroff = 180;
			RefreshStartupPoweroff();
		}

		private void menuStartupPoweroff240_Click(object sender, System.EventArgs e) {
			Profiles.StartupPoweroff = 240;
			RefreshStartupPoweroff();
		}

		private void menuStartupProfileDelay0_Click(object sender, System.EventArgs e) {
			Profiles.StartupProfileDelay = 0;
			RefreshStartupProfileDelay();
		}

		private void menuStartupProfileDelay30_Click(object sender, System.EventArgs e) {
			Profiles.StartupProfileDelay = 30;
			RefreshStartupProfileDelay();
		}

		private void menuStartupProfileDelay60_Click(object sender, System.EventArgs e) {
			Profiles.StartupProfileDelay = 60;
			RefreshStartupProfileDelay();
		}

		private void menuStartupProfileDelay90_Click(object sender, System.EventArgs e) {
			Profiles.StartupProfileDelay = 90;
			RefreshStartupProfileDelay();
		}

		private void menuStartupProfileDelay120_Click(object sender, System.EventArgs e) {
			Profiles.StartupProfileDelay = 120;
			RefreshStartupProfileDelay();
		}

		private void startupPoweroffTimer_Tick(object sender, System.EventArgs e) {
			// Disabled before the call so the forced power-off is requested only once.
			startupPoweroffTimer.Enabled = false;
			NativeMethods.ForcePowerOff();
		}
		#endregion
	}
}
