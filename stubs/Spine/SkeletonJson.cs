// Stand-in for the Spine runtime's skeleton loader (namespace Spine). Real skeleton exports are not
// available, so each skeleton key has a plain placeholder description, 002_EducationUI/res/Spine/<key>.json:
//
// {
//   "name": "eft_ui_417",                       optional; else the TextAsset's name
//   "bones": [                                  parents before children; a bone without parent is a root
//     {"name": "root"},
//     {"name": "body", "parent": "root", "x": 0, "y": 40, "rotation": 0, "scaleX": 1, "scaleY": 1}
//   ],
//   "slots": [                                  in draw order, back to front
//     {"name": "box", "bone": "body",
//      "attachment": "box",                     attachment shown in the setup pose (optional)
//      "attachments": {
//        "box":  {"type": "region", "x": 0, "y": 0, "width": 100, "height": 80, "rotation": 0},
//        "mark": {"type": "mesh", "vertices": [0, 0, 10, 0, 10, 10]}
//      }}
//   ],
//   "animations": [ {"name": "ui2", "duration": 1.0} ]    no timelines: name and length only
// }
//
// Every number is optional (0; scales 1). "type" defaults to "region"; region x/y/rotation place
// the rectangle's centre in the bone's space; mesh vertices are x,y pairs in the bone's space.
// The load scale multiplies bone x/y, region x/y/width/height and mesh vertices.
using System;
using System.IO;
using System.Text.Json;

namespace Spine
{
    static class SkeletonJson
    {
        internal static SkeletonData ReadSkeletonData(string json, string defaultName, float scale)
        {
            using var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            JsonElement root = doc.RootElement;
            var data = new SkeletonData { Name = Str(root, "name") ?? defaultName };

            foreach (JsonElement b in Array(root, "bones"))
            {
                string name = Str(b, "name") ?? throw Error("a bone has no name");
                if (data.FindBone(name) != null) throw Error("duplicate bone " + name);
                string parentName = Str(b, "parent");
                BoneData parent = null;
                if (parentName != null)
                    parent = data.FindBone(parentName) ?? throw Error($"parent bone {parentName} of {name} must come before it");
                data.Bones.Add(new BoneData(data.Bones.Count, name, parent)
                {
                    X = Num(b, "x", 0f) * scale,
                    Y = Num(b, "y", 0f) * scale,
                    Rotation = Num(b, "rotation", 0f),
                    ScaleX = Num(b, "scaleX", 1f),
                    ScaleY = Num(b, "scaleY", 1f),
                });
            }

            foreach (JsonElement s in Array(root, "slots"))
            {
                string name = Str(s, "name") ?? throw Error("a slot has no name");
                if (data.FindSlot(name) != null) throw Error("duplicate slot " + name);
                string boneName = Str(s, "bone") ?? throw Error("slot " + name + " has no bone");
                BoneData bone = data.FindBone(boneName) ?? throw Error($"bone {boneName} of slot {name} not found");
                var slot = new SlotData(name, bone) { AttachmentName = Str(s, "attachment") };
                if (s.TryGetProperty("attachments", out JsonElement attachments))
                    foreach (JsonProperty a in attachments.EnumerateObject())
                        slot.attachments[a.Name] = ReadAttachment(a.Name, a.Value, scale);
                if (slot.AttachmentName != null && !slot.attachments.ContainsKey(slot.AttachmentName))
                    throw Error($"attachment {slot.AttachmentName} of slot {name} not found");
                data.Slots.Add(slot);
            }

            foreach (JsonElement a in Array(root, "animations"))
            {
                string name = Str(a, "name") ?? throw Error("an animation has no name");
                if (data.FindAnimation(name) != null) throw Error("duplicate animation " + name);
                data.Animations.Add(new Animation(name, Num(a, "duration", 0f)));
            }
            return data;
        }

        static Attachment ReadAttachment(string name, JsonElement a, float scale)
        {
            string type = Str(a, "type") ?? "region";
            if (type == "region")
                return new RegionAttachment(name)
                {
                    X = Num(a, "x", 0f) * scale,
                    Y = Num(a, "y", 0f) * scale,
                    Rotation = Num(a, "rotation", 0f),
                    ScaleX = Num(a, "scaleX", 1f),
                    ScaleY = Num(a, "scaleY", 1f),
                    Width = Num(a, "width", 0f) * scale,
                    Height = Num(a, "height", 0f) * scale,
                };
            if (type == "mesh")
            {
                var mesh = new MeshAttachment(name);
                var vertices = new System.Collections.Generic.List<float>();
                foreach (JsonElement v in Array(a, "vertices")) vertices.Add(v.GetSingle() * scale);
                if (vertices.Count % 2 != 0) throw Error("mesh " + name + " has an odd number of vertex values");
                mesh.Vertices = vertices.ToArray();
                return mesh;
            }
            throw Error("unknown attachment type " + type);
        }

        static System.Collections.Generic.IEnumerable<JsonElement> Array(JsonElement e, string property) =>
            e.TryGetProperty(property, out JsonElement v) ? v.EnumerateArray() : System.Array.Empty<JsonElement>();

        static string Str(JsonElement e, string property) =>
            e.TryGetProperty(property, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;

        static float Num(JsonElement e, string property, float defaultValue) =>
            e.TryGetProperty(property, out JsonElement v) ? v.GetSingle() : defaultValue;

        static InvalidDataException Error(string message) => new InvalidDataException("Skeleton description: " + message);
    }
}
