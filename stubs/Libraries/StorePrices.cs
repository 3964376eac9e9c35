// Stand-in: the price list of the stand-in stores (Plugin.InAppBilling and Amazon's IAP component).
using System.Collections.Generic;

static class StorePrices
{
    internal static readonly Dictionary<string, string> List = new()
    {
        ["com.obtario.logoquiz3d.coins500"] = "$0.99",
        ["com.obtario.logoquiz3d.coins1200"] = "$1.99",
        ["com.obtario.logoquiz3d.coins3000"] = "$3.99",
        ["com.obtario.logoquiz3d.fullversion"] = "$2.99",
    };
}
