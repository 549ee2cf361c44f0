/*
 * Settings passed to GetOptionStringForPDFFormat: the flags choose which message parts and images
 * appear, and the strings give the conversion format, page size, orientation and margins.
 */
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using System.Runtime.CompilerServices;

namespace PDFWriter
{
    internal class OptionStringParams
    {
        /// <summary>
        /// Strings start empty, not null, so GetOptionStringForPDFFormat falls back to Landscape
        /// and A4 and leaves margins out; flags default to false, so every switch is emitted in its
        /// ":off" form.
        /// </summary>
        public OptionStringParams()
        {
            this.ConversionFormat = string.Empty;
            this.Page_Size = string.Empty;
            this.Page_Orientation = string.Empty;
            this.Top_Margin = string.Empty;
            this.Bottom_Margin = string.Empty;
            this.Left_Margin = string.Empty;
            this.Right_Margin = string.Empty;
        }

        internal bool ShowSender;

        internal bool ShowReceiver;

        internal bool ShowCC;

        internal bool ShowSubject;

        internal bool ShowDate;

        internal bool ShowAttachment;

        internal bool ShowImages;

        internal bool ShowRfcHeaders;

        internal bool CreateSeperateFoldForAttach;

        internal string ConversionFormat;

        internal string Page_Size;

        internal string Page_Orientation;

        internal string Top_Margin;

        internal string Bottom_Margin;

        internal string Left_Margin;

        internal string Right_Margin;

    }
}
