/*
 * Defines a four-byte blend descriptor and byte enums for its values: AC_SRC_OVER for BlendOp,
 * Zero for BlendFlags, transparent or opaque constant alpha, and AC_SRC_ALPHA format.
 */
namespace Tetra_Master.Resources
{
    public enum AlphaFormat : byte
    {
        AC_SRC_ALPHA = 0x01
    }
    public enum BlendFlags : byte
    {
        Zero = 0x0
    }
    public struct BlendFunction
    {
        public byte BlendOp;
        public byte BlendFlags;
        public byte SourceConstantAlpha;
        public byte AlphaFormat;
    }
    public enum BlendOperation : byte
    {
        AC_SRC_OVER = 0x00
    }
    public enum SourceConstantAlpha : byte
    {
        Transparent = 0x00,
        Opaque = 0xFF
    }
}
