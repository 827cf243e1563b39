// Stand-in for the DOTween library, which can't be had here: the panels import its namespace and call
// nothing of it. Compiled into the game, since an empty namespace doesn't cross an assembly.
namespace DG.Tweening { }
