/*
 * Serializable asset platforms pairing a name with a scale, and sprite collection sizes built only
 * through two factory methods.
 */
using UnityEngine;
using System;

using Object = UnityEngine.Object;

[System.Serializable]
public class tk2dAssetPlatform
{
	public string name = string.Empty;
	public float scale = 1.0f;
	
	public tk2dAssetPlatform(string name, float scale) {
		this.name = name;
		this.scale = scale;
	}
}

namespace tk2dRuntime
{
	/// <summary>
	/// An explicit or specialized sprite collection size
	/// </summary>
	public class SpriteCollectionSize
	{
		public float orthoSize;
		public float targetHeight;
		
		/// <summary>
		/// Private, so callers must go through Explicit or ForTk2dCamera.
		/// </summary>
		SpriteCollectionSize( float orthoSize, float targetHeight )
		{
			this.orthoSize = orthoSize;
			this.targetHeight = targetHeight;
		}
			
		// create an explicit size
		public static SpriteCollectionSize Explicit( float orthoSize, float targetHeight )
		{
			return new SpriteCollectionSize( orthoSize, targetHeight );
		}
		
		// create the size used with the tk2d camera
		public static SpriteCollectionSize ForTk2dCamera()
		{
			// Unlike Explicit, it takes no arguments; every call returns a new instance holding
			// the same ortho size and target height.
			return new SpriteCollectionSize( 0.5f, 1.0f );
		}
		
	}
}
