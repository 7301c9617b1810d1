/*
 * Lists on-disk asset names as a set and checks whether one asset is cached.
 */
using System.Collections.Generic;

namespace SwrveUnity.Helpers
{   
    public interface ISwrveAssetController
    {
        HashSet<string> GetAssetsOnDisk();
        bool IsAssetInCache(string asset);
    }
}
