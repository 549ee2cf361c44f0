namespace TORTEZA.Writer.SysWriterCommon
{
    /// <summary>
    /// Where a Bates number, date stamp or watermark goes on a page: the settings dialog's names and the PDF writer's.
    /// </summary>
    public enum Position
    {
        TopLeft, TopMiddle, TopRight, BottomLeft, BottomMiddle, BottomRight,
        BottomCenter, FooterLeft, FooterCenter, FooterRight,
        topLeft, topCenter, topRight, midLeft, midCenter, midRight, bottomLeft, bottomCenter, bottomRight
    }
}
