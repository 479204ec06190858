// Stand-in for Bones2D's SpriteFrame (namespace Bones2D): a part of an armature drawn as one
// textured quad; it holds the texture and material it shows.
using UnityEngine;

namespace Bones2D
{
    public partial class SpriteFrame : MonoBehaviour
    {
        public Texture texture;
        public Material material;

        internal void SetLook(Texture newTexture, Material mat, bool useMaterialBlock)
        {
            texture = newTexture;
            material = Armature.MaterialFor(newTexture, mat, material, useMaterialBlock);
        }
    }
}
