using System;
using System.Drawing;
using System.Windows.Forms;

namespace PopupControl
{
    /// <summary>
    /// 以下拉窗口的形式显示一个控件，点击窗口以外的地方时自动关闭。
    /// </summary>
    public class Popup : ToolStripDropDown
    {
        private Control _content;
        private ToolStripControlHost _host;

        public Popup(Control content)
        {
            _content = content;
            this.AutoSize = false;
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
            this.Padding = Padding.Empty;
            this.Margin = Padding.Empty;
            // 下拉窗口用内容原来的字体，否则内容会改用 ToolStrip 的字体而撑出边界。
            this.Font = content.Font;
            // 透明的内容在下拉窗口中会透出 ToolStrip 的边框线，改用窗口底色。
            if (content.BackColor == Color.Transparent) content.BackColor = SystemColors.Window;
            _host = new ToolStripControlHost(content);
            _host.Padding = Padding.Empty;
            _host.Margin = Padding.Empty;
            _host.AutoSize = false;
            _host.Size = content.Size;
            this.Size = new Size(content.Width + 2, content.Height + 2);
            this.Items.Add(_host);
        }

        /// <summary>
        /// 在 control 的下方显示，宽度不小于 control。
        /// </summary>
        public void Show(Control control)
        {
            _content.Width = Math.Max(control.Width, _content.Width);
            _host.Size = _content.Size;
            this.Size = new Size(_content.Width + 2, _content.Height + 2);
            Show(control, new Point(0, control.Height));
            _content.Focus();
        }
    }
}
