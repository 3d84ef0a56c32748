// Stand-in for the Spine runtime's skeleton model (namespace Spine): SkeletonData with its BoneData
// and SlotData, and the live Skeleton with Bones and Slots. World transforms follow the bone chain
// (rotation in degrees, scale, no shear); the skeleton's own origin is (0, 0) in its GameObject.
using System;
using System.Collections.Generic;

namespace Spine
{
    /// <summary>The game only walks these lists.</summary>
    public class ExposedList<T> : List<T> { }

    public class SkeletonData
    {
        public string Name { get; set; }
        public ExposedList<BoneData> Bones { get; } = new ExposedList<BoneData>();
        public ExposedList<SlotData> Slots { get; } = new ExposedList<SlotData>();
        public ExposedList<Animation> Animations { get; } = new ExposedList<Animation>();

        public BoneData FindBone(string boneName)
        {
            foreach (var b in Bones) if (b.Name == boneName) return b;
            return null;
        }

        public SlotData FindSlot(string slotName)
        {
            foreach (var s in Slots) if (s.name == slotName) return s;
            return null;
        }

        /// <summary>The animation with this name, or null.</summary>
        public Animation FindAnimation(string animationName)
        {
            foreach (var a in Animations) if (a.Name == animationName) return a;
            return null;
        }
    }

    public class BoneData
    {
        public BoneData(int index, string name, BoneData parent)
        {
            Index = index;
            Name = name;
            Parent = parent;
        }

        public int Index { get; }
        public string Name { get; }
        public BoneData Parent { get; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Rotation { get; set; }
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
    }

    public class SlotData
    {
        public string name;
        internal readonly Dictionary<string, Attachment> attachments = new Dictionary<string, Attachment>();

        public SlotData(string name, BoneData boneData)
        {
            this.name = name;
            BoneData = boneData;
        }

        public string Name => name;
        public BoneData BoneData { get; }
        /// <summary>Name of the attachment shown in the setup pose, or null.</summary>
        public string AttachmentName { get; set; }
    }

    public class Bone
    {
        const float DegRad = (float)(Math.PI / 180.0), RadDeg = (float)(180.0 / Math.PI);

        float a = 1f, b, c, d = 1f, worldX, worldY;

        public Bone(BoneData data, Bone parent)
        {
            Data = data;
            Parent = parent;
            SetToSetupPose();
        }

        public BoneData Data { get; }
        public Bone Parent { get; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Rotation { get; set; }
        public float ScaleX { get; set; }
        public float ScaleY { get; set; }

        public float WorldX => worldX;
        public float WorldY => worldY;
        public float WorldRotationX => (float)Math.Atan2(c, a) * RadDeg;
        public float WorldScaleX => (float)Math.Sqrt(a * a + c * c);
        public float WorldScaleY => (float)Math.Sqrt(b * b + d * d);

        public void SetToSetupPose()
        {
            X = Data.X;
            Y = Data.Y;
            Rotation = Data.Rotation;
            ScaleX = Data.ScaleX;
            ScaleY = Data.ScaleY;
        }

        /// <summary>Computes the world transform from the local values and the parent's world
        /// transform (the parent must be up to date).</summary>
        public void UpdateWorldTransform()
        {
            float r = Rotation * DegRad, cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
            float la = cos * ScaleX, lb = -sin * ScaleY, lc = sin * ScaleX, ld = cos * ScaleY;
            if (Parent == null)
            {
                a = la; b = lb; c = lc; d = ld;
                worldX = X;
                worldY = Y;
                return;
            }
            Bone p = Parent;
            worldX = p.a * X + p.b * Y + p.worldX;
            worldY = p.c * X + p.d * Y + p.worldY;
            a = p.a * la + p.b * lc;
            b = p.a * lb + p.b * ld;
            c = p.c * la + p.d * lc;
            d = p.c * lb + p.d * ld;
        }

        /// <summary>A point in this bone's space to skeleton (world) space.</summary>
        public void LocalToWorld(float localX, float localY, out float worldX, out float worldY)
        {
            worldX = localX * a + localY * b + this.worldX;
            worldY = localX * c + localY * d + this.worldY;
        }
    }

    public class Slot
    {
        // The game reads these lowercase fields as well as the properties.
        public SlotData data;
        public Bone bone;
        public Attachment attachment;

        public Slot(SlotData data, Bone bone)
        {
            this.data = data;
            this.bone = bone;
            SetToSetupPose();
        }

        public SlotData Data => data;
        public Bone Bone => bone;
        public Attachment Attachment => attachment;

        public void SetToSetupPose()
        {
            attachment = data.AttachmentName == null ? null : data.attachments.TryGetValue(data.AttachmentName, out var a) ? a : null;
        }
    }

    public class Skeleton
    {
        public Skeleton(SkeletonData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            // Bones and slots keep the data's order, so a BoneData's Index is its bone's index.
            foreach (var bd in data.Bones) Bones.Add(new Bone(bd, bd.Parent == null ? null : Bones[bd.Parent.Index]));
            foreach (var sd in data.Slots)
            {
                Slot slot = new Slot(sd, Bones[sd.BoneData.Index]);
                Slots.Add(slot);
                DrawOrder.Add(slot);
            }
            UpdateWorldTransform();
        }

        public SkeletonData Data { get; }
        public ExposedList<Bone> Bones { get; } = new ExposedList<Bone>();
        public ExposedList<Slot> Slots { get; } = new ExposedList<Slot>();
        /// <summary>Slots back to front.</summary>
        public ExposedList<Slot> DrawOrder { get; } = new ExposedList<Slot>();
        public float R { get; set; } = 1f;
        public float G { get; set; } = 1f;
        public float B { get; set; } = 1f;
        public float A { get; set; } = 1f;

        /// <summary>Placeholder skeletons have nothing that moves with time alone.</summary>
        public void Update(float delta) { }

        public void UpdateWorldTransform()
        {
            foreach (var bone in Bones) bone.UpdateWorldTransform();
        }

        public void SetToSetupPose()
        {
            foreach (var bone in Bones) bone.SetToSetupPose();
            foreach (var slot in Slots) slot.SetToSetupPose();
        }

        public Bone FindBone(string boneName)
        {
            foreach (var bone in Bones) if (bone.Data.Name == boneName) return bone;
            return null;
        }

        public Slot FindSlot(string slotName)
        {
            foreach (var slot in Slots) if (slot.data.name == slotName) return slot;
            return null;
        }

        /// <summary>Shows the named attachment of the slot (null hides it). Throws for an unknown
        /// slot or attachment.</summary>
        public void SetAttachment(string slotName, string attachmentName)
        {
            Slot slot = FindSlot(slotName) ?? throw new ArgumentException("Slot not found: " + slotName, nameof(slotName));
            if (attachmentName == null)
            {
                slot.attachment = null;
                return;
            }
            if (!slot.data.attachments.TryGetValue(attachmentName, out var attachment))
                throw new ArgumentException("Attachment not found: " + attachmentName + ", for slot: " + slotName, nameof(attachmentName));
            slot.attachment = attachment;
        }
    }
}
