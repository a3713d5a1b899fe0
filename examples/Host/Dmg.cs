/*
 * Runs the DMG reader over one image from the command line. It builds a ScanFilter from the flag
 * names, creates the reader on the image path, prints each progress, partition, folder and file
 * event, then runs a pre-sort scan into the temp folder. Exit codes are 2 for too few arguments, 1
 * when the reader can't be created or the scan returns false, and 0 otherwise.
 */
using System;
using System.IO;
using TORTEZA.FileSystemItems;
using TORTEZA.Storage;

namespace Host
{
    static partial class Program
    {
        /// <summary>
        /// dmg &lt;image&gt; &lt;temp folder&gt; [ALL|PST|EML|…, comma-separated]: creates the DMG reader
        /// as a host would, scans the image (pre-sort scan: files that pass the filter are saved
        /// under the temp folder) and prints every event; the reader's logged errors go to the
        /// console.
        /// </summary>
        static int Dmg(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Host dmg <image> <temp folder> [ALL|PST|EML|...]");
                return 2;
            }
            log4net.Config.BasicConfigurator.Configure();
            ScanFilter objFilter = new ScanFilter();
            // Each comma-separated flag is trimmed, upper-cased and set true on the ScanFilter
            // field of that name by reflection, so "pst, eml" sets PST and EML; a name with no
            // such field makes GetField return null and SetValue throw.
            foreach (string strFlag in (args.Length > 2 ? args[2] : "ALL").Split(','))
                typeof(ScanFilter).GetField(strFlag.Trim().ToUpperInvariant()).SetValue(objFilter, true);

            IStorageReader objReader;
            try
            {
                objReader = new DMGReader.DMGReader(new FileSystemReaderParams { DriveFilePath = args[0] });
            }
            catch (Exception objError)
            {
                Console.WriteLine("no reader: " + objError.Message);
                return 1;
            }
            objReader.eUpdatePercent += p => Console.WriteLine("progress " + p + "%");
            objReader.ePartitionFound += p => Console.WriteLine("partition " + p.PartitionLabel + " id " + p.PartitionID.PartitionIdOrOffset);
            objReader.eFolderFound += f => Console.WriteLine("folder " + f.FolderPath + " [node " + f.FolderID.FolderNodeNumber
                + ", parent " + f.ParentFolderID + "] " + Dates(f.Created, f.Modified, f.LastAccess));
            // A file without FolderPath is shown with its first FilePath entry; when SavedFilePath
            // is set, the saved copy's size is read back from disk.
            objReader.eFileFound += f => Console.WriteLine("file " + f.Name + " in " + (f.FolderPath ?? f.FilePath[0]) + " [node "
                + f.FileID.FileNodeNumber + "] " + f.ActualSize + " bytes (" + f.SizeOnDisk + " on disk) " + Dates(f.Created, f.Modified, f.LastAccess)
                + (string.IsNullOrEmpty(f.SavedFilePath) ? "" : " saved " + f.SavedFilePath + " (" + new FileInfo(f.SavedFilePath).Length + " bytes)"));

            bool blResult = objReader.Scan(new FSReaderScanParams { ScanFilter = objFilter, TmpStoragePath = args[1], ScanMode = SCAN_MODE.PRE_SORT_SCAN });
            Console.WriteLine("scan " + (blResult ? "done" : "failed"));
            return blResult ? 0 : 1;
        }

        /// <summary>
        /// Converts all three times to UTC and formats them with the "u" pattern, so the output is
        /// the same whatever the machine's time zone.
        /// </summary>
        static string Dates(DateTime p_dtCreated, DateTime p_dtModified, DateTime p_dtAccessed)
        {
            return "created " + p_dtCreated.ToUniversalTime().ToString("u") + ", modified " + p_dtModified.ToUniversalTime().ToString("u")
                + ", accessed " + p_dtAccessed.ToUniversalTime().ToString("u");
        }
    }
}
