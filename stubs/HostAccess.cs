/*
 * Part of the stand-in for the native renderer. The host program creates the native objects and
 * hands them to the wrappers' internal constructors; the tests and the example play that host
 * through the stand-in's create functions.
 */
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Havok.Graphics.Tests")]
[assembly: InternalsVisibleTo("Havok.Graphics.Example")]
