/*
 * Progress values for a matching step; Matching is 0, Matched is 1.
 */
namespace CommonAPI
{
    public enum MatchingStatusEnum
    {
        Matching = 0,
        Matched = 1,
        Unmatched = 2
    }
}
