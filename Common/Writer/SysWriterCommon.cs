namespace TORTEZA.Writer.SysWriterCommon
{
    /// <summary>
    /// Where a stamp goes on a page: the names part 001 writes for Bates numbers and date stamps,
    /// and those part 004 draws (Bates/footer positions, watermark positions).
    /// </summary>
    public enum Position
    {
        TopLeft, TopMiddle, TopRight, BottomLeft, BottomMiddle, BottomRight,
        BottomCenter, FooterLeft, FooterCenter, FooterRight,
        topLeft, topCenter, topRight, midLeft, midCenter, midRight, bottomLeft, bottomCenter, bottomRight
    }

    /// <summary>
    /// Bates numbering and date stamp of the exported PDF pages.
    /// </summary>
    public partial class PDFBatesNum
    {
        public string BatesStartNo;
        public string IncrementedBy;
        public string FontSize;
        public string _DateTimeFormat;
        public bool ChkDateTime;
        public Position _BatesNumberPosition;
        public Position _DateStampPosition;
    }
}
