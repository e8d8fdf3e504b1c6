/*
 * Reads an optional address and port from the command line, builds the Connection from them and
 * runs the window, which starts the player once it is shown.
 */
using System;
using System.Net;
using System.Windows.Forms;

namespace ElleVan
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application: ElleVan.exe [address [port]].
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Connection connection;
            // With no arguments the Connection's own defaults apply, and any arguments past the
            // second are ignored; a malformed address or port makes Parse throw before any window
            // opens.
            if (args.Length == 0)
                connection = new Connection();
            else if (args.Length == 1)
                connection = new Connection(IPAddress.Parse(args[0]));
            else
                connection = new Connection(IPAddress.Parse(args[0]), int.Parse(args[1]));

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1(connection));
        }
    }
}
