/*
 * Checks applet listing and hiding against the real current-user and local-machine registry: each
 * test writes Control Panel keys and text files named like .cpl files, builds the list with new
 * Inter(), and asserts names, Status and the registry after Disable and Enable. The constructor
 * points SystemRoot at a fresh temp folder, and Dispose removes, by fixed names, every key and
 * value the tests write plus both folders, so tests must use only those names.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace visualControls.Tests {
    /// <summary>
    /// Builds the applet list through Inter, as Form1 does, from registry keys and a SystemRoot
    /// folder that each test makes and removes.
    /// </summary>
    public class InterTests : IDisposable {
        /// <summary>
        /// Each subkey here is one namespace applet; the tests put its display name in the subkey's
        /// default value.
        /// </summary>
        const String NAMESPACE = @"SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\ControlPanel\NameSpace";
        const String NAMESPACE_32 = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\explorer\ControlPanel\NameSpace";
        const String NAMESPACE_WOW64 = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\explorer\ControlPanelWOW64\NameSpace";
        const String CPLS = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Control Panel\Cpls";
        /// <summary>
        /// Hidden file applets are values in these keys, named by the .cpl file name.
        /// </summary>
        const String USER_DONT_LOAD = @"Control Panel\don't load";
        const String MACHINE_DONT_LOAD = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Control Panel\don't load";

        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own pair of folders.
        /// </summary>
        readonly String systemRoot = Path.Combine(Path.GetTempPath(), "vct-root-" + Guid.NewGuid());
        readonly String otherFolder = Path.Combine(Path.GetTempPath(), "vct-other-" + Guid.NewGuid());

        public InterTests() {
            Directory.CreateDirectory(systemRoot);
            Directory.CreateDirectory(otherFolder);
            // Changes SystemRoot only for this process; the tests expect .cpl files in systemRoot
            // to be listed.
            Environment.SetEnvironmentVariable("SystemRoot", systemRoot);
        }

        public void Dispose() {
            // A test may end with a key under its plain or its VCD-prefixed name, so both are
            // removed; the false argument lets absent keys pass.
            foreach (String ns in new[] { "{vct-shown}", "VCD {vct-hidden}", "{2227a280-3aea-1069-a2de-08002b30309d}", "{vct-ns}", "VCD {vct-ns}" }) {
                Registry.CurrentUser.DeleteSubKeyTree(NAMESPACE + "\\" + ns, false);
            }
            foreach (String path in new[] { NAMESPACE_32, NAMESPACE_WOW64 }) {
                Registry.LocalMachine.DeleteSubKeyTree(path + @"\{vct-twin}", false);
                Registry.LocalMachine.DeleteSubKeyTree(path + @"\VCD {vct-twin}", false);
            }
            DeleteValues(Registry.CurrentUser, CPLS, "vct-registry", "vct-missing");
            DeleteValues(Registry.CurrentUser, USER_DONT_LOAD, "vcthidden.cpl", "vctfile.cpl");
            DeleteValues(Registry.LocalMachine, MACHINE_DONT_LOAD, "vctmachine.cpl");
            Directory.Delete(systemRoot, true);
            Directory.Delete(otherFolder, true);
        }

        /// <summary>
        /// OpenSubKey returns null when the key is absent, and DeleteValue with false ignores
        /// absent values.
        /// </summary>
        static void DeleteValues(RegistryKey branch, String subKeyName, params String[] names) {
            using (RegistryKey key = branch.OpenSubKey(subKeyName, true)) {
                if (key != null) {
                    foreach (String name in names) {
                        key.DeleteValue(name, false);
                    }
                }
            }
        }

        static void SetValue(RegistryKey branch, String subKeyName, String name, Object value) {
            using (RegistryKey key = branch.CreateSubKey(subKeyName)) {
                key.SetValue(name, value);
            }
        }

        String MakeFile(String folder, String name) {
            String path = Path.Combine(folder, name);
            // Only the file's name and place matter to these tests.
            File.WriteAllText(path, "not a real applet");
            return path;
        }

        static Applet Find(String name) {
            // A fresh Inter re-reads the registry and folders, so this shows the state a new list
            // would show; Single throws if the name is absent or listed twice.
            return new Inter().Pool.Applets.Single(a => a.Name == name);
        }

        static bool HasSubKey(RegistryKey branch, String subKeyName) {
            using (RegistryKey key = branch.OpenSubKey(subKeyName)) {
                return key != null;
            }
        }

        static bool HasValue(RegistryKey branch, String subKeyName, String name) {
            using (RegistryKey key = branch.OpenSubKey(subKeyName)) {
                return key != null && key.GetValue(name) != null;
            }
        }

        [Fact]
        public void ListsNamespacesAndFilesWithBlacklistAndHideStatus() {
            // An empty value name sets the key's default value.
            SetValue(Registry.CurrentUser, NAMESPACE + @"\{vct-shown}", "", "VCT Shown");
            // The VCD prefix on the key name is expected to mark the applet hidden.
            SetValue(Registry.CurrentUser, NAMESPACE + @"\VCD {vct-hidden}", "", "VCT Hidden");
            SetValue(Registry.CurrentUser, NAMESPACE + @"\{2227a280-3aea-1069-a2de-08002b30309d}", "", "VCT Blacklisted");
            MakeFile(systemRoot, "vctshown.cpl");
            MakeFile(systemRoot, "vcthidden.cpl");
            // desk.cpl is expected to be left out of the list even though the file exists.
            MakeFile(systemRoot, "desk.cpl");
            // A file with the same name in both folders, with the Cpls entry naming the one in
            // otherFolder.
            MakeFile(systemRoot, "vctregistry.cpl");
            SetValue(Registry.CurrentUser, CPLS, "vct-registry", MakeFile(otherFolder, "vctregistry.cpl"));
            // Names a file that is never created; it must not be listed.
            SetValue(Registry.CurrentUser, CPLS, "vct-missing", Path.Combine(otherFolder, "vctmissing.cpl"));
            SetValue(Registry.CurrentUser, USER_DONT_LOAD, "vcthidden.cpl", "");

            var applets = new Inter().Pool.Applets;

            Assert.True(applets.Single(a => a.Name == "VCT Shown").Status);
            Assert.False(applets.Single(a => a.Name == "VCT Hidden").Status);
            Assert.True(applets.Single(a => a.Name == "vctshown.cpl").Status);
            Assert.False(applets.Single(a => a.Name == "vcthidden.cpl").Status);
            // The registry's path comes before the folder scan, and the same file name is listed once.
            Assert.Equal(otherFolder, ((FileApplet)applets.Single(a => a.Name == "vctregistry.cpl")).File.DirectoryName);
            Assert.DoesNotContain(applets, a => a.Name == "VCT Blacklisted" || a.Name == "desk.cpl" || a.Name == "vctmissing.cpl");
        }

        [Fact]
        public void HidesAndShowsFileApplet() {
            MakeFile(systemRoot, "vctfile.cpl");

            Applet applet = Find("vctfile.cpl");
            applet.Disable();
            Assert.False(applet.Status);
            // Disable on a file applet writes its name into the current-user key.
            Assert.True(HasValue(Registry.CurrentUser, USER_DONT_LOAD, "vctfile.cpl"));
            Assert.False(Find("vctfile.cpl").Status);

            applet.Enable();
            Assert.True(applet.Status);
            Assert.False(HasValue(Registry.CurrentUser, USER_DONT_LOAD, "vctfile.cpl"));
        }

        [Fact]
        public void ShowingFileAppletRemovesItFromTheKeyThatHidesIt() {
            MakeFile(systemRoot, "vctmachine.cpl");
            // Hidden only through the local-machine key, so Enable must delete the value there.
            SetValue(Registry.LocalMachine, MACHINE_DONT_LOAD, "vctmachine.cpl", "");

            Applet applet = Find("vctmachine.cpl");
            Assert.False(applet.Status);
            applet.Enable();
            Assert.False(HasValue(Registry.LocalMachine, MACHINE_DONT_LOAD, "vctmachine.cpl"));
        }

        [Fact]
        public void HidesAndShowsNamespaceAppletTwiceKeepingItsContent() {
            SetValue(Registry.CurrentUser, NAMESPACE + @"\{vct-ns}", "", "VCT Namespace");
            // A DWORD, an unexpanded path and a child key check that hiding and showing keep the
            // key's full content and value kinds.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(NAMESPACE + @"\{vct-ns}")) {
                key.SetValue("number", 7, RegistryValueKind.DWord);
                key.SetValue("path", @"%SystemRoot%\x.dll", RegistryValueKind.ExpandString);
                key.CreateSubKey("child").SetValue("inner", "kept");
            }

            Applet applet = Find("VCT Namespace");
            // Two rounds check that a key restored once can be renamed again.
            for (int i = 0; i < 2; i++) {
                applet.Disable();
                Assert.False(HasSubKey(Registry.CurrentUser, NAMESPACE + @"\{vct-ns}"));
                Assert.True(HasSubKey(Registry.CurrentUser, NAMESPACE + @"\VCD {vct-ns}"));
                Assert.False(Find("VCT Namespace").Status);

                applet.Enable();
                Assert.False(HasSubKey(Registry.CurrentUser, NAMESPACE + @"\VCD {vct-ns}"));
                Assert.True(Find("VCT Namespace").Status);
            }
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(NAMESPACE + @"\{vct-ns}")) {
                Assert.Equal(RegistryValueKind.DWord, key.GetValueKind("number"));
                // DoNotExpandEnvironmentNames reads the stored text, so this proves %SystemRoot%
                // was kept unexpanded.
                Assert.Equal(@"%SystemRoot%\x.dll", key.GetValue("path", null, RegistryValueOptions.DoNotExpandEnvironmentNames));
                Assert.Equal("kept", key.OpenSubKey("child").GetValue("inner"));
            }
        }

        [Fact]
        public void ListsTwin32BitAppletOnceAndRenamesBothKeys() {
            // The same key under both 32-bit views is expected to be listed once, with (32 bit)
            // appended to its name.
            SetValue(Registry.LocalMachine, NAMESPACE_32 + @"\{vct-twin}", "", "VCT Twin");
            SetValue(Registry.LocalMachine, NAMESPACE_WOW64 + @"\{vct-twin}", "", "VCT Twin");

            Applet applet = Find("VCT Twin (32 bit)");
            // One Disable is expected to rename the key in both views.
            applet.Disable();
            Assert.True(HasSubKey(Registry.LocalMachine, NAMESPACE_32 + @"\VCD {vct-twin}"));
            Assert.True(HasSubKey(Registry.LocalMachine, NAMESPACE_WOW64 + @"\VCD {vct-twin}"));
            Assert.False(Find("VCT Twin (32 bit)").Status);

            applet.Enable();
            Assert.True(HasSubKey(Registry.LocalMachine, NAMESPACE_32 + @"\{vct-twin}"));
            Assert.True(HasSubKey(Registry.LocalMachine, NAMESPACE_WOW64 + @"\{vct-twin}"));
        }
    }
}
