using System;
using System.Collections.Generic;
using UnityEngine;

public class UserAvatarData
{
    public string UserId;
    public string AvatarId;
    public string PlatformKey;
    public string PlatformId;
    public string URL;
    public string Token;

    /// <summary>
    /// Set only through the Add methods; they decide whether a downloaded texture goes to the cache
    /// and to disk.
    /// </summary>
    public bool SaveCache;
    public bool SaveFile;
    public bool AutoDelete;

    /// <summary>
    /// Kept from DoLoadAvatarTexture until the asynchronous download finishes; RemoveAvatarTexture
    /// nulls it so a late result is dropped.
    /// </summary>
    private GetAvatarTextureResult _resultCallBack;

    /// <summary>
    /// 加载自己的头像运行模式
    /// 如果缓存中存在，直接取缓存
    /// 缓存中不存在时，URL不存在则直接返回
    /// URL存在，从网络中加载 如果成功，按设置存储缓存和文件
    /// 加载失败，回调中不带纹理
    /// </summary>
    private void LoadUserAvatarTexture()
    {
        //先从本地文件夹中加载。 不放入缓存了，缓存只放网络加载出来的
        string savePath = Global.Instance.GetUserAvatarPath(UserId);
        string saveUrl = string.Format("file://{0}", savePath);
        GameCache.AvatarTextureCacheObject cacheObject = CacheManager.AddAvatarTexture(saveUrl);
        if (cacheObject.Texture != null)
        {
            Common.Log("LoadUserAvatarTexture 读取本地缓存图片");
            LoadUserAvatarTextureHandle(cacheObject.Texture);
            return;
        }
        Common.Log("LoadUserAvatarTexture URL:" + URL);
        // With a null URL the method returns without calling the callback at all, unlike the
        // failure cases below, which report no texture.
        if (URL == null)
        {
            return;
        }
        GameHTTP.WWWLoadTextureHelper.LoadTexture(
            URL, (obj) =>
        {
            Texture2D texture = obj as Texture2D;
            if (texture == null)
            {
                Common.Log("LoadUserAvatarTexture 获取不到纹理 texture is null");
                LoadUserAvatarTextureHandle(null);
                return;
            }
            // An 8x8 texture is reported as no texture, and nothing is saved to cache or file.
            if (texture.height == 8 && texture.width == 8)
            {
                //这段代码验证 有问题。 不能保证问好图片
                Common.Log("LoadUserAvatarTexture 判断是问号图片");
                Common.Log("LoadUserAvatarTexture 宽度 " + texture.width + " 高度 " + texture.height);
                LoadUserAvatarTextureHandle(null);
            }
            else
            {
                //保存缓存数据
                if(SaveCache)
                {
                    
                    CacheManager.AddAvatarTexture(saveUrl).SaveTexture(texture);
                }
                //保存文件数据
                if(SaveFile)
                {
                    Global.Instance.SaveAvatarImagePath(ImageConversion.EncodeToPNG(texture), savePath);
                }
                //加载成功
                LoadUserAvatarTextureHandle(texture);
            }
        });
    }

    /// <summary>
    /// 平台头像
    /// </summary>
    private void LoadPlatformAvatarTexture()
    {
        //先从本地文件夹中加载。 不放入缓存了，缓存只放网络加载出来的
        string savePath = Global.Instance.GetPlatformAvatarPath(PlatformKey, PlatformId);
        string saveUrl = string.Format("file://{0}", savePath);
        GameCache.AvatarTextureCacheObject cacheObject = CacheManager.AddAvatarTexture(saveUrl);
        if (cacheObject.Texture != null)
        {
            Common.Log("LoadPlatformAvatarTexture 读取本地缓存图片");
            LoadPlatformAvatarTextureHandle(cacheObject.Texture);
            return;
        }
        Common.Log("LoadPlatformAvatarTexture URL:" + URL);
        if (URL == null)
        {
            return;
        }
        GameHTTP.WWWLoadTextureHelper.LoadTexture(
            URL, (obj) =>
            {
                Texture2D texture = obj as Texture2D;
                if (texture == null)
                {
                    Common.Log("LoadPlatformAvatarTexture 获取不到纹理 texture is null");
                    LoadPlatformAvatarTextureHandle(null);
                    return;
                }
                if (texture.height == 8 && texture.width == 8)
                {
                    //这段代码验证 有问题。 不能保证问好图片
                    Common.Log("LoadPlatformAvatarTexture 判断是问号图片");
                    Common.Log("LoadPlatformAvatarTexture 宽度 " + texture.width + " 高度 " + texture.height);
                    LoadPlatformAvatarTextureHandle(null);
                }
                else
                {
                    //保存缓存数据
                    if (SaveCache)
                    {
                        // Uses the same key as the cache lookup above.
                        CacheManager.AddAvatarTexture(saveUrl).SaveTexture(texture);
                    }
                    //保存文件数据
                    if (SaveFile)
                    {
                        Global.Instance.SaveAvatarImagePath(ImageConversion.EncodeToPNG(texture), savePath);
                    }
                    //加载成功
                    LoadPlatformAvatarTextureHandle(texture);
                }
            });
    }

    public void AddUserAvatarTexture(string userId, string avatarId, string url, bool saveCache = false, bool saveFile = false)
    {
        UserId = userId;
        AvatarId = avatarId;
        URL = url;
        SaveCache = saveCache;
        SaveFile = saveFile;
        // Token is userId followed by avatarId with no separator, e.g. "12" and "3" give "123".
        Token = string.Format("{0}{1}", userId, avatarId);
    }

    public void AddPlatformAvatarTexture(string platformKey, string platformId, string url, bool saveCache = false, bool saveFile = false)
    {
        PlatformKey = platformKey;
        PlatformId = platformId;
        URL = url;
        SaveCache = saveCache;
        SaveFile = saveFile;
        Token = string.Format("{0}{1}", platformKey, platformId);
    }

    public void DoLoadAvatarTexture(GetAvatarTextureResult callback)
    {
        _resultCallBack = callback;
        // A non-null UserId selects the user path; AddPlatformAvatarTexture does not reset UserId,
        // so an object reused after a user load stays on the user path.
        if (UserId != null)
        {
            LoadUserAvatarTexture();
        }
        else
        {
            LoadPlatformAvatarTexture();
        }
    }

    public void RemoveAvatarTexture()
    {
        _resultCallBack = null;
    }

    private void LoadUserAvatarTextureHandle(Texture2D texture = null)
    {
        // The userId entry is always present; texture is added only when one was loaded, so
        // callers test for that key to detect success.
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            ["userId"] = UserId
        };
        if(texture != null)
        {
            parameters["texture"] = texture;
        }
        if (_resultCallBack != null)
        {
            // Exceptions thrown by the callback are logged so that they cannot break the loader.
            try
            {
                _resultCallBack(parameters);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    private void LoadPlatformAvatarTextureHandle(Texture2D texture = null)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            ["platformKey"] = PlatformKey,
            ["platformId"] = PlatformId
        };
        if (texture != null)
        {
            parameters["texture"] = texture;
        }
        if (_resultCallBack != null)
        {
            try
            {
                _resultCallBack(parameters);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }


}
