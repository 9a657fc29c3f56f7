/*
 * Entry point: enables visual styles, then runs the main game window until it closes.
 */
using System;
using System.Windows.Forms;

namespace ElosGame
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点，运行游戏主窗口
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
