// Stand-in for DOTween, which no registry serves: the game only imports this namespace, so it holds nothing.
namespace DG.Tweening.Plugins.Options { class Placeholder { } }
