using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Represents an ad used to display native custom format assetes.
    /// </summary>
    internal interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Returns Native Custom Template Ad's template ID.
        /// </summary>
        string GetTemplateId();

        /// <summary>
        /// Returns image asset with key as a byte array.
        /// </summary>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Returns list of assets contained in nativeAd.
        /// </summary>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Returns the text asset with assetkey MappedTextAssetKeys attribute.
        /// </summary>
        string GetText(string key);

        /// <summary>
        /// Performs asset's onClick.
        /// </summary>
        /// <param name="assetName">Native Custom Template Ad Asset's key.</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Records impression.
        /// </summary>
        void RecordImpression();
    }
}
