// Stand-in for Bones2D's Armature (namespace Bones2D): the root of a bone-animated character; it
// swaps the texture (and material) shown by one of its parts, a SpriteFrame or a SpriteMesh.
using UnityEngine;

namespace Bones2D
{
    public partial class Armature : MonoBehaviour
    {
        /// <summary>
        /// Shows texture on the frame; mat, when given, becomes the frame's material. With
        /// useMaterialBlock the texture is set per part and the material stays shared; without,
        /// the part gets its own copy of the material holding the texture.
        /// </summary>
        public void ChangeSpriteFrame(SpriteFrame sf, Texture texture, Material mat = null, bool useMaterialBlock = true)
        {
            if (sf == null)
            {
                return;
            }
            sf.SetLook(texture, mat, useMaterialBlock);
        }

        /// <summary>
        /// Shows texture on the mesh; mat, when given, becomes the mesh's material (as for
        /// ChangeSpriteFrame).
        /// </summary>
        public void ChangeSpriteMesh(SpriteMesh sm, Texture texture, Material mat = null, bool useMaterialBlock = true)
        {
            if (sm == null)
            {
                return;
            }
            sm.SetLook(texture, mat, useMaterialBlock);
        }

        /// <summary>
        /// The material a part ends with: the given one (or the part's current one when none is
        /// given); with useMaterialBlock it stays shared and the texture lives on the part, without
        /// it the part gets its own copy whose main texture is the new texture.
        /// </summary>
        internal static Material MaterialFor(Texture texture, Material given, Material current, bool useMaterialBlock)
        {
            Material mat = given != null ? given : current;
            if (mat == null || useMaterialBlock)
            {
                return mat;
            }
            Material own = new Material(mat);
            own.mainTexture = texture;
            return own;
        }
    }
}
