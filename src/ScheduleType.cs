/*
 * Whether a run is Scheduled, value 0, or Immediate, value 1.
 */
namespace CommonAPI
{
   public enum ScheduleType
    {
        Scheduled = 0,
        Immediate =1
    }
}
