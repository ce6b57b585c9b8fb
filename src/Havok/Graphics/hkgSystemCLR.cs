/*
 * Registry of live wrappers. Every wrapper adds itself when constructed and removes itself when
 * disposed.
 */
using System.Collections.Generic;

namespace Havok.Graphics
{
    public static class hkgSystemCLR
    {
        private static readonly List<object> s_liveWrappers = new List<object>();

        public static void addSystemReference(object wrapper)
        {
            lock (s_liveWrappers)
            {
                s_liveWrappers.Add(wrapper);
            }
        }

        public static void removeSystemReference(object wrapper)
        {
            lock (s_liveWrappers)
            {
                s_liveWrappers.Remove(wrapper);
            }
        }

    }
}
