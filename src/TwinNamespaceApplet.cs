/*
 * Adds a second registry key to a namespace applet. NamespaceApplet renames this twin alongside
 * the main key whenever the twin is not null.
 */
using System;
using Microsoft.Win32;

namespace visualControls {
    class TwinNamespaceApplet : NamespaceApplet {
        protected RegistryKey _twinKey;

        public TwinNamespaceApplet(RegistryKey registryKey, RegistryKey twinKey, bool status, String name)
            : base(registryKey, status, name) {
            TwinKey = twinKey;
        }

        public RegistryKey TwinKey {
            get { return _twinKey; }
            set { _twinKey = value; }
        }
    }
}
