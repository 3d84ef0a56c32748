using Spine.Unity;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// Hosts a pooled Spine GameObject in the FairyGUI display list; retargeted when a graph is reused.
    /// </summary>
    public class SaWrapper : GoWrapper
    {
        public SkeletonAnimation sa;

        public SaWrapper(GameObject go) : base(go) {
        }

        public void updateWrapTarget(GameObject go) {
            SetWrapTarget(go, false);
        }
    }
}
