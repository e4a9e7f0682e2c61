// Stand-in for the MoPub SDK's MoPubMediationSetting: the settings the game adds for one ad network (no network reads them here).
using System.Collections.Generic;

public class MoPubMediationSetting : Dictionary<string, object>
{
    public MoPubMediationSetting(string adVendor)
    {
    }
}
