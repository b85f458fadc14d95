// Stand-in for the Unity engine (not the engine): see README.md.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct CharacterInfo
	{
		public int index;
	}

	// A dynamic font that draws nothing: the characters requested are known afterwards; its texture
	// is a blank one that never has to grow, so the rebuild callback is never called.
	public sealed class Font : Object
	{
		public delegate void FontTextureRebuildCallback();

		readonly HashSet<char> m_Chars = new HashSet<char>();
		Material m_Material;

		public FontTextureRebuildCallback textureRebuildCallback { get; set; }
		public Material material
		{
			get
			{
				if (m_Material == null)
				{
					m_Material = new Material(Shader.Find("Font"));
					m_Material.mainTexture = new Texture2D(256, 256, TextureFormat.Alpha8, false);
				}
				return m_Material;
			}
		}

		public void RequestCharactersInTexture(string characters)
		{
			if (characters == null) return;
			foreach (char c in characters) m_Chars.Add(c);
		}
		public bool GetCharacterInfo(char ch, out CharacterInfo info)
		{
			info = new CharacterInfo();
			if (!m_Chars.Contains(ch)) return false;
			info.index = ch;
			return true;
		}
	}
}
