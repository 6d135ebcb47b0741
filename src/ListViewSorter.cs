/*
 * Orders list view items by their Text, using the culture-sensitive, case-sensitive
 * String.Compare.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace visualControls {
    class ListViewSorter : Comparer<ListViewItem> {
        public override int Compare(ListViewItem x, ListViewItem y) {
            return String.Compare(x.Text, y.Text);
        }
    }
}
