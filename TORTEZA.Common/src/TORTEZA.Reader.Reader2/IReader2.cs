using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader.Reader2
{
    /// <summary>
    /// A reader that also reports calendar items, contacts, distribution lists, journals, notes and
    /// tasks, and reads single notes and tasks back.
    /// </summary>
    public interface IReader2 : IReader
    {
        event CalendarFound eventCalendarFound;
        event ContactFound eventContactFound;
        event DistributionListFound eventDistListFound;
        event JournalFound eventJournalFound;
        event NoteFound eventNoteFound;
        event TaskFound eventTaskFound;

        NoteItem GetNote(GetParams p_objGetParams, NoteID p_objNoteID);
        TaskItem GetTask(GetParams p_objGetParams, TaskID p_objTaskID);
    }
}
