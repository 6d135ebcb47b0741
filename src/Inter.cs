/*
 * Fills an applet pool once, at construction. It first picks the hide value by Windows version and
 * loads the blacklist unless a switch disables it. It then reads the existing hiding entries and
 * scans the namespace registry keys, the registered file lists and the system folders. Files are
 * deduplicated by name inside Pool, so source order decides which copy is kept. Registry lists
 * come before folder scans, and native lists come before the suffixed Wow6432Node and SysWOW64
 * ones.
 */
using System;
using visualControls.Properties;
using Microsoft.Win32;

namespace visualControls {
    class Inter {
        private Pool pool;

        public static readonly double PROGRAM_VERSION = 1.1;
        public static readonly String PROGRAM_VERSION_STRING = "1.1";

        /// <summary>
        /// This adds major plus a tenth of minor. Version 5.1 gives 5.1, 6.1 gives 6.1, and 4.10
        /// gives 4 + 10 × 0.1 = 5.0.
        /// </summary>
        public static readonly double WINDOWS_VERSION = Environment.OSVersion.Version.Major + Environment.OSVersion.Version.Minor * 0.1;

        public Inter() {
            // use this for the win98's backup setting
            if (WINDOWS_VERSION <= 5) {
                // The check below holds for 5.0 and lower, including 4.10, so those systems write
                // "No" instead of an empty string. 5.1 and later keep the empty string.
                FileHideList.FILE_HIDE_VALUE = "No";
            }

            BlackList blackList = new BlackList();
            // StartInfo matches the switch ignoring case and surrounding spaces.
            if (!StartInfo.IsCommandLineArgument(StartInfo.DISABLE_BLACKLIST)) {
                // fill blacklist with system applets
                // these applets are not useful for the customize tool and aren't displayed
                blackList.AddLines(Resources.SystemApplets);
            }

            FileHideList fileHideList = new FileHideList();
            // Both branches are read whatever the global mode is, so an entry in either scope
            // marks a file as disabled.
            fileHideList.AddRegistryKey(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Control Panel\don't load");
            fileHideList.AddRegistryKey(Registry.CurrentUser, @"Control Panel\don't load");

            pool = new Pool(blackList, fileHideList);

            // add applets specified in namespace registry folder
            String subKeyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\ControlPanel\NameSpace";
            // A missing key opens as null, which AddNamespacesFromKey ignores and the using block
            // tolerates.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(subKeyName)) {
                pool.AddNamespacesFromKey(key);
            }
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(subKeyName)) {
                pool.AddNamespacesFromKey(key);
            }


            // Each 32-bit list is passed with the other as its twin and with doubles off. A name
            // already added as a twin by the first call is therefore skipped by the second.
            RegistryKey[] keys32 = new RegistryKey[] {
        Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\explorer\ControlPanel\NameSpace"),
        Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\explorer\ControlPanelWOW64\NameSpace")
      };
            pool.AddNamespacesFromKey(keys32[0], keys32[1], false, Properties.Resources.applet32BitSuffix);
            pool.AddNamespacesFromKey(keys32[1], keys32[0], false, Properties.Resources.applet32BitSuffix);
            // These keys are closed by hand because both calls share them. Null entries for
            // missing keys are skipped.
            foreach (RegistryKey key in keys32) {
                if (key != null) {
                    key.Close();
                }
            }
            // add files specified in cpl registry folder
            subKeyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Control Panel\Cpls";
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(subKeyName)) {
                pool.AddFilesFromKey(key);
            }
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(subKeyName)) {
                pool.AddFilesFromKey(key);
            }
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Control Panel\Cpls")) {
                pool.AddFilesFromKey(key, Properties.Resources.applet32BitSuffix);
            }
            // add files specified in mmcpl registry folder
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Control Panel\MMCPL")) {
                pool.AddFilesFromKey(key);
            }

            // A folder that does not exist is skipped by AddFilesFromDirectory, so the SysWOW64
            // scan adds nothing where that folder is absent.
            String systemRoot = Environment.GetEnvironmentVariable("SystemRoot");
            // add files in system folder
            pool.AddFilesFromDirectory(systemRoot);
            // add files in system32 folder
            pool.AddFilesFromDirectory(systemRoot + @"\system32");
            // add files in  syswow64 folder (only 32bit applets for a 64 bit operating system)
            pool.AddFilesFromDirectory(systemRoot + @"\SysWOW64", Resources.applet32BitSuffix);
        }

        /// <summary>
        /// The pool is filled only in the constructor, and Inter has no way to refresh it.
        /// </summary>
        public Pool Pool {
            get { return pool; }
        }
    }
}
