/*
 * Gathers into one object the values a single worker needs: two PDF paths, creation parameters, an
 * open file stream, an attachment name and an event.
 */
using System.Threading;
using System.IO;
using TORTEZA.Writer;

namespace PDFWriter
{
    class ThreadParam
    {
        public string strPDFPath;
        public string strFinalPDFPath;
        public CreateParams p_objParam;
        public FileStream f_objStram;
        public string AttachName;
        public ManualResetEvent Event;
        public ThreadParam()
        {
        }
    }
}
