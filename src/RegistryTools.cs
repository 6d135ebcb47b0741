/*
 * Static helpers that rename a registry key by deep copy followed by deletion, and that derive a
 * key's parent and last path element from its full name. The copy recurses through every subkey,
 * opening each source read-only and creating each destination. Each value keeps its kind and its
 * unexpanded data. GetParentKey rebuilds the path as text from the name, so it recognizes only two
 * roots.
 */
using System;
using Microsoft.Win32;
using System.IO;

namespace visualControls {
    class RegistryTools {
        public static void RenameSubKey(RegistryKey parentKey, String subKeyName, RegistryKey destinationKey) {
            if (parentKey != null) {
                // If the subkey is missing, nothing is copied or deleted, although the caller has
                // already created the destination.
                RegistryKey subKey = parentKey.OpenSubKey(subKeyName);
                if (subKey != null) {
                    RegistryTools.CopyKey(subKey, destinationKey);
                    // The source tree is deleted only after the copy completes. If copying throws,
                    // the original stays in place.
                    parentKey.DeleteSubKeyTree(subKeyName);
                    subKey.Close();
                }
            }
        }

        public static void CopyKey(RegistryKey sourceKey, RegistryKey destinationKey) {
            RecurseCopyKey(sourceKey, destinationKey);
        }

        private static void RecurseCopyKey(RegistryKey sourceKey, RegistryKey destinationKey) {
            // The value kind and the unexpanded data are kept, so binary and expandable strings
            // survive the copy.
            Array.ForEach(sourceKey.GetValueNames(), s => destinationKey.SetValue(s, sourceKey.GetValue(s, null, RegistryValueOptions.DoNotExpandEnvironmentNames), sourceKey.GetValueKind(s)));
            Array.ForEach<String>(sourceKey.GetSubKeyNames(), s => {
                // Both handles are disposed after each level, so deep trees do not keep handles
                // open.
                using (RegistryKey sourceSubKey = sourceKey.OpenSubKey(s), destinationSubKey = destinationKey.CreateSubKey(s)) {
                    RecurseCopyKey(sourceSubKey, destinationSubKey);
                }
            });
        }

        /// <summary>
        /// Any root other than HKLM is treated as HKCU. For "HKEY_CURRENT_USER\A\B\C" this opens
        /// "A\B" under HKCU.
        /// </summary>
        public static RegistryKey GetParentKey(RegistryKey key, bool writable) {
            String[] elements = key.Name.TrimEnd('\\').Split('\\');
            if (elements.Length > 0) {
                RegistryKey root;
                if (elements[0].Equals(Registry.LocalMachine.Name)) {
                    root = Registry.LocalMachine;
                }
                else {
                    root = Registry.CurrentUser;
                }
                String subKeyName = String.Empty;
                // The loop skips the root at index 0 and the last element. For
                // "HKEY_LOCAL_MACHINE\A\B\C" it builds "A\B\", which is trimmed to "A\B".
                for (int i = 1; i < (elements.Length - 1); i++) {
                    subKeyName += elements[i] + '\\';
                }
                return root.OpenSubKey(subKeyName.TrimEnd('\\'), writable);
            }
            return null;
        }

        public static String GetLeastSignificantSubKey(RegistryKey key) {
            String[] elements = key.Name.TrimEnd('\\').Split('\\');
            if (elements.Length > 0) {
                // "HKEY_CURRENT_USER\A\B\" gives "B", because the trailing backslash is trimmed
                // first.
                return elements[elements.Length - 1];
            }
            return String.Empty;
        }
    }
}
