using UnityEngine;

namespace tk2dRuntime
{
    /// <summary>
    /// Interface used for forcing builds of objects.
    /// </summary>
    public interface ISpriteCollectionForceBuild
    {
        /// <summary>
        /// Informs whether an ISpriteCollectionForceBuild uses a tk2dSpriteCollectionData object.
        /// </summary>
        /// <param name="spriteCollection">
        /// The tk2dSpriteCollectionData object to check
        /// </param>
        /// <returns>
        /// Whether this (ISpriteCollectionForceBuild) object is using this tk2dSpriteCollectionData object.
        /// </returns>
        bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
        /// <summary>
        /// Force build this object.
        /// </summary>
        void ForceBuild();
    }
}
