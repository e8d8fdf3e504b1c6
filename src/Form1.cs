using System;
using System.Threading;
using System.Windows.Forms;

namespace ElleVan
{
    /// <summary>
    /// Shows the screen as the player sees it, its reasoning and a log. Player1 calls in from its
    /// own thread, so every change to a control is handed to the window's thread.
    /// </summary>
    public partial class Form1 : Form
    {
        //the log keeps only the newest lines, so it keeps up with a line every frame
        private const int MaxLogLines = 500;

        private Connection connection;

        public Form1(Connection connection)
        {
            InitializeComponent();
            this.connection = connection;
        }

        //the player is made and started once the window is on the screen
        private void Form1_Shown(object sender, EventArgs e)
        {
            Player1 player = new Player1(connection, "ElleVan", screenPanel.CreateGraphics(), this);
            Thread thread = new Thread(delegate()
            {
                player.Run();
                connection.Disconnect();
            });
            thread.IsBackground = true;
            thread.Start();
        }

        //copies the five boxes into the player's flags
        public void actBooleans(ref bool graphics, ref bool vectors, ref bool text, ref bool keys, ref bool target)
        {
            graphics = graphicsCheckBox.Checked;
            vectors = vectorsCheckBox.Checked;
            text = textCheckBox.Checked;
            keys = keysCheckBox.Checked;
            target = targetCheckBox.Checked;
        }

        public void addText(string line)
        {
            BeginInvoke((MethodInvoker)delegate()
            {
                logListBox.Items.Add(line);
                if (logListBox.Items.Count > MaxLogLines) logListBox.Items.RemoveAt(0);
                logListBox.TopIndex = logListBox.Items.Count - 1;
            });
        }

        public void actText(string frameNo)
        {
            BeginInvoke((MethodInvoker)delegate() { frameLabel.Text = "Frame: " + frameNo; });
        }

        //logs a skipped frame or a ping that was not echoed
        public void actText(string frameNo, string pingLag, string frameGap)
        {
            addText("Frame " + frameNo + ": ping lag " + pingLag + ", frame gap " + frameGap);
        }

        public void actAngle(string angle)
        {
            BeginInvoke((MethodInvoker)delegate() { angleLabel.Text = "Angle: " + angle; });
        }
    }
}
