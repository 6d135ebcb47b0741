/*
 * Builds the main window: the title gets the version and suffixes for global mode and
 * administrator rights, then each applet from Inter becomes one list row that carries the applet
 * in its Tag. Selecting a row sets the button caption from that applet's Status; clicking it calls
 * Disable or Enable, shows any error in a message box, then recolors the row and re-labels the
 * button.
 */
using System;
using System.Drawing;
using System.Security;
using System.Security.Principal;
using System.Windows.Forms;
using visualControls.Properties;

namespace visualControls {
  /// <summary>
  /// The main window: one row per applet, and one button that hides or shows the selected one.
  /// </summary>
  partial class Form1 : Form {
    public Form1() {
      InitializeComponent();
      Text = "visualControls " + Inter.PROGRAM_VERSION_STRING;
      if (FileHideList.FILE_HIDE_GLOBAL_MODE) {
        Text += " " + Resources.globalModeSuffix;
      }
      if (new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator)) {
        Text += " " + Resources.adminSuffix;
      }
      Icon = Resources.de;
      toggleButton.Text = Resources.disable;

      // If Inter cannot be built, a message is shown and the list stays empty, so the button has
      // no row to act on.
      Inter inter;
      try {
        inter = new Inter();
      }
      catch {
        MessageBox.Show(Resources.appletListError);
        return;
      }
      appletListView.ListViewItemSorter = new ListViewSorter();
      foreach (Applet applet in inter.Pool.Applets) {
        String description = String.IsNullOrEmpty(applet.Description) ? Resources.notDefined : applet.Description;
        ListViewItem item = new ListViewItem(new String[] { applet.Name, description });
        // Rows reach their applet only through Tag; the handlers cast it back.
        item.Tag = applet;
        UpdateItem(item);
        appletListView.Items.Add(item);
      }
    }

    /// <summary>
    /// Hidden applets are shown in gray.
    /// </summary>
    private static void UpdateItem(ListViewItem item) {
      item.ForeColor = ((Applet)item.Tag).Status ? SystemColors.WindowText : SystemColors.GrayText;
    }

    private void UpdateButton() {
      if (appletListView.SelectedItems.Count > 0) {
        toggleButton.Text = ((Applet)appletListView.SelectedItems[0].Tag).Status ? Resources.disable : Resources.enable;
      }
    }

    private void appletListView_SelectedIndexChanged(object sender, EventArgs e) {
      UpdateButton();
    }

    private void toggleButton_Click(object sender, EventArgs e) {
      if (appletListView.SelectedItems.Count == 0) {
        return;
      }
      ListViewItem item = appletListView.SelectedItems[0];
      Applet applet = (Applet)item.Tag;
      try {
        if (applet.Status) {
          applet.Disable();
        }
        else {
          applet.Enable();
        }
      }
      catch (Exception ex) {
        // Access errors get a message chosen by applet kind: accessDenied for file applets,
        // questionPrivilegesNeeded for the rest.
        if ((ex is UnauthorizedAccessException) || (ex is SecurityException)) {
          MessageBox.Show(applet is FileApplet ? Resources.accessDenied : Resources.questionPrivilegesNeeded);
        }
        else {
          MessageBox.Show(String.Format(Resources.commonError, ex.Message));
        }
      }
      // Refreshed after failures too, so row and caption follow whatever Status the applet kept.
      UpdateItem(item);
      UpdateButton();
    }
  }
}
