/*
 * Builds a fixed-size dialog with two lines of text, the product name and then its version from
 * Application, and an OK button that closes it when it is shown with ShowDialog.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Graphic
{
  /// <summary>
  /// Shows the product name and version.
  /// </summary>
  public class AboutDialog : Form
  {
    public AboutDialog()
    {
      // The label is 40 pixels high so that the newline leaves room for the version line.
      var labelProduct = new Label
      {
        Location = new Point(10, 10),
        Size = new Size(260, 40),
        Text = Application.ProductName + "\nVersion " + Application.ProductVersion,
      };
      var btnOK = new Button
      {
        DialogResult = DialogResult.OK,
        Location = new Point(100, 60),
        Size = new Size(80, 25),
        Text = "OK",
      };

      Controls.Add(labelProduct);
      Controls.Add(btnOK);
      // Makes Enter press OK.
      AcceptButton = btnOK;
      ClientSize = new Size(280, 95);
      Font = new Font("Tahoma", 8F);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      Text = "About " + Application.ProductName;
    }
  }
}
