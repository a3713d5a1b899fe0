using System;
using System.Collections;
using System.IO;
using System.Reflection;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;

namespace Host
{
    static partial class Program
    {
        /// <summary>
        /// yahoo &lt;dest folder&gt; &lt;Field=value;...&gt;...: one contact per argument, handed to the
        /// Yahoo CSV writer plug-in. Field is a ContactItem field; list fields take entries split
        /// by '|', date fields a date, Attachments the paths of photo files split by '|'. An
        /// argument without '=' is handed on as an item that is not a contact.
        /// </summary>
        static int Yahoo(string[] args)
        {
            log4net.Config.BasicConfigurator.Configure();
            // The writer class is internal to the plug-in, so it is created by reflection.
            IWriter writer = (IWriter)Activator.CreateInstance(
                Type.GetType("TORTEZA.YahooCSVWriter.YahooCSVWriter, TORTEZA.YahooCSVWriter", true), new object[] { args[0] });
            writer.OnExportSuccess += info => Console.WriteLine("OnExportSuccess");
            writer.OnExportFailure += info => Console.WriteLine("OnExportFailure");
            writer.OnExportDriveFull += () => Console.WriteLine("OnExportDriveFull");
            writer.onExportFileNameChanged += () => Console.WriteLine("onExportFileNameChanged");
            Console.WriteLine("WriterID: " + writer.GetWriterID());

            for (int i = 1; i < args.Length; i++)
            {
                object item = args[i];
                if (args[i].Contains("="))
                {
                    ContactItem contact = new ContactItem();
                    foreach (string pair in args[i].Split(';'))
                    {
                        int eq = pair.IndexOf('=');
                        FieldInfo field = typeof(ContactItem).GetField(pair.Substring(0, eq));
                        string value = pair.Substring(eq + 1);
                        if (field.Name == "Attachments")
                        {
                            contact.Attachments = new ArrayList();
                            foreach (string path in value.Split('|'))
                                contact.Attachments.Add(new Attachment { AttachmentContactPhoto = true, AsArray = File.ReadAllBytes(path) });
                        }
                        else if (field.FieldType == typeof(ArrayList))
                            ((ArrayList)field.GetValue(contact)).AddRange(value.Split('|'));
                        else if (field.FieldType == typeof(DateTime))
                            field.SetValue(contact, DateTime.Parse(value));
                        else
                            field.SetValue(contact, value);
                    }
                    item = contact;
                }
                Console.WriteLine("AddItem " + i + ": " + writer.AddItem(null, new CreateParams { DestinationFolderPath = args[0], objGenericMsgItem = item }));
            }
            writer.Release();
            // The writer names its file Contacts.csv or Contacts(n).csv and tells no one which.
            FileInfo written = null;
            foreach (FileInfo file in Directory.Exists(args[0]) ? new DirectoryInfo(args[0]).GetFiles("Contacts*.csv") : new FileInfo[0])
                if (written == null || file.LastWriteTimeUtc > written.LastWriteTimeUtc)
                    written = file;
            Console.WriteLine("written: " + (written == null ? "none" : written.FullName));
            return written == null ? 1 : 0;
        }
    }
}
