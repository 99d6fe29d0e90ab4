/*
 * Contract for a model exposing a readable and writable string AssetName.
 */
namespace Rebirth1.Model
{
    public interface IAssetBundleIcon
    {
        string AssetName { get; set; }
    }
}
