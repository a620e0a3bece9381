// Stand-in for stk5.exe, the 3D viewer that jp.sytelio.stk starts (a renderer, not rebuilt):
// a window that lists the arguments it was started with and stays until it is closed.
using System;
using System.Windows.Forms;

class Stk5
{
	[STAThread]
	static void Main(string[] args)
	{
		Console.WriteLine("stk5 " + string.Join(" ", args));
		ListBox list = new ListBox();
		list.Dock = DockStyle.Fill;
		list.Items.AddRange(args);
		Form form = new Form();
		form.Text = "stk5";
		form.Controls.Add(list);
		Application.Run(form);
	}
}
