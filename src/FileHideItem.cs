/*
 * Records where one hiding entry lives in the registry: the branch key, the subkey path beneath it
 * and the value name. These three parts are what is needed later to reopen that key and delete the
 * value.
 */
using System;
using Microsoft.Win32;

namespace visualControls {
    class FileHideItem {

        private RegistryKey _branchKey;
        private String _subKeyName;
        private String _valueName;

        public FileHideItem(RegistryKey key, String subKeyName, String valueName) {
            BranchKey = key;
            SubKeyName = subKeyName;
            ValueName = valueName;
        }

        public RegistryKey BranchKey {
            get { return _branchKey; }
            set { _branchKey = value; }
        }
        public String SubKeyName {
            get { return _subKeyName; }
            set { _subKeyName = value; }
        }
        public String ValueName {
            get { return _valueName; }
            set { _valueName = value; }
        }
    }
}
