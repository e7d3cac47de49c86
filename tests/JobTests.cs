/*
 * Tests each job end to end: every test resets the registry through Window or Settings, acts
 * through buttons, sliders, key presses, menu items or a separate startup launch, then checks the
 * registry, the shown timeouts, menu states or printed output. Shown reads the four choosers in
 * Choosers order, and Names lists the saved value names in that same order, so index i ties a
 * chooser to its registry value.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static PowerTweaker2.Tests.Harness;

namespace PowerTweaker2.Tests
{
	/// <summary>
	/// One test for each job of the program, as its user does it.
	/// </summary>
	public class JobTests
	{
		/// <summary>
		/// Parallel to Names: index 0 is AC backlight, 1 AC suspend, 2 battery backlight and 3
		/// battery suspend, the order every expected timeout array below uses.
		/// </summary>
		static readonly string[] Choosers = { "profileACBacklight", "profileACSuspend", "profileBattBacklight", "profileBattSuspend" };
		static readonly string[] Names = { "ACBacklightTimeout", "ACSuspendTimeout", "BattBacklightTimeout", "BattSuspendTimeout" };

		static int[] Shown(MainWindow window)
		{
			int[] values = new int[4];
			for (int i = 0; i < 4; i++)
				values[i] = Find<TimeoutChooser>(window, Choosers[i]).Value;
			return values;
		}

		[Fact]
		public void StartShowsTheActiveProfile()
		{
			using (var window = Window("ActiveProfile=3", @"Profile3\ACBacklightTimeout=600", @"Profile3\BattSuspendTimeout=3600",
				"StartupProfile=1", "StartupProfileDelay=0", @"Profile1\ACBacklightTimeout=45"))
			{
				Assert.Equal("Power Tweaker 2.0", window.Text);
				for (int i = 0; i < 4; i++)
					Assert.Equal(i == 3 ? Color.SkyBlue : Color.DimGray, Find<Button>(window, "buttonProfile" + i).BackColor);
				// 600 and 3600 come from Profile3's settings; 300 and 10 are what it shows for its
				// unset timeouts, unlike Profile1's 300, 60 and 300, so unset values depend on the
				// profile.
				Assert.Equal(new[] { 600, 300, 10, 3600 }, Shown(window));

				// The program closes the keys it opens, so what a startup launch then saves is read
				// here as it is, not as this process first read it.
				RunAtStartup(line => true);
				// The startup launch, with no delay, made Profile1 active and rewrote its 45, a
				// value missing from the timeout table, as "0".
				Assert.Equal("1", Value(Registry.CurrentUser, Base, "ActiveProfile"));
				Assert.Equal("0", Value(Registry.CurrentUser, Base + @"\Profile1", "ACBacklightTimeout"));
			}
		}

		[Fact]
		public void ChoosingAProfileSavesItAndLoadsItsTimeouts()
		{
			using (var window = Window("ActiveProfile=2", @"Profile1\ACSuspendTimeout=120"))
			{
				Find<Button>(window, "buttonProfile1").PerformClick();
				Assert.Equal("1", Value(Registry.CurrentUser, Base, "ActiveProfile"));
				Assert.Equal(new[] { 300, 120, 60, 300 }, Shown(window));
			}
		}

		[Fact]
		public void MovingASliderSavesItsTimeout()
		{
			using (var window = Window("ActiveProfile=0"))
				for (int i = 0; i < 4; i++)
				{
					// Slider positions 3 to 6 stand for 120, 300, 600 and 3600 seconds; each move
					// saves that number as a string under Profile0 and updates the label.
					Slider(window, Choosers[i]).Value = i + 3;
					Assert.Equal(new[] { "120", "300", "600", "3600" }[i], Value(Registry.CurrentUser, Base + @"\Profile0", Names[i]));
					Assert.Equal(new[] { "2 min", "5 min", "10 min", "1 hour" }[i], Find<Label>(Find<TimeoutChooser>(window, Choosers[i]), "currentValueLabel").Text);
				}
		}

		[Fact]
		public void UpAndDownMoveRoundTheSliders()
		{
			using (var window = Window())
			{
				Slider(window, Choosers[0]).Focus();
				// Down moves focus to the next chooser, and the fourth press wraps from the last
				// back to the first (i % 4 is 0); Up from the first wraps to the last.
				for (int i = 1; i <= 4; i++)
				{
					Press(window, Keys.Down);
					Assert.True(Find<TimeoutChooser>(window, Choosers[i % 4]).ContainsFocus);
				}
				Press(window, Keys.Up);
				Assert.True(Find<TimeoutChooser>(window, Choosers[3]).ContainsFocus);
			}
		}

		[Fact]
		public void ApplyWritesTheProfileToTheDeviceAndHides()
		{
			using (var window = Window("ActiveProfile=1", @"Profile1\ACSuspendTimeout=600", @"Profile1\BattSuspendTimeout=120", @"Profile1\ACBacklightTimeout=30"))
			{
				// Apply prints exactly one ShowWindow line ending in 6, the same output Close
				// gives.
				string output = Stdout(() => Menu(window, "Apply").PerformClick());
				Assert.Matches(@"^ShowWindow\(.*, 6\)\n$", output);
			}
			// Suspend timeouts go to the machine key as numbers, each with a matching Save copy,
			// and backlight timeouts to the user key; 60 is Profile1's unset battery backlight.
			Assert.Equal(600, Value(Registry.LocalMachine, Timeouts, "ACSuspendTimeout"));
			Assert.Equal(600, Value(Registry.LocalMachine, Timeouts, "ACSuspendTimeoutSave"));
			Assert.Equal(120, Value(Registry.LocalMachine, Timeouts, "BattSuspendTimeout"));
			Assert.Equal(120, Value(Registry.LocalMachine, Timeouts, "BattSuspendTimeoutSave"));
			Assert.Equal(30, Value(Registry.CurrentUser, Backlight, "ACTimeout"));
			Assert.Equal(60, Value(Registry.CurrentUser, Backlight, "BatteryTimeout"));
		}

		[Fact]
		public void RunAtStartupCreatesAndDeletesTheShortcut()
		{
			using (var window = Window())
			{
				MenuItem startup = Menu(window, "Options", "Run at startup");
				// The shortcut file holds the command's length, a '#', then the quoted assembly
				// code base followed by -startup.
				string command = "\"" + typeof(MainWindow).Assembly.GetName().CodeBase + "\" -startup";
				// The first click turns the option on, the second off; the three startup options
				// are enabled only while it is on.
				foreach (bool on in new[] { true, false })
				{
					startup.PerformClick();
					Assert.Equal(on ? command.Length + "#" + command : null, File.Exists(StartupShortcut) ? File.ReadAllText(StartupShortcut) : null);
					Assert.Equal(on, startup.Checked);
					Assert.Equal(on, Menu(window, "Options", "Default startup profile").Enabled);
					Assert.Equal(on, Menu(window, "Options", "Startup profile apply delay").Enabled);
					Assert.Equal(on, Menu(window, "Options", "Power off device at startup").Enabled);
				}
			}
		}

		[Fact]
		public void DefaultStartupProfileIsSaved()
		{
			using (var window = Window())
			{
				Menu(window, "Options", "Default startup profile", "Profile 3").PerformClick();
				Assert.Equal("3", Value(Registry.CurrentUser, Base, "StartupProfile"));
				Assert.True(Menu(window, "Options", "Default startup profile", "Profile 3").Checked);
				Menu(window, "Options", "Default startup profile", "Leave as is").PerformClick();
				Assert.Equal("-1", Value(Registry.CurrentUser, Base, "StartupProfile"));
				Assert.False(Menu(window, "Options", "Default startup profile", "Profile 3").Checked);
			}
		}

		[Fact]
		public void StartupApplyDelayIsSaved()
		{
			using (var window = Window())
			{
				Menu(window, "Options", "Startup profile apply delay", "90 s").PerformClick();
				Assert.Equal("90", Value(Registry.CurrentUser, Base, "StartupProfileDelay"));
				Assert.True(Menu(window, "Options", "Startup profile apply delay", "90 s").Checked);
			}
		}

		[Fact]
		public void StartupPowerOffIsSavedInSeconds()
		{
			using (var window = Window())
			{
				Menu(window, "Options", "Power off device at startup", "After 3 minutes").PerformClick();
				// The menu offers minutes, but the value is saved in seconds: 3 minutes becomes
				// "180".
				Assert.Equal("180", Value(Registry.CurrentUser, Base, "StartupPoweroff"));
				Assert.True(Menu(window, "Options", "Power off device at startup", "After 3 minutes").Checked);
			}
		}

		[Fact]
		public void CloseHides()
		{
			using (var window = Window())
				Assert.Matches(@"^ShowWindow\(.*, 6\)\n$", Stdout(() => Menu(window, "Options", "Close").PerformClick()));
		}

		[Fact]
		public void ExitEndsTheProgram()
		{
			var window = Window();
			// Ticks reaches 2 only if Exit left Application.Run running, and then the second tick
			// closes the window so the test cannot hang; a count of 1 shows Exit ended the loop
			// itself.
			int ticks = 0;
			var timer = new Timer { Interval = 500, Enabled = true };
			timer.Tick += (sender, e) =>
			{
				if (ticks++ == 0)
					Menu(window, "Options", "Exit").PerformClick();
				else
					window.Close();
			};
			Application.Run(window);
			timer.Dispose();
			Assert.Equal(1, ticks);
		}

		[Fact]
		public void StartupLaunchAppliesTheStartupProfileAfterTheDelayAndPowersOff()
		{
			Settings("ActiveProfile=0", "StartupProfile=3", "StartupProfileDelay=2", "StartupPoweroff=3");
			// "unread" tells a missing ShowWindow line apart from one seen while the timeout value
			// was still absent.
			object beforeDelay = "unread";
			string output = RunAtStartup(line =>
			{
				if (line.StartsWith("ShowWindow"))
					beforeDelay = Value(Registry.LocalMachine, Timeouts, "ACSuspendTimeout");
				return line.StartsWith("SetSystemPowerState");
			});
			Assert.Matches(@"^ShowWindow\(.*, 6\)\nSetSystemPowerState\(null, 0x20000, 0x1000\)\n$", output);
			// Null means the window hid before the 2-second delay ended and before any timeout
			// reached the device.
			Assert.Null(beforeDelay);
			Assert.Equal("3", Value(Registry.CurrentUser, Base, "ActiveProfile"));
			// 300 and 10 are Profile3's unset values, the same ones StartShowsTheActiveProfile
			// shows.
			Assert.Equal(300, Value(Registry.LocalMachine, Timeouts, "ACSuspendTimeout"));
			Assert.Equal(10, Value(Registry.CurrentUser, Backlight, "BatteryTimeout"));
		}
	}
}
