/*
 * Holds one mail message's header, attachment, body and tag text as public string fields.
 */
namespace MailPreview
{
    class MailProperty
    {
        public MailProperty()
        {
            // Every field starts empty rather than null, so string calls on a new instance need no
            // null checks.
            StrSubject = "";
            StrTo = "";
            StrCc = "";
            StrFrom = "";
            StrDate = "";
            StrAttachment = "";
            StrBody = "";
            strTag = "";
        }


        public string StrSubject;
        public string StrTo;
        public string StrCc;
        public string StrFrom;
        public string StrDate;
        public string StrAttachment;
        public string StrBody;
        public string strTag;
    }
}
