/*
 * Starts the program by running MainForm's message loop on the single-threaded apartment thread
 * that Windows Forms requires.
 */
using System;
using System.Windows.Forms;

namespace SiteAnalyzerAdapter
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new MainForm());
		}
	}
}
