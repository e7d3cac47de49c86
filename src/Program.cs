/*
 * Starts the application: a "startup" or "-startup" argument first applies any stored startup
 * profile as the active one, then MainWindow opens with a flag telling it how it was launched.
 * RunAtStartup reflects whether a .lnk file exists in the user's Startup folder; enabling writes
 * that file, disabling deletes it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace PowerTweaker2
{
	static class Program
	{
		static bool _runAtStartup = false;

		static string StartupFile = GetStartupFile();
		static string CommandLine = GetCommandLine();
 
		[MTAThread]
		static void Main(string[] args)
		{
			bool runAtStartup = false;
			if (args.Length > 0)
				if ((args[0].Equals("startup") || args[0].Equals("-startup")))
				{
					// A startup profile of -1 leaves the stored active profile unchanged.
					if (Profiles.StartupProfile >= 0)
						Profiles.ActiveProfile = Profiles.StartupProfile;
					runAtStartup = true;
				}
			Application.Run(new MainWindow(runAtStartup));
		}

		public static bool RunAtStartup
		{
			get
			{
				// Checking the file on every read picks up changes made outside the program.
				_runAtStartup = CheckRunAtStartup();
				return _runAtStartup;
			}
			set 
			{ 
				if (_runAtStartup != value)
					if (value)
						_runAtStartup = EnableRunAtStartup();
					else
						_runAtStartup = DisableRunAtStartup();
			}
		}

		static string GetStartupFile()
		{
			string file = System.Environment.GetFolderPath(Environment.SpecialFolder.Startup);
			file += @"\PowerTweaker2.lnk";
			return file;
		}

		static string GetCommandLine()
		{
			return Assembly.GetExecutingAssembly().GetName().CodeBase;
		}

		static bool CheckRunAtStartup()
		{
			return (File.Exists(StartupFile));
		}

		static bool EnableRunAtStartup()
		{
			string s = "\"" + CommandLine + "\" -startup";
			// The file holds the command prefixed by its length and "#"; for s = "\"P\" -startup",
			// 12 characters, it contains 12#"P" -startup.
			s = s.Length + "#" + s;
			TextWriter tw = new StreamWriter(File.Create(StartupFile));
			tw.Write(s);
			tw.Close();
			return (CheckRunAtStartup());
		}

		static bool DisableRunAtStartup()
		{
			if (File.Exists(StartupFile))
				File.Delete(StartupFile);
			return (CheckRunAtStartup());
		}
	}
}
