using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void GetAvatarTextureResult(Dictionary<string, object> result);

namespace GameCache
{
    /// <summary>
    /// An avatar texture kept in memory under its URL for the rest of the run.
    /// </summary>
    public class AvatarTextureCacheObject
    {
        private static readonly Dictionary<string, AvatarTextureCacheObject> cache = new Dictionary<string, AvatarTextureCacheObject>();

        public Texture2D Texture { get; private set; }

        public static AvatarTextureCacheObject Get(string url)
        {
            AvatarTextureCacheObject cacheObject;
            if (!cache.TryGetValue(url, out cacheObject))
            {
                cacheObject = cache[url] = new AvatarTextureCacheObject();
            }
            return cacheObject;
        }

        public void SaveTexture(Texture2D texture)
        {
            Texture = texture;
        }
    }
}

namespace GameHTTP
{
    public static class WWWLoadTextureHelper
    {
        /// <summary>
        /// Downloads a texture. No network can be reached from this build, so every load fails and
        /// the callback gets null.
        /// </summary>
        public static void LoadTexture(string url, Action<object> callback)
        {
            Debug.LogWarning("WWWLoadTextureHelper: no network for " + url);
            callback(null);
        }
    }
}
