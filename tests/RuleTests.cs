/*
 * Checks the rules the jobs depend on: timeouts outside the table, when Save copies are written,
 * fallbacks for unreadable settings, and a startup launch with no delay or startup profile.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static PowerTweaker2.Tests.Harness;

namespace PowerTweaker2.Tests
{
	/// <summary>
	/// The rules that the jobs rest on.
	/// </summary>
	public class RuleTests
	{
		[Fact]
		public void ATimeoutNotInTheTableShowsAndSavesAsInfinite()
		{
			using (var window = Window("ActiveProfile=0", @"Profile0\ACSuspendTimeout=45"))
			{
				// 45 is not in the timeout table: merely loading it shows "inf." and saves "0"
				// back.
				Assert.Equal("inf.", Find<Label>(Find<TimeoutChooser>(window, "profileACSuspend"), "currentValueLabel").Text);
				Assert.Equal("0", Value(Registry.CurrentUser, Base + @"\Profile0", "ACSuspendTimeout"));
			}
		}

		[Fact]
		public void SaveCopiesAreWrittenOnlyForTimeoutsAboveZero()
		{
			using (var window = Window("ActiveProfile=1"))
			{
				// Profile1's AC suspend applies as 0, so this earlier Save copy of 77 stays, while
				// battery suspend's 300 gets its copy.
				using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Timeouts))
					key.SetValue("ACSuspendTimeoutSave", 77, RegistryValueKind.DWord);
				Stdout(() => Menu(window, "Apply").PerformClick());
			}
			Assert.Equal(0, Value(Registry.LocalMachine, Timeouts, "ACSuspendTimeout"));
			Assert.Equal(77, Value(Registry.LocalMachine, Timeouts, "ACSuspendTimeoutSave"));
			Assert.Equal(300, Value(Registry.LocalMachine, Timeouts, "BattSuspendTimeoutSave"));
		}

		[Fact]
		public void MissingOrUnreadableSettingsFallBack()
		{
			// Unparsable values act as missing: profile 2, Leave as is, 30 s and Never.
			using (var window = Window("ActiveProfile=x", "StartupProfileDelay=", "StartupPoweroff=off"))
			{
				Assert.Equal(Color.SkyBlue, Find<Button>(window, "buttonProfile2").BackColor);
				Assert.True(Menu(window, "Options", "Default startup profile", "Leave as is").Checked);
				Assert.True(Menu(window, "Options", "Startup profile apply delay", "30 s").Checked);
				Assert.True(Menu(window, "Options", "Power off device at startup", "Never").Checked);
			}
		}

		[Fact]
		public void StartupWithNoDelayAppliesAtOnceAndLeavesTheProfileAsIs()
		{
			Settings("ActiveProfile=1", "StartupProfile=-1", "StartupProfileDelay=0");
			// Stopping at the first printed line is enough: with no delay the timeouts are already
			// written, and -1 leaves ActiveProfile at 1.
			RunAtStartup(line => true);
			Assert.Equal("1", Value(Registry.CurrentUser, Base, "ActiveProfile"));
			Assert.Equal(300, Value(Registry.LocalMachine, Timeouts, "BattSuspendTimeout"));
		}
	}
}
