/*
 * Names the two sides of a domain pair: Source and Destination.
 */
namespace CommonAPI
{
   public enum EnumDomainRole
    {
        Source = 0,
        Destination =1
    }

}
