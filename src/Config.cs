/*
 * Keeps the bridge settings as named values under one registry key for the current user, and adds
 * or removes a per-user Run entry for starting at logon. LoadConfig reads each value into a new
 * Bridge.Config and keeps that object's own default wherever a value is missing. SaveConfig writes
 * the same names back, with the password protected by DPAPI for the current user. IsFirstTime
 * treats a missing ConnectMode as never saved, which holds because SaveConfig writes ConnectMode
 * on every save.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

static class Config
{
	static readonly string path = @"HKEY_CURRENT_USER\Software\TALTEFEN\LenelBridge";

	public static Object GetValue(string key)
	{
		// Registry.GetValue returns null when the key or value is absent, and LoadConfig relies on
		// that null to keep its defaults.
		return Registry.GetValue(path, key, null);
	}

	public static void SetValue(string key, Object value)
	{
		Registry.SetValue(path, key, value);
	}

	public static void RunAtStartup(bool enable)
	{
		// The second argument opens the key for writing, which both branches need.
		RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);
		if (enable)
		{
			rk.SetValue("LenelBridge", System.Windows.Forms.Application.ExecutablePath);
		}
		else
		{
			rk.DeleteValue("LenelBridge");
		}
		rk.Close();
	}

	#region Config

	public static Bridge.Config LoadConfig()
	{
		Bridge.Config config = new Bridge.Config();
		object value;

		value = GetValue("ProviderDomainHostname");
		if (value != null) config.ProviderDomainHostname = (string)value;

		value = GetValue("ProviderHostname");
		if (value != null) config.ProviderHostname = (string)value;

		value = GetValue("ProviderUsername");
		if (value != null) config.ProviderUsername = (string)value;

		// The password is saved encrypted for the current user; a string is one saved in plain
		// text by an earlier version.
		value = GetValue("ProviderPassword");
		if (value is byte[]) config.ProviderPassword = Encoding.UTF8.GetString(ProtectedData.Unprotect((byte[])value, null, DataProtectionScope.CurrentUser));
		else if (value != null) config.ProviderPassword = (string)value;

		value = GetValue("ConsumerHost");
		if (value != null) config.ConsumerHost = (string)value;

		value = GetValue("ConsumerPort");
		// SetValue stores an int as a DWORD, which comes back as int, so this cast matches what
		// SaveConfig writes for ConsumerPort and iConnectMode.
		if (value != null) config.ConsumerPort = (int)value;

		value = GetValue("ConnectMode");
		if (value != null) config.iConnectMode = (int)value;

		return config;
	}

	public static void SaveConfig(Bridge.Config config)
	{
		SetValue("ProviderDomainHostname", config.ProviderDomainHostname);
		SetValue("ProviderHostname", config.ProviderHostname);
		SetValue("ProviderUsername", config.ProviderUsername);
		SetValue("ProviderPassword", ProtectedData.Protect(Encoding.UTF8.GetBytes(config.ProviderPassword), null, DataProtectionScope.CurrentUser));
		SetValue("ConsumerHost", config.ConsumerHost);
		SetValue("ConsumerPort", config.ConsumerPort);
		SetValue("ConnectMode", config.iConnectMode);
	}

	public static bool IsFirstTime()
	{
		return GetValue("ConnectMode") == null;
	}

	#endregion
}
