/*
 * Internal enum of four HTTP verbs, GET through DELETE, numbered zero to three.
 */
namespace NCMB.Internal
{
    internal enum ConnectType
    {
        GET,
        POST,
        PUT,
        DELETE
    }
}
