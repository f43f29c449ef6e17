// Stand-in for the game's native device plug-in (NativeBinding): asks the device whether an app
// is installed. This host is a device with no apps installed, so AppInstalled answers false
// unless a test marks a package installed with Install (test-only).
using System.Collections.Generic;

public static class NativeBinding
{
	static readonly HashSet<string> installed = new HashSet<string>();

	public static bool AppInstalled(string packageName)
	{
		return packageName != null && installed.Contains(packageName);
	}

	/// <summary>Test-only: marks a package as installed on this host.</summary>
	public static void Install(string packageName)
	{
		installed.Add(packageName);
	}

	/// <summary>Test-only: removes a package marked with Install.</summary>
	public static void Uninstall(string packageName)
	{
		installed.Remove(packageName);
	}
}
