/*
 * Parameterless void delegate that carries no result or error data.
 */
namespace Rebirth1.Network
{
    public delegate void HttpRequestCompleteCallback();
}
