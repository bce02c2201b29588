using System.Windows.Forms;

namespace ApplicationLauncher.App
{
    /// <summary>
    /// The splash's log window: shows the latest log text over the splash's bottom edge.
    /// </summary>
    public partial class Vision3DLoaderLoger : Form
    {
        public Vision3DLoaderLoger()
        {
            InitializeComponent();
        }

        public void SetText(string txt)
        {
            loger.Text = txt;
        }

        public void CloseLogger()
        {
            // Called from another thread, so the close runs on the thread that shows this window.
            if (this.InvokeRequired)
                this.Invoke(new MethodInvoker(Close));
            else
                Close();
        }
    }
}
