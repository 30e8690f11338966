/*
 * Plist format choice; Auto is pinned to 0, so it is the default value.
 */
namespace PlistCS
{
    using System.Xml;
    using System.Security.Cryptography;

    public enum plistType
    {
        Auto=0,
        Binary,
        Xml
    }
}
