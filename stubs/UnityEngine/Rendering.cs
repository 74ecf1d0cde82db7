// Engine stand-in: renderers, materials, shaders, meshes and particle systems; they keep their values, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// These objects only keep the values set on them, and nothing is drawn. Shader.Find here
    /// creates and caches a shader for any name, where Unity returns null for a shader it cannot
    /// find.
    /// </summary>
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders_ = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            Shader s;
            if (!shaders_.TryGetValue(name, out s)) shaders_[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        Dictionary<string, object> props_ = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; name = ""; }
        Material() : this((Shader)null) { } // a material asset loaded as a placeholder
        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            props_ = new Dictionary<string, object>(source.props_);
            name = source.name;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public bool HasProperty(string name) { return props_.ContainsKey(name); }
        public void SetColor(string name, Color value) { props_[name] = value; }
        public Color GetColor(string name) { object v; return props_.TryGetValue(name, out v) && v is Color ? (Color)v : Color.clear; }
        public void SetFloat(string name, float value) { props_[name] = value; }
        public float GetFloat(string name) { object v; return props_.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        public void SetTexture(string name, Texture value) { props_[name] = value; }
        public Texture GetTexture(string name) { object v; return props_.TryGetValue(name, out v) ? v as Texture : null; }
    }

    public class Renderer : Component
    {
        Material[] shared_ = new Material[0];
        bool instanced_;

        public Renderer() { enabled = true; }

        public bool enabled { get; set; }

        public Material sharedMaterial
        {
            get { return shared_.Length > 0 ? shared_[0] : null; }
            set { shared_ = new[] { value }; instanced_ = false; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared_.Clone(); }
            set { shared_ = (Material[])value.Clone(); instanced_ = false; }
        }

        // like the engine: reading material(s) gives this renderer its own copies once
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { sharedMaterial = value; instanced_ = true; }
        }

        public Material[] materials
        {
            get { Instance(); return sharedMaterials; }
            set { sharedMaterials = value; instanced_ = true; }
        }

        void Instance()
        {
            if (instanced_) return;
            instanced_ = true;
            for (int i = 0; i < shared_.Length; i++)
                if (shared_[i] != null) shared_[i] = new Material(shared_[i]) { name = shared_[i].name + " (Instance)" };
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
        public float lengthScale { get; set; }
    }

    public sealed class Mesh : Object
    {
        public Bounds bounds { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        Mesh mesh_;

        public Mesh sharedMesh { get { return mesh_; } set { mesh_ = value; } }
        public Mesh mesh
        {
            // Unity returns a per-filter copy of the shared mesh on first read. Here the same mesh
            // object is returned, and a new one is created only when none is set.
            get { return mesh_ ?? (mesh_ = new Mesh { name = "" }); }
            set { mesh_ = value; }
        }
    }

    public sealed class ParticleSystem : Component
    {
        bool playing_;

        public void Play() { playing_ = true; }
        /// <summary>
        /// Stays true for good once Play has been called, and withChildren is ignored.
        /// </summary>
        public bool IsAlive(bool withChildren) { return playing_; }
    }
}
