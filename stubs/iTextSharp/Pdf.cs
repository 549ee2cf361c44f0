// Replacement for iTextSharp 5.x (not served): the iTextSharp.text.pdf names the PDF writer calls, handed on to
// iTextSharp.LGPLv2.Core (the served port of iTextSharp 4.1.6, extern alias itext4).
extern alias itext4;
using System;
using System.Collections.Generic;
using System.IO;
using P = itext4::iTextSharp.text;
using PP = itext4::iTextSharp.text.pdf;

namespace iTextSharp.text.pdf
{
    public class PdfPTable : PP.PdfPTable, IElement
    {
        public PdfPTable(int p_iColumns) : base(p_iColumns) { }
    }

    public class PdfPCell : PP.PdfPCell, IElement
    {
        public PdfPCell() { }
        public PdfPCell(Phrase p_objPhrase) : base(p_objPhrase) { }

        public void AddElement(IElement p_objElement)
        {
            base.AddElement(PortElement.Of(p_objElement));
        }
    }

    public class PdfGState : PP.PdfGState { }

    public class PdfWriter : IDisposable
    {
        internal PP.PdfWriter Inner;

        public static PdfWriter GetInstance(Document p_objDocument, Stream p_objStream)
        {
            return new PdfWriter { Inner = PP.PdfWriter.GetInstance(p_objDocument, p_objStream) };
        }

        public PdfContentByte DirectContent { get { return new PdfContentByte(Inner.DirectContent); } }

        public PdfImportedPage GetImportedPage(PdfReader p_objReader, int p_iPage)
        {
            return new PdfImportedPage(Inner.GetImportedPage(p_objReader, p_iPage));
        }

        public void AddFileAttachment(string p_strDescription, byte[] p_byteFile, string p_strFilePath, string p_strFileDisplay)
        {
            // 5.x reads no path when the bytes are given; the port refuses a null one even then
            Inner.AddFileAttachment(p_strDescription, p_byteFile, p_strFilePath ?? (p_byteFile != null ? p_strFileDisplay : null), p_strFileDisplay);
        }

        public void Close() { Inner.Close(); }
        public void Dispose() { }
    }

    /// <summary>Copies whole documents page by page (the port has no AddDocument).</summary>
    public class PdfCopy : IDisposable
    {
        private PP.PdfCopy m_objCopy;

        public PdfCopy(Document p_objDocument, Stream p_objStream)
        {
            m_objCopy = new PP.PdfCopy(p_objDocument, p_objStream);
        }

        public void AddDocument(PdfReader p_objReader)
        {
            for (int i = 1; i <= p_objReader.NumberOfPages; i++)
                m_objCopy.AddPage(m_objCopy.GetImportedPage(p_objReader, i));
        }

        public void FreeReader(PdfReader p_objReader) { m_objCopy.FreeReader(p_objReader); }
        public void Close() { m_objCopy.Close(); }
        public void Dispose() { }
    }

    public class PdfReader : PP.PdfReader, IDisposable
    {
        public PdfReader(string p_strPath) : base(p_strPath) { }

        public new Rectangle GetPageSize(int p_iPage) { return new Rectangle(base.GetPageSize(p_iPage)); }
        public new Rectangle GetPageSizeWithRotation(int p_iPage) { return new Rectangle(base.GetPageSizeWithRotation(p_iPage)); }
        public new PdfDictionary Catalog { get { return (PdfDictionary)PdfObject.Of(base.Catalog); } }

        public static PdfObject GetPdfObject(PdfObject p_objObject)
        {
            return PdfObject.Of(PP.PdfReader.GetPdfObject(p_objObject.Inner));
        }

        public static byte[] GetStreamBytes(PRStream p_objStream)
        {
            return PP.PdfReader.GetStreamBytes((PP.PrStream)p_objStream.Inner);
        }

        /// <summary>
        /// Does nothing, unlike iTextSharp 5.x, whose PdfReader.Dispose closes the reader, so here
        /// the file stays open until Close is called.
        /// </summary>
        public void Dispose() { }
    }

    public class PdfStamper : IDisposable
    {
        private PP.PdfStamper m_objStamper;

        public PdfStamper(PdfReader p_objReader, Stream p_objStream)
        {
            m_objStamper = new PP.PdfStamper(p_objReader, p_objStream);
        }

        public bool FormFlattening { set { m_objStamper.FormFlattening = value; } }
        public PdfWriter Writer { get { return new PdfWriter { Inner = m_objStamper.Writer }; } }

        public PdfContentByte GetOverContent(int p_iPage) { return new PdfContentByte(m_objStamper.GetOverContent(p_iPage)); }

        public void AddFileAttachment(string p_strDescription, PdfFileSpecification p_objSpec)
        {
            m_objStamper.AddFileAttachment(p_strDescription, p_objSpec.Inner);
        }

        public void Close() { m_objStamper.Close(); }
        public void Dispose() { Close(); }
    }

    public class PdfFileSpecification
    {
        internal PP.PdfFileSpecification Inner;

        public static PdfFileSpecification FileEmbedded(PdfWriter p_objWriter, string p_strFilePath, string p_strFileDisplay, byte[] p_byteFile)
        {
            return new PdfFileSpecification { Inner = PP.PdfFileSpecification.FileEmbedded(p_objWriter.Inner, p_strFilePath, p_strFileDisplay, p_byteFile) };
        }
    }

