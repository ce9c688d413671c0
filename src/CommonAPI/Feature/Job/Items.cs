/*
 * Describes one selectable entry: id, name, type, remark, selection and file flags, several path
 * strings, folder, file, parent and drive identifiers, and a StatusEnum status.
 */
using System;

namespace CommonAPI
{
    public class Items
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Remark { get; set; }
        public bool isSelected { get; set; }
        public bool IsFile { get; set; }
        public string folderPaths {  get; set; }
       
        public string Paths { get; set; }
        public string fileId { get; set; }
        /// <summary>
        /// A System.Type value rather than a type name string.
        /// </summary>
        public Type ExchangeType { get; set; }
        public string parentPath { get; set; }
        public string folderId { get; set; }
        public string driveId { get; set; }

        public StatusEnum Status { get; set; }





    }
}
