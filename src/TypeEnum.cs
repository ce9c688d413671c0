/*
 * Item categories numbered from Drive at 0 to Sites at 5.
 */
namespace CommonAPI
{
   public enum TypeEnum
    {
        Drive = 0,
        Mailbox = 1,
        Contacts = 2,
        Calendar = 3,
        Tasks = 4,
        Sites = 5
    }
}
