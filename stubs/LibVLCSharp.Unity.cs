// Stands in for VideoLAN's Unity plug-in (LibVLCSharp.Unity), which no package registry serves.
// Only its namespace is declared: nothing in it is called.
namespace LibVLCSharp.Unity
{
}
