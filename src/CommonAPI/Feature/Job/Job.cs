/*
 * Describes one job as the XmlSerializer writes it: identity, session, source credential, schedule
 * type and status, destination, six Items lists, selection and incremental flags, a file-extension
 * setting and per-area date filters. Public fields are serialized alongside the properties, so the
 * bool fields with initializers are stored too.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace CommonAPI
{
    public class Job
    {
        /// <summary>
        /// Id and Name become attributes of the Job element, while every other public member
        /// becomes a child element.
        /// </summary>
        [XmlAttribute]
        public string Id { get; set; }
        public string SessionId { get; set; }
        [XmlAttribute]
        public string Name { get; set; }
        public Credential SourceCredential { get; set; }
        /// <summary>
        /// A new job defaults to Immediate, and a deserialized job whose XML lacks this element
        /// keeps that default, because XmlSerializer leaves missing members at their initial
        /// values.
        /// </summary>
        public ScheduleType EnumScheduleType = ScheduleType.Immediate;
        public string ScheduleStatus = "";
        public string DestinationPath { get; set; }
        /// <summary>
        /// The Items lists have no initializer, so they are null until assigned or read from XML,
        /// and callers must check before enumerating.
        /// </summary>
        public List<Items> OneDriveUsersList { get; set; }
        public List<Items> MailBoxUsersList { get; set; }
        public List<Items> SitesList { get; set; }
        public List<Items> SiteListSelect { get; set; }
        public List<Items> OneDriveSelect { get; set; }
        public List<Items> MailBoxSelect { get; set; }
        public bool isDriveSelected = false;
        public bool isSitesSelected = false;
        public bool isMailBoxSelected = false;
        public bool MailselectiveBackup = false;
        public bool OneDriveBackupBool = false;
        public bool SharePointBool = false;
        public bool isOneDriveSelected { get; set; }
        public bool isContactsSelected = false;
        public bool isEmailSelected = false;
        public bool isCalendarSelected = false;
        public bool isTasksSelected = false;
        public string fileExtension { get; set; }
        public bool incrementalSharePoint { get; set; }
        public bool incrementalMigration { get; set; }
        public bool Hir { get; set; }
        public bool incrementalOndrive { get; set; }

        public string dateFilterMail { get; set; }
        public string dateFilterOneDrive { get; set; }
        public string dateFilterSharepoint { get; set; }
        public string Remark { get; set; }
}
}
