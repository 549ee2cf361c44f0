namespace TORTEZA
{
    /// <summary>Settings of the RTF interpretation (images of an RTF body).</summary>
    public class ProgramSettings
    {
        public bool SaveImage { get; set; }
        public string DestinationDirectory { get; set; }
        public System.Drawing.Color? ImageBackgroundColor { get; set; }
        public bool ExtendedImageScale { get; set; }
    }
}
