// Stands in for the EasyMotion2D sprite animation kit: SpriteAnimation, SpriteRenderer, SpriteAnimationEvent, EasyMotion2D.TableDefines.
using UnityEngine;

namespace EasyMotion2D
{
	/// <summary>Plays nothing: no frames are drawn.</summary>
	public class SpriteAnimation : MonoBehaviour
	{
		public void Play() { }
		public void StopAll() { }
	}

	public class SpriteRenderer : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class SpriteAnimationEvent
	{
		public float floatParameter;
	}
}

namespace EasyMotion2D.TableDefines
{
	/// <summary>Marker: the kit's table definitions are not used by the scripts.</summary>
	class TableDefinesMarker { }
}
