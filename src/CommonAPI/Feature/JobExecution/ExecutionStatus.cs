/*
 * Three progress records: a job-level status with an enum and a timestamp, per-user counts of
 * total, processed and failed items by type, and per-file details including size and progress
 * values.
 */
using System;

namespace CommonAPI
{
    public class ExecutionStatus
    {
        public string JobId { get; set; }
        public StatusEnum Status { get; set; }
        public DateTime LastUpdated { get; set; }
    }
    public class UserProgressStatus
    {
        public string JobId { get; set; }
        public string UserId { get; set; }
        public string Type { get; set; }
        public string SourcePath { get; set; }
        public string DestinationPath { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Counts are int, so ProcessedItems plus FailedItems can be compared with TotalItems
        /// directly.
        /// </summary>
        public int TotalItems { get; set; }
        public int ProcessedItems { get; set; }
        public int FailedItems { get; set; }
        public DateTime LastUpdated { get; set; }
    }
    public class FileProgressStatus
    {
        public string JobId { get; set; }
        public string UserId { get; set; }
        public string FileId { get; set; }
        public string FileName { get; set; }
        public string SourcePath { get; set; }
        public string DestinationPath { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// FileSize, UploadedBytes, Failed and Skipped are strings here, so any arithmetic on them
        /// needs parsing first.
        /// </summary>
        public string FileSize { get; set; }
        public string UploadedBytes { get; set; }
        public string Failed { get; set; }
        public string Skipped { get; set; }
        public DateTime LastUpdated { get; set; }
        public string Type {  get; set; }
        public string Remark { get; set; }
    }
}
