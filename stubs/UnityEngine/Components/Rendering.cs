// Stand-in for the Unity engine (not the engine): see README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		/// <summary>
		/// This can be set and starts at 2000 for every shader, unlike Unity, where a shader's
		/// render queue is read-only and comes from the shader itself.
		/// </summary>
		public int renderQueue { get; set; } = 2000;

		// No shader files here: every name answers one shared shader object of that name.
		public static Shader Find(string name)
		{
			// Any other name never gives null here, unlike Unity's Shader.Find, which returns null
			// when no shader of that name exists; only a null or empty name gives null.
			if (string.IsNullOrEmpty(name)) return null;
			lock (s_Shaders)
			{
				Shader s;
				if (!s_Shaders.TryGetValue(name, out s))
				{
					s = new Shader();
					s.name = name;
					s_Shaders[name] = s;
				}
				return s;
			}
		}
	}

	public class Material : Object
	{
		Dictionary<string, object> m_Props = new Dictionary<string, object>();
		int m_PropsOf;
		int m_Queue = -1;
		internal Renderer ownedBy;

		public Material(Shader shader)
		{
			this.shader = shader;
			m_PropsOf = GetInstanceID();
		}
		public Material(Material source)
		{
			shader = source.shader;
			m_PropsOf = GetInstanceID();
			m_Queue = source.m_Queue;
			foreach (KeyValuePair<string, object> p in source.m_Props) m_Props[p.Key] = p.Value;
			name = source.name;
		}

		public Shader shader { get; set; }
		public int renderQueue
		{
			get { return m_Queue >= 0 ? m_Queue : (shader == null ? 2000 : shader.renderQueue); }
			set { m_Queue = value; }
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		// An instantiated copy shares the table until its first write.
		Dictionary<string, object> Props
		{
			get
			{
				if (m_PropsOf != GetInstanceID())
				{
					m_Props = new Dictionary<string, object>(m_Props);
					m_PropsOf = GetInstanceID();
				}
				return m_Props;
			}
		}

		T Get<T>(string name, T fallback)
		{
			object v;
			return m_Props.TryGetValue(name, out v) && v is T ? (T)v : fallback;
		}

		// Every property a caller set is known; a blank material has no others.
		public bool HasProperty(string propertyName) { return m_Props.ContainsKey(propertyName); }
		public void SetColor(string propertyName, Color color) { Props[propertyName] = color; }
		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetFloat(string propertyName, float value) { Props[propertyName] = value; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetVector(string propertyName, Vector4 vector) { Props[propertyName] = vector; }
		public void SetTexture(string propertyName, Texture texture) { Props[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public sealed class Texture2D : Texture
	{
		Color32[] m_Pixels;

		/// <summary>
		/// The format and mipmap arguments are ignored, and storage is always one Color32 per
		/// pixel; Unity uses them to choose the texture's pixel layout and whether it has a mip
		/// chain.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			m_Pixels = new Color32[Math.Max(0, width * height)];
		}

		void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color;
		}
		/// <summary>
		/// Does nothing in this stub; Unity's Apply uploads the changed pixels to the graphics
		/// card.
		/// </summary>
		public void Apply() { }
		// Nothing is drawn, so the screen reads back black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
			}
		}

		// A real PNG (8-bit RGBA, rows bottom-up as the engine stores them).
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color32 c = m_Pixels[y * width + x];
					raw.WriteByte(c.r);
					raw.WriteByte(c.g);
					raw.WriteByte(c.b);
					raw.WriteByte(c.a);
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			PutInt(ihdr, 0, width);
			PutInt(ihdr, 4, height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void PutInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			PutInt(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFFu;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
			}
			crc ^= 0xFFFFFFFFu;
			byte[] tail = new byte[4];
			PutInt(tail, 0, (int)crc);
			s.Write(tail, 0, 4);
		}
	}

	public sealed class RenderTexture : Texture
	{
	}

	public static class Graphics
	{
		/// <summary>
		/// Empty in this stub, so dest is left unchanged; Unity draws source into dest through the
		/// material's shader.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	[Serializable]
	public struct BoneWeight
	{
	}

	public sealed class Mesh : Object
	{
		int[][] m_SubMeshes = { new int[0] };

		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector4[] tangents { get; set; } = new Vector4[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public Vector2[] uv1 { get { return uv2; } set { uv2 = value; } }
		public Color[] colors { get; set; } = new Color[0];
		public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
		public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
		/// <summary>
		/// This keeps whatever value was last assigned, and assigning vertices or triangles never
		/// changes it, unlike Unity, which recalculates the bounds when triangles are assigned.
		/// </summary>
		public Bounds bounds { get; set; }
		public int subMeshCount
		{
			get { return m_SubMeshes.Length; }
			set { Array.Resize(ref m_SubMeshes, Math.Max(1, value)); for (int i = 0; i < m_SubMeshes.Length; i++) { if (m_SubMeshes[i] == null) m_SubMeshes[i] = new int[0]; } }
		}
		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] t in m_SubMeshes) all.AddRange(t);
				return all.ToArray();
			}
			set { m_SubMeshes = new int[][] { value ?? new int[0] }; }
		}
		public int[] GetTriangles(int submesh) { return (int[])m_SubMeshes[submesh].Clone(); }
		public void SetTriangles(int[] triangles, int submesh) { m_SubMeshes[submesh] = (int[])triangles.Clone(); }
		public void Clear()
		{
			vertices = new Vector3[0];
			normals = new Vector3[0];
			tangents = new Vector4[0];
			uv = new Vector2[0];
			uv2 = new Vector2[0];
			colors = new Color[0];
			boneWeights = new BoneWeight[0];
			m_SubMeshes = new int[][] { new int[0] };
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
		public Mesh mesh
		{
			get
			{
				// This hands back the shared mesh itself, unlike Unity, where reading mesh gives
				// the filter its own copy of a shared mesh, so edits here also change sharedMesh
				// and every other filter that uses it.
				if (m_Mesh == null) m_Mesh = new Mesh();
				return m_Mesh;
			}
			set { m_Mesh = value; }
		}
	}

	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public bool useLightProbes { get; set; }
		// The world box round the mesh drawn (none: an empty box at the position).
		public Bounds bounds
		{
			get
			{
				Mesh mesh = DrawnMesh;
				Transform t = transform;
				if (mesh == null || t == null) return new Bounds(t == null ? Vector3.zero : t.position, Vector3.zero);
				Bounds local = mesh.bounds;
				Vector3 h = local.extents;
				Bounds b = new Bounds(t.TransformPoint(local.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 c = new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
					b.Encapsulate(t.TransformPoint(local.center + c));
				}
				return b;
			}
		}
		internal virtual Mesh DrawnMesh
		{
			get
			{
				MeshFilter f = gameObject == null ? null : gameObject.GetComponent<MeshFilter>();
				return f == null ? null : f.sharedMesh;
			}
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				Material[] a = m_Materials.Length == 0 ? new Material[1] : (Material[])m_Materials.Clone();
				a[0] = value;
				m_Materials = a;
			}
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}
		// As the engine: reading the material gives this renderer its own copy.
		public Material material
		{
			get
			{
				Material[] a = m_Materials.Length == 0 ? new Material[1] : (Material[])m_Materials.Clone();
				a[0] = Own(a[0]);
				m_Materials = a;
				return a[0];
			}
			set { sharedMaterial = value; }
		}
		public Material[] materials
		{
			get
			{
				Material[] a = (Material[])m_Materials.Clone();
				for (int i = 0; i < a.Length; i++) a[i] = Own(a[i]);
				m_Materials = a;
				return (Material[])a.Clone();
			}
			set { sharedMaterials = value; }
		}

		Material Own(Material m)
		{
			if (m != null && ReferenceEquals(m.ownedBy, this)) return m;
			Material copy = m == null ? new Material(Shader.Find("Diffuse")) : new Material(m);
			if (m != null) copy.name = m.name + " (Instance)";
			copy.ownedBy = this;
			return copy;
		}
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		internal override Mesh DrawnMesh { get { return sharedMesh; } }
		public Transform[] bones { get; set; } = new Transform[0];
		public Transform rootBone { get; set; }
		public bool updateWhenOffscreen { get; set; }
	}

	public sealed class LineRenderer : Renderer
	{
	}

	public sealed class Sprite : Object
	{
	}
}
