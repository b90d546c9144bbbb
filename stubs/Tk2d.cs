// Stand-in for 2D Toolkit (not the real one): only what the scripts name.

/// <summary>A sprite with a tint.</summary>
public class tk2dSprite : UnityEngine.MonoBehaviour
{
    public UnityEngine.Color color { get; set; } = UnityEngine.Color.white;
}

/// <summary>Named by tk2dRuntime.ISpriteCollectionForceBuild; holds nothing here.</summary>
public class tk2dSpriteCollectionData : UnityEngine.MonoBehaviour { }
