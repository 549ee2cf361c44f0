/*
 * Holds a description text with a flag marking it as encoded; the text getter returns an empty
 * string when the stored text is null.
 */
namespace PrinoVex.Read.LDIF
{
    public class LDIFContactDescription
    {
        private string text;
        private bool encoded;

        public LDIFContactDescription()
        {
            text = string.Empty;
            encoded = false;
        }

        public string Text
        {
            get { return text ?? ""; }
            set { text = value; }
        }

        public bool IsEncoded
        {
            get { return encoded; }
            set { if (value) encoded = true; else encoded = false; }
        }
    }
}
