using System;

// Stand-ins for the obfuscator's leftovers. The string tables hide the code's own strings; they
// are not decoded here: every read refuses, naming the id, so the paths that run through a hidden
// string stop there.

namespace VZ8F7Dm1HrbiYRKRqAf
{
    internal static class gte0bNmEHMTW1irIZ5l
    {
        /// <summary>The obfuscator's runtime-init call; it has no job of its own.</summary>
        internal static void V7Jgd98zH10vo()
        {
        }
    }
}

namespace CalnoRix_CL.Settings
{
    internal static class _Messages
    {
        internal static string sPNmTRBan(int iId)
        {
            throw new NotSupportedException("Hidden string CalnoRix_CL.Settings._Messages.sPNmTRBan(" + iId + ") is not available.");
        }
    }
}

namespace YxuktFmVSvIey1EKnA8
{
    internal static class WGyLxUmyCUcYr5tThaF
    {
        internal static string sPNmTRBan(int iId)
        {
            throw new NotSupportedException("Hidden string YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(" + iId + ") is not available.");
        }
    }
}

namespace b29hwhQ3eUgc9k3AfS
{
    internal static class Hy6SbMamP76DyiwXac0
    {
        internal static string R8F2vu40TDV3sybUK7b
        {
            get { throw new NotSupportedException("Hidden string b29hwhQ3eUgc9k3AfS.Hy6SbMamP76DyiwXac0.R8F2vu40TDV3sybUK7b is not available."); }
        }
    }
}
