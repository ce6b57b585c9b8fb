/*
 * Declares an empty class with a public parameterless constructor and no state.
 */
namespace Havok.Graphics
{
    public class hkgDisplayKeyFrameCLR
    {
        public hkgDisplayKeyFrameCLR() { }
    }
}
