/*
 * Stores one power profile's four timeouts under its own key below Profiles.registryPathBase in
 * the current user's registry, and copies them into the system power and backlight keys on Apply.
 * Each property loads lazily: its backing field starts at -1, the first read fetches the stored
 * string or falls back to the constructor default, and later reads use the cached number. Setters
 * cache the new value and write it back as a string only when it differs from the cached one.
 */
using System;
using Microsoft.Win32;

namespace PowerTweaker2 {
	class Profile {
		#region Instance variables
		private string profileName;
		private int DefaultACSuspendTimeout;
		private int DefaultBattSuspendTimeout;
		private int DefaultACBacklightTimeout;
		private int DefaultBattBacklightTimeout;
		private string registryPath;
		/// <summary>
		/// -1 marks a value not yet read from the registry; any negative field triggers a load on
		/// the next get.
		/// </summary>
		private int _ACSuspendTimeout = -1;
		private int _BattSuspendTimeout = -1;
		private int _ACBacklightTimeout = -1;
		private int _BattBacklightTimeout = -1; 
		#endregion
		#region registry
		/// <summary>
		/// Value names inside the profile's own key, where the numbers are kept as strings.
		/// </summary>
		public static readonly string registryACSuspendTimeout = "ACSuspendTimeout";
		public static readonly string registryBattSuspendTimeout = "BattSuspendTimeout";
		public static readonly string registryACBacklightTimeout = "ACBacklightTimeout";
		public static readonly string registryBattBacklightTimeout = "BattBacklightTimeout";
		#endregion
		#region System configuration
		/// <summary>
		/// Key and value names written by Apply. The suspend values go under the local machine hive
		/// and the backlight values under the current user hive.
		/// </summary>
		private readonly string RegkeyBacklight = "ControlPanel\\Backlight";
		private readonly string RegkeyTimeouts = "System\\CurrentControlSet\\Control\\Power\\Timeouts";
		private readonly string RegkeyACSuspendTimeout = "ACSuspendTimeout";
		private readonly string RegkeyBattSuspendTimeout = "BattSuspendTimeout";
		private readonly string RegkeyACSuspendTimeoutSave = "ACSuspendTimeoutSave";
		private readonly string RegkeyBattSuspendTimeoutSave = "BattSuspendTimeoutSave";
		private readonly string RegkeyACBacklightTimeout = "ACTimeout";
		private readonly string RegkeyBattBacklightTimeout = "BatteryTimeout"; 
		#endregion
		#region constructors
		public Profile(string _profileName) {
			profileName = _profileName;
			registryPath = Profiles.registryPathBase + @"\" + profileName;
			// Creates the profile key if it is missing and closes it at once, so that
			// saveToRegistry's later OpenSubKey for writing finds it. With this constructor, all
			// four defaults stay 0.
			Registry.CurrentUser.CreateSubKey(registryPath).Close();
		}
		public Profile(string _profileName, int DefaultACSuspendTimeout, int DefaultBattSuspendTimeout
					 , int DefaultACBacklightTimeout, int DefaultBattBacklightTimeout) {
			profileName = _profileName;
			registryPath = Profiles.registryPathBase + @"\" + profileName;
			Registry.CurrentUser.CreateSubKey(registryPath).Close();
			this.DefaultACSuspendTimeout = DefaultACSuspendTimeout;
			this.DefaultBattSuspendTimeout = DefaultBattSuspendTimeout;
			this.DefaultACBacklightTimeout = DefaultACBacklightTimeout;
			this.DefaultBattBacklightTimeout = DefaultBattBacklightTimeout;
		} 
		#endregion
		#region properties
		public int ACSuspendTimeout {
			get {
				if (_ACSuspendTimeout < 0) {
					_ACSuspendTimeout = loadFromRegistry(registryACSuspendTimeout, DefaultACSuspendTimeout);
				}
				return _ACSuspendTimeout; 
			}
			set { 
				// The comparison uses the raw field, so a first set on a property that was never
				// read always writes, since the field is still -1.
				if (_ACSuspendTimeout != value) {
					_ACSuspendTimeout = value;
					saveToRegistry(registryACSuspendTimeout, value);
				}
			}
		}
		public int BattSuspendTimeout {
			get { 
				if (_BattSuspendTimeout < 0) {
					_BattSuspendTimeout = loadFromRegistry(registryBattSuspendTimeout, DefaultBattSuspendTimeout);
				}
				return _BattSuspendTimeout; 
			}
			set {
				if(_BattSuspendTimeout != value) {
					_BattSuspendTimeout = value;
					saveToRegistry(registryBattSuspendTimeout, BattSuspendTimeout);
				}
			}
		}
		public int ACBacklightTimeout {
			get {
				if (_ACBacklightTimeout < 0) {
					_ACBacklightTimeout = loadFromRegistry(registryACBacklightTimeout, DefaultACBacklightTimeout);
				}
				return _ACBacklightTimeout; 
			}
			set { 
				if(_ACBacklightTimeout != value) {
					_ACBacklightTimeout = value;
					saveToRegistry(registryACBacklightTimeout, value);
				}
			}
		}
		public int BattBacklightTimeout {
			get { 
				if (_BattBacklightTimeout < 0) {
					_BattBacklightTimeout = loadFromRegistry(registryBattBacklightTimeout, DefaultBattBacklightTimeout);
				}
				return _BattBacklightTimeout; 
			}
			set {
				if(_BattBacklightTimeout != value) {
					_BattBacklightTimeout = value;
					saveToRegistry(registryBattBacklightTimeout, value);
				}
			}
		} 
		#endregion
		#region Methods
		private void saveToRegistry(string name, int value) {
			// Opened for writing; the value is stored as its decimal string, for example 60
			// becomes "60".
			RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPath, true);
			key.SetValue(name, Convert.ToString(value));
			key.Close();
		}

