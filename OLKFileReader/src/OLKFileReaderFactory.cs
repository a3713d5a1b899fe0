/*
 * Chooses and builds the OLK reader for a source path. CreateInstance(CreateParam, key) hands off
 * to generateInstance, which checks whether the path is a directory. For a directory, the first
 * file found with an .olk14 or .olk15 extension picks OLKReader11 or OLKReader16; for a single
 * file, that file's own extension decides. Failures are logged through the shared static logger
 * and become a null return. The other overrides throw NotImplementedException.
 */
using log4net;
using System;
using System.Diagnostics;
using System.Linq;
using System.IO;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader.Reader2;

namespace OLKFileReader
{
    public class OLKFileReaderFactory : IReaderFactory2
    {
        /// <summary>
        /// One logger named "OLK Reader", shared by all factory instances because it is static.
        /// </summary>
        internal static ILog m_objLogger = LogManager.GetLogger("OLK Reader");

        /// <summary>
        /// Callers must check for null: exceptions from building a reader are logged and swallowed,
        /// not rethrown.
        /// </summary>
        public override IReader2 CreateInstance(CreateParam p_objCreateInstanceParams, string p_strkey)
        {
            IOLKReader reader = null;
            try
            {
                reader = generateInstance(p_objCreateInstanceParams,p_strkey);
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }

            return reader;
        }

        /// <summary>
        /// Example: a directory holding a.olk15 and no .olk14 file gives OLKReader16. A single file
        /// ending ".txt" gives null with nothing logged, because neither extension branch matches
        /// and nothing throws.
        /// </summary>
        private IOLKReader generateInstance(CreateParam p_objCreateInstanceParams, string p_strkey)
        {
            IOLKReader objOLKReader = null;

            bool OLK14FileExists = false;
            bool OLK15FileExists = false;
            try
            {                

                // Throws when the path does not exist or cannot be read; the outer catch logs it
                // and null is returned.
                FileAttributes attr = File.GetAttributes(p_objCreateInstanceParams.m_strSourcePath);

                if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    try
                    {
                        // The wildcard also returns files such as .olk10, which the checks below
                        // skip. Subfolders are searched at any depth.
                        string[] olkFiles = Directory.GetFiles(p_objCreateInstanceParams.m_strSourcePath, "*.olk1*", SearchOption.AllDirectories);

                        if (olkFiles != null)
                        {
                            // The scan stops at the first .olk14 or .olk15 match, so at most one
                            // flag is set, and the listing order decides the reader when a folder
                            // mixes both kinds.
                            foreach (var file in olkFiles)
                            {
                                try
                                {
                                    string extn = Path.GetExtension(file);
                                    if (extn.StartsWith(".olk14"))
                                    {
                                        OLK14FileExists = true;
                                        break;
                                    }
                                    else if (extn.StartsWith(".olk15"))
                                    {
                                        OLK15FileExists = true;
                                        break;
                                    }
                                }
                                catch (Exception)
                                {}
                            }
                        }

                        // Guid.Empty means there is no parent wrapper, so the three-argument
                        // constructors are used. If neither flag is set, the thrown exception is
                        // caught just below and null is returned.
                        if (p_objCreateInstanceParams.m_ParentWrapperReaderID == Guid.Empty)
                        {
                            if (OLK14FileExists)
                                objOLKReader = new OLKReader11(p_strkey, p_objCreateInstanceParams.m_strSourcePath, p_objCreateInstanceParams.m_strDestinationPath);
                            else
                            {
                                if (OLK15FileExists)
                                    objOLKReader = new OLKReader16(p_strkey, p_objCreateInstanceParams.m_strSourcePath, p_objCreateInstanceParams.m_strDestinationPath);
                                else
                                    throw new Exception("UnSupported File Format");
                            }


                        }
                        else
                        {
                            if (OLK14FileExists)
                                objOLKReader = new OLKReader11(p_strkey, p_objCreateInstanceParams.m_strSourcePath, p_objCreateInstanceParams.m_strDestinationPath, p_objCreateInstanceParams.m_ParentWrapperReaderID);
                            else
                            {
                                if (OLK15FileExists)
                                    objOLKReader = new OLKReader16(p_strkey, p_objCreateInstanceParams.m_strSourcePath, p_objCreateInstanceParams.m_strDestinationPath, p_objCreateInstanceParams.m_ParentWrapperReaderID);
                                else
                                    throw new Exception("UnSupported File Format");
                            }
                        }

                        olkFiles = null;
                    }
                    catch (Exception objEx)
                    {
                        m_objLogger.Error(objEx.Message);
                        m_objLogger.Error(objEx.StackTrace.ToString());
                    }

                    return objOLKReader;
                }

                else
                {
                    // This branch uses Contains and always passes m_ParentWrapperReaderID, even
                    // when it is Guid.Empty. An extension matching neither value leaves the result
                    // null.
                    string olkFileExtn = Path.GetExtension(p_objCreateInstanceParams.m_strSourcePath);

                    if (olkFileExtn.Contains(".olk14"))
                    {
                        objOLKReader = new OLKReader11(p_strkey, p_objCreateInstanceParams.m_strSourcePath, p_objCreateInstanceParams.m_strDestinationPath, p_objCreateInstanceParams.m_ParentWrapperReaderID);
                    }
                    else if (olkFileExtn.Contains(".olk15"))
                    {
                        objOLKReader = new OLKReader16(p_strkey, p_objCreateInstanceParams.m_strSourcePath, p_objCreateInstanceParams.m_strDestinationPath, p_objCreateInstanceParams.m_ParentWrapperReaderID);
                    }

                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }

            return objOLKReader;


        }

        /// <summary>
        /// This and the remaining overrides throw NotImplementedException, so only
        /// CreateInstance(CreateParam, string) yields a reader.
        /// </summary>
        public override object InitialiseSession()
        {
            throw new NotImplementedException();
        }

        public override TORTEZA.Reader.IReader CreateInstance(DeSerialiseParams p_objDeSerialiseParams, string p_strKey)
        {
            throw new NotImplementedException();
        }

        public override TORTEZA.Reader.IReader CreateInstance(string p_strSourcePath, string p_strDestFolderPath, string p_strKey)
        {
            throw new NotImplementedException();
        }

        public override TORTEZA.Reader.IReader CreateInstance(string p_strSourcePath, string p_strDestFolderPath, string p_strFileType, string p_strKey)
        {
            throw new NotImplementedException();
        }
    }
}
