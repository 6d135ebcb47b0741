/*
 * Keeps a list of registry values whose names mark control panel files as hidden. The static
 * constructor reads a command-line switch once per process and chooses either the machine-wide or
 * the per-user "don't load" key as the target for new entries. AddRegistryKey loads existing
 * entries from any branch. Create writes and records a new one. Delete removes every
 * case-insensitive match from both the registry and the list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace visualControls {
    class FileHideList : List<FileHideItem> {
        public static readonly bool FILE_HIDE_GLOBAL_MODE;
        public static readonly RegistryKey FILE_HIDE_BRANCH;
        public static readonly string FILE_HIDE_SUBKEY_NAME;
        /// <summary>
        /// Unlike the other static fields this one is writable, and Create stores whatever it holds
        /// at call time.
        /// </summary>
        public static string FILE_HIDE_VALUE;

        static FileHideList() {
            FILE_HIDE_VALUE = String.Empty;

            if (StartInfo.IsCommandLineArgument(StartInfo.ENABLE_GLOBAL_MODE)) {
                FILE_HIDE_GLOBAL_MODE = true;
                FILE_HIDE_BRANCH = Registry.LocalMachine;
                FILE_HIDE_SUBKEY_NAME = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Control Panel\don't load";
            }
            else {
                FILE_HIDE_GLOBAL_MODE = false;
                FILE_HIDE_BRANCH = Registry.CurrentUser;
                FILE_HIDE_SUBKEY_NAME = @"Control Panel\don't load";
            }
        }

        public void AddRegistryKey(RegistryKey branchKey, String subKeyName) {
            if (branchKey != null) {
                // The key is opened read-only, and a missing subkey adds nothing. Each value name
                // becomes one item, even if another branch holds the same name.
                RegistryKey key = branchKey.OpenSubKey(subKeyName);
                if (key != null) {
                    String[] names = key.GetValueNames();
                    foreach (String valueName in names) {
                        FileHideItem item = new FileHideItem(branchKey, subKeyName, valueName);
                        Add(item);
                    }
                    key.Close();
                }
            }
        }

        public bool Contains(String valueName) {
            valueName = valueName.ToLower();
            foreach (FileHideItem item in this) {
                if (item.ValueName.ToLower().Equals(valueName)) {
                    return true;
                }
            }
            return false;
        }

        public void Create(String valueName) {
            // A missing subkey is created and then reopened writable, because the handle
            // CreateSubKey returns is closed at once.
            RegistryKey key = FILE_HIDE_BRANCH.OpenSubKey(FILE_HIDE_SUBKEY_NAME, true);
            if (key == null) {
                FILE_HIDE_BRANCH.CreateSubKey(FILE_HIDE_SUBKEY_NAME).Close();
                key = FILE_HIDE_BRANCH.OpenSubKey(FILE_HIDE_SUBKEY_NAME, true);
            }
            key.SetValue(valueName, FILE_HIDE_VALUE);
            key.Close();

            // The item is appended without checking Contains, so adding a name twice leaves two
            // items, and Delete clears both.
            FileHideItem item = new FileHideItem(FILE_HIDE_BRANCH, FILE_HIDE_SUBKEY_NAME, valueName);
            Add(item);
        }

        public void Delete(String valueName) {
            valueName = valueName.ToLower();
            // Each item matching the name, ignoring case, has its value removed from its own
            // branch and subkey. A value that is already gone is skipped by the GetValue check.
            foreach (FileHideItem item in this) {
                if (item.ValueName.ToLower().Equals(valueName)) {
                    RegistryKey key = item.BranchKey.OpenSubKey(item.SubKeyName, true);
                    if (key != null) {
                        if (key.GetValue(item.ValueName) != null) {
                            key.DeleteValue(item.ValueName);
                        }
                        key.Close();
                    }

                }
            }
            // Items are removed after the loop, because changing the list while enumerating it
            // would throw.
            RemoveAll(i => i.ValueName.ToLower().Equals(valueName));
        }
    }
}
