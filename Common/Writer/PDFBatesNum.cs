namespace TORTEZA.Writer.SysWriterCommon
{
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
