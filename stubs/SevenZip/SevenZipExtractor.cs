// Stands in for SevenZipSharp's SevenZip.SevenZipExtractor: the members the DMG reader calls, doing
// the work with Debian's 7-Zip command line (package 7zip, command 7zz). The archive is opened as
// its outermost format only (as the library does), entry names carry '\' between folders (as the
// library reports them on Windows), and times are local.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace SevenZip
{
    public class SevenZipExtractor : IDisposable
    {
        private string m_strArchivePath;
        private string m_strType;
        private List<ArchiveFileInfo> m_lstEntries = new List<ArchiveFileInfo>();

        public event EventHandler<FileInfoEventArgs> FileExtractionFinished;

        /// <summary>Opens the archive and lists its entries; throws when 7-Zip cannot open it.</summary>
        public SevenZipExtractor(string p_strArchivePath)
        {
            if (!File.Exists(p_strArchivePath))
                throw new FileNotFoundException("Archive not found", p_strArchivePath);
            m_strArchivePath = p_strArchivePath;
            // 7-Zip opens nested archives straight through; the first "Type =" is the outer format.
            m_strType = Array.Find(Run("l", "-slt", Quote(m_strArchivePath)).Split('\n'), s => s.StartsWith("Type = ")).Substring(7).TrimEnd('\r');
            string[] arrLines = Run("l", "-slt", Quote("-t" + m_strType), Quote(m_strArchivePath)).Split('\n');
            int intStart = Array.FindIndex(arrLines, s => s.StartsWith("----------"));
            for (int i = intStart + 1; intStart >= 0 && i < arrLines.Length; i++)
            {
                if (!arrLines[i].StartsWith("Path = "))
                    continue;
                ArchiveFileInfo objEntry = new ArchiveFileInfo();
                objEntry.Index = m_lstEntries.Count;
                objEntry.FileName = arrLines[i].Substring(7).Replace('/', '\\');
                objEntry.IsDirectory = Value(arrLines, i, "Folder") == "+";
                ulong.TryParse(Value(arrLines, i, "Size"), out objEntry.Size);
                objEntry.CreationTime = Time(Value(arrLines, i, "Created"));
                objEntry.LastAccessTime = Time(Value(arrLines, i, "Accessed"));
                objEntry.LastWriteTime = Time(Value(arrLines, i, "Modified"));
                m_lstEntries.Add(objEntry);
            }
        }

        public InArchiveFormat Format
        {
            get
            {
                InArchiveFormat objFormat;
                Enum.TryParse(m_strType, true, out objFormat);
                return objFormat;
            }
        }

        public ReadOnlyCollection<ArchiveFileInfo> ArchiveFileData
        {
            get { return m_lstEntries.AsReadOnly(); }
        }

        public ReadOnlyCollection<string> ArchiveFileNames
        {
            get { return m_lstEntries.ConvertAll(e => e.FileName).AsReadOnly(); }
        }

        public uint FilesCount
        {
            get { return (uint)m_lstEntries.Count; }
        }

        public void ExtractFiles(string p_strDirectory, params int[] p_arrIndexes)
        {
            List<string> lstNames = new List<string>();
            foreach (int intIndex in p_arrIndexes)
                lstNames.Add(m_lstEntries[intIndex].FileName);
            ExtractFiles(p_strDirectory, lstNames.ToArray());
        }

        /// <summary>
        /// Extracts the named entries (with their folders) under the directory, then raises
        /// FileExtractionFinished for each of them that is on disk, in archive order.
        /// </summary>
        public void ExtractFiles(string p_strDirectory, params string[] p_arrFileNames)
        {
            List<string> lstNames = new List<string>(p_arrFileNames);
            string strListFile = Path.GetTempFileName();
            string strError = null;
            try
            {
                File.WriteAllLines(strListFile, lstNames.ConvertAll(s => s.Replace('\\', '/')).ToArray(), new UTF8Encoding(false));
                if (lstNames.Count > 0)
                    Run("x", "-y", "-spd", "-scsUTF-8", Quote("-t" + m_strType), Quote("-o" + p_strDirectory), Quote(m_strArchivePath), Quote("@" + strListFile));
            }
            catch (Exception exp)
            {
                strError = exp.Message;
            }
            finally
            {
                File.Delete(strListFile);
            }
            foreach (ArchiveFileInfo objEntry in m_lstEntries)
            {
                ArchiveFileInfo objExtracted = objEntry;
                objExtracted.DuplicateFilePath = Path.Combine(p_strDirectory, objEntry.FileName.Replace('\\', Path.DirectorySeparatorChar));
                if (lstNames.Contains(objEntry.FileName) && (File.Exists(objExtracted.DuplicateFilePath) || Directory.Exists(objExtracted.DuplicateFilePath)) && FileExtractionFinished != null)
                    FileExtractionFinished(this, new FileInfoEventArgs(objExtracted));
            }
            if (strError != null)
                throw new IOException(strError);
        }

        public void Dispose()
        {
        }

        /// <summary>The value of "p_strName = value" in the block of lines that starts at p_intFrom.</summary>
        private static string Value(string[] p_arrLines, int p_intFrom, string p_strName)
        {
            for (int i = p_intFrom; i < p_arrLines.Length && (i == p_intFrom || !p_arrLines[i].StartsWith("Path = ")); i++)
            {
                if (p_arrLines[i].StartsWith(p_strName + " = "))
                    return p_arrLines[i].Substring(p_strName.Length + 3).TrimEnd('\r');
            }
            return null;
        }

        private static DateTime Time(string p_strValue)
        {
            DateTime dtValue;
            DateTime.TryParse(p_strValue, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out dtValue);
            return dtValue;
        }

        private static string Quote(string p_strArgument)
        {
            return "'" + p_strArgument.Replace("'", "'\\''") + "'";
        }

        /// <summary>Runs 7zz and returns what it printed; throws with its error text when it fails.</summary>
        private static string Run(params string[] p_arrArguments)
        {
            ProcessStartInfo objInfo = new ProcessStartInfo("7zz", p_arrArguments[0] + " -sccUTF-8 " + string.Join(" ", p_arrArguments, 1, p_arrArguments.Length - 1));
            objInfo.UseShellExecute = false;
            objInfo.RedirectStandardOutput = true;
            objInfo.RedirectStandardError = true;
            objInfo.StandardOutputEncoding = Encoding.UTF8;
            objInfo.StandardErrorEncoding = Encoding.UTF8;
            using (Process objProcess = Process.Start(objInfo))
            {
                System.Threading.Tasks.Task<string> objError = objProcess.StandardError.ReadToEndAsync();
                string strOutput = objProcess.StandardOutput.ReadToEnd();
                objProcess.WaitForExit();
                if (objProcess.ExitCode > 1)
                    throw new IOException("7-Zip: " + objError.Result.Trim());
                return strOutput;
            }
        }
    }
}
