// Replacement for Itenso.Rtf (not served): an RTF document and its conversion to HTML, done by RtfPipe.
// Own code, with the types MessagingHelper (InterpretRtf) and the PDF writer name. The image listener of InterpretRtf
// (never called) converts no images: its ConvertedImages stays empty.
using System.Collections.Generic;

namespace Itenso.Rtf
{
    public interface IRtfGroup { }

    public interface IRtfDocument { }

    public interface IRtfInterpreterListener { }

    /// <summary>An RTF text, read as a group and as a document.</summary>
    internal class RtfDocument : IRtfDocument, IRtfGroup
    {
        internal readonly string Rtf;

        internal RtfDocument(string rtf)
        {
            Rtf = rtf;
        }
    }
}

namespace Itenso.Rtf.Support
{
    public static class RtfInterpreterTool
    {
        public static IRtfDocument BuildDoc(string rtfText)
        {
            return new RtfDocument(rtfText);
        }

        public static IRtfDocument BuildDoc(IRtfGroup rtfGroup, params IRtfInterpreterListener[] listeners)
        {
            return (RtfDocument)rtfGroup;
        }
    }
}

namespace Itenso.Rtf.Interpreter
{
    public class RtfInterpreterListenerFileLogger : IRtfInterpreterListener { }
}

namespace Itenso.Rtf.Converter.Image
{
    public interface IRtfVisualImageAdapter { }

    public interface IRtfConvertedImageInfo
    {
        string FileName { get; }
    }

    public class RtfImageConvertSettings
    {
        public RtfImageConvertSettings(IRtfVisualImageAdapter imageAdapter) { }

        public string ImagesPath { get; set; }
        public System.Drawing.Color? BackgroundColor { get; set; }
        public float ScaleExtension { get; set; }
    }

    public class RtfImageConverter : IRtfInterpreterListener
    {
        public RtfImageConverter(RtfImageConvertSettings settings)
        {
            ConvertedImages = new List<IRtfConvertedImageInfo>();
        }

        public IEnumerable<IRtfConvertedImageInfo> ConvertedImages { get; private set; }
    }
}

namespace Itenso.Rtf.Converter.Html
{
    public enum RtfHtmlConvertScope { None, All }

    public class RtfHtmlConvertSettings
    {
        public RtfHtmlConvertScope ConvertScope { get; set; }
    }

    public class RtfHtmlConverter
    {
        private readonly RtfDocument m_objDocument;

        public RtfHtmlConverter(IRtfDocument rtfDocument, RtfHtmlConvertSettings settings)
        {
            m_objDocument = (RtfDocument)rtfDocument;
        }

        /// <summary>The document as HTML.</summary>
        public string Convert()
        {
            return RtfPipe.Rtf.ToHtml(m_objDocument.Rtf);
        }
    }
}
