using System;
using System.Collections;

namespace TORTEZA.SysMessagingItems
{
    public class ContactItem
    {
        public string OutlookVersion;
        public string Title;
        public string FirstName;
        public string MiddleName;
        public string LastName;
        public string Suffix;
        public string FullName;
        public string NickName;
        public string JobTitle;
        public string XKIND;
        public string XMEMBER;
        public string UID;
        public string YomiFirstName;
        public string YomiLastName;
        public string Fax1OriginalDisplayName;
        public string XSKYPE_USERNAME;
        public string XSKYPE_SEX;
        public string Language;
        public string XSKYPE_COUNTRY;
        public string XTimeZone;
        public string XSKYPE_PROFILE;
        public string AssistantName;
        public string YomiCompanyName;
        public string ManagerName;
        public string Spouse;
        public string HomeTelephoneNumber;
        public string BusinessTelephoneNumber;
        public string PagerNumber;
        public string BusinessFaxNumber;
        public string HomeFaxNumber;
        public string MobileTelephoneNumber;
        public string ISDNNumber;
        public string XIPhone;
        public string XMainPhone;
        public string AssistantTelephoneNumber;
        public string CallbackTelephoneNumber;
        public string CarTelephoneNumber;
        public string CompanyMainTelephoneNumber;
        public string RadioTelephoneNumber;
        public string TTYTDDTelephoneNumber;
        public string PrimaryTelephoneNumber;
        public string BusinessAddress;
        public string HomeAddress;
        public string OtherAddress;
        public string Skype;
        public string Yahoo;
        public string ICQ;
        public string GoogleTalk;
        public string MSN;
        public string AIM;
        public string QQ;
        public string JabberID;
        public string FaceBook;
        public string GaduGadu;
        public string Notes;
        public string InternetFreeBusyAddress;
        public string XPRODID;
        public string PHOTOURL;
        public ArrayList ContactList = new ArrayList();
        public ArrayList EmailList = new ArrayList();
        public ArrayList URLList = new ArrayList();
        public ArrayList XSOCIALPROFILE = new ArrayList();
        public ArrayList Attachments;
        public DateTime Birthday;
        public DateTime Anniversary;
        public DateTime XREV;
    }
}
