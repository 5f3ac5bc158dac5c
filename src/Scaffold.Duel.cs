// TEMPORARY scaffold so the whole tree compiles while the missing classes are written. Each
// helper deletes its own block here when its real file is in; the file (and the Microsoft.CSharp
// reference it needs) goes when the last block goes. Nothing here may land in the final tree.
namespace Tetra_Master
{
    public partial class Duel { new static class Select { public const int Yes = 1, No = 2, Normal = 0; } static class Ownership { public const int Self = 0; } void DTOpen() { } }
}
