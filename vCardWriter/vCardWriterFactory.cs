/*
 * Builds a vCardWriter for the path in the creation parameters. If construction throws, the
 * factory logs the message and stack trace and returns null rather than passing the exception on.
 */
using System;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;


namespace TORTEZA.VcardWriter
{
    public class vCardWriterFactory : IWriterFactory
    {
        public override IWriter CreateInstance(CreateWriterParams p_objCreateParam)
        {
            const string METHOD_NAME = "CreateInstance";
            vCardWriter w = null;
            try
            {
                w = new vCardWriter(p_objCreateParam.p_strPath);
            }
            catch (Exception ex)
            {
                MessageClass.m_ObjLogger.Error("vCardWriterFactory->" + METHOD_NAME + " :: " + ex.Message);
                MessageClass.m_ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                p_objCreateParam = null;
            }
            // Null here means the constructor threw, so callers must check the result before using
            // it.
            return w;
        }
    }
}
