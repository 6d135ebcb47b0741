/*
 * Collects trimmed, lowercased names from newline-separated text for exact-match exclusion
 * lookups, skipping blank lines and any line that contains "//".
 */
using System;
using System.Collections.Generic;

namespace visualControls {
    class BlackList : List<String> {
        public void AddLines(String s) {
            foreach (string line in s.Split(new String[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)) {
                if (line.IndexOf("//") < 0) {
                    Add(line.Trim().ToLower());
                }
            }
        }
    }
}
