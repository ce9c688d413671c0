/*
 * Run states with implicit values, Ready being 0 through Stopped being 8.
 */
namespace CommonAPI
{
   public enum StatusEnum
    {
        Ready,
        Waiting,
        Paused,
        Pausing,
        Stopping,
        Running,
        Completed,
        Failed,
        Stopped
    }
}
