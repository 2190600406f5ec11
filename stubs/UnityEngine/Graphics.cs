// Stand-in for the Unity engine (UnityEngine): textures, materials, shaders, the immediate-mode GUI
// and Graphics.Blit. Nothing is drawn: GUI keeps what OnGUI asked for in a frame, a material keeps
// the values set on it, and a blit hands the source on to the destination.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        /// <summary>What was blitted here, and through which material.</summary>
        public RenderTexture blitSource;
        public Material blitMaterial;

        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Shader : Object
    {
        public bool isSupported { get { return true; } }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }

        public Shader shader;

        public void SetFloat(string propertyName, float value) { _values[propertyName] = value; }
        public void SetTexture(string propertyName, Texture value) { _values[propertyName] = value; }
        public void SetVector(string propertyName, Vector4 value) { _values[propertyName] = value; }

        public float GetFloat(string propertyName) { return (float)_values[propertyName]; }
        public Texture GetTexture(string propertyName) { return (Texture)_values[propertyName]; }
        public Vector4 GetVector(string propertyName) { return (Vector4)_values[propertyName]; }
    }

    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
        {
            dest.blitSource = source;
            dest.blitMaterial = mat;
        }
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects { get { return true; } }
    }

    public class GUISkin : Object
    {
    }

    public static class GUI
    {
        /// <summary>What OnGUI drew this frame: "label RECT TEXT" and "texture RECT NAME".</summary>
        public static readonly List<string> drawn = new List<string>();

        public static GUISkin skin;
        public static Color color = Color.white;

        public static void Label(Rect position, string text) { drawn.Add("label " + position + " " + text); }
        public static void DrawTexture(Rect position, Texture image) { drawn.Add("texture " + position + " " + image); }
    }
}
