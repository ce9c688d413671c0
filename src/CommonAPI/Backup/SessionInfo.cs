/*
 * Two data shapes: a session record with a start time, an optional end time, a status and a
 * remark, and a permission entry tying a list of roles to a user with an inheritance flag.
 */
using System;
using System.Collections.Generic;

namespace CommonAPI
{
    [Serializable]
    public class SessionInfo
    {
        public string SessionId { get; set; }
        public DateTime StartTime { get; set; }
        /// <summary>
        /// Nullable, so a session can be stored with no end time.
        /// </summary>
        public DateTime? EndTime { get; set; }
        public string Status { get; set; }
        public string Remark { get; set; }
    }

    //cLASS TO STORE PERMISSION DATA 
    public class PermissionModel
    {
        public string Id { get; set; }
        public List<string> Roles { get; set; }
        public string UserId { get; set; }
        public bool IsInherited { get; set; }
    }
}
