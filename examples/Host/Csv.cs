/*
 * Writes a CSV file through the CSV writer plug-in. It creates the plug-in's factory by
 * reflection, gets a writer aimed at the output path, prints each writer event and initializes. It
 * then adds all records in one AddItemList call, commits and releases. The exit code follows
 * Commit alone: 0 when it returned true, 1 otherwise.
 */
using System;
using Forensic.FileCommon;
using Forensic.IFileWriter;

namespace Host
{
    static partial class Program
    {
        /// <summary>
        /// csv &lt;out.csv&gt; &lt;name=value;...&gt;...: one record per argument (an empty argument is a
        /// null record), handed to the CSV writer plug-in and committed to out.csv.
        /// </summary>
        static int Csv(string[] args)
        {
            log4net.Config.BasicConfigurator.Configure();
            // The factory is internal to the plug-in, so it is created by reflection.
            IFileWriterFactory factory = (IFileWriterFactory)Activator.CreateInstance(
                Type.GetType("CSVFileWriter.CSVFileWriterFactory, CSVFileWriter", true), true);
            IFileWriter writer = factory.CreateInstance(new CreateWriterParams { CSVSettings = new CSVSettings { m_strDestinationPath = args[0] } });
            writer.OnExportSuccess += info => Console.WriteLine("OnExportSuccess");
            writer.OnExportFailure += info => Console.WriteLine("OnExportFailure ErrorMsg=" + info.ErrorMsg);
            writer.OnExportDriveFull += () => Console.WriteLine("OnExportDriveFull");
            writer.onExportFileNameChanged += info => Console.WriteLine("onExportFileNameChanged");
            writer.Initialize(new InitializeParams());

            // One slot per argument after the path, so with only the path given the list is empty;
            // every slot gets an AddItemParams, even for an empty argument.
            AddItemParams[] items = new AddItemParams[args.Length - 1];
            for (int i = 1; i < args.Length; i++)
            {
                items[i - 1] = new AddItemParams();
                if (args[i].Length == 0)
                    continue;
                string[] pairs = args[i].Split(';');
                FileItems.Record record = new FileItems.Record { m_ColumnList = new FileItems.Column[pairs.Length] };
                for (int c = 0; c < pairs.Length; c++)
                {
                    // Each pair splits at its first '=': "a=1;b" gives column a with value 1 and
                    // column b with a name only, and "k=x=y" keeps "x=y" as the value.
                    int eq = pairs[c].IndexOf('=');
                    record.m_ColumnList[c] = eq < 0 ? new FileItems.Column { m_strColumnName = pairs[c] }
                        : new FileItems.Column { m_strColumnName = pairs[c].Substring(0, eq), m_strColumnValue = pairs[c].Substring(eq + 1) };
                }
                items[i - 1].objRecord = record;
            }
            Console.WriteLine("AddItemList: " + writer.AddItemList(items));
            bool committed = writer.Commit(null);
            Console.WriteLine("Commit: " + committed + " " + args[0]);
            writer.Release();
            return committed ? 0 : 1;
        }
    }
}