    public class PdfTemplate
    {
        internal PP.PdfTemplate Inner;
        internal PdfTemplate(PP.PdfTemplate p_objInner) { Inner = p_objInner; }
    }

    public class PdfImportedPage : PdfTemplate
    {
        internal PdfImportedPage(PP.PdfImportedPage p_objInner) : base(p_objInner) { }
    }

    public class BaseFont
    {
        internal PP.BaseFont Inner;

        public static BaseFont CreateFont(string p_strName, string p_strEncoding, bool p_blEmbedded)
        {
            return new BaseFont { Inner = PP.BaseFont.CreateFont(p_strName, p_strEncoding, p_blEmbedded) };
        }
    }

    public class PdfContentByte
    {
        private PP.PdfContentByte m_objContent;
        internal PdfContentByte(PP.PdfContentByte p_objContent) { m_objContent = p_objContent; }

        public void BeginText() { m_objContent.BeginText(); }
        public void EndText() { m_objContent.EndText(); }
        public void SetFontAndSize(BaseFont p_objFont, float p_fSize) { m_objContent.SetFontAndSize(p_objFont.Inner, p_fSize); }
        public void SetRGBColorFill(int r, int g, int b) { m_objContent.SetRgbColorFill(r, g, b); }
        public void SetTextMatrix(float x, float y) { m_objContent.SetTextMatrix(x, y); }
        public void ShowText(string p_strText) { m_objContent.ShowText(p_strText); }
        public void SetGState(PdfGState p_objState) { m_objContent.SetGState(p_objState); }
        public void AddImage(Image p_objImage) { m_objContent.AddImage(p_objImage.Inner); }

        public void AddTemplate(PdfTemplate p_objTemplate, float a, float b, float c, float d, float e, float f)
        {
            m_objContent.AddTemplate(p_objTemplate.Inner, a, b, c, d, e, f);
        }
    }

    /// <summary>A low-level PDF object of the port, typed as the 5.x names.</summary>
    public class PdfObject
    {
        internal PP.PdfObject Inner;

        internal static PdfObject Of(PP.PdfObject p_objInner)
        {
            if (p_objInner == null)
                return null;
            // Numbers, booleans and any other kind not listed are wrapped as a bare PdfObject,
            // whereas 5.x hands back such an object with its own type.
            PdfObject objWrapper = p_objInner is PP.PrStream ? new PRStream()
                : p_objInner is PP.PdfDictionary ? new PdfDictionary()
                : p_objInner is PP.PdfArray ? new PdfArray()
                : p_objInner is PP.PdfName ? new PdfName()
                : p_objInner is PP.PdfIndirectReference ? new PdfIndirectReference()
                : p_objInner is PP.PdfString ? new PdfString()
                : new PdfObject();
            objWrapper.Inner = p_objInner;
            return objWrapper;
        }

        public override string ToString() { return Inner.ToString(); }
    }

    public class PdfIndirectReference : PdfObject { }

    public class PdfString : PdfObject { }

    /// <summary>
    /// Equals and == are not overridden, so two wrappers of the same name, such as a key read from
    /// Keys and EF, compare unequal. In 5.x, PdfName compares by the name itself.
    /// </summary>
    public class PdfName : PdfObject
    {
        public static readonly PdfName NAMES = (PdfName)Of(PP.PdfName.Names);
        public static readonly PdfName EMBEDDEDFILES = (PdfName)Of(PP.PdfName.Embeddedfiles);
        public static readonly PdfName EF = (PdfName)Of(PP.PdfName.EF);
    }

    public class PdfDictionary : PdfObject
    {
        private PP.PdfDictionary Dict { get { return (PP.PdfDictionary)Inner; } }

        public PdfDictionary GetAsDict(PdfName p_objKey) { return (PdfDictionary)Of(Dict.GetAsDict((PP.PdfName)p_objKey.Inner)); }
        public PdfArray GetAsArray(PdfName p_objKey) { return (PdfArray)Of(Dict.GetAsArray((PP.PdfName)p_objKey.Inner)); }
        public PdfString GetAsString(PdfName p_objKey) { return (PdfString)Of(Dict.GetAsString((PP.PdfName)p_objKey.Inner)); }
        public PdfIndirectReference GetAsIndirectObject(PdfName p_objKey) { return (PdfIndirectReference)Of(Dict.GetAsIndirectObject((PP.PdfName)p_objKey.Inner)); }

        /// <summary>
        /// Each read builds a new list of new wrappers, not the live key collection that 5.x
        /// returns, so removing keys from the dictionary while looping over this list does not
        /// break the loop.
        /// </summary>
        public ICollection<PdfName> Keys
        {
            get
            {
                List<PdfName> objKeys = new List<PdfName>();
                foreach (PP.PdfName objKey in Dict.Keys)
                    objKeys.Add((PdfName)Of(objKey));
                return objKeys;
            }
        }

        public void Clear()
        {
            foreach (PP.PdfName objKey in new List<PP.PdfName>(Dict.Keys))
                Dict.Remove(objKey);
        }
    }

    public class PRStream : PdfDictionary { }

    public class PdfArray : PdfObject
    {
        public int Size { get { return ((PP.PdfArray)Inner).Size; } }
        public PdfDictionary GetAsDict(int p_iIndex) { return (PdfDictionary)Of(((PP.PdfArray)Inner).GetAsDict(p_iIndex)); }
    }
}
