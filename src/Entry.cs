/*
 * Runs the main window's message loop and logs its start and end.
 */
using System;
using System.Windows.Forms;

class Entry
{
  [STAThread]
  static void Main()
  {
    Application.EnableVisualStyles();
    Application.SetCompatibleTextRenderingDefault(false);

    Logger.Write("Launched");
    Application.Run(new Graphic.MainForm());
    Logger.Write("Terminated");
  }
}
