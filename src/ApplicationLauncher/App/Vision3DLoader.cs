/*
 * Shows a borderless splash window drawn from a per-pixel-alpha image, and opens a second log
 * window modally on top of it at a fixed offset. Other threads call SetText to post a line of
 * progress text. That text is marshalled onto the form's thread, and each call also hides the
 * owner window and re-shows this one. CloseDialog closes the log window and then this form. The
 * delegates both calls depend on are only created in the Shown handler, so before the form is
 * shown SetText changes no text and CloseDialog returns false.
 */
using CalraRio.Wins.Forms;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace ApplicationLauncher.App
{
    public partial class Vision3DLoader:TransparencyForm
    {
        public delegate void StringMethod(string arg);
        /// <summary>
        /// Set in the Shown handler; until then SetText skips the text update.
        /// </summary>
        StringMethod SetLogText;
        /// <summary>
        /// Also set in Shown; CloseDialog returns false while this is null.
        /// </summary>
        CloseMethod m_CloseMethod;
        Vision3DLoaderLoger log;

        /// <summary>
        /// Shows the window
        /// </summary>
        /// <param name="hwnd">Window handle</param>
        /// <param name="nCmdShow">Window show state</param>
        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        public static extern int ShowWindow(IntPtr hwnd, int nCmdShow);

        /// <summary>
        /// Window of the launched program; it is hidden on focus and on each SetText.
        /// </summary>
        IWin32Window OwnerWin;

        public Vision3DLoader(IWin32Window owner)
        {
            OwnerWin = owner;
            InitializeComponent();
            // Pushes the picture box image into the layered window at full opacity; SetBitmap
            // throws unless the image is 32-bit ARGB.
            SetBitmap((Bitmap)pictureBox1.Image, 255);
            log = new Vision3DLoaderLoger();
            this.GotFocus += Vision3DLoader_GotFocus;
            this.Shown += Vision3DLoader_Shown;
        }

        private void Vision3DLoader_GotFocus(object sender, EventArgs e)
        {
            // Show state 0 hides the owner window whenever this form gains focus.
            ShowWindow(OwnerWin.Handle, 0);
        }
        private void Vision3DLoader_Shown(object sender, EventArgs e)
        {
            SetLogText = new StringMethod(SetLog);
            m_CloseMethod = new CloseMethod(Close);
                       
            // Placed before it opens, as the modal call returns only after the log window closes.
            log.Location = this.Location + new Size(28, 450);
            log.ShowDialog(this);
        }

        /// <summary>
        /// Callable from any thread: Invoke runs SetLog on the form's thread and waits for it.
        /// Every exception is swallowed, so a caller never sees a failure.
        /// </summary>
        public void SetText(string txt)
        {
            if (this.Disposing)
                return;
            try
            {
                if (SetLogText != null)
                    this.Invoke(SetLogText, txt);
                // Hides the owner window (0) and shows this one (5) after each message.
                Vision3DLoader.ShowWindow(OwnerWin.Handle, 0);
                Vision3DLoader.ShowWindow(this.Handle, 5);
            }
            catch
            {

            }
        }

        internal bool CloseDialog()
        {
            if (m_CloseMethod != null)
            {
                log.CloseLogger();
                // Close goes through Invoke because callers come from other threads than the one
                // that owns the form.
                this.Invoke(this.m_CloseMethod);
                return true;
            }            
            return false;
        }

        private delegate void CloseMethod();

        private void SetLog(string txt)
        {
            // Recenters first so the log window's (28, 450) offset is taken from the new position.
            CenterToScreen();
            log.Location = this.Location + new Size(28, 450);
            log.SetText(txt);
            loger.Text = txt;
        }
    }
}
