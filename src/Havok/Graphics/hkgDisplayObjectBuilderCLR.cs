/*
 * An empty type that has only a parameterless constructor and holds no state.
 */
namespace Havok.Graphics
{
    public class hkgDisplayObjectBuilderCLR
    {
        public hkgDisplayObjectBuilderCLR()
        {
        }
    }
}
