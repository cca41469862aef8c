// Stand-in for DOTween, which is not served: the level manager names only its namespace.
namespace DG.Tweening { }
