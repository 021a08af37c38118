// Stand-in for OpenIAB's init Options: the settings InAppBridge passes, kept as values.
using System.Collections.Generic;

namespace OnePF
{
    public class Options
    {
        public int checkInventoryTimeoutMs;
        public int discoveryTimeoutMs;
        public bool checkInventory;
        public OptionsVerifyMode verifyMode;
        public string[] prefferedStoreNames;
        public string[] availableStoreNames;
        public Dictionary<string, string> storeKeys;
        public SearchStrategy storeSearchStrategy;
    }
}
