/*
 * Holds four preset Profile objects with display labels, plus four integer settings kept as string
 * values under a HKCU key. A single static instance is built when the class is first used, and its
 * constructor creates the key before any property touches it. Each property loads its value from
 * the registry on first read, caches it in a field whose sentinel means "not loaded", and falls
 * back to a default when the key or value is missing or unparsable. Setters write through to the
 * registry only when the value changes.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PowerTweaker2
{
	class Profiles
	{
		/// <summary>
		/// Key path relative to HKEY_CURRENT_USER; every setting below is stored there as a string
		/// value.
		/// </summary>
		public static readonly string registryPathBase = @"Software\ZennonexOrg\PowerTweaker2";

		static Profiles profiles = new Profiles();

		/// <summary>
		/// The fifth, null entry makes GetProfileLabel(4) return null, while the profile array
		/// holds only indexes 0 to 3.
		/// </summary>
		string[] profileLabel = new string[]
			{
				"Profile 0",
				"Profile 1",
				"Profile 2",
				"Profile 3",
				null
			};

		Profile[] profile = new Profile[4];

		int _ActiveProfile = -1;
		/// <summary>
		/// StartupProfile uses -2 as its "not loaded" mark because -1 is a real loaded value
		/// meaning no startup profile.
		/// </summary>
		int _StartupProfile = -2;
		int _StartupProfileDelay = -1;
		int _StartupPoweroff = -1;

		Profiles()
		{
			// Creating the key up front lets the setters' OpenSubKey(..., true) calls find it; the
			// handle is closed at once.
			Registry.CurrentUser.CreateSubKey(registryPathBase).Close();

			profile[0] = new Profile("Profile0", 0, 0, 0, 0);
			profile[1] = new Profile("Profile1", 0, 300, 300, 60);
			profile[2] = new Profile("Profile2", 1800, 120, 60, 30);
			profile[3] = new Profile("Profile3", 300, 60, 60, 10);
		}

		public static string GetProfileLabel(int id)
		{
			return profiles.profileLabel[id];
		}

		public static Profile GetProfile(int id)
		{
			return profiles.profile[id];
		}

		public static Profile GetActiveProfile()
		{
			// Reading through the property loads the stored index on first use; a stored value
			// outside 0 to 3 makes this index throw.
			return profiles.profile[ActiveProfile];
		}

		public static int ActiveProfile
		{
			get
			{
				// A missing value reads as "", Int32.Parse throws, and the default 2 is cached but
				// not written back; a stored negative number is cached yet re-read on every get.
				if (profiles._ActiveProfile < 0)
				{
					try
					{
						RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPathBase);
						string s = key.GetValue("ActiveProfile", "").ToString();
						key.Close();
						profiles._ActiveProfile = Int32.Parse(s);
					}
					catch (Exception)
					{
						profiles._ActiveProfile = 2;
					}
					return profiles._ActiveProfile;
				} else
					return profiles._ActiveProfile;
			}
			set
			{
				// The comparison is against the cached field, so assigning the value already
				// cached writes nothing.
				if (profiles._ActiveProfile != value)
				{
					profiles._ActiveProfile = value;
					RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPathBase, true);
					key.SetValue("ActiveProfile", profiles._ActiveProfile.ToString());
					key.Close();
				}
			}
		}

		public static int StartupProfile
		{
			get
			{
				// With value "3" stored the getter caches 3; an unreadable value caches -1, which
				// Main treats as no startup profile.
				if (profiles._StartupProfile <= -2)
				{
					try
					{
						RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPathBase);
						string s = key.GetValue("StartupProfile", "").ToString();
						key.Close();
						profiles._StartupProfile = Int32.Parse(s);
					}
					catch (Exception)
					{
						profiles._StartupProfile = -1;
					}
					return profiles._StartupProfile;
				}
				else
					return profiles._StartupProfile;
			}
			set
			{
				if (profiles._StartupProfile != value)
				{
					profiles._StartupProfile = value;
					RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPathBase, true);
					key.SetValue("StartupProfile", profiles._StartupProfile.ToString());
					key.Close();
				}
			}
		}

		public static int StartupProfileDelay
		{
			get
			{
				if (profiles._StartupProfileDelay < 0)
				{
					try
					{
						RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPathBase);
						string s = key.GetValue("StartupProfileDelay", "").ToString();
						key.Close();
						profiles._StartupProfileDelay = Int32.Parse(s);
					}
					catch (Exception)
					{
						// The default delay of 30 applies whenever the value cannot be read or
						// parsed.
						profiles._StartupProfileDelay = 30;
					}
					return profiles._StartupProfileDelay;
				}
				else
					return profiles._StartupProfileDelay;
			}
			set
			{
				if (profiles._StartupProfileDelay != value)
				{
					profiles._StartupProfileDelay = value;
					RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPathBase, true);
					key.SetValue("StartupProfileDelay", profiles._StartupProfileDelay.ToString());
					key.Close();
				}
			}
		}

		public static int StartupPoweroff
		{
			get
			{
				if (profiles._StartupPoweroff < 0)
				{
					try
					{
						RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPathBase);
						string s = key.GetValue("StartupPoweroff", "").ToString();
						key.Close();
						profiles._StartupPoweroff = Int32.Parse(s);
					}
					catch (Exception)
					{
						// The default 0 applies whenever the value cannot be read or parsed.
						profiles._StartupPoweroff = 0;
					}
					return profiles._StartupPoweroff;
				}
				else
					return profiles._StartupPoweroff;
			}
			set
			{
				if (profiles._StartupPoweroff != value)
				{
					profiles._StartupPoweroff = value;
					RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPathBase, true);
					key.SetValue("StartupPoweroff", profiles._StartupPoweroff.ToString());
					key.Close();
				}
			}
		}
	}
}
