/*
 * Extension methods that hand out pooled Spine skeleton animations keyed by a string. The string
 * overloads get a SkeletonDataAsset from CacheManager for the key and scale, then the
 * SkeletonDataAsset overload creates a template GameObject and a TrashMan recycle bin the first
 * time a key is seen, and spawns an instance from that bin. The GGraph overloads also wrap the
 * spawned animation in a FairyGUI SaWrapper, install it as the graph's native object, and reset
 * its display state.
 */
namespace Spine.Unity{
    public static class SkeletonAnimation_Init {

        /// <summary>
        /// 游戏对象池得方式获取到骨骼动画
        /// </summary>
        /// <param name="key">包名</param>
        /// <param name="scale">缩放大小</param>
        /// <returns></returns>
        public static T getSkeletonAnimation<T>(this string key, float scale = 0.01f) where T : SkeletonAnimation
        {
            // The key serves both as the cache key for the data asset and as the name of the
            // pooled GameObject.
            return getSkeletonAnimation<T>(CacheManager.AddSkeletonDataAsset(key, scale), key);
        }

        public static SkeletonAnimation getSkeletonAnimation(this string key, float scale = 0.01f)
        {
            return getSkeletonAnimation<SkeletonAnimation>(key, scale);
        }

        /// <summary>
        /// 获取骨骼动画
        /// </summary>
        /// <param name="skeletonData"></param>
        /// <param name="key">资源键值用来区分不同资源得动画</param>
        /// <returns></returns>
        public static SkeletonAnimation getSkeletonAnimation(this SkeletonDataAsset skeletonData, string key)
        {
            return getSkeletonAnimation<SkeletonAnimation>(skeletonData, key);
        }

        /// <summary>
        /// 获取骨骼动画
        /// </summary>
        /// <param name="skeletonData"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static T getSkeletonAnimation<T>(this SkeletonDataAsset skeletonData, string key) where T:SkeletonAnimation
        {
            if (skeletonData == null)
                return null;
            // Bins are looked up by GameObject name, so the template is built only for the first
            // call with a key; later calls with the same key spawn that template even when given
            // different skeleton data.
            if (TrashMan.recycleBinForGameObjectName(key) == null)
            {
                var sa = SkeletonRenderer.AddSpineComponent<T>(new UnityEngine.GameObject(key),skeletonData);
                // The template is a fresh GameObject named after the key with a T component added;
                // the bin preallocates five instances and culls extras.
                TrashMan.manageRecycleBin(new TrashManRecycleBin()
                {
                    prefab = sa.gameObject,
                    instancesToPreallocate = 5,
                    cullExcessPrefabs = true,
                });
            }

            var go = TrashMan.spawn(key);
            
            if (go != null)
            {
                return go.GetComponent<T>();
            }
            // Also reached when the bin fails to spawn; null skeleton data returns earlier.
            return null;
        }

        /// <summary>
        /// 通过节点和缩放来获取一个骨骼动画
        /// </summary>
        /// <param name="key">资源键值</param>
        /// <param name="scale">缩放值</param>
        /// <param name="graph">节点</param>
        /// <param name="cloneMaterial">是否复制材质</param>
        /// <returns></returns>
        public static SkeletonAnimation getSkeletonAnimationGGraph(this string key, float scale = 0.01f, FairyGUI.GGraph graph=null, bool cloneMaterial=false)
        {
            return getSkeletonAnimationGGraph<SkeletonAnimation>(key, scale, graph, cloneMaterial);
        }

        public static T getSkeletonAnimationGGraph<T>(this string key, float scale = 0.01f, FairyGUI.GGraph graph = null, bool cloneMaterial = false) where T : SkeletonAnimation
        {
            // Without a graph, a new FairyGUI graph object is created to host the animation.
            if (graph == null)
            {

                graph = FairyGUI.UIObjectFactory.NewObject(FairyGUI.ObjectType.Graph).asGraph;
            }
            var sa = key.getSkeletonAnimation<T>(scale);

            // A graph that already shows a wrapper is repointed at the new GameObject instead of
            // getting a second wrapper.
            var spineWrapper = graph.displayObject as FairyGUI.SaWrapper;
            if (spineWrapper != null)
            {
                spineWrapper.updateWrapTarget(sa.gameObject);
                spineWrapper.sa = sa;
            }
            else
            {
                spineWrapper = new FairyGUI.SaWrapper(sa.gameObject);
                spineWrapper.sa = sa;
            }

            graph.SetNativeObject(spineWrapper);
            // A recycled instance can come back with alpha and time scale left by its previous
            // user, so both are set back to 1.
            sa.Skeleton.A = 1;
            sa.timeScale = 1;
            //特效原生
            sa.meshRenderer.sortingLayerName = FairyGUI.NGraphics.sortingLayer;
            // Back references let the animation reach its graph and wrapper later.
            sa.graph = graph;
            sa.wrapper = spineWrapper;
            sa.ownsSkeletonData = true;
            return sa;

        }

    }
}
