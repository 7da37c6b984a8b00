/*
 * Keeps an installed Windows service in step with the SelsaRixService.bin installer that ships
 * beside this assembly. Extractor's static constructor calls Init. Init first checks that the
 * installer file exists and stops if it doesn't. It then reads the installed version from the
 * 64-bit HKLM registry view and runs msiexec when no version is registered or the shipped one is
 * newer.
 */
using Microsoft.Win32;
using SelsaRix.GarmeTia;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using SelsaRix.InternalLogger;

namespace GalroZo.Source_Code
{
	static class BoMService
	{
		const string INSTALLER_NAME = "SelsaRixService.bin";

		/// <summary>
		/// Returns null when the key, its Version value or the text is missing; text that is not a
		/// dotted version makes the Version constructor throw.
		/// </summary>
		static Version GetServiceVersion()
		{
			string serviceVersion = null;
			string serviceRegistryKey = @"SOFTWARE\SelsaRix\SelsaRixWindowsService";
			using (var localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
			{
				using (RegistryKey serviceKey = localKey.OpenSubKey(serviceRegistryKey))
				{
					serviceVersion = serviceKey?.GetValue("Version")?.ToString();
				}
			}

			Log.Debug($"MelnotroBoMService.GetServiceVersion(). serviceVersion:'{serviceVersion}'");

			if (string.IsNullOrEmpty(serviceVersion))
				return null;

			return new Version(serviceVersion);
		}

		static Version GetInstallerVersion()
		{
			string installationDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			string installerPath = Path.Combine(installationDir, INSTALLER_NAME);

			Log.Debug($"MelnotroBoMService.GetInstallerVersion(). installerPath:'{installerPath}'");

			if (!File.Exists(installerPath))
				return null;

			// The version comes from Utils.GetExtractorVersion rather than from the file, which
			// only decides whether any version is returned.
			var installerVersion = Utils.GetExtractorVersion();

			Log.Debug($"MelnotroBoMService.GetInstallerVersion(). installerVersion:'{installerVersion}'");

			return new Version(installerVersion);
		}

		public static void Init()
		{
			var installerVersion = GetInstallerVersion();
			if (null == installerVersion)
				return;

			var serviceVersion = GetServiceVersion();

			// For example, installer 2.1.0 against service 2.0.5 installs, while 2.0.5 against
			// 2.0.5 does nothing.
			if ((null == serviceVersion) || (installerVersion > serviceVersion))
			{
				InstallNewVersion();
			}
		}

		static void InstallNewVersion()
		{
			string installDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

			Log.Debug($"MelnotroBoMService.InstallNewVersion(). installDir:'{installDir}'");

			Process p = new Process();
			p.StartInfo.FileName = "msiexec";
            p.StartInfo.WorkingDirectory = installDir;
            // The bare file name resolves against the working directory set above; /passive shows
            // progress without prompts, and WaitForExit blocks the caller until msiexec ends.
            p.StartInfo.Arguments = $"/passive /i {INSTALLER_NAME}";
            p.Start();
			p.WaitForExit();

			Log.Debug($"MelnotroBoMService.InstallNewVersion(). " +
				$"HasExited:'{p.HasExited}'. " +
				$"ExitTime:'{p.ExitTime}'. " +
				$"ExitCode:'{p.ExitCode}'.");
		}
	}
}
