/*
 * Internal callback taking an integer status code, a response string and an NCMBException.
 */
namespace NCMB
{
    internal delegate void HttpClientCallback (int statusCode, string responseData, NCMBException e);
}
