/*
 * Serializable record of one pending sprite add or remove, with its resource and sprite info.
 */
using UnityEngine;
using System;

namespace SimpleSpritePacker
{
	[Serializable]
	public class SPAction
	{
		public enum ActionType
		{
			Sprite_Add,
			Sprite_Remove
		}
		
		public ActionType actionType;
		public UnityEngine.Object resource;			// can be Texture2D or Sprite
		public SPSpriteInfo spriteInfo;
	}
}
