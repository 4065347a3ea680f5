/*
 * Runs the default license check for a provider, repeating it on each call until one result is
 * valid.
 */
using System;

internal static class LicenseValidator
{
    private static bool _checkDone;

    internal static void Validate(Type providerType, object providerObj)
    {
        if (_checkDone)
            return;
        
        var info = C1.Util.Licensing.ProviderInfo.GetDefaultLicense(providerType, providerObj);

        _checkDone |= info.IsValid;
    }
}
