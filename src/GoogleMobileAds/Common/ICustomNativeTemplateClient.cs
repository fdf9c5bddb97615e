/*
 * Custom native template ad access: template id, asset names, text or image bytes per key, and
 * click and impression reporting.
 */
namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;
    using System.Collections.Generic;

    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
