/*
 * Represents a control panel namespace entry whose enabled state is encoded in its registry subkey
 * name: a leading "VCD " marks it disabled. Enabling or disabling renames the subkey by copying it
 * under the prefixed or unprefixed name and deleting the original. The applet then holds the new
 * handle. For twin applets the twin key is renamed the same way.
 */
using System;
using Microsoft.Win32;

namespace visualControls {
    class NamespaceApplet : Applet {

        /// <summary>
        /// The token is matched ignoring case and only at the start of a name, and its trailing
        /// space is part of the match.
        /// </summary>
        public static readonly String HIDE_TOKEN = "VCD ";
        protected RegistryKey _key;

        public NamespaceApplet(RegistryKey registryKey, bool status, String name)
            : base() {
            Key = registryKey;
            Status = status;
            Name = name;
            Description = String.Empty;
        }

        public NamespaceApplet(RegistryKey registryKey, bool status, String name, String description)
            : this(registryKey, status, name) {
            Description = description;
        }

        public RegistryKey Key {
            get { return _key; }
            protected set { _key = value; }
        }

        public static String GetPureKeyName(String name) {
            // "VCD Foo" and "vcd Foo" both give "Foo", while "xVCD Foo" is returned unchanged.
            if (name.IndexOf(HIDE_TOKEN, StringComparison.OrdinalIgnoreCase) == 0) {
                return name.Substring(HIDE_TOKEN.Length);
            }
            return name;
        }

        public static String GetPureKeyName(RegistryKey key) {
            return GetPureKeyName(RegistryTools.GetLeastSignificantSubKey(key));
        }

        public String PureKeyName {
            get { return GetPureKeyName(Key); }
        }

        private static RegistryKey ToggleNamespace(RegistryKey key, bool status) {
            String leastSignificantSubKeyName = RegistryTools.GetLeastSignificantSubKey(key);
            int index = leastSignificantSubKeyName.IndexOf(HIDE_TOKEN, StringComparison.OrdinalIgnoreCase);
            // A rename happens only when the state really changes, that is when enabling a
            // prefixed key or disabling an unprefixed one. Otherwise the same open handle is
            // returned.
            if (((status) && (index == 0)) || ((!status) && (index < 0))) {
                // The parent is opened writable because the rename creates one sibling subkey and
                // deletes another.
                RegistryKey parentKey = RegistryTools.GetParentKey(key, true);
                RegistryKey destinationKey;
                if (status) {
                    destinationKey = parentKey.CreateSubKey(GetPureKeyName(leastSignificantSubKeyName));
                }
                else {
                    destinationKey = parentKey.CreateSubKey(HIDE_TOKEN + leastSignificantSubKeyName);
                }
                // The returned key replaces the caller's handle, which is closed, because the old key
                // is deleted by the rename.
                RegistryTools.RenameSubKey(parentKey, leastSignificantSubKeyName, destinationKey);
                parentKey.Close();
                key.Close();
                return destinationKey;
            }
            return key;
        }

        private void Toggle(bool status) {
            Key = ToggleNamespace(_key, status);
            // A twin whose key is null is left alone. Status is set only after both renames, so an
            // exception during either one leaves the old status in place.
            if (this is TwinNamespaceApplet) {
                TwinNamespaceApplet namespaceApplet = (TwinNamespaceApplet)this;
                if (namespaceApplet.TwinKey != null) {
                    namespaceApplet.TwinKey = ToggleNamespace(namespaceApplet.TwinKey, status);
                }
            }
            Status = status;
        }

        public override void Enable() {
            Toggle(true);
        }

        public override void Disable() {
            Toggle(false);
        }
    }
}