		/// <summary>
		/// value comes in as the default and is returned unchanged when the key or value is missing
		/// or the text does not parse, because any exception is caught and ignored.
		/// </summary>
		private int loadFromRegistry(string name, int value) {
			try {
				RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPath);
				string strVal = Convert.ToString(key.GetValue(name, ""));
				key.Close();
				value = Convert.ToInt32(strVal);
			}
			catch (Exception) {
			}
			return value;
		}
		/// <summary>
		/// Applies the profile settings to the device.
		/// </summary>
		public void Apply() {
			// CreateSubKey opens the key for writing, and creates it first when it is missing.
			RegistryKey timeoutKey = Registry.LocalMachine.CreateSubKey(RegkeyTimeouts);
			timeoutKey.SetValue(RegkeyACSuspendTimeout, ACSuspendTimeout, RegistryValueKind.DWord);
			// A zero or negative suspend timeout is still written, but the matching Save value
			// keeps its earlier content; only a positive timeout replaces it.
			if (ACSuspendTimeout > 0) {
				timeoutKey.SetValue(RegkeyACSuspendTimeoutSave, ACSuspendTimeout, RegistryValueKind.DWord);
			}
			timeoutKey.SetValue(RegkeyBattSuspendTimeout, BattSuspendTimeout, RegistryValueKind.DWord);
			if (BattSuspendTimeout > 0) {
				timeoutKey.SetValue(RegkeyBattSuspendTimeoutSave, BattSuspendTimeout, RegistryValueKind.DWord);
			}
			timeoutKey.Close();

			// Backlight timeouts go to the current user's key rather than the local machine key
			// used above.
			RegistryKey backlightKey = Registry.CurrentUser.CreateSubKey(RegkeyBacklight);
			backlightKey.SetValue(RegkeyACBacklightTimeout, ACBacklightTimeout, RegistryValueKind.DWord);
			backlightKey.SetValue(RegkeyBattBacklightTimeout, BattBacklightTimeout, RegistryValueKind.DWord);
			backlightKey.Close();
		} 
		#endregion
	}
}
