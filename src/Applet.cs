using System;

namespace visualControls {
    /// <summary>
    /// A Control Panel applet that can be shown (Status true) or hidden (Status false).
    /// </summary>
    abstract class Applet {

        private bool _status;
        private String _name;
        private String _description;

        public bool Status {
            get { return _status; }
            protected set { _status = value; }
        }
        public String Name {
            get { return _name; }
            protected set { _name = value; }
        }
        public String Description {
            get { return _description; }
            protected set { _description = value; }
        }

        public abstract void Enable();

        public abstract void Disable();
    }
}
