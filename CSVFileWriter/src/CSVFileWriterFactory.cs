/*
 * Creates a CSVManager from the CSV settings in the create parameters. If construction fails, the
 * error is logged and null is returned.
 */
using System;
using System.Windows.Forms;
using Forensic.FileCommon;
using Forensic.IFileWriter;

namespace CSVFileWriter
{
    class CSVFileWriterFactory : IFileWriterFactory
    {
        public override IFileWriter CreateInstance(CreateWriterParams p_objCreateParam)
        {
            string strCurrentMethod = "CreateInstance";

            CSVManager objCSVManager = null;
            try
            {
                // A null CSVSettings makes the CSVManager constructor throw, so the failure ends
                // up in the catch below.
                objCSVManager = new CSVManager(p_objCreateParam.CSVSettings);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(this.GetType().Name + "->" + strCurrentMethod + " :: " + ex.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally { p_objCreateParam = null; }
            // Null when construction failed, so callers must check the result before use.
            return objCSVManager;
        }
    }
}
