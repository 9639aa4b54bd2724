// Stand-in for the DG.Tweening (DOTween) namespace: SoundsInGame imports it and calls nothing of it,
// so only the namespace exists.
namespace DG.Tweening
{
	internal static class DOTween { }
}
