/*
 * Serializable pairing of a source asset with its packed sprite, sorted by name, where name and
 * size fall back from one to the other.
 */
using UnityEngine;
using System;

namespace SimpleSpritePacker {
	[Serializable]
	public class SPSpriteInfo : IComparable<SPSpriteInfo> 
	{
		public UnityEngine.Object	source;
		public Sprite 				targetSprite;
		
		public string name {
			get {
				if (targetSprite != null) return targetSprite.name;
				if (source != null) return source.name;
				return string.Empty;
			}
		}

		/// <summary>
		/// Size comes from the source when set, else from the target sprite; a source that is
		/// neither Texture2D nor Sprite gives zero.
		/// </summary>
		public Vector2 sizeForComparison {
			get { 
				if (source != null) {
					if (source is Texture2D) return new Vector2((source as Texture2D).width, (source as Texture2D).height);
					if (source is Sprite) return (source as Sprite).rect.size;
				}
				else if (targetSprite) return targetSprite.rect.size;
				return Vector2.zero;
			}
		}
		
		public int CompareTo(SPSpriteInfo other) {
			return this.name.CompareTo(other.name);
		}
	}
	
}
