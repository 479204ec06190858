// Stand-in for Bones2D's SpriteMesh (namespace Bones2D): a part of an armature drawn as a
// deformable textured mesh; it holds the texture and material it shows.
using UnityEngine;

namespace Bones2D
{
    public partial class SpriteMesh : MonoBehaviour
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
