/*
 * Dissolve shader variant: plain, with a border color, or with a border texture.
 */
namespace SpriteColorFX {
    public enum DissolveShaderType {

        Normal = 0,
        BorderColor = 1,
        BorderTexture = 2

    } // DissolveShaderType

}
