/*
 * Result codes, several matching HTTP status numbers, with None equal to zero.
 */
namespace Server.System
{
    public enum Error
    {
        RuntimeException=-1,
        None,
       success=200,
        notFound=404,
        unknown=500,
        errordata=501,
        crypto=800,
        nodata=900,
        nogold=901
    }

}
