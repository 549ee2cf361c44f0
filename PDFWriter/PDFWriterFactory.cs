using System;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;

namespace PDFWriter
{
    public class PDFWriterFactory : IWriterFactory
    {
        /// <summary>
        /// Function to create instance of PDFWriter
        /// </summary>
        /// <param name="p_objCreateParam">Create Writer Params</param>
        /// <returns>Returns the instance of writer to be created</returns>
        public override IWriter CreateInstance(CreateWriterParams p_objCreateParam)
        {
            const string FunctionName = "CreateInstance";
            PDFWriter objPDFWriter = null;
            try
            {
                // Any exception from construction is logged and swallowed, so this method returns
                // null on failure and callers must check for it.
                objPDFWriter = new PDFManager(p_objCreateParam.p_strPath );
            }
            catch (Exception Exp)
            {
                MessageClass.ObjLogger.Error("PDFWriterFactory->" + FunctionName + " :: " + Exp.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + Exp.StackTrace);
            }
            finally
            {
                // Only clears the local parameter; the caller's reference is unchanged.
                p_objCreateParam = null;
            }
            return objPDFWriter;
        }
    }
}
