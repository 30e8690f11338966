// Stand-in for the Unity engine: WWW downloads and AssetBundle, used by the asset-bundle loader.
// There is no network and no asset bundle here: a download is done at once, with an error and no
// asset bundle.
namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private readonly string m_Error;

        public WWW(string url)
        {
            m_Error = url.StartsWith("http://") || url.StartsWith("https://")
                ? "Cannot connect to destination host"
                : "Couldn't open file " + url;
        }

        // The engine's cache is never filled, so this is a plain download.
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public bool isDone
        {
            get { return true; }
        }

        public string error
        {
            get { return m_Error; }
        }

        public AssetBundle assetBundle
        {
            get { return null; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }
    }

    // No download succeeds here, so no bundle is ever made; the members answer as an empty bundle.
    public class AssetBundle : Object
    {
        private AssetBundle()
        {
        }

        public Object LoadAsset(string name)
        {
            return null;
        }

        public string[] GetAllAssetNames()
        {
            return new string[0];
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}
