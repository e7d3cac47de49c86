using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

// The program keeps its settings in one registry and its state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PowerTweaker2.Tests
{
	/// <summary>
	/// Drives the program as its user does: settings in the registry, clicks, keys and the
	/// coredll.dll stand-in's output.
	/// </summary>
	static class Harness
	{
		public const string Base = @"Software\ZennonexOrg\PowerTweaker2";
		public const string Timeouts = @"System\CurrentControlSet\Control\Power\Timeouts";
		public const string Backlight = @"ControlPanel\Backlight";
		public static readonly string StartupShortcut = Environment.GetFolderPath(Environment.SpecialFolder.Startup) + @"\PowerTweaker2.lnk";

		/// <summary>
		/// Leaves only the given settings ("ActiveProfile=1", @"Profile1\ACSuspendTimeout=600"),
		/// no device values and no shortcut.
		/// </summary>
		public static void Settings(params string[] settings)
		{
			Registry.CurrentUser.DeleteSubKeyTree(Base, false);
			Registry.CurrentUser.DeleteSubKeyTree(Backlight, false);
			Registry.LocalMachine.DeleteSubKeyTree(Timeouts, false);
			File.Delete(StartupShortcut);
			foreach (string setting in settings)
			{
				string path = Base + @"\" + setting.Substring(0, setting.IndexOf('='));
				int slash = path.LastIndexOf('\\');
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(path.Substring(0, slash)))
					key.SetValue(path.Substring(slash + 1), setting.Substring(setting.IndexOf('=') + 1));
			}
		}

		/// <summary>
		/// Shows the program's window on the given settings, read anew as at a new start.
		/// </summary>
		public static MainWindow Window(params string[] settings)
		{
			Settings(settings);
			typeof(Profiles).GetField("profiles", BindingFlags.NonPublic | BindingFlags.Static)
				.SetValue(null, Activator.CreateInstance(typeof(Profiles), true));
			var window = new MainWindow(false);
			window.Show();
			return window;
		}

		public static object Value(RegistryKey root, string path, string name)
		{
			using (RegistryKey key = root.OpenSubKey(path))
				return key == null ? null : key.GetValue(name);
		}

		public static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		public static TrackBar Slider(MainWindow window, string chooser)
		{
			return Find<TrackBar>(Find<TimeoutChooser>(window, chooser), "valueTrackBar");
		}

		public static MenuItem Menu(MainWindow window, params string[] texts)
		{
			Menu menu = window.Menu;
			foreach (string text in texts)
				foreach (MenuItem item in menu.MenuItems)
					if (item.Text == text)
					{
						menu = item;
						break;
					}
			return (MenuItem)menu;
		}

		/// <summary>
		/// Sends a key press to the control that has the focus.
		/// </summary>
		public static void Press(Form window, Keys key)
		{
			Control focused = window;
			while (focused is ContainerControl && ((ContainerControl)focused).ActiveControl != null)
				focused = ((ContainerControl)focused).ActiveControl;
			Message message = Message.Create(focused.Handle, 0x100 /* WM_KEYDOWN */, (IntPtr)(int)key, IntPtr.Zero);
			focused.WindowTarget.OnMessage(ref message);
			Application.DoEvents();
		}

		[DllImport("libc")]
		static extern int dup(int fd);
		[DllImport("libc")]
		static extern int dup2(int fd, int fd2);
		[DllImport("libc")]
		static extern int close(int fd);

		/// <summary>
		/// What the coredll.dll stand-in prints to standard output while the action runs.
		/// </summary>
		public static string Stdout(Action action)
		{
			string file = Path.GetTempFileName();
			int saved = dup(1);
			using (FileStream stream = File.OpenWrite(file))
			{
				dup2((int)stream.SafeFileHandle.DangerousGetHandle(), 1);
				try { action(); }
				finally { dup2(saved, 1); close(saved); }
			}
			return File.ReadAllText(file);
		}

		/// <summary>
		/// Starts the program as its startup shortcut does and hands each line it prints to isLast,
		/// until that answers true; then ends it.
		/// </summary>
		public static string RunAtStartup(Func<string, bool> isLast)
		{
			var start = new ProcessStartInfo("mono", "\"" + typeof(MainWindow).Assembly.Location + "\" -startup");
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			using (Process program = Process.Start(start))
			using (new System.Threading.Timer(state => program.Kill(), null, 30000, -1))
			{
				string output = "", line;
				while ((line = program.StandardOutput.ReadLine()) != null)
				{
					output += line + "\n";
					if (isLast(line))
						break;
				}
				if (!program.HasExited)
					program.Kill();
				return output;
			}
		}
	}
}
