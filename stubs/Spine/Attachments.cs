// Stand-in for the Spine runtime's attachments (namespace Spine): a region is a rectangle placed in
// its bone's space, a mesh is a list of x,y vertices in its bone's space (no weights).
using System;

namespace Spine
{
    public abstract class Attachment
    {
        protected Attachment(string name)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        public string Name { get; }
    }

    public class RegionAttachment : Attachment
    {
        public RegionAttachment(string name) : base(name) { }

        public float X { get; set; }
        public float Y { get; set; }
        public float Rotation { get; set; }
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public float Width { get; set; }
        public float Height { get; set; }

        /// <summary>Writes the 4 corners in skeleton space, as x,y pairs in the order bottom-left,
        /// upper-left, upper-right, bottom-right, from offset on, stride floats apart.</summary>
        public void ComputeWorldVertices(Bone bone, float[] worldVertices, int offset, int stride = 2)
        {
            float r = Rotation * (float)(Math.PI / 180.0), cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
            float hw = Width * ScaleX / 2f, hh = Height * ScaleY / 2f;
            float[] corners = { -hw, -hh, -hw, hh, hw, hh, hw, -hh };
            for (int i = 0; i < 4; i++)
            {
                float lx = corners[i * 2], ly = corners[i * 2 + 1];
                bone.LocalToWorld(X + lx * cos - ly * sin, Y + lx * sin + ly * cos, out float wx, out float wy);
                worldVertices[offset + i * stride] = wx;
                worldVertices[offset + i * stride + 1] = wy;
            }
        }
    }

    public class MeshAttachment : Attachment
    {
        public MeshAttachment(string name) : base(name) { }

        /// <summary>x,y pairs in the bone's space.</summary>
        public float[] Vertices { get; set; } = new float[0];
        public int WorldVerticesLength => Vertices.Length;

        /// <summary>Writes the vertices in skeleton space, through the slot's bone.</summary>
        public void ComputeWorldVertices(Slot slot, float[] worldVertices)
        {
            for (int i = 0; i + 1 < Vertices.Length; i += 2)
            {
                slot.bone.LocalToWorld(Vertices[i], Vertices[i + 1], out worldVertices[i], out worldVertices[i + 1]);
            }
        }
    }
}
