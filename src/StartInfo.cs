/*
 * Reads the command-line arguments once, in the static constructor. It skips the program path at
 * index zero and stores each argument trimmed and lowercased. Queries are normalized the same way,
 * so a switch matches one whole argument ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace visualControls {
  class StartInfo {
    private static List<string> _commandLineArguments;

    public static readonly string ENABLE_DEBUG_MODE;
    public static readonly string ENABLE_GLOBAL_MODE;
    public static readonly string DISABLE_BLACKLIST;

    static StartInfo() {
      ENABLE_DEBUG_MODE = "--enable-debug-mode";
      ENABLE_GLOBAL_MODE = "--enable-global-mode";
      DISABLE_BLACKLIST = "--disable-blacklist";
      CommandLineArguments = new List<string>();
      String[] args = Environment.GetCommandLineArgs();
      for (int i = 1; i < args.Length; i++) {
        CommandLineArguments.Add(args[i].Trim().ToLower());
      }
    }

    public static List<string> CommandLineArguments {
      get { return _commandLineArguments; }
      private set { _commandLineArguments = value; }
    }

    /// <summary>
    /// Builds the string from the normalized list, so the original casing and quoting are lost.
    /// </summary>
    public static String JoinedCommandLineArguments {
      get {
        return String.Join(" ", CommandLineArguments.ToArray());
      }
    }

    public static bool IsCommandLineArgument(string s) {
      return CommandLineArguments.Contains(s.Trim().ToLower());
    }
  }
}
