// Plain stand-in for 2D Toolkit (tk2d), the sprite and text renderer: nothing is drawn, each
// component keeps what it would show. Every sprite name stands for a blank placeholder with a
// non-zero id.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dSprite : MonoBehaviour
{
	public string sSprite = "";
	public Color color = Color.white;

	public int GetSpriteIdByName(string name) { return (name.GetHashCode() & 0x7fffffff) | 1; }
	public void SetSprite(string name) { sSprite = name; }
	public tk2dSpriteDefinition GetCurrentSpriteDef() { return new tk2dSpriteDefinition { name = sSprite }; }
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public void Commit() { }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public string sClip;
	public void Play(string name) { sClip = name; }
	public void StopAndResetFrame() { sClip = null; }
}

public class tk2dTiledSprite : MonoBehaviour
{
	public Color color = Color.white;
}
