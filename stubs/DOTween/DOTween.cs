// Stand-in for DOTween (namespace DG.Tweening). src/ only imports the namespace (StoreManager, QuestionPopup,
// ReviewPopup, RebornPopup have `using DG.Tweening;` and call nothing of it; their tweens are NGUI's), so the
// namespace holds just the library's entry class, with nothing in it that src/ would call.
namespace DG.Tweening
{
	public static class DOTween
	{
	}
}
