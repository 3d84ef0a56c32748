// Stand-in for Unity's audio components (UnityEngine): AudioListener and AudioClip. Nothing is
// heard; a clip carries its name and length (from the prefab data that references it).
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public sealed class AudioListener : Behaviour { }

    public sealed class AudioClip : Object
    {
        [JsonConstructor]
        AudioClip() { }

        /// <summary>Seconds.</summary>
        [JsonInclude]
        public float length { get; private set; }
    }
}
