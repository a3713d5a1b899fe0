/*
 * Buffers exported records in memory as rows of strings and writes them all out as one
 * comma-separated text file on Commit. AddItem and AddItemList both pass records to
 * AddRecordToList. On the first record, that method adds a header row built from the record's
 * column names, then escapes each value through validate. Commit joins each buffered row with
 * commas and overwrites the target file. The buffer is not cleared here, so a later Commit writes
 * the earlier rows again plus any added since. Most errors are logged and absorbed rather than
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Text;
using System.Windows.Forms;
using Forensic.IFileWriter;
using Forensic.FileCommon;
using System.IO;

namespace CSVFileWriter
{
    class CSVManager : CSVFileWriter
    {
        #region Variables

        /// <summary>
        /// Fallback path, used by Commit when it is given a null path.
        /// </summary>
        private string m_strOutputFilePath;
        /// <summary>
        /// Rows in output order, header first; each array has one slot per column of its record,
        /// and a null slot becomes an empty field.
        /// </summary>
        private List<RowValues> m_objList;
        /// <summary>
        /// Stays true until a header row has been added; if building the header throws, the next
        /// record tries again.
        /// </summary>
        private bool m_IsColumnHeaderPending;

        #endregion

        #region   Constructor
       
        private CSVManager() 
        {
            m_strOutputFilePath = string.Empty;
            m_objList = null;
            m_IsColumnHeaderPending = true;
        }

        public CSVManager(CSVSettings p_objCSVSettings)
        {
            m_strOutputFilePath = string.Empty;
            m_objList = null;
            m_IsColumnHeaderPending = true;
            // Only this constructor creates the list; the parameterless one leaves it null.
            m_objList = new List<RowValues>();
            // A null settings object throws here, and the exception reaches the factory's catch.
            m_strOutputFilePath = p_objCSVSettings.m_strDestinationPath;
        }
        #endregion

        private void AddCSVHeader(FileItems.Record p_objRecord)
        {
            RowValues objRowValues = new RowValues();
            // Runs outside the try, so a null column list throws to the caller, AddRecordToList,
            // which logs it.
            objRowValues.m_objStr = new string[p_objRecord.m_ColumnList.Length];
            try
            {
                for (int i = 0; i < p_objRecord.m_ColumnList.Length; i++)
                {
                    if (p_objRecord.m_ColumnList[i] != null)
                        objRowValues.m_objStr[i] = p_objRecord.m_ColumnList[i].m_strColumnName;
                }
                m_objList.Add(objRowValues);
                // Cleared only after the header row is actually in the list.
                m_IsColumnHeaderPending = false;
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("CSVManager->AddCSVHeader :: " + ex.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Does nothing; all setup happens in the constructor.
        /// </summary>
        public override void Initialize(InitializeParams p_objInitializeParams)
        {
            try
            {
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("CSVManager->Initialize :: " + ex.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
        }

        public override bool AddItem(AddItemParams p_Params)
        {
            // A fresh, empty ItemInfo, so the events carry no details of the record.
            ItemInfo objItemInfo = new ItemInfo();
            bool result = false;
            try
            {
                // A null record throws before AddRecordToList reaches its own try, so it lands in
                // the catch below: false is returned and no event is raised. Errors inside that
                // try are logged there and do not reach this method.
                AddRecordToList(p_Params.objRecord);
                result = true;
                if (result)
                {
                    RaiseOnExportSuccess(objItemInfo);
                }
                else
                {
                    objItemInfo.ErrorMsg = "Fail To Export";
                    RaiseOnExportFailure(objItemInfo);
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("CSVManager->AddItem :: " + ex.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally { p_Params = null; objItemInfo = null; }
            // False only when an exception reached the catch above.
            return result;
        }
        
        private void AddRecordToList(FileItems.Record p_objRecord)
        {
            RowValues objRowValues = new RowValues();
            // Outside the try: a null record or column list throws to the caller.
            objRowValues.m_objStr = new string[p_objRecord.m_ColumnList.Length];
            try
            {
                if (m_IsColumnHeaderPending)
                    AddCSVHeader(p_objRecord);

                objRowValues.m_objStr = new string[p_objRecord.m_ColumnList.Length];

                for (int i = 0; i < p_objRecord.m_ColumnList.Length; i++)
                {
                    if (p_objRecord.m_ColumnList[i] != null)
                        objRowValues.m_objStr[i] = validate(p_objRecord.m_ColumnList[i].m_strColumnValue);
                }

                // Added after the header, so the header row always comes first.
                m_objList.Add(objRowValues);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("CSVManager->AddRecordToDataTable :: " + ex.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
        }

        public override bool Commit(string outputFile)
        {
            // Exceptions are logged, and false comes back when the file was not written.
            try
            {
                // Only null is replaced; an empty string is kept, WriteAllText throws on it, and
                // false is returned.
                if (outputFile == null)
                {
                    outputFile = m_strOutputFilePath;
                }

               
                StringBuilder objSb = new StringBuilder();

                for (int i = 0; i < m_objList.Count; i++)
                {
                    // AppendLine ends each row with Environment.NewLine; a row {"id", null, "b"}
                    // becomes id,,b.
                    objSb.AppendLine(string.Join(",", m_objList[i].m_objStr));
                }

                // Creates or overwrites the file in one step, using UTF-8 without a byte-order
                // mark.
                File.WriteAllText(outputFile, objSb.ToString());
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("CSVManager->Commit :: " + ex.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
                return false;
            }
            return true;
        }

        public override bool AddItemList(AddItemParams[] p_objParams)
        {
            string strCurrentMethod = "AddFolderItems";
            string strClassName = this.GetType().Name;
            bool blnResult = true;
            ItemInfo objItemInfo = null;
            bool result = false;

            try
            {
                // A null array throws here and goes to the outer catch: false is returned and no
                // event is raised.
                for (int iRecordCnt = 0; iRecordCnt < p_objParams.Length; iRecordCnt++)
                {
                    try
                    {
                        // A new ItemInfo for each element, so one element's error message does not
                        // carry over to the next.
                        objItemInfo = new ItemInfo();
                        result = false;

                        // A null element throws on this access and is caught below, so it counts
                        // as a failure and the loop continues.
                        if (p_objParams[iRecordCnt].objRecord != null)
                        {
                            AddRecordToList(p_objParams[iRecordCnt].objRecord);
                            result = true;
                        }
                        else
                        {
                            MessageClass.ObjLogger.Error(strClassName + "->" + strCurrentMethod + " :: " + "objRecord_Is_Null");
                        }

                    }
                    catch (Exception ex)
                    {
                        MessageClass.ObjLogger.Error(strClassName + "->" + strCurrentMethod + " :: " + ex.Message);
                        MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
                    }
                    finally
                    {
                        // One event for every element: success when its record was added, failure
                        // otherwise.
                        if (result)
                        {
                            RaiseOnExportSuccess(objItemInfo);
                        }
                        else
                        {
                            objItemInfo.ErrorMsg = "Fail To Export";
                            RaiseOnExportFailure(objItemInfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Element failures do not reach here. A null array, or an event handler throwing
                // in the finally, does, and any remaining elements are then skipped.
                blnResult = false;
                MessageClass.ObjLogger.Error(strClassName + "->" + strCurrentMethod + " :: " + ex.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally { p_objParams = null; }
            return blnResult;
        }

        /// <summary>
        /// getting the Formatted String from original String.
        /// </summary>
        /// <param name="p_strValue">string which has to be repalace</param>
        /// <returns>Input string escaped for use as a CSV field</returns>
        private string validate(string p_strValue)
        {
            string retVal = string.Empty;
            try
            {
                // A null input returns the empty string.
                if (p_strValue != null)
                {
                    retVal = p_strValue;

                    // Line breaks become tabs, so each record stays on one line; "\r\n" becomes
                    // two tabs.
                    if (retVal.Contains("\n"))
                    {
                        retVal = retVal.Replace("\n", "\t");
                    }

                    if (retVal.Contains("\r"))
                    {
                        retVal = retVal.Replace("\r", "\t");
                    }

                    // With both a quote and a comma, quotes are doubled and the field is wrapped:
                    // say "hi", ok becomes "say ""hi"", ok".
                    if (retVal.Contains("\"") && retVal.Contains(","))
                    {
                        retVal = retVal.Replace("\"", "\"\"");
                        retVal = "\"" + retVal + "\"";
                    }
                    else
                    {
                        // A value with quotes but no comma gets its quotes doubled and is
                        // wrapped too: a"b becomes "a""b".
                        if (retVal.Contains("\""))
                            retVal = retVal.Replace("\"", "\"\"");

                        if (retVal.Contains(",") || retVal.Contains("\""))
                            retVal = "\"" + retVal + "\"";
                    }

                    // Runs after quoting, and %25 is decoded last, so "%252F" becomes "%2F" and is
                    // not decoded again.
                    retVal = retVal.Replace("%2F", "/");
                    retVal = retVal.Replace("%5C", "\\");
                    retVal = retVal.Replace("%25", "%");
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("CSVManager->validate :: " + ex.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            return retVal;
        }

        public override Guid GetWriterID()
        {
            // Returns Guid.Empty rather than an id of its own.
            return Guid.Empty;
        }

        /// <summary>
        /// Does nothing; the buffered rows stay in memory.
        /// </summary>
        public override void Release()
        {
        }
    }

    /// <summary>
    /// One output line: header names or escaped values, one slot per column.
    /// </summary>
    class RowValues
    {
        public string[] m_objStr;
    }
}
