// Stand-in for the MoPub SDK's MoPubMediationSetting: the settings for one ad network, keyed by name.
using System.Collections.Generic;

public class MoPubMediationSetting : Dictionary<string, object>
{
    public MoPubMediationSetting(string adVendor)
    {
        Add("adVendor", adVendor);
    }
}
