/*
 * Gives a form the layered extended style and draws its whole content from a 32-bit ARGB bitmap
 * with UpdateLayeredWindow, so each pixel's alpha decides how much of the window shows. SetBitmap
 * selects a GDI copy of the bitmap into a memory device context compatible with the screen and
 * pushes it at the form's current position. It then restores the old selection and releases the
 * handles it made.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CalraRio.Wins.Forms
{
    /// <summary>
    /// 透明窗体
    /// </summary> 
    public class TransparencyForm : Form
    {
        protected override CreateParams CreateParams
        {
            get
            {
                const int WS_EX_LAYERED = 0x00080000;
                CreateParams createParams = base.CreateParams;
                // Adds WS_EX_LAYERED to the styles the base form sets; this is read when the
                // window handle is created.
                createParams.ExStyle |= WS_EX_LAYERED;
                return createParams;
            }
        }

        /// <summary>
        /// 使用源图像的alpha通道设置窗体的显示内容
        /// </summary>
        /// <param name="bitmap">源图像，必须是32位ARGB格式的图像</param>
        /// <param name="opacity">不透明度，0～255</param>
        public void SetBitmap(Bitmap bitmap, byte opacity)
        {
            // Other formats throw before any GDI handle is taken.
            if (bitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppArgb)
            {
                throw new ApplicationException("位图必须是32位包含alpha 通道");
            }

            IntPtr screenDc = _Win32.GetDC(IntPtr.Zero);
            IntPtr memDc = _Win32.CreateCompatibleDC(screenDc);
            IntPtr hBitmap = IntPtr.Zero;
            IntPtr hOldBitmap = IntPtr.Zero;

            try
            {
                hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
                hOldBitmap = _Win32.SelectObject(memDc, hBitmap);

                _Win32.Size size = new _Win32.Size(bitmap.Width, bitmap.Height);
                _Win32.Point pointSource = new _Win32.Point(0, 0);
                _Win32.Point topPos = new _Win32.Point(Left, Top);
                _Win32.BLENDFUNCTION blend = new _Win32.BLENDFUNCTION();
                blend.BlendOp = _Win32.AC_SRC_OVER;
                blend.BlendFlags = 0;
                // opacity scales the per-pixel alpha: 255 keeps it unchanged, 128 halves it.
                blend.SourceConstantAlpha = opacity;
                blend.AlphaFormat = _Win32.AC_SRC_ALPHA;

                // Reading Handle creates the window if needed, so the layered style above is in
                // place first.
                _Win32.UpdateLayeredWindow(Handle, screenDc, ref topPos, ref size, memDc, ref pointSource, 0, ref blend, _Win32.ULW_ALPHA);
            }
            finally
            {
                _Win32.ReleaseDC(IntPtr.Zero, screenDc);
                // Restores the previous selection before deleting the bitmap, because a bitmap
                // still selected into a DC should not be deleted.
                if (hBitmap != IntPtr.Zero)
                {
                    _Win32.SelectObject(memDc, hOldBitmap);
                    _Win32.DeleteObject(hBitmap);
                }
                _Win32.DeleteDC(memDc);
            }
        }
    }
}
