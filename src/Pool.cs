/*
 * Gathers applets from namespace subkeys, registry file lists and folder scans into one list,
 * filtered through the blacklist and hiding list given at construction. Namespace subkeys become
 * NamespaceApplet or TwinNamespaceApplet objects and start disabled when prefixed with "VCD ".
 * Existing .cpl files become FileApplet objects and start disabled when their name is in the
 * hiding list. Files are deduplicated by name across all calls, so the first source that lists a
 * name wins. Namespaces are deduplicated only when doubles is false, and only against twin
 * applets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;

namespace visualControls {
  class Pool {
    private List<Applet> _applets;
    private BlackList _blackList;
    private FileHideList _fileHideList;

    public Pool(BlackList blackList, FileHideList fileHideList) {
      Applets = new List<Applet>();
      BlackList = blackList;
      FileHideList = fileHideList;
    }

    public List<Applet> Applets {
      get { return _applets; }
      private set { _applets = value; }
    }

    private BlackList BlackList {
      get { return _blackList; }
      set { _blackList = value; }
    }

    private FileHideList FileHideList {
      get { return _fileHideList; }
      set { _fileHideList = value; }
    }

    public void AddNamespacesFromKey(RegistryKey key) {
      AddNamespacesFromKey(key, null, true, null);
    }

    public void AddNamespacesFromKey(RegistryKey key, RegistryKey twinKey, bool doubles, String nameSuffix) {
      if (key != null) {
        String[] subKeyNames = key.GetSubKeyNames();
        foreach (String keyName in subKeyNames) {
          // Blacklist and duplicate checks use the lowercased name without the prefix, so "VCD
          // Foo" and "Foo" count as the same entry.
          String pureKeyName = NamespaceApplet.GetPureKeyName(keyName).ToLower();
          if (BlackList.IndexOf(pureKeyName) < 0) {
            // Plain NamespaceApplet entries are not checked here, only twins.
            if (!doubles) {
              Boolean found = false;
              foreach (Applet a in _applets) {
                if (a is TwinNamespaceApplet) {
                  if (((NamespaceApplet)a).PureKeyName.ToLower().Equals(pureKeyName)) {
                    found = true;
                    break;
                  }
                }
              }
              if (found) {
                continue;
              }
            }
            RegistryKey subKey = key.OpenSubKey(keyName);
            Boolean status = true;
            if (keyName.IndexOf(NamespaceApplet.HIDE_TOKEN, StringComparison.OrdinalIgnoreCase) == 0) {
              status = false;
            }
            // The subkey's default value supplies the display name. A missing, empty or non-string
            // value falls back to the lowercased pure key name.
            String name = subKey.GetValue(String.Empty) as String;
            if (String.IsNullOrEmpty(name)) {
              name = pureKeyName;
            }
            if (!String.IsNullOrEmpty(nameSuffix)) {
              name += " " + nameSuffix;
            }
            NamespaceApplet namespaceApplet;
            if (twinKey == null) {
              namespaceApplet = new NamespaceApplet(subKey, status, name);
            }
            else {
              // The applet is disabled only when this subkey is prefixed and the twin has no
              // unprefixed match. The prefixed twin is looked up next, and if neither form exists
              // the twin stays null.
              RegistryKey twinSubKey = twinKey.OpenSubKey(pureKeyName);
              if (!status && twinSubKey == null) {
                status = false;
              }
              else {
                status = true;
              }
              if (twinSubKey == null) {
                twinSubKey = twinKey.OpenSubKey(NamespaceApplet.HIDE_TOKEN + pureKeyName);
              }
              namespaceApplet = new TwinNamespaceApplet(subKey, twinSubKey, status, name);
            }
            _applets.Add(namespaceApplet);
          }
        }
      }
    }

    public void AddFilesFromKey(RegistryKey key) {
      AddFilesFromKey(key, null);
    }

    public void AddFilesFromKey(RegistryKey key, String nameSuffix) {
      if (key != null) {
        String[] valueNames = key.GetValueNames();
        List<FileInfo> files = new List<FileInfo>();
        foreach (String valueName in valueNames) {
          // Non-string values are skipped. The path is not checked here, because AddFiles drops
          // files that do not exist.
          String path = key.GetValue(valueName) as String;
          if (path != null) {
            files.Add(new FileInfo(path));
          }
        }
        AddFiles(files, nameSuffix);
      }
    }

    public void AddFilesFromDirectory(String path) {
      AddFilesFromDirectory(path, null);
    }

    public void AddFilesFromDirectory(String path, String nameSuffix) {
      if (Directory.Exists(path)) {
        DirectoryInfo directory = new DirectoryInfo(path);
        // Only the folder itself is searched for .cpl files, not its subfolders.
        AddFiles(new List<FileInfo>(directory.GetFiles("*.cpl")), nameSuffix);
      }
    }

    private void AddFiles(List<FileInfo> files, String nameSuffix) {
      foreach (FileInfo file in files) {
        String fileName = file.Name.ToLower();
        // The blacklist is matched against the lowercased file name with its extension, such as
        // "foo.cpl".
        if ((BlackList.IndexOf(fileName) < 0) && File.Exists(file.FullName)) {
          Boolean found = false;
          foreach (Applet a in _applets) {
            if (a is FileApplet) {
              if (((FileApplet)a).File.Name.ToLower().Equals(fileName)) {
                found = true;
                break;
              }
            }
          }
          if (found) {
            continue;
          }

          Boolean status = true;
          if (FileHideList.Contains(fileName)) {
            status = false;
          }

          String name = String.Empty;
          // A failed read or a null FileDescription throws here. The exception is swallowed, and
          // the empty name then falls back to the lowercased file name.
          try {
            name = FileVersionInfo.GetVersionInfo(file.FullName).FileDescription.Trim();
          }
          catch {
          }
          if (name.Equals(String.Empty)) {
            name = fileName;
          }
          if (!String.IsNullOrEmpty(nameSuffix)) {
            name += " " + nameSuffix;
          }
          String description = String.Empty;
          try {
            // A failed read leaves the description as an empty string.
            description = FileVersionInfo.GetVersionInfo(file.FullName).CompanyName;
          }
          catch {
          }
          FileApplet fileApplet = new FileApplet(file, status, FileHideList, name, description);
          _applets.Add(fileApplet);
        }
      }
    }
  }
}
