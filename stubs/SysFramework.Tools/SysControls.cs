// Stand-in for SysFramework.Tools, the maker's WinForms control kit, which is not published:
// thin subclasses of the WinForms controls with only the members the Export Settings dialog uses.
using System;
using System.Windows.Forms;

namespace SysFramework.Tools
{
    public enum Choice { OK }

    public enum IconType { Error, Information }

    public static class SysUtil
    {
        /// <summary>
        /// Shows an alert; a test may hand in its own to answer without a window.
        /// </summary>
        public static Func<string, string, MessageBoxButtons, MessageBoxIcon, DialogResult> Show = MessageBox.Show;

        public static DialogResult ShowAlert(string p_strTitle, string p_strProduct, string p_strMessage, Choice p_choice, IconType p_icon)
        {
            return Show(p_strMessage, p_strTitle + p_strProduct, MessageBoxButtons.OK,
                        p_icon == IconType.Error ? MessageBoxIcon.Error : MessageBoxIcon.Information);
        }
    }
}

namespace SysFramework.Tools.SysPanel
{
    public class SysPanel : Panel
    {
        public enum MyEnum { Both }

        public bool IsCurledEdge { get; set; }
        public bool Movable { get; set; }
        public MyEnum PanelBorderColor { get; set; }

        public bool DoubleBuffer
        {
            get { return DoubleBuffered; }
            set { DoubleBuffered = value; }
        }
    }
}

namespace SysFramework.Tools.SysLabel
{
    public class SysLabel : Label
    {
        public bool Movable { get; set; }
    }
}

namespace SysFramework.Tools.SysButton
{
    public class SysButton : Button { }
}

namespace SysFramework.Tools.SysPictureBox
{
    public class SysPictureBox : PictureBox { }
}

namespace SysFramework.Tools.SysGroupBox
{
    public class SysGroupBox : GroupBox { }
}

namespace SysFramework.Tools.SysCheckBox
{
    public class SysCheckBox : CheckBox { }
}

namespace SysFramework.Tools.SysTableLayout
{
    public class SysTableLayoutPanel : TableLayoutPanel { }
}
