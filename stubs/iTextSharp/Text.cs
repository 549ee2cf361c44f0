// Replacement for iTextSharp 5.x (not served): the iTextSharp.text names the PDF writer calls, handed on to
// iTextSharp.LGPLv2.Core (the served port of iTextSharp 4.1.6, extern alias itext4).
extern alias itext4;
using System.Collections.Generic;
using P = itext4::iTextSharp.text;

namespace iTextSharp
{
    internal static class Placeholder { }
}

namespace iTextSharp.text
{
    /// <summary>An element a Document or a cell takes.</summary>
    public interface IElement { }

    internal class PortElement : IElement
    {
        internal P.IElement Inner;
        internal PortElement(P.IElement p_objInner) { Inner = p_objInner; }

        internal static P.IElement Of(IElement p_objElement)
        {
            if (p_objElement is Image)
                return ((Image)p_objElement).Inner;
            if (p_objElement is PortElement)
                return ((PortElement)p_objElement).Inner;
            return (P.IElement)p_objElement;
        }
    }

    public class Element
    {
        public const int ALIGN_CENTER = P.Element.ALIGN_CENTER;
    }

    public class Rectangle : P.Rectangle
    {
        public Rectangle(P.Rectangle p_objRect) : base(p_objRect) { }
    }

    public static class PageSize
    {
        public static readonly Rectangle A3 = new Rectangle(P.PageSize.A3);
        public static readonly Rectangle A4 = new Rectangle(P.PageSize.A4);
        public static readonly Rectangle A5 = new Rectangle(P.PageSize.A5);
        public static readonly Rectangle B4 = new Rectangle(P.PageSize.B4);
        public static readonly Rectangle B5 = new Rectangle(P.PageSize.B5);
        public static readonly Rectangle LETTER = new Rectangle(P.PageSize.Letter);
        public static readonly Rectangle TABLOID = new Rectangle(P.PageSize.Tabloid);
        public static readonly Rectangle LEDGER = new Rectangle(P.PageSize.Ledger);
        public static readonly Rectangle LEGAL = new Rectangle(P.PageSize.Legal);
        public static readonly Rectangle EXECUTIVE = new Rectangle(P.PageSize.Executive);

        /// <summary>The page size of a 5.x name ("A4", "Letter"; any case), else what the port makes of it.</summary>
        public static Rectangle GetRectangle(string p_strName)
        {
            System.Reflection.FieldInfo objField = typeof(PageSize).GetField(p_strName.Trim().ToUpperInvariant());
            return objField != null ? (Rectangle)objField.GetValue(null) : new Rectangle(P.PageSize.GetRectangle(p_strName));
        }
    }

    public class Document : P.Document
    {
        public Document() { }
        public Document(Rectangle p_objPageSize) : base(p_objPageSize) { }
        public Document(Rectangle p_objPageSize, float l, float r, float t, float b) : base(p_objPageSize, l, r, t, b) { }

        public bool Add(IElement p_objElement)
        {
            return base.Add(PortElement.Of(p_objElement));
        }
    }

    public class Paragraph : P.Paragraph, IElement
    {
        public Paragraph(string p_strText) : base(p_strText) { }
    }

    public class Phrase : P.Phrase, IElement
    {
        public Phrase(string p_strText) : base(p_strText) { }
    }

    /// <summary>
    /// In iText 5 Image derives from Rectangle, but here it only wraps the port's image and
    /// forwards the members listed. Document.Add unwraps it through PortElement.Of.
    /// </summary>
    public class Image : IElement
    {
        public const int ALIGN_CENTER = P.Element.ALIGN_CENTER;
        internal P.Image Inner;

        public static Image GetInstance(string p_strPath)
        {
            return new Image { Inner = P.Image.GetInstance(p_strPath) };
        }

        public float Width { get { return Inner.Width; } }
        public float Height { get { return Inner.Height; } }
        public float PlainWidth { get { return Inner.PlainWidth; } }
        public float PlainHeight { get { return Inner.PlainHeight; } }
        public float ScaledWidth { get { return Inner.ScaledWidth; } }
        public float ScaledHeight { get { return Inner.ScaledHeight; } }
        public int Alignment { get { return Inner.Alignment; } set { Inner.Alignment = value; } }
        public void ScalePercent(float p) { Inner.ScalePercent(p); }
        public void ScaleToFit(float w, float h) { Inner.ScaleToFit(w, h); }
        public void SetAbsolutePosition(float x, float y) { Inner.SetAbsolutePosition(x, y); }
    }
}

namespace iTextSharp.text.html.simpleparser
{
    public class StyleSheet : P.html.simpleparser.StyleSheet { }

    public static class HTMLWorker
    {
        public static List<IElement> ParseToList(System.IO.TextReader p_objReader, StyleSheet p_objStyle)
        {
            List<IElement> objList = new List<IElement>();
            foreach (P.IElement objElement in P.html.simpleparser.HtmlWorker.ParseToList(p_objReader, p_objStyle))
                objList.Add(new PortElement(objElement));
            return objList;
        }
    }
}
