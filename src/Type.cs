using System;

namespace CommonAPI
{
   /// <summary>
   /// New Type of all items to Migrate in a job
   /// </summary>
   public enum Type
    {
       mailbox,
       calender,
       contact,
       Task
    }
}
