using System;
using System.IO;

namespace visualControls {
    /// <summary>
    /// A .cpl file applet, hidden by writing its file name into the "don't load" key.
    /// </summary>
    class FileApplet : Applet {

        private FileInfo _file;
        private FileHideList _fileHideList;

        public FileApplet(FileInfo file, bool status, FileHideList fileHideList, String name, String description) {
            File = file;
            Status = status;
            FileHideList = fileHideList;
            Name = name;
            Description = description;
        }

        public FileInfo File {
            get { return _file; }
            private set { _file = value; }
        }

        private FileHideList FileHideList {
            get { return _fileHideList; }
            set { _fileHideList = value; }
        }

        /// <summary>
        /// Acts only when a change is needed, as NamespaceApplet does.
        /// </summary>
        public override void Enable() {
            if (!Status) {
                FileHideList.Delete(File.Name);
                Status = true;
            }
        }

        public override void Disable() {
            if (Status) {
                FileHideList.Create(File.Name);
                Status = false;
            }
        }
    }
}
