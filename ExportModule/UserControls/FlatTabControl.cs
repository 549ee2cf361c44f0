using System.Drawing;
using System.Windows.Forms;

namespace ExportModule.UserControls
{
    public enum TabPageStyle { Normal, Flat }

    /// <summary>
    /// The settings' tab control: flat tabs when TabPagesStyle is Flat.
    /// </summary>
    public class FlatTabControl : TabControl
    {
        public Color myBackColor { get; set; }

        public TabPageStyle TabPagesStyle
        {
            // The style is kept in Appearance rather than a field, so a Buttons appearance reads
            // back as Normal.
            get { return Appearance == TabAppearance.FlatButtons ? TabPageStyle.Flat : TabPageStyle.Normal; }
            set { Appearance = value == TabPageStyle.Flat ? TabAppearance.FlatButtons : TabAppearance.Normal; }
        }
    }
}
