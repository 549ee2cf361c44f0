using System.Windows.Forms;

namespace ExportModule.UserControls
{
    /// <summary>
    /// A user validation row: the form only names its type.
    /// </summary>
    public class UserValidationControl : UserControl
    {
    }
}
